/*
 * Shows the process's localized text at start, as plain text or as a message box according to its
 * MessageType, then removes the render once the summed update time passes 1. The static using
 * brings MessageType into scope for the switch.
 */
using UtilsLib;
using static MosaicStateLib.ShowMessageFxProcess;

namespace MosaicStateLib
{
    public class ShowMessageFxProcessRender : MosaicFxProcessRender
    {
        private readonly ShowMessageFxProcess ShowMessageStateFxProcess;
        private float Time;

        public ShowMessageFxProcessRender(IMosaicFxController fxController, ShowMessageFxProcess stateFxProcess)
            : base(fxController, stateFxProcess)
        {
            ShowMessageStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            switch (ShowMessageStateFxProcess.Type)
            {
                case MessageType.Text:
                    MosaicFxController.ShowText(ShowMessageStateFxProcess.LocalizedTextType);
                    break;
                case MessageType.MessageBox:
                    MosaicFxController.ShowMessage(ShowMessageStateFxProcess.LocalizedTextType);
                    break;
                default:
                    // Only the two declared MessageType values are handled; any other value, such
                    // as an out-of-range cast, throws here.
                    throw new ImpossibleCaseException();
            }
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            if (Time > 1)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
