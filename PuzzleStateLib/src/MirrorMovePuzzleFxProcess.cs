/*
 * Effect record naming two tile positions by RightCoord index for a mirror move, in the
 * PuzzleSimple group; both are fixed once built.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace PuzzleStateLib
{
	class MirrorMovePuzzleFxProcess: FxProcess
	{
		public readonly Index2<RightCoord> TileRightCoord1;
		public readonly Index2<RightCoord> TileRightCoord2;

		public MirrorMovePuzzleFxProcess(Index2<RightCoord> tileRightCoord1, Index2<RightCoord> tileRightCoord2): base(GroupType.PuzzleSimple)
		{
			TileRightCoord1 = tileRightCoord1;
			TileRightCoord2 = tileRightCoord2;
		}
	}
}
