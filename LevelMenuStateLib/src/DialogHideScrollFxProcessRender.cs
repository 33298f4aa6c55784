/*
 * Hides the scroll and the bottom prompt, then finishes once the scroll's hide status reports
 * Ended; the prompt's animation is not awaited.
 */
using StateMachineDataLib;
using UtilsLib;

namespace LevelMenuStateLib {
    public class DialogHideScrollFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogHideScrollFxProcess DialogHideScrollFxProcess;
        private IProcessStatus ProcessStatus;

        public DialogHideScrollFxProcessRender(IDialogFxController fxController, DialogHideScrollFxProcess fxProcess): base(fxProcess) {
            FxController = fxController;
            DialogHideScrollFxProcess = fxProcess;
        }

        public override void OnStartProcess() {
            ProcessStatus = FxController.HideScroll();
            FxController.HideBottomText();
        }

        /// <summary>
        /// Polled every frame. ProcessStatus is set in OnStartProcess, which must run first.
        /// </summary>
        public override void OnUpdateProcess(float elapse) {
            if (ProcessStatus.Ended) {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess() {
        }
    }
}
