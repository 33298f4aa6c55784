/*
 * Wires the sliding puzzle's progress, grid and effects controller together and turns mouse input
 * into slides. Pressing over a non-hole tile starts a drag. While the button is held, each time
 * the pointer enters another cell the dragged tile is slid there if the move is legal, and the
 * drag then follows it. Releasing the button ends the drag and hides the highlight, whether or not
 * the pointer is over the grid.
 */
using System;
using System.Linq;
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
    class Puzzle4Controller : PuzzleController<Puzzle4StartSettings, Puzzle4Progress, Puzzle4GridManager, Puzzle4FxController>
    {
        public Puzzle4Controller(LevelNumber levelNumber, Puzzle4StartSettings puzzle4StartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine) : base(levelNumber, puzzle4StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        protected override Puzzle4Progress ConstructPuzzleProgress(Random random, Puzzle4StartSettings startSettings)
        {
            return new Puzzle4Progress(random, startSettings);
        }

        protected override Puzzle4GridManager ConstructGridManager(Puzzle4Progress progress)
        {
            return new Puzzle4GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle4FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle4GridManager gridManager)
        {
            return new Puzzle4FxController(stateMachineSm, gridManager);
        }

        /// <summary>
        /// True from a press on a non-hole tile until the button is seen released;
        /// SelectedRealPosition only means something while it is set.
        /// </summary>
        bool Drag;
        Index2<RealCoord> SelectedRealPosition;
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            if (!Enable)
            {
                return;
            }

            Puzzle4TileColliderRender selectedTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (selectedTile != null)
            {
                // Array maps each tile's home RightCoord to the cell it now occupies, so searching
                // by the hovered cell finds which tile sits there.
                Maybe<Index2<RightCoord>> tileCoord = Progress.Array.FindIndex(i => selectedTile.RealPosition == i);
                if (tileCoord.IsJust)
                {
                    if (Input.GetMouseButtonDown(0) && !Drag)
                    {
                        Index2<RealCoord> realPosition = selectedTile.RealPosition;
                        // Holes can't be grabbed; a press on one is ignored and no drag starts.
                        if (!Progress.HoleArray.Any(hole => hole == realPosition))
                        {
                            Drag = true;
                            SelectedRealPosition = selectedTile.RealPosition;
                            GridManager.ShowSelection(GridManager.PuzzleTile.Get(tileCoord.Value), 1.0f);
                        }
                    }
                }

                if (Drag && Input.GetMouseButton(0))
                {
                    // A move is tried only once the pointer has left the cell the drag is
                    // tracking, so holding still does nothing.
                    if (SelectedRealPosition != selectedTile.RealPosition)
                    {
                        // The slide happens only if the hovered cell is a hole and IsNear the
                        // tracked cell; otherwise the drag waits where it is.
                        if (Progress.CanMove(SelectedRealPosition, selectedTile.RealPosition))
                        {
                            MoveResult moveResult = Progress.Move(SelectedRealPosition, selectedTile.RealPosition);
                            FxController.Execute(moveResult);
                            // The tracked cell follows the tile, so continuing the drag can slide
                            // it on into the next hole.
                            SelectedRealPosition = selectedTile.RealPosition;
                        }
                    }
                }
                else if (Drag && !Input.GetMouseButton(0))
                {
                    Drag = false;
                    GridManager.HideSelection();
                }
            }
            else if (Drag && !Input.GetMouseButton(0))
            {
                Drag = false;
                GridManager.HideSelection();
            }
        }

        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle4Description);
        }
    }
}
