/*
 * Fx process in the PuzzleSimple group that carries one tile's right coordinate and an integer
 * direction change.
 */
using StateMachineDataLib;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class RotatePuzzleFxProcess : FxProcess
    {
        public readonly int DirectionChange;
        public readonly Index2<RightCoord> TileCoord;

        public RotatePuzzleFxProcess(Index2<RightCoord> tileCoord, int directionChange) : base(GroupType.PuzzleSimple)
        {
            TileCoord = tileCoord;
            DirectionChange = directionChange;
        }
    }
}
