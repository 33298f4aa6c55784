/*
 * Plugs the swap puzzle's progress, grid manager and effect controller into the generic puzzle
 * controller through three factory overrides, then turns pointer input into moves each frame.
 * OnUpdate finds the tile under the pointer, keeps the hover frame in step with it, and on a click
 * sends the tile to Progress as a move, a deselect or a select, passing whatever effect that
 * returns to FxController. The current selection lives in Progress rather than in this controller,
 * so Progress decides what counts as a valid swap.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System.Linq;
using UnityEngine;
using UtilsLib;


namespace PuzzleStateLib
{
    /// <summary>
    /// Controller for the swap puzzle: the player selects one tile, then clicks another it may swap
    /// with.
    /// </summary>
    class Puzzle8Controller : PuzzleController<Puzzle8StartSettings,
                                               Puzzle8Progress,
                                               Puzzle8GridManager,
                                               Puzzle8FxController>
    {
        public Puzzle8Controller(LevelNumber levelNumber,
                                 Puzzle8StartSettings startSettings,
                                 PuzzlePanelGui puzzlePanelGui,
                                 PuzzleTopRightPanelGui puzzleTopRightPanelGui,
                                 PuzzleTopLeftPanelGui puzzleTopLeftPanelGui,
                                 PuzzleHelpPanelGui puzzleHelpPanelGui,
                                 PuzzleCompletedPanelGui puzzleCompletedPanelGui,
                                 PuzzleWinPanelGui puzzleWinPanelGui,
                                 FadePanelGui fadePanelGui,
                                 StateMachineData stateMachineData,
                                 IStateMachineStpSmLoc stateMachineStpSmLoc,
                                 IStateMachine stateMachine)
            : base(levelNumber,
                   startSettings,
                   puzzlePanelGui,
                   puzzleTopRightPanelGui,
                   puzzleTopLeftPanelGui,
                   puzzleHelpPanelGui,
                   puzzleCompletedPanelGui,
                   puzzleWinPanelGui,
                   fadePanelGui,
                   stateMachineData,
                   stateMachineStpSmLoc,
                   stateMachine)
        { }

        /// <summary>
        /// The factory signatures fix a build order: the grid manager needs the finished progress,
        /// and the effect controller needs the grid manager.
        /// </summary>
        protected override Puzzle8Progress ConstructPuzzleProgress(System.Random random,
                                                                   Puzzle8StartSettings startSettings)
        {
            return new Puzzle8Progress(random, startSettings);
        }

        protected override Puzzle8GridManager ConstructGridManager(Puzzle8Progress progress)
        {
            // The grid manager reads the same progress object that later moves change, and it gets
            // the asset bundle manager from the shared state machine data.
            return new Puzzle8GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle8FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm,
                                                                           Puzzle8GridManager gridManager)
        {
            return new Puzzle8FxController(stateMachineSm, gridManager);
        }

        public override void OnUpdate(float elapse)
        {
            // The base update always runs, even while the puzzle is disabled; only this puzzle's
            // pointer handling is skipped by the check below.
            base.OnUpdate(elapse);
            if (!Enable)
                return;
            var selectedTile = GridManager.GetSelectedPuzzleTile(Camera);
            // The hover frame follows the pointer; once a tile is selected it shows only over
            // tiles that can take the swap.
            if (selectedTile == null)
                GridManager.HideSelection1();
            else if (Progress.SelectedTileCoord.IsJust)
            {
                // CanMove takes only the hovered tile, because Progress compares it with the
                // selection it already holds.
                if (Progress.CanMove(selectedTile.RightCoord))
                    GridManager.ShowSelection1(selectedTile, 1);
                else
                    GridManager.HideSelection1();
            }
            else
                GridManager.ShowSelection1(selectedTile, 1);

            // A click is handled in order: swap if allowed, deselect if the same tile, otherwise
            // select this tile.
            if (selectedTile != null && Input.GetMouseButtonDown(0))
            {
                // CanMove is checked first, so a click on a swap target never replaces the current
                // selection.
                if (Progress.CanMove(selectedTile.RightCoord))
                {
                    // Only the target tile is passed; the other side of the swap is the selection
                    // stored in Progress.
                    var moveResult = Progress.Move(selectedTile.RightCoord);
                    FxController.Execute(moveResult);
                }
                else if (Progress.SelectedSame(selectedTile.RightCoord))
                {
                    // Deselect and Select return a single effect process rather than a move
                    // result, and it is run straight away.
                    FxProcess fxProcess = Progress.Deselect();
                    FxController.Execute(fxProcess);
                }
                else
                {
                    FxProcess selectPuzzleFxProcess = Progress.Select(selectedTile.RightCoord);
                    FxController.Execute(selectPuzzleFxProcess);
                }
            }
        }

        /// <summary>
        /// Both selection frames are hidden so that neither stays on the finished grid.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection1();
            GridManager.HideSelection2();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle8Description);
        }
    }
};
