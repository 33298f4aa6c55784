/*
 * Win window with an OK button and a description whose localized win message is set once at
 * construction. It starts inactive and Show makes it visible; no hide method is defined here. Find
 * wraps the scene object named PuzzleWinPanelGui. OnUpdate updates the window base before the OK
 * button, and SetListener routes the OK click, with a click sound, to OnPuzzleWinOkButtonClick.
 */
using DataBaseLib;
using InterfacesLib;
using GuiLib;
using PuzzleStateLib;
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleStateLib
{
    internal class PuzzleWinPanelGui : WindowPanelGui
    {
        private readonly IListener Listener;
        private readonly ITooltipButtonGui OkButton;
        private readonly ITextGui Description;

        private PuzzleWinPanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject)
            : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.GetChild("OkButton"));
            Description = stateMachineGf.CreateTextGui(this.GetChild("Description"));
            // The text is fixed here, unlike the help panel, which receives its text in Show.
            Description.SetText(stateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.PuzzleWinMessage));

            SetActive(false);
        }

        public interface IListener
        {
            void OnPuzzleWinOkButtonClick();
        }

        public void Show()
        {
            SetVisible(true);
        }

        public static PuzzleWinPanelGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc)
        {
            var gameObject = RenderHelper.Find("PuzzleWinPanelGui");
            return new PuzzleWinPanelGui(stateMachineGf, stateMachineStpSmLoc, gameObject);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }

        public void SetListener(IListener listener)
        {
            OkButton.SetClickAction(listener.OnPuzzleWinOkButtonClick, SoundType.click_level_button);
        }
    }
}
