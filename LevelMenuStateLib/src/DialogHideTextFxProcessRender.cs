/*
 * Hides only the balloon text, leaving the character and balloon shown, and finishes once the
 * text's hide status reports Ended. DialogController queues it just ahead of the new text for a
 * same-speaker phrase.
 */
using StateMachineDataLib;
using UtilsLib;

namespace LevelMenuStateLib {
    public class DialogHideTextFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogHideTextFxProcess DialogHideTextFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogHideTextFxProcessRender(IDialogFxController fxController, DialogHideTextFxProcess fxProcess): base(fxProcess) {
            FxController = fxController;
            DialogHideTextFxProcess = fxProcess;
        }

        public override void OnStartProcess() {
            ProcessStatus = FxController.HideText();
        }

        public override void OnUpdateProcess(float elapse) {
            if (ProcessStatus.Ended) {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess() {
        }
    }
}
