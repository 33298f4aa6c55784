/*
 * Fx process in the PuzzleSimple group that carries no data.
 */
using StateMachineDataLib;

namespace PuzzleStateLib
{
    internal class Puzzle10ShowHoleFxProcess : FxProcess
    {
        public Puzzle10ShowHoleFxProcess() : base(GroupType.PuzzleSimple)
        {
        }
    }

}
