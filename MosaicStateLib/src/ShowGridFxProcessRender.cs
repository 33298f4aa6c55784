/*
 * Calls the controller's ShowGrid once at start and keeps the render until the summed update time
 * exceeds 1. The ShowGridFxProcess passed in goes only to the base constructor.
 */
using StateMachineDataLib;
using UnityEngine;

namespace MosaicStateLib
{
    public class ShowGridFxProcessRender : MosaicFxProcessRender
    {
        private float Time;

        public ShowGridFxProcessRender(IMosaicFxController fxController,
            ShowGridFxProcess stateFxProcess)
            : base(fxController,stateFxProcess)
        {
        }

        public override void OnStartProcess()
        {
            MosaicFxController.ShowGrid();
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            if (Time > 1)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
