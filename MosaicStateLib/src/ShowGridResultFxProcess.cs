/*
 * Carries a result phase number and a bonus-music flag, queued in the Sync group.
 */
namespace MosaicStateLib
{
    public class ShowGridResultFxProcess : StateMachineDataLib.FxProcess
    {
        public readonly int Phase;
        public readonly bool OpenBonusMusic;

        public ShowGridResultFxProcess(int phase, bool openBonusMusic)
            : base(GroupType.Sync)
        {
            Phase = phase;
            OpenBonusMusic = openBonusMusic;
        }
    }
}
