/*
 * Opens the dialog through the controller and flags the process for destruction within the same
 * start call. Because of this, the update and destroy steps have no work to do, and no status is
 * kept.
 */
using UtilsLib;
using StateMachineDataLib;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace LevelMenuStateLib
{
    public class DialogStartFxProcessRender : FxProcessRender
    {
        private readonly IDialogFxController FxController;
        private readonly DialogStartFxProcess DialogStartFxProcess;

        public DialogStartFxProcessRender(
            IDialogFxController fxController, DialogStartFxProcess fxProcess) : base(fxProcess)
        {
            this.FxController = fxController;
            this.DialogStartFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            FxController.StartDialog();
            // The controller call returns nothing to wait on, so the process is flagged for
            // destruction right away.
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
