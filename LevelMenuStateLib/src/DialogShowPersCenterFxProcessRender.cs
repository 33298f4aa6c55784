/*
 * Drives a level-menu effect by asking the dialog controller to show a character when the process
 * starts. It keeps the returned status and checks it on every update, flagging the process for
 * destruction once the status reports ended. The status field is assigned only in OnStartProcess,
 * so OnUpdateProcess depends on start running first.
 */
using UtilsLib;
using StateMachineDataLib;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowPersCenterFxProcessRender : FxProcessRender
    {
        private readonly IDialogFxController FxController;
        private readonly DialogShowPersCenterFxProcess DialogShowPersCenterFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogShowPersCenterFxProcessRender(
            IDialogFxController fxController, DialogShowPersCenterFxProcess fxProcess) : base(fxProcess)
        {
            this.FxController = fxController;
            this.DialogShowPersCenterFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            ProcessStatus = FxController.ShowPersCenter(DialogShowPersCenterFxProcess.DialogPersType);
        }

        public override void OnUpdateProcess(float elapse)
        {
            // While the controller is still working, the update does nothing and the process stays
            // alive.
            if (ProcessStatus.Ended)
            {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
