/*
 * Shows a dialog character facing the stored direction through the controller when the process
 * starts. The controller call returns nothing to wait on, so the process does not poll any status
 * and instead ends after a fixed time.
 */
using UtilsLib;
using StateMachineDataLib;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowPersFxProcessRender : FxProcessRender
    {
        private readonly IDialogFxController FxController;
        private readonly DialogShowPersFxProcess DialogShowPersFxProcess;

        public DialogShowPersFxProcessRender(
            IDialogFxController fxController, DialogShowPersFxProcess fxProcess) : base(fxProcess)
        {
            this.FxController = fxController;
            this.DialogShowPersFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            FxController.ShowPers(DialogShowPersFxProcess.DialogPersType, DialogShowPersFxProcess.DialogDirectionType);
        }

        public override void OnUpdateProcess(float elapse)
        {
            // Time comes from the base render, so the process is flagged on the first update where
            // it exceeds half a second, whatever the controller is doing.
            if (Time > 0.5f)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
