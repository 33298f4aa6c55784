/*
 * Hides the centered character, balloon and bottom prompt at once. It finishes when the centered
 * character's status reports Ended.
 */
using StateMachineDataLib;
using UtilsLib;

namespace LevelMenuStateLib {
    public class DialogHidePersCenterAndBaloonFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogHidePersCenterAndBaloonFxProcess DialogHidePersCenterFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogHidePersCenterAndBaloonFxProcessRender(IDialogFxController fxController, DialogHidePersCenterAndBaloonFxProcess fxProcess): base(fxProcess) {
            FxController = fxController;
            DialogHidePersCenterFxProcess = fxProcess;
        }

        public override void OnStartProcess() {
            // The process lifetime follows only the centered character, and the balloon and prompt
            // are not awaited. ProcessStatus stays null until this runs, so it must precede any
            // update.
            ProcessStatus = FxController.HidePersCenter();
            FxController.HideBaloon();
            FxController.HideBottomText();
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
