/*
 * Shows the stored text in a scroll through the dialog controller when the process starts, and
 * polls the returned status on each update. When the status reports ended, the bottom text is
 * shown and the process is flagged for destruction in that same update. The status is assigned at
 * start and read without a check, so start must come first.
 */
using UtilsLib;
using StateMachineDataLib;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogShowScrollFxProcessRender : FxProcessRender
    {
        private readonly IDialogFxController FxController;
        private readonly DialogShowScrollFxProcess DialogShowScrollFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogShowScrollFxProcessRender(
            IDialogFxController fxController, DialogShowScrollFxProcess fxProcess) : base(fxProcess)
        {
            this.FxController = fxController;
            this.DialogShowScrollFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            // The status returned here is the only signal this process uses to decide when the
            // scroll is finished.
            ProcessStatus = FxController.ShowScroll(DialogShowScrollFxProcess.Text);
        }

        public override void OnUpdateProcess(float elapse)
        {
            if (ProcessStatus.Ended)
            {
                // The bottom text is requested before the process is flagged, so it appears in the
                // same update in which the scroll ends.
                FxController.ShowBottomText();
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
