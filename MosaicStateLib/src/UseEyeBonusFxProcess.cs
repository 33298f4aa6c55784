using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    /// <summary>
    /// Names the cell to reveal with the eye bonus. It is queued in the BonusCellOpen group.
    /// </summary>
    public class UseEyeBonusFxProcess : FxProcess
    {
        public readonly Index2<LevelGrid> CellCoord;

        public UseEyeBonusFxProcess(Index2<LevelGrid> cellCoord)
            : base(GroupType.BonusCellOpen)
        {
            CellCoord = cellCoord;
        }
    }
}
