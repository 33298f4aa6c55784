/*
 * Fx process in the PuzzleSimple group that carries a column mapping from right column index to
 * real column index. The static Constructor only calls the public constructor.
 */
using StateMachineDataLib;
using System.Collections.Generic;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class Puzzle6MoveColumnFxProcess : FxProcess
    {
        /// <summary>
        /// Holds the caller's dictionary itself, not a copy.
        /// </summary>
        public readonly Dictionary<Index1<RightColumn>, Index1<RealColumn>> List;

        public Puzzle6MoveColumnFxProcess(Dictionary<Index1<RightColumn>, Index1<RealColumn>> list) : base(GroupType.PuzzleSimple)
        {
            List = list;
        }

        public static Puzzle6MoveColumnFxProcess Constructor(Dictionary<Index1<RightColumn>, Index1<RealColumn>> list)
        {
            return new Puzzle6MoveColumnFxProcess(list);
        }
    }
}
