/*
 * Turns mouse input into tile swaps for the adjacent-swap puzzle. Pressing over a tile starts a
 * drag and highlights it. While the button stays down, each move onto a different neighbouring
 * tile calls Progress.Move, which swaps the two tiles, and hands the resulting effects to the FX
 * controller. Releasing the button, over a tile or not, ends the drag and hides the highlight. The
 * base controller builds the progress, grid manager and FX controller through the Construct
 * overrides.
 */
using System;
using UnityEngine;
using CategoryTheoryLib;
using StateMachineDataLib;
using DataBaseLib;
using GuiLib;
using UtilsLib;
using InterfacesLib;

namespace PuzzleStateLib {
    class Puzzle11Controller :
        PuzzleController<Puzzle11StartSettings, Puzzle11Progress, Puzzle11GridManager, Puzzle11FxController> {

        bool Drag = false;
        Index2<RealCoord> SelectedRealCoord;

        public Puzzle11Controller(LevelNumber levelNumber, Puzzle11StartSettings puzzle11StartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine)
            : base(levelNumber, puzzle11StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine) {
        }

        protected override Puzzle11Progress ConstructPuzzleProgress(System.Random random, Puzzle11StartSettings startSettings) {
            return new Puzzle11Progress(random, startSettings);
        }
        protected override Puzzle11GridManager ConstructGridManager(Puzzle11Progress progress) {
            return new Puzzle11GridManager(progress, this.StateMachineData.AssetBundleManager);
        }
        protected override Puzzle11FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle11GridManager gridManager) {
            return new Puzzle11FxController(stateMachineSm, gridManager);
        }
        protected override void OnWin() {
            GridManager.HideSelection();
        }
        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle11Description);
        }
        public override void OnUpdate(float elapse) {
            base.OnUpdate(elapse);
            // base.OnUpdate runs even while disabled, so animations keep advancing. Only input
            // handling stops.
            if (!Enable) return;
            // Leave if disabled.
            var selectTile = GridManager.GetSelectedPuzzleTile(Camera);
            // Get tile on mouse.
            if (selectTile != null) {
                // Maps the tile under the pointer back to its home cell through its current real
                // cell. Nothing means the render and progress disagree, and a drag can't start
                // then.
                var selectRightCoord = Progress.Array.FindIndex(i => selectTile.RealCoord == i);
                // Get index in rightIndex.

                if (selectRightCoord.IsJust && Input.GetMouseButtonDown(0) && !Drag) {

                    Drag = true;
                    SelectedRealCoord = selectTile.RealCoord;
                    GridManager.ShowSelection(GridManager.PuzzleTile.Get(selectRightCoord.Value), 1);

                    // Input start and tile is drag.
                }
                if (Drag && Input.GetMouseButton(0)) {
                    // A swap happens only when no effect is playing, the pointer is on another
                    // tile and the cells are adjacent. This stops a held drag from queueing swaps
                    // faster than they animate.
                    if (!FxController.InProcess() &&  SelectedRealCoord != selectTile.RealCoord  && Progress.CanMove(SelectedRealCoord, selectTile.RealCoord)) {
                        var result = Progress.Move(SelectedRealCoord, selectTile.RealCoord);
                        FxController.Execute(result);
                        // The dragged tile now occupies the hovered cell, so later swaps must
                        // start from there.
                        SelectedRealCoord = selectTile.RealCoord;
                    }

                    // Input continues and tile changed. After Moving previous tile and new Tile are exchanged - it is necessary to know the new Tile.
                }
                else if (Drag && !Input.GetMouseButton(0)) {
                    Drag = false;
                    GridManager.HideSelection();
                    // Input ends.
                }
            } else if (Drag && !Input.GetMouseButton(0)) {
                Drag = false;
                GridManager.HideSelection();
            }
        }
    }
}
