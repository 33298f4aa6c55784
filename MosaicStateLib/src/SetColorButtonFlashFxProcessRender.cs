/*
 * Passes the process's optional colour slot index unchanged to the controller's
 * SetColorButtonFlash at start, and requests destruction in the same call, so the update and
 * destroy hooks have nothing to do.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class SetColorButtonFlashFxProcessRender : MosaicFxProcessRender
    {
        private readonly SetColorButtonFlashFxProcess SetColorButtonFlashFxProcess;
        private float Time;
        private IFxObject ElectroFxObject;

        public SetColorButtonFlashFxProcessRender(IMosaicFxController mosaicFxController, SetColorButtonFlashFxProcess stateFxProcess)
            : base(mosaicFxController, stateFxProcess)
        {
            SetColorButtonFlashFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            // Whether the Maybe holds an index is left to the controller.
            MosaicFxController.SetColorButtonFlash(SetColorButtonFlashFxProcess.ColorSlotIndexMaybe);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
