/*
 * Plays the carried clip as music through the controller's StateMachineSm. It finishes in the same
 * step it starts, without waiting for playback.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib {
    public class DialogPlayMusicClipFxProcessRender : FxProcessRender {
        private readonly IDialogFxController FxController;
        private readonly DialogPlayMusicClipFxProcess DialogPlayMusicClipFxProcess;

        public DialogPlayMusicClipFxProcessRender(IDialogFxController fxController, DialogPlayMusicClipFxProcess dialogPlayMusicClipFxProcess) : base(dialogPlayMusicClipFxProcess) {
            FxController = fxController;
            DialogPlayMusicClipFxProcess = dialogPlayMusicClipFxProcess;
        }

        public override void OnStartProcess() {
            FxController.StateMachineSm.PlayMusic(DialogPlayMusicClipFxProcess.AudioClip);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse) {
        }

        public override void OnDestroyProcess() {
        }
    }
}
