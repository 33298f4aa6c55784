/*
 * Forwards the phase and the OpenBonusMusic flag to the controller's ShowGridResult once at start.
 * It then waits until the summed update time passes 1 before requesting destruction.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class ShowGridResultFxProcessRender : MosaicFxProcessRender
    {
        private readonly ShowGridResultFxProcess ShowGridResultFxProcess;
        private float Time;

        public ShowGridResultFxProcessRender(IMosaicFxController fxController, ShowGridResultFxProcess stateFxProcess)
            : base(fxController,stateFxProcess)
        {
            ShowGridResultFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.ShowGridResult(ShowGridResultFxProcess.Phase, ShowGridResultFxProcess.OpenBonusMusic);
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            // The test is strict: a total of exactly 1 is not enough, so one more update is
            // needed.
            if (Time > 1f)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
