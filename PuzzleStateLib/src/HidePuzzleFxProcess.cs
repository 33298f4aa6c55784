/*
 * Effect record carrying a list of RightCoord tile positions for a hide effect in the PuzzleSimple
 * group; the list is stored as given.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using System.Collections.Generic;

namespace PuzzleStateLib
{
	class HidePuzzleFxProcess: FxProcess
	{
		public readonly List<Index2<RightCoord>> TilePositionList;

		public HidePuzzleFxProcess(List<Index2<RightCoord>> tilePositionList): base(GroupType.PuzzleSimple)
		{
			TilePositionList = tilePositionList;
		}
	}
}
