/*
 * Fx process in the PuzzleSimple group that carries a row mapping from right row index to real row
 * index. The static Constructor only calls the public constructor.
 */
using StateMachineDataLib;
using System.Collections.Generic;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class Puzzle6MoveRowFxProcess : FxProcess
    {
        /// <summary>
        /// Holds the caller's dictionary itself, not a copy.
        /// </summary>
        public readonly Dictionary<Index1<RightRow>, Index1<RealRow>> List;

        public Puzzle6MoveRowFxProcess(Dictionary<Index1<RightRow>, Index1<RealRow>> list) : base(GroupType.PuzzleSimple)
        {
            List = list;
        }

        public static Puzzle6MoveRowFxProcess Constructor(Dictionary<Index1<RightRow>, Index1<RealRow>> list)
        {
            return new Puzzle6MoveRowFxProcess(list);
        }
    }
}
