/*
 * Runs the mouse interaction for the row and column puzzle on top of the shared controller.
 * Without a drag it highlights the tile under the cursor, and a press begins a drag. The first
 * 0.15 units of movement choose horizontal or vertical, which fixes the group of columns or rows
 * that Puzzle6Progress says move together, along with all their tiles. While dragging, the tiles
 * follow the cursor on one axis, and each pass beyond 0.6 units asks Progress for a one-step shift
 * whose effect runs through FxController. Releasing the button detaches the group.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;
using Random = System.Random;

namespace PuzzleStateLib
{
    internal class Puzzle6Controller : PuzzleController<Puzzle6StartSettings, Puzzle6Progress, Puzzle6GridManager, Puzzle6FxController>
    {
        private Puzzle6Progress.DragDirectionType DragDirection;
        private bool Drag;
        private Puzzle6TileRender DragedTile;
        private Vector3 TileDelta;
        private Vector3 TileStart;
        private Vector3 PositionDelta;
        private IndexDelta2<RealCoord> Shift;
        private readonly List<Puzzle6TileRender> DragedTileList = new List<Puzzle6TileRender>();
        private readonly List<Index1<RightColumn>> DraggedRightColumnList = new List<Index1<RightColumn>>();
        private readonly List<Index1<RightRow>> DraggedRightRowList = new List<Index1<RightRow>>();
        private readonly VersionValue<int> ShiftVersion = new VersionValue<int>(0);

        public Puzzle6Controller(LevelNumber levelNumber, Puzzle6StartSettings puzzle6StartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine) : base(levelNumber, puzzle6StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        protected override Puzzle6Progress ConstructPuzzleProgress(Random random, Puzzle6StartSettings startSettings)
        {
            return new Puzzle6Progress(random, startSettings);
        }

        protected override Puzzle6GridManager ConstructGridManager(Puzzle6Progress progress)
        {
            return new Puzzle6GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle6FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle6GridManager gridManager)
        {
            return new Puzzle6FxController(stateMachineSm, gridManager);
        }

        /// <summary>
        /// The offset is measured from the rest position of the grabbed tile's current cell to
        /// where the cursor, plus the grab offset, would put it.
        /// </summary>
        private void DragUpdate()
        {
            var mousePosition = GridManager.GetMousePosition(Camera, 0.5f);
            var tilePosition = mousePosition + TileDelta;
            var delta = tilePosition - PuzzleHelper.GetPositionLocal(DragedTile.RealCoord, 0.5f);

            switch (DragDirection)
            {
                case Puzzle6Progress.DragDirectionType.None:
                    // Depth is ignored when deciding the direction, and the larger of |x| and |y|
                    // wins, so a diagonal pull of 0.2, 0.1 picks Horisontal.
                    delta.z = 0;
                    if (delta.magnitude > 0.15f)
                    {
                        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) SelectDirection(Puzzle6Progress.DragDirectionType.Horisontal);
                        else SelectDirection(Puzzle6Progress.DragDirectionType.Vertical);
                    }

                    break;

                case Puzzle6Progress.DragDirectionType.Horisontal:
                    delta.y = 0;
                    // Only the x offset moves the group, and z is forced to -1 for the dragged
                    // tiles.
                    delta.z = -1;

                    foreach (var dragedTile in DragedTileList) dragedTile.SetPosition(dragedTile.RealCoord, delta);

                    // Beyond 0.6 of a cell the group is asked to shift one step in the drag
                    // direction. CanShiftColunm decides whether it may, so a refused shift leaves
                    // the tiles merely offset.
                    if (delta.x < -0.6f || delta.x > 0.6f)
                    {
                        var sign = delta.x > 0 ? +1 : -1;
                        if (Progress.CanShiftColunm(DraggedRightColumnList, sign))
                        {
                            var moveResult = Progress.ShiftColumn(DraggedRightColumnList, sign);
                            FxController.Execute(moveResult);
                        }
                    }


                    break;

                case Puzzle6Progress.DragDirectionType.Vertical:
                    delta.x = 0;
                    delta.z = -1;

                    foreach (var dragedTile in DragedTileList) dragedTile.SetPosition(dragedTile.RealCoord, delta);

                    if (delta.y < -0.6f || delta.y > 0.6f)
                    {
                        // Rows are laid out toward negative y, so a downward drag gives sign +1.
                        var sign = delta.y < 0 ? +1 : -1;
                        if (Progress.CanShiftRow(DraggedRightRowList, sign))
                        {
                            var moveResult = Progress.ShiftRow(DraggedRightRowList, sign);
                            FxController.Execute(moveResult);
                        }
                    }

                    break;
            }


            // Checked after the move handling, so a shift triggered in this last frame is still
            // applied before the group is detached.
            if (!Input.GetMouseButton(0)) StopDrag();
        }

        /// <summary>
        /// Releases the dragged group through Progress and plays the result; if no direction was
        /// chosen yet, nothing is detached. The column and row lists stay filled until the next
        /// SelectDirection clears them.
        /// </summary>
        private void StopDrag()
        {
            switch (DragDirection)
            {
                case Puzzle6Progress.DragDirectionType.Horisontal:
                    var moveResult1 = Progress.DetachColumn(DraggedRightColumnList);
                    FxController.Execute(moveResult1);
                    break;

                case Puzzle6Progress.DragDirectionType.Vertical:
                    var moveResult2 = Progress.DetachRow(DraggedRightRowList);
                    FxController.Execute(moveResult2);
                    break;
            }

            DragedTileList.Clear();
            Drag = false;
            DragedTile = null;
        }

        /// <summary>
        /// Runs once per drag, when the direction is first chosen. Starting from the grabbed tile's
        /// home cell, Progress returns the whole set of columns or rows that move with it. Every
        /// tile of those lines, across all rows or columns, is gathered so that the group can be
        /// offset together.
        /// </summary>
        private void SelectDirection(Puzzle6Progress.DragDirectionType directionType)
        {
            DragedTileList.Clear();
            DraggedRightColumnList.Clear();
            DraggedRightRowList.Clear();

            DragDirection = directionType;
            if (directionType == Puzzle6Progress.DragDirectionType.Horisontal)
            {
                DraggedRightColumnList.AddRange(Progress.GetColumnList(DragedTile.RightCoord));

                foreach (var rightColumn in DraggedRightColumnList)
                    foreach (var rightRow in Progress.SetInfoRight.Projector1.SetInfo)
                    {
                        var rightCoord = Progress.SetInfoRight.GetIndex(rightRow, rightColumn);
                        DragedTileList.Add(GridManager.GetPuzzleTile(rightCoord));
                    }
            }
            else
            {
                DraggedRightRowList.AddRange(Progress.GetRowList(DragedTile.RightCoord));

                foreach (var rightRow in DraggedRightRowList)
                    foreach (var rightColumn in Progress.SetInfoRight.Projector2.SetInfo)
                    {
                        var rightCoord = Progress.SetInfoRight.GetIndex(rightRow, rightColumn);
                        DragedTileList.Add(GridManager.GetPuzzleTile(rightCoord));
                    }
            }
        }

        private void NoDragUpdate()
        {
            // Hovering shows the highlight, and a press on a highlighted tile starts a drag.
            var tile = GridManager.GetSelectedPuzzleTile(Camera);
            if (tile != null)
            {
                GridManager.ShowSelection(tile, 1);

                if (Input.GetMouseButtonDown(0) && !Drag)
                {
                    DragDirection = Puzzle6Progress.DragDirectionType.None;
                    Drag = true;
                    DragedTile = tile;
                    TileStart = tile.CurrentPosition;
                    // TileDelta keeps the grab point, so the tile then follows the cursor without
                    // its centre jumping to it.
                    var mousePosition = GridManager.GetMousePosition(Camera, 0.5f);
                    var tilePosition = tile.CurrentPosition;
                    TileDelta = tilePosition - mousePosition;
                }
            }
            else
            {
                GridManager.HideSelection();
            }
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle6Description);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            // The base update runs even when input is disabled; only the drag handling is skipped.
            if (!Enable) return;

            if (Drag) DragUpdate();
            else NoDragUpdate();
        }
    }
}
