/*
 * Calls the controller's Start once when the process starts, then holds the render until the
 * summed update time passes 1.
 */
using StateMachineDataLib;
using UnityEngine;

namespace MosaicStateLib
{
    public class StartMosaicFxProcessRender : MosaicFxProcessRender
    {
        private readonly StartMosaicFxProcess StartMosaicStateFxProcess;
        private float Time;

        public StartMosaicFxProcessRender(IMosaicFxController fxController,
            StartMosaicFxProcess stateFxProcess)
            : base(fxController, stateFxProcess)
        {
            StartMosaicStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.Start();
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            // For example, with updates of 0.4 the sum reaches 1.2 on the third update, which is
            // when destruction is requested.
            if (Time > 1)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
