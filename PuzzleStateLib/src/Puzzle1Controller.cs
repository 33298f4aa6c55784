/*
 * Drives the swap puzzle: the base class builds progress, grid manager and fx controller through
 * the overrides, and each frame this shows a green hover marker on the tile under the mouse. On a
 * click it picks one of three progress actions. With a different tile already selected, the two
 * are swapped; clicking the selected tile again deselects it; otherwise the clicked tile becomes
 * the selection. Each action returns an fx process or move result that goes straight to the fx
 * controller.
 */
#pragma warning disable 108, 114, 628
using System;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;

namespace PuzzleStateLib
{
    class Puzzle1Controller : PuzzleController<Puzzle1StartSettings, Puzzle1Progress, Puzzle1GridManager, Puzzle1FxController>
    {
        public Puzzle1Controller(LevelNumber levelNumber, Puzzle1StartSettings startSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine)
            :
                base(levelNumber, startSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        #region Override

        protected override Puzzle1Progress ConstructPuzzleProgress(System.Random random, Puzzle1StartSettings startSettings)
        {
            return new Puzzle1Progress(random, startSettings);
        }

        protected override Puzzle1GridManager ConstructGridManager(Puzzle1Progress progress)
        {
            return new Puzzle1GridManager(progress, this.StateMachineData.AssetBundleManager);
        }

        protected override Puzzle1FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle1GridManager gridManager)
        {
            return new Puzzle1FxController(stateMachineSm, gridManager);
        }

        /// <summary>
        /// The base update always runs first; hover and click handling are skipped while the
        /// controller is disabled.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            if (!this.Enable)
            {
                return;
            }

            var puzzle1TileRender = GridManager.GetSelectedPuzzleTile(Camera);

            if (puzzle1TileRender != null)
            {
                GridManager.ShowSelection1(puzzle1TileRender, 1f);
            }
            else
            {
                GridManager.HideSelection1();
            }

            // The branch order matters: CanMove holds only when some other tile is selected, and
            // SelectedSame only when this one is, so Select is reached only with nothing selected.
            // Example: select (1,2) and then click (0,0) to swap; clicking (1,2) a second time
            // deselects it.
            if (puzzle1TileRender != null && Input.GetMouseButtonDown(0))
            {
                if (Progress.CanMove(puzzle1TileRender.RightCoord))
                {
                    var move = Progress.Move(puzzle1TileRender.RightCoord);
                    FxController.Execute(move);
                }
                else if (Progress.SelectedSame(puzzle1TileRender.RightCoord))
                {
                    var deselect = Progress.Deselect();
                    FxController.Execute(deselect);
                }
                else
                {
                    var select = Progress.Select(puzzle1TileRender.RightCoord);
                    FxController.Execute(select);
                }
            }
        }

        /// <summary>
        /// Both markers, hover and selected, are hidden once the puzzle is won.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection1();
            GridManager.HideSelection2();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle1Description);
        }

        #endregion
    }
}
