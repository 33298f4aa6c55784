/*
 * Holds the animation behaviour shared by clickable GUI elements. Each update it copies hover into
 * the animator's over bool and, when MouseOverVersion reports BecomeTrue, raises the object to
 * draw on top. Clicks fire a click trigger only while the element is available.
 */
using InterfacesLib;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    class AnimMixin
    {
        readonly ClickableGui ClickableGui;
        readonly Animator Animator;
        VersionBool MouseOverVersion = new VersionBool();
        /// <summary>
        /// Raising on hover stays on unless SetDrawOnTop(false) is called.
        /// </summary>
        bool DrawOnTop = true;

        public AnimMixin(ClickableGui clickableGui)
        {
            this.ClickableGui = clickableGui;
            this.Animator = ClickableGui.GetAnimator();
        }

        public void OnUpdate(float elpase)
        {
            // Hover counts for animation only while the element is available, so a disabled
            // element never shows its over state.
            AnimatorHelper.SetBool(Animator, AnimationTriggerType.Over, ClickableGui.GetOver() && ClickableGui.Available);
            MouseOverVersion.Set(ClickableGui.GetOver());
            if (DrawOnTop && MouseOverVersion.BecomeTrue())
            {
                RenderHelper.DrawOnTop(ClickableGui.GameObject);
            }
        }

        public void OnClickVirt()
        {
            if (ClickableGui.Available)
                AnimatorHelper.SetTrigger(Animator, AnimationTriggerType.Click);
        }

        public void ShowAnimation()
        {
            AnimatorHelper.SetTrigger(Animator, AnimationTriggerType.Show);
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            this.DrawOnTop = drawOnTop;
        }

        public void SetBoolTrigger(AnimationTriggerType triggerType, bool value)
        {
            AnimatorHelper.SetBool(Animator, triggerType, value);
        }
    }
}
