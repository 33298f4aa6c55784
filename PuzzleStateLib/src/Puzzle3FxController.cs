/*
 * Plays rotation-puzzle effects. Rotate processes get the generic puzzle renderer, and executing
 * one turns the tile at its coordinate by the process's direction change and plays the move sound.
 */
using System;
using InterfacesLib;

using StateMachineDataLib;
using UtilsLib;
using GuiLib;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    class Puzzle3FxController : PuzzleFxController<Puzzle3GridManager>
    {
        public Puzzle3FxController(IStateMachineSm stateMachineSm, Puzzle3GridManager puzzle3GridManager) : base(stateMachineSm, puzzle3GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is RotatePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle3GridManager>(this, fxProcess);
            }
            // Any other process gets no renderer here and is an error in Execute.
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is RotatePuzzleFxProcess)
            {
                var moveFxStateProcess = fxProcess as RotatePuzzleFxProcess;
                GridManager.Rotate(moveFxStateProcess.TileCoord, moveFxStateProcess.DirectionChange);
                StateMachineSm.PlaySound(SoundType.Puzzle3Move);
            }
            else
            {
                throw new Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
            }
        }
    }
}
