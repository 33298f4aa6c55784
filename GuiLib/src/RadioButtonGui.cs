/*
 * A button whose dot fades in when selected and out when deselected. Its label text comes from the
 * localizer for a fixed LocalizedTextType. Each OnUpdate advances the dot's MoveableBool and
 * pushes a derived alpha to the DotIcon's CanvasGroup. That object therefore needs a CanvasGroup,
 * or SetCanvasGroupAlpha throws on the first update.
 */
using DataBaseLib;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    class RadioButtonGui : ButtonGui, IRadioButtonGui
    {
        private readonly ILocalizer Localizer;
        private readonly LocalizedTextType LocalizedTextType;
        private readonly GameObjectGui DotFrame;
        private readonly GameObjectGui DotIcon;
        private readonly TextGui Text;

        private readonly MoveableBool DotVisible = new MoveableBool(false);

        public RadioButtonGui(LocalizedTextType localizedTextType, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
            : base(stateMachine, gameObject)
        {
            // The state machine also serves as the localizer.
            Localizer = stateMachine;
            LocalizedTextType = localizedTextType;
            DotFrame = new GameObjectGui(GetChild("DotFrame"));
            DotIcon = new ImageGui(DotFrame.GetChild("DotIcon"));
            Text = new TextGui(GetChild("Text"));

            DotVisible.SetSpeed(3);

            // Sets the label right away; call RefreshLocalization again after the language
            // changes.
            RefreshLocalization();
        }

        public void RefreshLocalization()
        {
            Text.SetText(Localizer.GetLocalizedText(LocalizedTextType));
        }

        public override void OnUpdate(float elpase)
        {
            base.OnUpdate(elpase);

            DotVisible.OnUpdate(elpase);
            DotIcon.SetCanvasGroupAlpha(GetAlpha());
        }

        /// <summary>
        /// While hovered, the lower end of the interpolation range rises from 0 to 0.5, so a
        /// hovered dot is at least partly visible.
        /// </summary>
        private float GetAlpha()
        {
            if (GetOver())
            {
                return Helper.Interpolate(DotVisible.ValueFloat, 0.5f, 1);
            }

            return Helper.Interpolate(DotVisible.ValueFloat, 0f, 1f);
        }

        /// <summary>
        /// Only DotVisible's target is set here; the visible fade happens over later OnUpdate
        /// calls.
        /// </summary>
        public override void SetSelected(bool selected)
        {
            base.SetSelected(selected);
            DotVisible.Set(selected);
        }
    }
}
