/*
 * Effect record with no data for the Fifteen show-hole effect, in the PuzzleSimple group.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;

namespace PuzzleStateLib
{
	class FifteenShowHoleFxProcess: FxProcess
	{
		public FifteenShowHoleFxProcess(): base(GroupType.PuzzleSimple)
		{
		}
	}
}
