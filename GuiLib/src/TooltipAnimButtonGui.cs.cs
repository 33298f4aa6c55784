/*
 * A ButtonGui that adds animation through AnimMixin and a delayed hover tooltip through
 * TooltipMixin. It forwards the related calls to those two helpers and drives both from its own
 * OnUpdate after the base update.
 */
using DataBaseLib;
using InterfacesLib;
using UnityEngine;

namespace GuiLib
{
    class TooltipAnimButtonGui : ButtonGui, ITooltipAnimButtonGui
    {
        private readonly AnimMixin AnimMixin;
        private readonly TooltipMixin TooltipMixin;

        public TooltipAnimButtonGui(LocalizedTextType tooltipText, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
            : base(stateMachine, gameObject)
        {
            // Both mixins receive this button, so they read its hover and interactable state.
            AnimMixin = new AnimMixin(this);
            TooltipMixin = new TooltipMixin(tooltipText, stateMachine, this);
        }

        public override void OnUpdate(float elpase)
        {
            base.OnUpdate(elpase);
            AnimMixin.OnUpdate(elpase);
            TooltipMixin.OnUpdate(elpase);
        }

        public void PlayAnimationShow()
        {
            AnimMixin.ShowAnimation();
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            AnimMixin.SetDrawOnTop(drawOnTop);
        }

        /// <summary>
        /// Clicks go to AnimMixin.OnClickVirt, and the base implementation is not called.
        /// </summary>
        protected override void OnClickVirt()
        {
            AnimMixin.OnClickVirt();
        }

        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            TooltipMixin.SetTooltipText(tooltipText);
        }

        public void SetTooltipText(string text)
        {
            TooltipMixin.SetTooltipText(text);
        }

        public void SetBoolTrigger(AnimationTriggerType triggerType, bool value)
        {
            AnimMixin.SetBoolTrigger(triggerType, value);
        }

        public void SetEnableTooltip(bool enable)
        {
            TooltipMixin.SetEnableTooltip(enable);
        }
    }
}
