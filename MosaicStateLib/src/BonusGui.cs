/*
 * Drives one bonus button from a BonusState. Set stores the state and refreshes at once. Each
 * OnUpdate forwards the frame time to the wrapped tooltip button and sets the Fill child from the
 * state's progress. It makes the button available only when the bonus is full and the
 * MosaicEyeController allows buttons. Set must run before the first OnUpdate, because OnUpdate
 * reads BonusState.
 */
using UnityEngine;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine.Events;
using StateMachineDataLib;
using UtilsLib;

namespace MosaicStateLib
{
    public class BonusGui
    {
        private readonly GuiLib.ITooltipButtonGui BaseTooltipButtonGui;
        private readonly MosaicEyeController MosaicEyeController;
        private readonly GuiLib.IImageGui Fill;

        public BonusGui(LocalizedTextType tooltipText, IStateMachineGf stateMachineGf, MosaicEyeController mosaicEyeController,
            GameObject gameObject)
        {
            this.BaseTooltipButtonGui = stateMachineGf.CreateTooltipButtonGui(tooltipText, gameObject);
            this.MosaicEyeController = mosaicEyeController;
            // The fill image is the tooltip button's child named Fill, so the button object must
            // contain a child with that name.
            this.Fill = stateMachineGf.CreateImageGui(this.BaseTooltipButtonGui.GetChild("Fill"));
        }

        private BonusState BonusState;

        public void Set(BonusState bonusState)
        {
            this.BonusState = bonusState;
            // Calling OnUpdate with zero elapsed time applies the new state's fill and
            // availability at once, without waiting for the next frame.
            this.OnUpdate(0);
        }

        public void SetClickAction(UnityAction action, SoundType positiveSoundType)
        {
            this.BaseTooltipButtonGui.SetClickAction(action, positiveSoundType);
        }

        public void SetSelected(bool selected)
        {
            this.BaseTooltipButtonGui.SetSelected(selected);
        }

        public Vector3 GetWorldPosition()
        {
            return this.BaseTooltipButtonGui.GetWorldPosition();
        }

        public void OnUpdate(float elpase)
        {
            this.BaseTooltipButtonGui.OnUpdate(elpase);
            bool isAvailable = this.BonusState.IsAvailable();
            // A full bonus shows a fill of exactly 1; otherwise Progress goes through
            // Helper.Interpolate with endpoints 0.23 and 0.77.
            float fill = isAvailable ? 1 : Helper.Interpolate(this.BonusState.Progress, 0.23f, 0.77f);
            this.Fill.SetFillAmount(fill);
            this.BaseTooltipButtonGui.SetAvailable(isAvailable && this.MosaicEyeController.ButtonsAvailable);
        }

        public void SetActive(bool visible)
        {
            this.BaseTooltipButtonGui.SetActive(visible);
        }
    }
}
