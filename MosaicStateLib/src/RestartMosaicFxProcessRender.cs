/*
 * Calls the controller's Restart once at start, then keeps the render alive until the summed
 * update time passes 1.
 */
using GuiLib;
using StateMachineDataLib;
namespace MosaicStateLib
{
    public class RestartMosaicFxProcessRender : MosaicFxProcessRender
    {
        private readonly RestartMosaicFxProcess RestartMosaicStateFxProcess;
        private float Time;

        public RestartMosaicFxProcessRender(IMosaicFxController fxController, RestartMosaicFxProcess stateFxProcess)
            : base(fxController, stateFxProcess)
        {
            RestartMosaicStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.Restart();
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            // The test is strict: two updates of 0.5 sum to exactly 1, so destruction waits for a
            // third update.
            if (Time > 1)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
