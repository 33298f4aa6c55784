/*
 * Drives the drag-and-drop puzzle: the base class builds progress, grid manager and fx controller
 * through the factory overrides, and each frame this turns mouse input into progress calls. A
 * press on a tile whose real coordinate the progress can locate starts a drag. While the button
 * stays down, the dragged tile follows the mouse. On release, the mouse position is projected onto
 * a tile coordinate and the drag ends. Every progress call returns an fx process that goes
 * straight to the fx controller, which animates the grid.
 */
#pragma warning disable 108, 114, 628
using System;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;

namespace PuzzleStateLib
{
    class Puzzle10Controller : PuzzleController<Puzzle10StartSettings, Puzzle10Progress, Puzzle10GridManager, Puzzle10FxController>
    {
        public Puzzle10Controller(LevelNumber levelNumber, Puzzle10StartSettings puzzle10StartSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui, PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui, StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine)
            :
                base(levelNumber, puzzle10StartSettings, puzzlePanelGui, puzzleTopRightPanelGui, puzzleTopLeftPanelGui, puzzleHelpPanelGui, puzzleCompletedPanelGui, puzzleWinPanelGui, fadePanelGui, stateMachineData, stateMachineStpSmLoc, stateMachine)
        {
        }

        #region Implementation of PuzzleController<Puzzle10StartSettings,Puzzle10Progress,Puzzle10GridManager,Puzzle10FxController>

        protected override Puzzle10Progress ConstructPuzzleProgress(System.Random random, Puzzle10StartSettings startSettings)
        {
            return new Puzzle10Progress(random, startSettings);
        }

        protected override Puzzle10GridManager ConstructGridManager(Puzzle10Progress progress)
        {
            return new Puzzle10GridManager(progress, this.StateMachineData.AssetBundleManager);
        }

        protected override Puzzle10FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, Puzzle10GridManager gridManager)
        {
            return new Puzzle10FxController(stateMachineSm, gridManager);
        }

        /// <summary>
        /// On a win the hover marker is hidden so it does not stay over the finished picture.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle10Description);
        }

        /// <summary>
        /// The base update always runs first; all input handling below is skipped while the
        /// controller is disabled.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            if (!this.Enable)
            {
                return;
            }

            // The hover marker follows the tile under the mouse at z 1.0 and is cleared when no
            // tile is under the cursor.
            var puzzle10TileRender = GridManager.GetSelectedPuzzleTile(Camera);

            if (puzzle10TileRender != null)
            {
                GridManager.ShowSelection(puzzle10TileRender, 1.0f);
            }
            else
            {
                GridManager.HideSelection();
            }

            if (puzzle10TileRender != null)
            {
                // FindIndex returns a Maybe; a tile whose real coordinate the progress cannot
                // locate is ignored for dragging.
                var tileCoord = Progress.FindIndex(puzzle10TileRender.RealCoord);
                if (tileCoord.IsJust)
                {
                    // A drag starts only on the frame the button goes down and only when no drag
                    // is running, so a second press cannot replace the current drag.
                    if (Input.GetMouseButtonDown(0) && !this.Progress.IsDrag())
                    {
                        var fxProcess = Progress.StartDrag(tileCoord.Value);
                        FxController.Execute(fxProcess);
                    }
                }
            }

            // While held, the dragged tile is moved to the mouse at depth 2.0 each frame. It is
            // looked up through SelectedTileCoord.Value, so the progress must hold a selected
            // coordinate whenever IsDrag is true.
            if (this.Progress.IsDrag() && Input.GetMouseButton(0))
            {
                var position = GridManager.GetMousePosition2(SceneHierarchy.Camera, 2.0f);
                var tile = GridManager.GetPuzzleTile(this.Progress.SelectedTileCoord.Value);
                tile.SetPosition(position);
            }

            // On release the mouse position becomes a real coordinate, and the real set info's
            // projector maps it to the tile coordinate passed to EndDrag.
            if (this.Progress.IsDrag() && !Input.GetMouseButton(0))
            {
                var position = GridManager.GetMousePosition2(SceneHierarchy.Camera, 2.0f);
                var coord = PuzzleHelper.GetCoord<RealCoord>(position);
                var tileCoord = this.Progress.SetInfoReal.Projector2.GetProj(coord);

                var fxProcess = Progress.EndDrag(tileCoord);
                FxController.Execute(fxProcess);
            }
        }

        #endregion
    }
}
