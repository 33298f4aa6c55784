/*
 * Effect record carrying a list of RightCoord tile positions for a close effect in the
 * PuzzleSimple group; the list is stored as given.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using System.Collections.Generic;

namespace PuzzleStateLib
{
	class ClosePuzzleFxProcess: FxProcess
	{
		public readonly List<Index2<RightCoord>> TilePositionList;

		public ClosePuzzleFxProcess(List<Index2<RightCoord>> tilePositionList): base(GroupType.PuzzleSimple)
		{
			TilePositionList = tilePositionList;
		}
	}
}
