/*
 * Runs the rotation puzzle. It builds Puzzle3Progress, Puzzle3GridManager and Puzzle3FxController
 * for the generic controller, and each frame highlights the tile under the cursor. A left click on
 * a highlighted tile asks the progress object to rotate it, and the returned move goes to the fx
 * controller. Winning hides the highlight.
 */
using System;

using DataBaseLib;
using StateMachineDataLib;
using CategoryTheoryLib;
using UtilsLib;
using GuiLib;
using InterfacesLib;

using UnityEngine;

namespace PuzzleStateLib
{
    class Puzzle3Controller : PuzzleController<Puzzle3StartSettings, Puzzle3Progress, Puzzle3GridManager, Puzzle3FxController>
    {
        public Puzzle3Controller(LevelNumber levelNumber, Puzzle3StartSettings puzzle3StartSettings, PuzzlePanelGui puzzlePanelGui,
                                 PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui,
                                 PuzzleHelpPanelGui puzzleHelpPanelGui,
                                 PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui,
                                 FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine) :
            base(levelNumber, puzzle3StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui,
                 fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        protected override Puzzle3Progress ConstructPuzzleProgress(System.Random random, Puzzle3StartSettings startSettings)
        {
            return new Puzzle3Progress(random, startSettings);
        }

        protected override Puzzle3GridManager ConstructGridManager(Puzzle3Progress progress)
        {
            return new Puzzle3GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle3FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle3GridManager gridManager)
        {
            return new Puzzle3FxController(stateMachineSm, gridManager);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // Disabled controllers skip input, but base.OnUpdate has already run.
            if (!Enable)
            {
                return;
            }
            var selectedPuzzleTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (selectedPuzzleTile != null)
            {
                GridManager.ShowSelection(selectedPuzzleTile, 1f);
            }
            else
            {
                GridManager.HideSelection();
            }
            // Unlike the memory puzzle, every hovered tile is clickable here, and Rotate is called
            // without any prior check.
            if (selectedPuzzleTile != null && Input.GetMouseButtonDown(0))
            {
                var moveResult = Progress.Rotate(selectedPuzzleTile.RightCoord);
                FxController.Execute(moveResult);
            }
        }

        protected override void OnWin()
        {
            // Clears the hover highlight that may remain from the last frame before the win.
            GridManager.HideSelection();
        }

        protected override string GetPuzzleDesription()
        {
            // The localized description is used as is, with no placeholders filled in.
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle3Description);
        }
    }
}
