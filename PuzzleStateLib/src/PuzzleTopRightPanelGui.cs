/*
 * Top-right puzzle toolbar with a close button and a skip button, each carrying a localized
 * tooltip. Find wraps the scene object named PuzzleTopRightPanelGui. SetListener routes both
 * clicks, with a click sound, to the listener, and OnUpdate must be called every frame to update
 * both buttons. Hide deactivates the whole toolbar, while SetSkipButtonVisible activates or
 * deactivates only the skip button.
 */
using UnityEngine;
using GuiLib;
using UnityEngine.Events;
using InterfacesLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    internal class PuzzleTopRightPanelGui
    {
        private readonly IGameObjectGui Base;
        private readonly IListener Listener;
        private readonly ITooltipButtonGui CloseButton;
        private readonly ITooltipButtonGui SkipButton;

        private PuzzleTopRightPanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            CloseButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipPuzzleClose, Base.GetChild("CloseButton"));
            SkipButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipSettingsSkip, Base.GetChild("SkipButton"));
        }

        public interface IListener
        {
            void OnCloseButtonClick();
            void OnSkipButtonClick();
        }

        public static PuzzleTopRightPanelGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc)
        {
            var gameObject = RenderHelper.Find("PuzzleTopRightPanelGui");
            return new PuzzleTopRightPanelGui(stateMachineGf, stateMachineStpSmLoc, gameObject);
        }

        /// <summary>
        /// Affects only the skip button; the close button keeps its state.
        /// </summary>
        public void SetSkipButtonVisible(bool visible)
        {
            SkipButton.SetActive(visible);
        }

        public void OnUpdate(float elapse)
        {
            CloseButton.OnUpdate(elapse);
            SkipButton.OnUpdate(elapse);
        }

        public void Show()
        {

        }

        /// <summary>
        /// Deactivates the root object, hiding both buttons together.
        /// </summary>
        public void Hide()
        {
            Base.SetActive(false);
        }

        public void SetListener(IListener listener)
        {
            CloseButton.SetClickAction(listener.OnCloseButtonClick, SoundType.click_level_button);
            SkipButton.SetClickAction(listener.OnSkipButtonClick, SoundType.click_level_button);
        }
    }
}
