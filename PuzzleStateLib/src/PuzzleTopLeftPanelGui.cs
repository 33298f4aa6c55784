/*
 * Wraps the scene object named "PuzzleTopLeftPanelGui" and its info button child, which carries
 * the puzzle instruction tooltip. OnUpdate ticks the button, and the button sends its clicks, with
 * the level-button sound, to the listener given to SetListener. Hide deactivates the whole object.
 */
using UnityEngine;
using GuiLib;
using InterfacesLib;
using UnityEngine.Events;
using DataBaseLib;

namespace PuzzleStateLib
{
    /// <summary>
    /// Top-left panel holding the info button.
    /// </summary>
    internal class PuzzleTopLeftPanelGui
    {
        /// <summary>
        /// Unlike the window panels, this one does not deactivate itself when built, so it keeps
        /// the active state it has in the scene.
        /// </summary>
        private readonly IGameObjectGui Base;
        private readonly IListener Listener;
        private readonly ITooltipButtonGui InfoButton;

        private PuzzleTopLeftPanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            InfoButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipPuzzleInstruction, Base.GetChild("InfoButton"));
        }

        public interface IListener
        {
            void OnInfoButtonClick();
        }

        public static PuzzleTopLeftPanelGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc)
        {
            var gameObject = RenderHelper.Find("PuzzleTopLeftPanelGui");
            return new PuzzleTopLeftPanelGui(stateMachineGf, stateMachineStpSmLoc, gameObject);
        }

        /// <summary>
        /// Only the button is updated, and the panel object itself has no per-frame work.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            InfoButton.OnUpdate(elapse);
        }

        public void ShowInstantly()
        {

        }

        public void Show()
        {

        }

        /// <summary>
        /// Deactivates the whole panel object, including the button.
        /// </summary>
        public void Hide()
        {
            Base.SetActive(false);
        }

        /// <summary>
        /// Routes the info button click to the listener.
        /// </summary>
        public void SetListener(IListener listener)
        {
            InfoButton.SetClickAction(listener.OnInfoButtonClick, SoundType.click_level_button);
        }

    }
}
