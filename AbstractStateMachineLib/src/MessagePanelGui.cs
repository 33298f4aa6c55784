/*
 * Wraps the "Gui/MessagePanelGui" prefab as a one-button message box with a caption and an OK
 * button under MainPanel. Its main panel is resized from a size preset. Create instantiates the
 * prefab, builds the panel and parents it to the canvas. Pressing OK hides the panel and then
 * calls the close action, if one is set.
 */
using System;
using CategoryTheoryLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace AbstractStateMachineLib
{
    public class MessagePanelGui : WindowPanelGui
    {
        private readonly IGameObjectGui MainPanel;
        private readonly IButtonGui OkButton;
        private readonly ITextGui Caption;

        private Action OnClose;

        /// <summary>
        /// The constructor is private and reached only through Create; the panel starts visible
        /// with one zero-elapse update.
        /// </summary>
        private MessagePanelGui(MessagePanelSize panelSize, IStateMachineGf stateMachineGf, IStateMachineSm soundManager,
            GameObject gameObject) : base(stateMachineGf, soundManager, gameObject)
        {
            MainPanel = stateMachineGf.CreateGameObjectGui(base.GetChild("MainPanel"));
            OkButton = stateMachineGf.CreateButtonGui(MainPanel.GetChild("OkButton"));
            Caption = stateMachineGf.CreateTextGui(MainPanel.GetChild("Caption"));

            OkButton.SetClickAction(OnOkClick, SoundType.Click);

            // Only Small and Bigger resize the main panel, in virtual screen units; any other
            // value keeps the prefab's own size.
            switch (panelSize)
            {
                case MessagePanelSize.Small:
                    MainPanel.SetSize(new XVectorDelta2<VirtualScreenSpace>(1100.0f, 750.0f));
                    break;
                case MessagePanelSize.Bigger:
                    MainPanel.SetSize(new XVectorDelta2<VirtualScreenSpace>(1700.0f, 1100.0f));
                    break;
            }
            SetVisible(true);
            OnUpdate(0);
        }

        public void SetText(string text)
        {
            Caption.SetTextFitHeight(text, 60);
        }

        /// <summary>
        /// Hiding comes first, so the close action runs with the panel already set invisible.
        /// </summary>
        private void OnOkClick()
        {
            SetVisible(false);
            if (OnClose != null)
            {
                OnClose();
            }
        }

        public static MessagePanelGui Create(MessagePanelSize panelSize, GameObject canvas,
            IStateMachineGf stateMachineGf,
            IStateMachineSm soundManager)
        {
            var gameObject = RenderHelper.CreateGameObject("Gui/MessagePanelGui");
            var result = new MessagePanelGui(panelSize, stateMachineGf, soundManager, gameObject);
            result.SetParent(canvas);
            return result;
        }

        public override void OnUpdate(float elpase)
        {
            base.OnUpdate(elpase);
            OkButton.OnUpdate(elpase);
        }

        /// <summary>
        /// Null is allowed and makes OK only hide the panel; a later call replaces the earlier
        /// action.
        /// </summary>
        public void SetOnCloseAction(Action onClose)
        {
            OnClose = onClose;
        }
    }
}
