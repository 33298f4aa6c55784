/*
 * Runs the memory-match puzzle. It plugs Puzzle2Progress, Puzzle2GridManager and
 * Puzzle2FxController into the generic puzzle controller, and each frame turns the hovered tile
 * and a left mouse click into a move. The progress object decides each move's outcome and returns
 * a move result, which goes to the fx controller for playback. The description text shows the
 * required match count.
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
    class Puzzle2Controller : PuzzleController<Puzzle2StartSettings, Puzzle2Progress, Puzzle2GridManager, Puzzle2FxController>
    {
        public Puzzle2Controller(LevelNumber levelNumber, Puzzle2StartSettings puzzle2StartSettings, PuzzlePanelGui puzzlePanelGui,
                                 PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, 
                                 PuzzleHelpPanelGui puzzleHelpPanelGui,
                                 PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui,
                                 FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine) :
            base(levelNumber, puzzle2StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui,
                 fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        protected override Puzzle2Progress ConstructPuzzleProgress(System.Random random, Puzzle2StartSettings startSettings)
        {
            return new Puzzle2Progress(random, startSettings);
        }

        protected override Puzzle2GridManager ConstructGridManager(Puzzle2Progress progress)
        {
            return new Puzzle2GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle2FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle2GridManager gridManager)
        {
            return new Puzzle2FxController(stateMachineSm, gridManager);
        }

        protected override void OnWin()
        {
        }

        protected override string GetPuzzleDesription()
        {
            var description = StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle2Description);
            // With MatchCount 3, for example, every "{count}" in the localized text becomes "3".
            description = description.Replace("{count}", StartSettings.MatchCount.ToString());
            return description;
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // Input handling stops here while the controller is disabled; base.OnUpdate has
            // already run by this point.
            if (!Enable)
            {
                return;
            }
            var selectedPuzzleTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (selectedPuzzleTile != null)
            {
                // A hovered tile that is already solved, or whose render is still face up, counts
                // as no hover. It gets neither a highlight nor a click.
                if ((Progress.Solved[selectedPuzzleTile.RightCoord]) || !selectedPuzzleTile.CanbeSelected())
                {
                    selectedPuzzleTile = null;
                }
            }
            if (selectedPuzzleTile != null)
            {
                GridManager.ShowSelection(selectedPuzzleTile, 1f);
            }
            else
            {
                GridManager.HideSelection();
            }
            // Open throws when CanOpen is false, so the check is required. CanOpen reads the
            // progress state, which changes as soon as Open runs. The tile's own Opened flag
            // changes only when its open effect starts, so the two can briefly differ.
            if (selectedPuzzleTile != null && Input.GetMouseButtonDown(0) && Progress.CanOpen(selectedPuzzleTile.RightCoord))
            {
                var moveResult = Progress.Open(selectedPuzzleTile.RightCoord);
                // One click can yield several effect processes, such as open, delay, hide or
                // close. They all travel together in the move result.
                FxController.Execute(moveResult);
            }
        }
    }
}
