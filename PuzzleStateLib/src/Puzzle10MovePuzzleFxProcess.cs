/*
 * Effect record for a Puzzle10 move that pairs a RightCoord index with a RealCoord index, both
 * fixed once built.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace PuzzleStateLib
{
	class Puzzle10MovePuzzleFxProcess: FxProcess
	{
		public readonly Index2<RightCoord> RightCoord;
		public readonly Index2<RealCoord> RealCoord;

		public Puzzle10MovePuzzleFxProcess(Index2<RightCoord> rightCoord, Index2<RealCoord> realCoord): base(GroupType.PuzzleSimple)
		{
			this.RightCoord = rightCoord;
			this.RealCoord = realCoord;
		}
	}
}
