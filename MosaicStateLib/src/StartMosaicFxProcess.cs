/*
 * Sync-group request to start the mosaic; it carries no data and never stacks with another
 * process.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class StartMosaicFxProcess : FxProcess
    {
        public StartMosaicFxProcess()
            : base(GroupType.Sync)
        {
        }

        public override bool IsStakable(FxProcess other)
        {
            return false;
        }
    }
}
