using DataBaseLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    /// <summary>
    /// Marks which bonus is selected. It uses the RefreshBonusPanel group, so it is queued with the other
    /// bonus panel effects.
    /// </summary>
    public class RefreshBonusSelectionFxProcess : FxProcess
    {
        public readonly BonusType BonusType;

        public RefreshBonusSelectionFxProcess(BonusType bonusType)
            : base(GroupType.RefreshBonusPanel)
        {
            BonusType = bonusType;
        }
    }
}
