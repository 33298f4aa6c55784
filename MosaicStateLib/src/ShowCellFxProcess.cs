/*
 * Data-free request, in the ShowGrid group, to reveal the grid cell by cell; it never stacks with
 * another process.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class ShowCellFxProcess : FxProcess
    {
        public ShowCellFxProcess()
            : base(GroupType.ShowGrid)
        {
        }

        public override bool IsStakable(FxProcess other)
        {
            return false;
        }
    }
}
