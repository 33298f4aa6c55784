/*
 * Turns the sliding puzzle's effect processes into grid changes: a move effect animates one tile
 * render toward a cell and plays the move sound, and a show-hole effect reveals every tile. Both
 * kinds get a generic PuzzleFxProcessRender. Any other kind gets null from
 * GetPuzzleFxProcessRender, and Execute throws for it.
 */
using System;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle4FxController : PuzzleFxController<Puzzle4GridManager>
    {
        public Puzzle4FxController(IStateMachineSm stateMachineSm, Puzzle4GridManager puzzle4GridManager) : base(stateMachineSm, puzzle4GridManager)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is FifteenShowHoleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle4GridManager>(this, fxProcess);
            }
            else if (fxProcess is FifteenMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle4GridManager>(this, fxProcess);
            }
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is FifteenMovePuzzleFxProcess)
            {
                FifteenMovePuzzleFxProcess fifteenMovePuzzleFxProcess = fxProcess as FifteenMovePuzzleFxProcess;

                // TileRightPosition picks the render by its home coordinate; TileRealPosition is
                // the cell it should travel to.
                GridManager.Move(fifteenMovePuzzleFxProcess.TileRightPosition, fifteenMovePuzzleFxProcess.TileRealPosition);

                StateMachineSm.PlaySound(SoundType.Puzzle4Move);
            }
            else if (fxProcess is FifteenShowHoleFxProcess)
            {
                GridManager.ShowHoles();
            }
            else
            {
                throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
            }
        }
    }
}
