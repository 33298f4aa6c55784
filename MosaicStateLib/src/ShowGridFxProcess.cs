using StateMachineDataLib;
using UnityEngine;

namespace MosaicStateLib
{
    /// <summary>
    /// Shares the ShowGrid group with the cell reveal and never merges with another process.
    /// </summary>
    public class ShowGridFxProcess : FxProcess
    {
        public ShowGridFxProcess()
            : base(GroupType.ShowGrid)
        {
        }

        public override bool IsStakable(FxProcess other)
        {
            return false;
        }
    }
}
