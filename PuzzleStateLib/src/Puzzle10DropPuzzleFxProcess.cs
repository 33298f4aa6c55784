/*
 * Effect record for a Puzzle10 drop that pairs a RightCoord index with a RealCoord index, both
 * fixed once built.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace PuzzleStateLib
{
	class Puzzle10DropPuzzleFxProcess: FxProcess
	{
		public readonly Index2<RightCoord> RightCoord;
		public readonly Index2<RealCoord> RealCoord;

		public Puzzle10DropPuzzleFxProcess(Index2<RightCoord> rightCoord, Index2<RealCoord> realCoord): base(GroupType.PuzzleSimple)
		{
			this.RightCoord = rightCoord;
			this.RealCoord = realCoord;
		}
	}
}
