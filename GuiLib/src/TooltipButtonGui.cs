/*
 * A ButtonGui that shows a tooltip after a hover delay. It owns a TooltipMixin, updates it after
 * the base button each frame, and forwards tooltip text and enable calls to it.
 */
using DataBaseLib;
using UnityEngine;

namespace GuiLib
{
    class TooltipButtonGui : ButtonGui, ITooltipButtonGui
    {
        private readonly TooltipMixin TooltipMixin;

        public TooltipButtonGui(LocalizedTextType localizedTextType, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
            : base(stateMachine, gameObject)
        {
            TooltipMixin = new TooltipMixin(localizedTextType, stateMachine, this);
        }

        /// <summary>
        /// The base update runs first, so the mixin reads this frame's hover state.
        /// </summary>
        public override void OnUpdate(float elpase)
        {
            base.OnUpdate(elpase);
            TooltipMixin.OnUpdate(elpase);
        }

        public void SetEnableTooltip(bool enable)
        {
            TooltipMixin.SetEnableTooltip(enable);
        }

        public void SetTooltipText(string text)
        {
            TooltipMixin.SetTooltipText(text);
        }

        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            TooltipMixin.SetTooltipText(tooltipText);
        }
    }
}
