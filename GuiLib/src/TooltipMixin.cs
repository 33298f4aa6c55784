/*
 * Shows a tooltip once its owner has been hovered, while interactable, for TooltipTime units of
 * the elapsed time passed to OnUpdate. The tooltip is hidden as soon as that condition ends. A
 * plain string set through SetTooltipText takes precedence over the localized text type while it
 * is non-null. OnUpdate must run every frame for the timer and the hide check to work.
 */
using System;
using DataBaseLib;
using UtilsLib;

namespace GuiLib
{
    internal class TooltipMixin
    {
        private const float TooltipTime = 1;

        private readonly ITooltipable Tooltipable;
        private readonly IStateMachineStp StateMachine;
        private readonly SimpleAnimator Timer = new SimpleAnimator(TooltipTime);
        /// <summary>
        /// Records whether the owner is hovered and interactable, so the start and stop edges of
        /// that state can be detected.
        /// </summary>
        private VersionBool OverVersion;
        private LocalizedTextType TooltipText;
        private String Text;
        private bool TooltipShowed;
        private Boolean Enabled = true;

        public TooltipMixin(LocalizedTextType tooltipText, IStateMachineStp stateMachine, ITooltipable tooltipable)
        {
            TooltipText = tooltipText;
            StateMachine = stateMachine;
            Tooltipable = tooltipable;
        }

        public void OnUpdate(float elapse)
        {
            // Hovering a non-interactable button counts as not hovered, so it neither starts the
            // timer nor keeps a tooltip open.
            OverVersion.Set(Tooltipable.GetOver() && Tooltipable.GetInteractable());

            if (OverVersion.BecomeTrue())
            {
                Timer.Start();
            }

            if (OverVersion.BecomeFalse())
            {
                Timer.Stop();
            }

            Timer.OnUpdate(elapse);

            // TooltipShowed stops the tooltip from being shown again on every frame while the
            // timer stays finished.
            if (Timer.Finished && TooltipShowed == false && Enabled)
            {
                if (Text != null)
                {
                    // The tooltip is placed at the current mouse position.
                    StateMachine.ShowTooltipPanel(Text, LinearSpaceHelper.GetMouseRealPosition());
                }
                else
                {
                    StateMachine.ShowTooltipPanel(TooltipText, LinearSpaceHelper.GetMouseRealPosition());
                }
                TooltipShowed = true;
            }

            // Hiding ignores Enabled, so disabling the tooltip blocks new ones without closing one
            // already shown.
            if (TooltipShowed && OverVersion.CurrnetValue == false)
            {
                StateMachine.HideTooltipPanel();
                TooltipShowed = false;
            }
        }

        /// <summary>
        /// Passing null reverts to the localized TooltipText.
        /// </summary>
        public void SetTooltipText(string text)
        {
            Text = text;
        }

        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            TooltipText = tooltipText;
        }

        public void SetEnableTooltip(bool enable)
        {
            Enabled = enable;
        }
    }
}
