/*
 * Carries a new panel value for one bonus type and a pick-sound flag.
 */
using DataBaseLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RefreshPanelFxProcess : FxProcess
    {
        public readonly BonusType BonusType;
        public readonly int Value;
        public readonly bool PickSound;

        public RefreshPanelFxProcess(BonusType bonusType, int value, bool pickSound, GroupType group)
            : base(group)
        {
            BonusType = bonusType;
            Value = value;
            PickSound = pickSound;
        }

        public override bool IsStakable(FxProcess other)
        {
            // Stacks only with a RefreshPanelFxProcess of the same BonusType and Group, for
            // example two PlusMove refreshes in one group; Value and PickSound are ignored, and a
            // null other gives false.
            if (other is RefreshPanelFxProcess)
            {
                var a = other as RefreshPanelFxProcess;
                return BonusType == a.BonusType && Group == other.Group;
            }

            return false;
        }
    }
}
