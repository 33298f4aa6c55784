using StateMachineDataLib;
using UnityEngine;

namespace MosaicStateLib
{
    /// <summary>
    /// Shares the ShowCell group with the cell reveal and never merges with another process.
    /// </summary>
    public class ShowGridFxProcess : FxProcess
    {
        public ShowGridFxProcess()
            : base(GroupType.ShowCell)
        {
        }

        public override bool IsStakable(FxProcess other)
        {
            return false;
        }
    }
}
