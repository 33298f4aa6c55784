/*
 * Effect record naming one tile by its RightCoord index for an open effect, in the PuzzleSimple
 * group.
 */
using CategoryTheoryLib;
using StateMachineDataLib;

namespace PuzzleStateLib
{
	class OpenPuzzleFxProcess: FxProcess
	{
		public readonly Index2<RightCoord> TilePosition;

		public OpenPuzzleFxProcess(Index2<RightCoord> tilePosition): base(GroupType.PuzzleSimple)
		{
			TilePosition = tilePosition;
		}
	}
}
