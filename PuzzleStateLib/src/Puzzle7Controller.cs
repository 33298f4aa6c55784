/*
 * Drives the drag-to-swap input for the mirror-flip puzzle. Each frame it finds the tile under the
 * cursor and starts a drag on mouse press. While the button is held, it swaps the dragged tile
 * with an adjacent hovered tile. It asks Puzzle7Progress for the move and hands the result to
 * Puzzle7FxController, which animates it through Puzzle7GridManager. Drag and SelectedRealCoord
 * carry the drag across frames, and releasing the button anywhere ends the drag and hides the
 * selection.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle7Controller : PuzzleController<Puzzle7StartSettings,
                                               Puzzle7Progress,
                                               Puzzle7GridManager,
                                               Puzzle7FxController>
    {
        /// <summary>
        /// True from the frame the button goes down on a tile until the frame it is seen released.
        /// </summary>
        bool Drag = false;
        /// <summary>
        /// Grid cell the dragged tile is tracked at; only meaningful while Drag is true.
        /// </summary>
        Index2<RealCoord> SelectedRealCoord;

        public Puzzle7Controller(LevelNumber levelNumber,
                                 Puzzle7StartSettings puzzle7StartSettings,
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
            : base(levelNumber, puzzle7StartSettings, 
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

        protected override Puzzle7Progress ConstructPuzzleProgress(System.Random random,
                                                                   Puzzle7StartSettings startSettings)
        {
            return new Puzzle7Progress(random, startSettings);
        }

        protected override Puzzle7GridManager ConstructGridManager(Puzzle7Progress progress)
        {
            return new Puzzle7GridManager(progress, StateMachineData.AssetBundleManager);
        }

        protected override Puzzle7FxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm,
                                                                           Puzzle7GridManager gridManager)
        {
            return new Puzzle7FxController(stateMachineSm, gridManager);
        }

        /// <summary>
        /// Removes the drag highlight once the puzzle is solved.
        /// </summary>
        protected override void OnWin()
        {
            GridManager.HideSelection();
        }

        protected override string GetPuzzleDesription()
        {
            return StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Puzzle7Description);
        }

        public override void OnUpdate(float elapse)
        {
            // Base update runs first; input is then skipped entirely while the controller is
            // disabled.
            base.OnUpdate(elapse);
            if (!Enable)
                return;
            var selectedTile = GridManager.GetSelectedPuzzleTile(Camera);
            if (selectedTile != null)
            {
                // Maps the hovered tile's grid cell back to the right-coordinate index that holds
                // it in the progress array, so the matching render can be highlighted.
                var maybeIndex = Progress.Array.FindIndex(i => selectedTile.RealCoord == i);
                if (maybeIndex.IsJust)
                {
                    // The !Drag check keeps a repeated press from restarting a drag already under
                    // way.
                    if (Input.GetMouseButtonDown(0) && !Drag)
                    {
                        Drag = true;
                        SelectedRealCoord = selectedTile.RealCoord;
                        GridManager.ShowSelection(GridManager.PuzzleTile.Get(maybeIndex.Value), 1f);
                    }
                }
                if (Drag && Input.GetMouseButton(0))
                {
                    // A move is refused while an animation is still running, when the hovered cell
                    // is the dragged one, or when the two cells are not adjacent.
                    if (!FxController.InProcess() &&
                        SelectedRealCoord != selectedTile.RealCoord &&
                        Progress.CanMove(SelectedRealCoord, selectedTile.RealCoord))
                    {
                        var moveResult = Progress.Move(SelectedRealCoord, selectedTile.RealCoord);
                        FxController.Execute(moveResult);
                        // Carries the drag on from the hovered tile's coordinate, so further
                        // adjacent hovers keep chaining moves in one drag.
                        SelectedRealCoord = selectedTile.RealCoord;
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
    }
};
