/*
 * Starts the process's music through the controller's StateMachineSm as soon as the process
 * starts, and requests destruction in the same call, so the update and destroy hooks have nothing
 * to do.
 */
namespace MosaicStateLib
{
    public class PlayMusicFxProcessRender : MosaicFxProcessRender
    {
        private readonly PlayMusicFxProcess PlayMusicFxProcess;
        private float Time;

        public PlayMusicFxProcessRender(IMosaicFxController fxController, PlayMusicFxProcess stateFxProcess)
            : base(fxController, stateFxProcess)
        {
            PlayMusicFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.StateMachineSm.PlayMusic(PlayMusicFxProcess.MusicType);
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
