/*
 * Runs effects for the adjacent-swap puzzle. Only MirrorMovePuzzleFxProcess is handled: it gets a
 * render object, and executing it swaps the two tile renders and plays the move sound. Other
 * effect types get no render, and Execute throws for them.
 */
using System;
using UtilsLib;
using GuiLib;
using StateMachineDataLib;
using InterfacesLib;

namespace PuzzleStateLib {
    class Puzzle11FxController : PuzzleFxController<Puzzle11GridManager> {
        public Puzzle11FxController(IStateMachineSm stateMachineSm, Puzzle11GridManager puzzle11GridManager) : base(stateMachineSm, puzzle11GridManager) { }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is MirrorMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle11GridManager>(this, fxProcess);
            }

            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is MirrorMovePuzzleFxProcess)
            {
                var mirrorMirrorMovePuzzleFxProcess = (fxProcess as MirrorMovePuzzleFxProcess);

                GridManager.Move(mirrorMirrorMovePuzzleFxProcess.TileRightCoord1, mirrorMirrorMovePuzzleFxProcess.TileRightCoord2);
                StateMachineSm.PlaySound(SoundType.SimpleMove);
            }
            else
            {
                throw new Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
            }
        }
    }
}
