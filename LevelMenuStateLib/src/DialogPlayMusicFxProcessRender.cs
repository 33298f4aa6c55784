/*
 * Follows the same pattern as the clip render, but plays music chosen by the process's MusicType
 * rather than a loaded clip. It finishes in its start step, without waiting for playback.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogPlayMusicFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogPlayMusicFxProcess DialogPlayMusicFxProcess;

        public DialogPlayMusicFxProcessRender(IDialogFxController fxController, DialogPlayMusicFxProcess dialogPlayMusicFxProcess) : base(dialogPlayMusicFxProcess) {
            FxController = fxController;
            DialogPlayMusicFxProcess = dialogPlayMusicFxProcess;
        }

        public override void OnStartProcess() {
            FxController.StateMachineSm.PlayMusic(DialogPlayMusicFxProcess.MusicType);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse) {
        }

        public override void OnDestroyProcess() {
        }
    }
}
