/*
 * Shows the balloon with its text on the given side. Once the balloon's show status reports Ended,
 * it reveals the bottom prompt and finishes.
 */
using StateMachineDataLib;
using UtilsLib;

namespace LevelMenuStateLib {
    public class DialogShowCloudFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogShowCloudFxProcess DialogShowCloudFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogShowCloudFxProcessRender(IDialogFxController fxController, DialogShowCloudFxProcess fxProcess) : base(fxProcess) {
            FxController = fxController;
            DialogShowCloudFxProcess = fxProcess;
        }

        public override void OnStartProcess() {
            ProcessStatus = FxController.ShowBaloon(DialogShowCloudFxProcess.DialogDirectionType, DialogShowCloudFxProcess.Text);
        }

        public override void OnUpdateProcess(float elapse) {
            if (ProcessStatus.Ended) {
                // The prompt waits for the balloon animation, so it appears only after the phrase
                // is fully shown; the hide renders remove it again.
                FxController.ShowBottomText();
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess() {
        }
    }
}
