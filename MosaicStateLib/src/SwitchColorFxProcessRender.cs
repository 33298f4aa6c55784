/*
 * Switches colour in one start call. The slot index and ClearGrid flag go to the controller's
 * SwitchColor, the Click sound plays only when Sound is set, and destruction is requested at once,
 * so the update and destroy hooks stay empty.
 */
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;

namespace MosaicStateLib
{
    public class SwitchColorFxProcessRender : MosaicFxProcessRender
    {
        private readonly SwitchColorFxProcess SwitchColorStateFxProcess;

        public SwitchColorFxProcessRender(IMosaicFxController mosaicFxController,
            SwitchColorFxProcess stateFxProcess)
            : base(mosaicFxController, stateFxProcess)
        {
            SwitchColorStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.SwitchColor(SwitchColorStateFxProcess.ColorIndex,SwitchColorStateFxProcess.ClearGrid);
            if (SwitchColorStateFxProcess.Sound)
                MosaicFxController.StateMachineSm.PlaySound(SoundType.Click);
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
