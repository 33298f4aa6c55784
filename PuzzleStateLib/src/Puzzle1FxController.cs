/*
 * Applies the swap puzzle's fx processes to the grid manager. A select shows the second (red)
 * marker on the chosen tile and plays the select sound, and a deselect hides that marker. A swap
 * animates both tiles across each other, hides both markers and plays the swap sound; any other
 * type throws. Only swaps get a render wrapper from GetPuzzleFxProcessRender; every other process
 * gets null there.
 */
#pragma warning disable 108, 114, 628
using System;
using CategoryTheoryLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle1FxController : PuzzleFxController<Puzzle1GridManager>
    {
        #region Construction

        public Puzzle1FxController(IStateMachineSm stateMachineSm, Puzzle1GridManager puzzle1GridManager)
            :
                base(stateMachineSm, puzzle1GridManager)
        {
        }

        #endregion

        #region Implementation of IStateMachineFxController

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            var swapPuzzleFxProcess = fxProcess as SwapPuzzleFxProcess;
            if (swapPuzzleFxProcess != null)
            {
                return new PuzzleFxProcessRender<Puzzle1GridManager>(this, fxProcess);
            }

            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            var selectFxProcess = fxProcess as SelectPuzzleFxProcess;
            if (selectFxProcess != null)
            {
                var selectPuzzleFxProcess = selectFxProcess;
                GridManager.ShowSelection2(selectPuzzleFxProcess.TileCoord, 1.0f);

                StateMachineSm.PlaySound(SoundType.PuzzlePieceSelect);
            }
            else
            {
                var deselectFxProcess = fxProcess as DeselectPuzzleFxProcess;
                if (deselectFxProcess != null)
                {
                    GridManager.HideSelection2();
                }
                else
                {
                    var swapFxProcess = fxProcess as SwapPuzzleFxProcess;
                    if (swapFxProcess != null)
                    {
                        var swapPuzzleFxProcess = swapFxProcess;

                        var puzzle1TileRender1 = GridManager.GetPuzzleTile(swapPuzzleFxProcess.RightTileCoord1);
                        // Each tile is found by its right coordinate and slides from the other
                        // tile's real coordinate to its own new one. The depths 2 and 2.2 keep the
                        // two crossing tiles apart on z.
                        puzzle1TileRender1.MoveTo(swapPuzzleFxProcess.RealTileCoord2, swapPuzzleFxProcess.RealTileCoord1, 2);

                        var puzzle1TileRender2 = GridManager.GetPuzzleTile(swapPuzzleFxProcess.RightTileCoord2);
                        puzzle1TileRender2.MoveTo(swapPuzzleFxProcess.RealTileCoord1, swapPuzzleFxProcess.RealTileCoord2, 2.2f);

                        // Both markers are cleared after a swap, since the progress has already
                        // dropped its selection.
                        GridManager.HideSelection1();
                        GridManager.HideSelection2();

                        StateMachineSm.PlaySound(SoundType.PuzzlePieceSwap);
                    }
                    else
                    {
                        throw new Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
                    }
                }
            }
        }

        #endregion
    }
}
