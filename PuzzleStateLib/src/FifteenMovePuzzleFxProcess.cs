/*
 * Effect record for a Fifteen move: it pairs a tile's RightCoord index with a RealCoord index, and
 * both are fixed once built.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace PuzzleStateLib
{
	class FifteenMovePuzzleFxProcess: FxProcess
	{
		public readonly Index2<RightCoord> TileRightPosition;
		public readonly Index2<RealCoord> TileRealPosition;

		public FifteenMovePuzzleFxProcess(Index2<RightCoord> tileRightPosition, Index2<RealCoord> tileRealPosition):base(GroupType.PuzzleSimple)
		{
			TileRightPosition = tileRightPosition;
			TileRealPosition = tileRealPosition;
		}
	}
}
