/*
 * Turns Puzzle6 column and row move effects into visible changes. Both kinds get the shared
 * PuzzleFxProcessRender, and executing either one moves each listed tile on the grid and plays a
 * tick sound. Any other effect gets no render from GetPuzzleFxProcessRender and makes Execute
 * throw with its type name.
 */
using System;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle6FxController : PuzzleFxController<Puzzle6GridManager>
    {
        public Puzzle6FxController(IStateMachineSm stateMachineSm, Puzzle6GridManager puzzle6GridManager) : base(stateMachineSm, puzzle6GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is Puzzle6MoveColumnFxProcess) return new PuzzleFxProcessRender<Puzzle6GridManager>(this, fxProcess);
            if (fxProcess is Puzzle6MoveRowFxProcess) return new PuzzleFxProcessRender<Puzzle6GridManager>(this, fxProcess);
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is Puzzle6MoveColumnFxProcess)
            {
                var moveFx = fxProcess as Puzzle6MoveColumnFxProcess;
                // Each entry's key and value go straight to GridManager.Move, one call per tile,
                // followed by a single sound for the whole move.
                foreach (var c in moveFx.List) GridManager.Move(c.Key, c.Value);
                StateMachineSm.PlaySound(SoundType.BombTikk);
            }
            else if (fxProcess is Puzzle6MoveRowFxProcess)
            {
                var moveFx = fxProcess as Puzzle6MoveRowFxProcess;
                foreach (var c in moveFx.List) GridManager.Move(c.Key, c.Value);
                StateMachineSm.PlaySound(SoundType.BombTikk);
            }
            else { throw new Exception($"Unknown stateFxProcess {(fxProcess).GetType().Name.Envelope()}"); }
        }
    }
}
