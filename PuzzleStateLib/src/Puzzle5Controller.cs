/*
 * Drives a sliding-line puzzle from the mouse. While enabled, each frame either highlights the
 * tile under the cursor and starts a drag on press, or updates the running drag. A drag waits
 * until the cursor has moved more than 0.15 units, then locks to horizontal or vertical and
 * collects the other tiles of that line. The line follows the cursor as a whole-cell Shift plus a
 * sub-cell offset, and an additional tile covers the end of the line. On release, Progress.Move
 * applies the drag, and FxController plays the returned result.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System;
using System.Collections.Generic;
using UtilsLib;
using UnityEngine;


namespace PuzzleStateLib
{
    internal class Puzzle5Controller : PuzzleController<Puzzle5StartSettings, Puzzle5Progress, Puzzle5GridManager, Puzzle5FxController>
    {
        /// <summary>
        /// Stays None until the threshold is passed; after that it is fixed until StopDrag.
        /// </summary>
        private Puzzle5Progress.DragDirectionType DragDirection;

        private bool Drag;
        private Puzzle5TileRender DragedTile;
        /// <summary>
        /// Tiles of the dragged line other than the dragged tile; SelectDirection fills it and
        /// StopDrag clears it.
        /// </summary>
        private readonly List<Puzzle5TileRender> DragedTileList = new List<Puzzle5TileRender>();
        /// <summary>
        /// Offset from the cursor to the tile centre at press time, so the tile does not jump onto
        /// the cursor when dragging starts.
        /// </summary>
        private Vector3 TileDelta;
        private Vector3 TileStart;
        /// <summary>
        /// What is left after snapping the drag to a whole cell, with any push past the line's
        /// first or last cell removed.
        /// </summary>
        private Vector3 PositionDelta;
        /// <summary>
        /// Whole-cell offset of the dragged tile from its own real cell; the same shift is applied
        /// to every tile in DragedTileList.
        /// </summary>
        private IndexDelta2<RealCoord> Shift;
        /// <summary>
        /// The drag sound plays only when the shift count changes, i.e. once per cell crossed, not
        /// every frame.
        /// </summary>
        private VersionValue<int> ShiftVersion = new VersionValue<int>(0);

        public Puzzle5Controller(LevelNumber levelNumber, Puzzle5StartSettings puzzle5StartSettings 
            , PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui
            , PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui
            , StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine)
            : base(levelNumber, puzzle5StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui
                  , puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui
                  , stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        protected override Puzzle5Progress ConstructPuzzleProgress(System.Random random, Puzzle5StartSettings startSettings)
        {
            return new Puzzle5Progress(random, startSettings);
        }

        protected override Puzzle5GridManager ConstructGridManager(Puzzle5Progress progress)
        {
            return new Puzzle5GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle5FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle5GridManager gridManager)
        {
            return new Puzzle5FxController(stateMachineSm, gridManager);
        }

        private void DragUpdate()
        {
            //dragPosition - position tile relative to mouse and tileDelta
            Vector3 dragPosition = GridManager.GetMousePosition(Camera, 0.5f) + TileDelta;
            // Measured from where the tile started, so the direction threshold depends on how far
            // the tile has been dragged.
            Vector3 positionMove = TileStart - dragPosition;

            switch (DragDirection)
            {
                case Puzzle5Progress.DragDirectionType.None:
                    // Depth is ignored, so only planar movement counts. Example: a move of (0.1,
                    // 0.12) has magnitude about 0.156 > 0.15, and |x| < |y| picks Vertical.
                    positionMove.z = 0;
                    if (positionMove.magnitude > 0.15f)
                    {
                        if (Mathf.Abs(positionMove.x) > Mathf.Abs(positionMove.y))
                            SelectDirection(Puzzle5Progress.DragDirectionType.Horisontal);
                        else
                            SelectDirection(Puzzle5Progress.DragDirectionType.Vertical);
                    }
                    break;
                case Puzzle5Progress.DragDirectionType.Horisontal:
                    {
                        RealCoord set = Progress.SetInfoReal;
                        bool isMin;
                        bool isMax;
                        // The horizontal case varies Projector2 and holds Projector1; the vertical
                        // case swaps them.
                        Index2<RealCoord> newRealCoord = DragUpdateDirection(dragPosition, set.Projector2, set.Projector1, out isMin, out isMax);
                        Vector3 toNewVector = PuzzleHelper.GetPositionLocal(newRealCoord, 0.5f);
                        PositionDelta = dragPosition - toNewVector;
                        PositionDelta.y = 0;            //anyway column, look SelectDirection
                        // On the line's first or last cell, an offset pointing past the end is
                        // dropped, so the tile stops at the edge instead of sliding out.
                        if (isMin && PositionDelta.x < 0)
                            PositionDelta.x = 0;
                        if (isMax && PositionDelta.x > 0)
                            PositionDelta.x = 0;
                        Shift = newRealCoord.Minus(DragedTile.RealCoord);
                        DragedTile.SetPosition(newRealCoord, PositionDelta);
                        SetDragShift(PositionDelta);
                        Index2<RightCoord> additionalRightCoord;
                        Index2<RealCoord> additionalRealCoord;
                        // Progress works out which tile appears at the line's open end and where
                        // it goes for this offset and shift; the grid manager then places the
                        // extra tile there.
                        Progress.GetAdditionalPuzzleTile(DragedTile.RealCoord, DragDirection, PositionDelta, Shift, out additionalRightCoord, out additionalRealCoord);
                        GridManager.AdditionalPuzzleSetPosition(PositionDelta, additionalRealCoord, additionalRightCoord);
                        // Only the column part of the shift matters for a horizontal drag.
                        ShiftVersion.Set(Shift.Column);
                        if (ShiftVersion.Changed)
                            StateMachineStpSmLoc.PlaySound(SoundType.Puzzle5_Drag);
                    }
                    break;
                case Puzzle5Progress.DragDirectionType.Vertical:
                    {
                        RealCoord set = Progress.SetInfoReal;
                        bool isMin;
                        bool isMax;
                        Index2<RealCoord> newRealCoord = DragUpdateDirection(dragPosition, set.Projector1, set.Projector2, out isMin, out isMax);
                        Vector3 toNewVector = PuzzleHelper.GetPositionLocal(newRealCoord, 0.5f);
                        PositionDelta = dragPosition - toNewVector;
                        PositionDelta.x = 0;            //anyway row, look SelectDirection
                        if (isMin && PositionDelta.y > 0)
                            PositionDelta.y = 0;
                        if (isMax && PositionDelta.y < 0)
                            PositionDelta.y = 0;
                        Shift = newRealCoord.Minus(DragedTile.RealCoord);
                        DragedTile.SetPosition(newRealCoord, PositionDelta);
                        SetDragShift(PositionDelta);
                        Index2<RightCoord> additionalRightCoord;
                        Index2<RealCoord> additionalRealCoord;
                        Progress.GetAdditionalPuzzleTile(DragedTile.RealCoord, DragDirection, PositionDelta, Shift, out additionalRightCoord, out additionalRealCoord);
                        GridManager.AdditionalPuzzleSetPosition(PositionDelta, additionalRealCoord, additionalRightCoord);
                        // Only the row part of the shift matters for a vertical drag.
                        ShiftVersion.Set(Shift.Row);
                        if (ShiftVersion.Changed)
                            StateMachineStpSmLoc.PlaySound(SoundType.Puzzle5_Drag);
                    }
                    break;
            }
            // Release is checked after this frame's positions are applied, so StopDrag uses the
            // final Shift and PositionDelta.
            if (!Input.GetMouseButton(0))
                StopDrag();
        }


        private void StopDrag()
        {
            // A press that never passed the threshold ends with no move and no effect.
            if (DragDirection != Puzzle5Progress.DragDirectionType.None)
            {
                MoveResult moveResult = Progress.Move(DragedTile.RealCoord, DragDirection, Shift, PositionDelta);
                FxController.Execute(moveResult);
            }
            // Resets the drag state so the next press starts clean.
            DragedTileList.Clear();
            Drag = false;
            DragedTile = null;
        }

        private void SetDragShift(Vector3 positionDelta)
        {
            foreach (Puzzle5TileRender render in DragedTileList)
            {
                Index2<RealCoord> newRealCoord = render.RealCoord.Plus(Shift);
                // Each line tile moves by the dragged tile's Shift and offset; the shifted
                // coordinate goes through SetInfoReal.Mod before it is used.
                newRealCoord = Progress.SetInfoReal.Mod(newRealCoord);
                render.SetPosition(newRealCoord, positionDelta);
            }
        }

        private void SelectDirection(Puzzle5Progress.DragDirectionType directionType)
        {
            DragDirection = directionType;
            // Progress.GetList yields the right coordinates of the whole line; the dragged tile is
            // skipped by comparing its RightCoord.
            foreach (Index2<RightCoord> index in Progress.GetList(DragedTile.RealCoord, directionType))
            {
                if (DragedTile.RightCoord != index)
                    DragedTileList.Add(GridManager.GetPuzzleTile(index));
            }
        }

        //tilePosition - position instead of widget in current coordinate
        //projectorVar - projector column or rows from realcoord
        //projectorConst - projector row or column from realcoord
        private Index2<RealCoord> DragUpdateDirection<T1, T2>(Vector3 tilePosition, IProjector<RealCoord, T1> projectorVar, IProjector<RealCoord, T2> projectorConst, out bool isMin, out bool isMax)
            where T1 : SetInfo1<T1>
            where T2 : SetInfo1<T2>
        {
            // The cell under the dragged position is clamped to the set's min to max along the
            // varying axis. Its other axis is copied from the dragged tile, so the result stays in
            // the tile's own line. isMin and isMax report whether the clamped cell is an end.
            Index2<RealCoord> tileCoord = PuzzleHelper.GetCoord<RealCoord>(tilePosition);
            Index1<T1> tileEl = projectorVar.GetProj(tileCoord);
            Index1<T1> parentMinEl = projectorVar.SetInfo.MinIndex;
            Index1<T1> parentMaxEl = projectorVar.SetInfo.MaxIndex;
            // Both bounds are tested against the unclamped element, so at most one of them can
            // apply.
            if (tileEl.Compare(parentMinEl) == CompareResult.Less)
                projectorVar.SetProj(ref tileCoord, parentMinEl);
            if (tileEl.Compare(parentMaxEl) == CompareResult.Greater)
                projectorVar.SetProj(ref tileCoord, parentMaxEl);
            projectorConst.CopyProj(ref tileCoord, DragedTile.RealCoord);
            isMin = projectorVar.GetProj(tileCoord) == parentMinEl;
            isMax = projectorVar.GetProj(tileCoord) == parentMaxEl;
            return tileCoord;
        }

        private void NoDragUpdate()
        {
            Puzzle5TileRender selectedTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (selectedTile != null)
            {
                // A drag can start only on a tile whose real coordinate occurs in Progress.Array.
                if (ArrayHelper.FindIndex(Progress.Array, i => selectedTile.RealCoord == i).IsJust)
                {
                    GridManager.ShowSelection(selectedTile, 1.0f);
                    // The !Drag guard stops a second press from restarting a drag already in
                    // progress.
                    if (Input.GetMouseButtonDown(0) && !Drag)
                    {
                        DragDirection = Puzzle5Progress.DragDirectionType.None;
                        Drag = true;
                        DragedTile = selectedTile;
                        TileStart = selectedTile.CurrentPosition;
                        Vector3 mousePos = GridManager.GetMousePosition(Camera, 0.5f);
                        Vector3 selectedTilePos = selectedTile.CurrentPosition;
                        TileDelta = selectedTilePos - mousePos;
                    }
                }
            }
            else
                GridManager.HideSelection();
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle5Description);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // The base update still runs when disabled; only input handling is skipped.
            if (!Enable)
                return;

            if (Drag)
                DragUpdate();
            else
                NoDragUpdate();

        }
    }
}
