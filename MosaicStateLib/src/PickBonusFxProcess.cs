/*
 * Request for a bonus pickup at a grid cell with its bonus type, placed in the BonusFly group; it
 * is the request type that MoneyFxProcessRender takes.
 */
using CategoryTheoryLib;
using DataBaseLib;
using InterfacesLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
	public class PickBonusFxProcess : FxProcess
	{
		public readonly Index2<LevelGrid> CellCoord;
		public readonly BonusType BonusType;

		public PickBonusFxProcess(Index2<LevelGrid> cellCoord, BonusType bonusType)
			: base(GroupType.BonusFly)
		{
			CellCoord = cellCoord;
			BonusType = bonusType;
		}
	}
}
