/*
 * Shows the stored text through the dialog controller when the process starts, then checks the
 * returned status on each update. It flags the process for destruction on the first update after
 * the status reports ended. The status is stored at start and read on every update, so start must
 * run first.
 */
using UtilsLib;
using StateMachineDataLib;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowTextFxProcessRender : FxProcessRender
    {
        private readonly IDialogFxController FxController;
        private readonly DialogShowTextFxProcess DialogShowTextFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogShowTextFxProcessRender(
            IDialogFxController fxController, DialogShowTextFxProcess fxProcess) : base(fxProcess)
        {
            this.FxController = fxController;
            this.DialogShowTextFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            ProcessStatus = FxController.ShowText(DialogShowTextFxProcess.Text);
        }

        public override void OnUpdateProcess(float elapse)
        {
            // Until the text display reports ended, the process stays alive and the update does
            // nothing.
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
