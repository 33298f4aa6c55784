/*
 * Ends the dialog through the FX controller, passing the process's ShowMenu flag, and finishes in
 * the same step it starts, so the update and destroy hooks have nothing to do.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogEndFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogEndFxProcess DialogEndFxProcess;

        public DialogEndFxProcessRender(IDialogFxController fxController, DialogEndFxProcess fxProcess): base(fxProcess) {
            FxController = fxController;
            DialogEndFxProcess = fxProcess;
        }

        public override void OnStartProcess() {
            FxController.EndDialog(DialogEndFxProcess.ShowMenu);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse) {
        }

        public override void OnDestroyProcess() {
        }
    }
}
