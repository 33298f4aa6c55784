/*
 * Turns the drag puzzle's fx processes into visual changes on the grid manager.
 * GetPuzzleFxProcessRender wraps each of three recognised types (move, drop, show hole) in the
 * same generic render and returns null for anything else. Execute applies the effect: a move
 * animates the tile found by the process's right coordinate to its real coordinate, a drop sends
 * that tile there through MoveImpTo, and show hole asks the grid manager to show every tile.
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
    class Puzzle10FxController : PuzzleFxController<Puzzle10GridManager>
    {
        #region Construction

        public Puzzle10FxController(IStateMachineSm stateMachineSm, Puzzle10GridManager puzzle10GridManager)
            :
                base(stateMachineSm, puzzle10GridManager)
        {
        }

        #endregion

        #region Implementation of IStateMachineFxController

        /// <summary>
        /// All three recognised types get an identical wrapper; a null result means this controller
        /// supplies no render for the process.
        /// </summary>
        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            var puzzle10MovePuzzleFxProcess = fxProcess as Puzzle10MovePuzzleFxProcess;
            if (puzzle10MovePuzzleFxProcess != null)
            {
                return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
            }

            var puzzle10DropPuzzleFxProcess = fxProcess as Puzzle10DropPuzzleFxProcess;
            if (puzzle10DropPuzzleFxProcess != null)
            {
                return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
            }

            var puzzle10ShowHoleFxProcess = fxProcess as Puzzle10ShowHoleFxProcess;
            if (puzzle10ShowHoleFxProcess != null)
            {
                return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
            }

            return null;
        }

        /// <summary>
        /// Types are tested in the order move, show hole, drop; any other process type throws with
        /// its type name. A new process kind therefore has to be handled here, and also in
        /// GetPuzzleFxProcessRender if it needs a render.
        /// </summary>
        public override void Execute(FxProcess fxProcess)
        {
            var puzzle10MovePuzzleFxProcess = fxProcess as Puzzle10MovePuzzleFxProcess;
            if (puzzle10MovePuzzleFxProcess != null)
            {
                var fxProcess10 = puzzle10MovePuzzleFxProcess;
                var tile = GridManager.GetPuzzleTile(fxProcess10.RightCoord);
                tile.MoveTo(fxProcess10.RealCoord);
            }
            else
            {
                var puzzle10ShowHoleFxProcess = fxProcess as Puzzle10ShowHoleFxProcess;
                if (puzzle10ShowHoleFxProcess != null)
                {
                    GridManager.ShowHole();
                }
                else
                {
                    var puzzle10DropPuzzleFxProcess = fxProcess as Puzzle10DropPuzzleFxProcess;
                    if (puzzle10DropPuzzleFxProcess != null)
                    {
                        var fxProcess10 = puzzle10DropPuzzleFxProcess;
                        var tile = GridManager.GetPuzzleTile(fxProcess10.RightCoord);
                        // Unlike a move, a drop positions the tile through MoveImpTo.
                        tile.MoveImpTo(fxProcess10.RealCoord);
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
