/*
 * Wraps the "Gui/DialoguePanelPref" prefab as a two-button confirm dialog with an OK button, a
 * cancel button and a caption under MainPanel. Create instantiates the prefab, builds the wrapper
 * and parents it to the canvas; callers then set the caption and the listeners. Either button
 * hides the panel before calling its action, and OnUpdate must run each frame so the buttons
 * update.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;

namespace AbstractStateMachineLib
{
    public class DialoguePanelGui : WindowPanelGui
    {
        private readonly IGameObjectGui MainPanel;
        private readonly ITooltipButtonGui OkButton;
        private readonly ITooltipButtonGui CancelButton;
        private readonly ITextGui Caption;

        private Action OnOk;
        private Action OnCancel;

        /// <summary>
        /// The constructor is private, so Create is the only way to build the panel; the panel
        /// starts visible and gets one zero-elapse update.
        /// </summary>
        private DialoguePanelGui(IStateMachineGf stateMachineGf, IStateMachineSm stateMachineSm,
            GameObject gameObject) : base(stateMachineGf, stateMachineSm, gameObject)
        {
            MainPanel = stateMachineGf.CreateGameObjectGui(base.GetChild("MainPanel"));
            OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, MainPanel.GetChild("OkButton"));
            CancelButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipDialogNo,
                MainPanel.GetChild("CancelButton"));
            Caption = stateMachineGf.CreateTextGui(MainPanel.GetChild("Caption"));

            OkButton.SetClickAction(OnOkClick, SoundType.Click);
            CancelButton.SetClickAction(OnCancelClick, SoundType.Click);

            SetVisible(true);
            OnUpdate(0);
        }

        public void SetText(string text)
        {
            Caption.SetText(text);
        }

        /// <summary>
        /// Either action may be null, in which case that button only hides the panel; a later call
        /// replaces both actions.
        /// </summary>
        public void SetListener(Action onOk, Action onCancel)
        {
            OnOk = onOk;
            OnCancel = onCancel;
        }

        private void OnOkClick()
        {
            SetVisible(false);
            if (OnOk != null)
                OnOk();
        }

        private void OnCancelClick()
        {
            SetVisible(false);
            if (OnCancel != null)
                OnCancel();
        }

        public static DialoguePanelGui Create(IStateMachineGf stateMachineGf, IStateMachineSm stateMachineSm,
            GameObject canvas)
        {
            var gameObject = RenderHelper.CreateGameObject("Gui/DialoguePanelPref");
            var result = new DialoguePanelGui(stateMachineGf, stateMachineSm, gameObject);
            result.SetParent(canvas);
            return result;
        }

        /// <summary>
        /// Updates the base window first and then each button with the same elapse.
        /// </summary>
        public override void OnUpdate(float elpase)
        {
            base.OnUpdate(elpase);
            OkButton.OnUpdate(elpase);
            CancelButton.OnUpdate(elpase);
        }
    }
}
