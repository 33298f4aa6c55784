/*
 * Fx process in the PuzzleSimple group that carries one tile's right coordinate.
 */
using StateMachineDataLib;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class SelectPuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> TileCoord;

        public SelectPuzzleFxProcess(Index2<RightCoord> tileCoord) : base(GroupType.PuzzleSimple)
        {
            TileCoord = tileCoord;
        }
    }
}
