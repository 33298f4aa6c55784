/*
 * Wraps the lose-result panel that is looked up in the scene by name. It binds an OK button and a
 * text child, starts hidden, fills the text with the localized short lose message when
 * RefreshLocalization is called, and forwards OK clicks with a click sound to a listener. The
 * owner must drive OnUpdate so both the base panel and the button get their per-frame update.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace MosaicStateLib
{
    public class LoseResultPanelGui : WindowPanelGui
    {
        readonly ILocalizer Localizer;
        readonly IButtonGui OkButton;
        readonly ITextGui Text;

        public LoseResultPanelGui(
            IStateMachineGf stateMachineGf,
            IStateMachineStpSmLoc stateMachineStpSmLoc,
            GameObject gameObject) : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            // The state machine object passed in also serves as the localizer used for the panel
            // text.
            Localizer = stateMachineStpSmLoc;
            OkButton = stateMachineGf.CreateButtonGui(GetChild("OkButton"));
            Text = stateMachineGf.CreateTextGui(GetChild("Text"));
            // Hidden on creation; other code shows it when needed.
            SetActive(false);
        }

        public void RefreshLocalization()
        {
            Text.SetText(Localizer.GetLocalizedText(LocalizedTextType.MosaicLoseShort));
        }

        /// <summary>
        /// Finds the scene object named LoseResultPanelGui and wraps it; every call constructs a
        /// new wrapper.
        /// </summary>
        public static LoseResultPanelGui Find(
            IStateMachineGf stateMachineGf,
            IStateMachineStpSmLoc stateMachine)
        {
            var gameObject = RenderHelper.Find("LoseResultPanelGui");
            return new LoseResultPanelGui(stateMachineGf, stateMachine, gameObject);
        }

        public void SetListener(IListener listener)
        {
            // OK clicks go to the listener's handler and play the click sound.
            OkButton.SetClickAction(listener.OnLoseResultOkButtonClick, SoundType.Click);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }

        /// <summary>
        /// Implemented by whoever owns the panel to react when the OK button is pressed.
        /// </summary>
        public interface IListener
        {
            void OnLoseResultOkButtonClick();
        }
    }
}
