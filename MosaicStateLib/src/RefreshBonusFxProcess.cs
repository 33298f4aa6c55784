/*
 * Carries a bonus type, its new BonusState and whether to play the pick sound, for the render to
 * apply. The queue group is chosen by the caller, and the process never stacks with any other.
 */
using DataBaseLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RefreshBonusFxProcess : FxProcess
    {
        public readonly BonusType BonusType;
        public readonly BonusState BonusState;
        public readonly bool PickSound;

        public RefreshBonusFxProcess(BonusType bonusType, BonusState bonusState, bool pickSound, GroupType group)
            : base(group)
        {
            BonusType = bonusType;
            BonusState = bonusState;
            PickSound = pickSound;
        }

        public override bool IsStakable(FxProcess other)
        {
            return false;
        }
    }
}
