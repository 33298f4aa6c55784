/*
 * Plays the effects of the swap puzzle. A select highlights a tile with the second (red) marker
 * and sounds, and a deselect hides that marker. A swap starts both tiles moving toward each
 * other's cells, hides both markers and plays the swap sound. Only swaps get a process render; an
 * effect type Execute does not handle throws.
 */
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System;
using UtilsLib;


namespace PuzzleStateLib
{
    class Puzzle8FxController : PuzzleFxController<Puzzle8GridManager>
    {
        public Puzzle8FxController(IStateMachineSm stateMachineSm,
                                   Puzzle8GridManager puzzle8GridManager) 
            : base(stateMachineSm, puzzle8GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is SwapPuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle8GridManager>(this, fxProcess);
            }
            // A null render means no process render is made for select or deselect.
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is SelectPuzzleFxProcess)
            {
                var selectPuzzleFxProcess = fxProcess as SelectPuzzleFxProcess;
                GridManager.ShowSelection2(selectPuzzleFxProcess.TileCoord, 1);
                StateMachineSm.PlaySound(SoundType.PuzzleSelect);
                return;
            }
            if (fxProcess is DeselectPuzzleFxProcess)
            {
                var deselectPuzzleFxProcess = fxProcess as DeselectPuzzleFxProcess;
                GridManager.HideSelection2();
                return;
            }
            if (fxProcess is SwapPuzzleFxProcess)
            {
                var swapPuzzleFxProcess = fxProcess as SwapPuzzleFxProcess;
                // Tile 1 goes from cell 2's... tile 1 is moved with cell 2 as target and cell 1 as
                // source; tile 2 gets the reverse, so they exchange places.
                var puzzleTile1 = GridManager.GetPuzzleTile(swapPuzzleFxProcess.RightTileCoord1);
                puzzleTile1.MoveTo(swapPuzzleFxProcess.RealTileCoord2,
                                   swapPuzzleFxProcess.RealTileCoord1, 2f);
                var puzzleTile2 = GridManager.GetPuzzleTile(swapPuzzleFxProcess.RightTileCoord2);
                puzzleTile2.MoveTo(swapPuzzleFxProcess.RealTileCoord1,
                                   swapPuzzleFxProcess.RealTileCoord2, 2.2f);
                // Both markers are cleared, so no highlight stays on a cell the tile has left.
                GridManager.HideSelection1();
                GridManager.HideSelection2();
                StateMachineSm.PlaySound(SoundType.PuzzleSwap);
                return;
            }
            throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
        }
    }
};
