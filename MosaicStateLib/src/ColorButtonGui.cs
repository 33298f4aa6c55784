/*
 * Wraps a tooltip button for one colour choice and adds three named child elements: a completion
 * icon, a selection icon and a flash image. Completion shows its icon, sets Completed and makes
 * the button non-interactable. Selection shows its icon and selects the button. Once enabled, the
 * flash stays dark for five units of OnUpdate time and then pulses with a cosine of the elapsed
 * time. The other calls forward straight to the wrapped button.
 */
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace MosaicStateLib
{
    public class ColorButtonGui
    {
        private readonly GuiLib.ITooltipButtonGui BaseTooltipButtonGui;
        public bool Completed { get; private set; }
        /// <summary>
        /// Delay, in OnUpdate elapsed time, before the flash starts; SetFlashEnable sets Time to
        /// its negative.
        /// </summary>
        private const int TimeToFlash = 5;
        private readonly IGameObjectGui CompletionIcon;
        private readonly IGameObjectGui SelectionIcon;
        private readonly IImageGui Flash;
        private bool LightEnalbe;
        private float Time;

        public ColorButtonGui(LocalizedTextType tooltipText, IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            this.BaseTooltipButtonGui = stateMachineGf.CreateTooltipButtonGui(tooltipText, gameObject);
            this.CompletionIcon = stateMachineGf.CreateGameObjectGui(this.BaseTooltipButtonGui.GetChild("CompletionIcon"));
            this.SelectionIcon = stateMachineGf.CreateGameObjectGui(this.BaseTooltipButtonGui.GetChild("SelectionIcon"));
            this.Flash = stateMachineGf.CreateImageGui(this.BaseTooltipButtonGui.GetChild("Flash"));
        }

        public void OnUpdate(float elapse)
        {
            this.BaseTooltipButtonGui.OnUpdate(elapse);
            // Time keeps advancing while the flash is off, so SetFlashEnable resets it before each
            // use.
            this.Time += elapse;
            if (this.LightEnalbe)
            {
                // With updates of 1, Time goes from -5 to 0 after five calls and still gives 0;
                // the sixth call reaches 1, and the alpha comes from Helper.Cos(1) through
                // Interpolate between 0 and 0.5.
                float whiteColor = this.Time > 0 ? Helper.Interpolate(Helper.Cos(this.Time), 0, 0.5f) : 0;
                this.Flash.SetColor(RenderHelper.WhiteColor(whiteColor));
            }
        }

        public void SetCompletion(bool completion)
        {
            this.Completed = completion;
            this.CompletionIcon.SetActive(completion);
            this.BaseTooltipButtonGui.SetInteractable(!completion);
        }

        public void SetSelection(bool selection)
        {
            this.SelectionIcon.SetActive(selection);
            this.BaseTooltipButtonGui.SetSelected(selection);
        }

        public void SetFlashEnable(bool enbale)
        {
            this.LightEnalbe = enbale;
            this.Time = -TimeToFlash;
            // Setting alpha 0 here matters when disabling, since OnUpdate stops writing the flash
            // colour once LightEnalbe is false.
            this.Flash.SetColor(RenderHelper.WhiteColor(0));
        }

        public Vector2 GetVirtualPosition()
        {
            return this.BaseTooltipButtonGui.GetVirtualPosition();
        }

        public void SetClickAction(UnityAction actionOk, UnityAction actionFail, SoundType positiveSoundType,
            SoundType negativeSoundType)
        {
            this.BaseTooltipButtonGui.SetClickAction(actionOk, actionFail, positiveSoundType, negativeSoundType);
        }

        public void SetActive(bool active)
        {
            this.BaseTooltipButtonGui.SetActive(active);
        }

        public void SetVirtualPosition(Vector2 pos)
        {
            this.BaseTooltipButtonGui.SetVirtualPosition(pos);
        }

        public void SetSprite(Sprite sprite)
        {
            this.BaseTooltipButtonGui.SetSprite(sprite);
        }

        public void SetAvailable(bool available)
        {
            this.BaseTooltipButtonGui.SetAvailable(available);
        }
    }
}
