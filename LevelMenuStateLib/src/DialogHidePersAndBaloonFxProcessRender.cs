/*
 * Hides the side character, balloon and bottom prompt together. It then polls each frame and
 * finishes once the character's hide status reports Ended.
 */
using StateMachineDataLib;
using UtilsLib;

namespace LevelMenuStateLib {
    public class DialogHidePersAndBaloonFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogHidePersAndBaloonFxProcess DialogHideAllFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogHidePersAndBaloonFxProcessRender(IDialogFxController fxController, DialogHidePersAndBaloonFxProcess fxProcess): base(fxProcess) {
            FxController = fxController;
            DialogHideAllFxProcess = fxProcess;
        }

        public override void OnStartProcess() {
            // Only the character's status is kept, so the process ends on that animation; the
            // balloon and prompt hides are not awaited.
            ProcessStatus = FxController.HidePers();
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
