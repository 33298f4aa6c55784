/*
 * Help window with an OK button and a description text, found in the scene by name and wrapped as
 * a WindowPanelGui. It starts inactive; Show writes the given text and makes the window visible,
 * and Hide makes it invisible again. The owner must call OnUpdate every frame so the OK button
 * updates along with the window. SetListener routes the button's click, with a click sound, to the
 * listener's OnPuzzleHelpOkButtonClick.
 */
using CategoryTheoryLib;
using DataBaseLib;
using InterfacesLib;
using GuiLib;
using PuzzleStateLib;
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleStateLib
{
    internal class PuzzleHelpPanelGui : WindowPanelGui
    {
        private readonly IListener Listener;
        private readonly ITooltipButtonGui OkButton;
        private readonly ITextGui Description;

        private PuzzleHelpPanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject)
            : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.GetChild("OkButton"));
            Description = stateMachineGf.CreateTextGui(this.GetChild("Description"));

            // Deactivated on construction so the panel stays hidden until Show is called.
            SetActive(false);
        }

        public interface IListener
        {
            void OnPuzzleHelpOkButtonClick();
        }

        public void Show(string text)
        {
            Description.SetText(text);
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        public static PuzzleHelpPanelGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc)
        {
            var gameObject = RenderHelper.Find("PuzzleHelpPanelGui");
            return new PuzzleHelpPanelGui(stateMachineGf, stateMachineStpSmLoc, gameObject);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }

        public void SetListener(IListener listener)
        {
            OkButton.SetClickAction(listener.OnPuzzleHelpOkButtonClick, SoundType.click_level_button);
        }
    }
}
