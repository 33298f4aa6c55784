/*
 * Effect record with no data, marking a deselection in the PuzzleSimple group.
 */
using StateMachineDataLib;

namespace PuzzleStateLib
{
	class DeselectPuzzleFxProcess: FxProcess
	{
		public DeselectPuzzleFxProcess(): base(GroupType.PuzzleSimple)
		{
		}
	}
}
