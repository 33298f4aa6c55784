/*
 * Fx process in the PuzzleSimple group that carries two tiles, each given by a right coordinate
 * and a real coordinate. The number suffixes pair the fields: RightTileCoord1 with RealTileCoord1
 * and RightTileCoord2 with RealTileCoord2.
 */
using StateMachineDataLib;
using CategoryTheoryLib;

namespace PuzzleStateLib
{
    internal class SwapPuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> RightTileCoord1;
        public readonly Index2<RightCoord> RightTileCoord2;
        public readonly Index2<RealCoord> RealTileCoord1;
        public readonly Index2<RealCoord> RealTileCoord2;

        public SwapPuzzleFxProcess(Index2<RightCoord> rightTileCoord1, Index2<RightCoord> rightTileCoord2, Index2<RealCoord> realTileCoord1, Index2<RealCoord> realTileCoord2) : base(GroupType.PuzzleSimple)
        {
            RightTileCoord1 = rightTileCoord1;
            RightTileCoord2 = rightTileCoord2;
            RealTileCoord1 = realTileCoord1;
            RealTileCoord2 = realTileCoord2;
        }
    }
}
