/*
 * Sync-group request to restart the mosaic; it carries no data and never stacks with another
 * process.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RestartMosaicFxProcess : FxProcess
    {
        public RestartMosaicFxProcess()
            : base(GroupType.Sync)
        {
        }

        public override bool IsStakable(FxProcess other)
        {
            return false;
        }
    }
}
