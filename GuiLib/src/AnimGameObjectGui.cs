/*
 * Drives show and hide animations on a plain game object through its Animator, which is fetched
 * once at construction. The play methods set named triggers through AnimatorHelper, which drops
 * them while the object is inactive in the hierarchy. The Is methods test the current state on the
 * animator's first layer.
 */
using UnityEngine;
using InterfacesLib;

namespace GuiLib
{
    class AnimGameObjectGui : GameObjectGui , IAnimGameObjectGui
    {
        readonly Animator Animator;

        public AnimGameObjectGui(GameObject gameObject) : base(gameObject)
        {
            this.Animator = AnimatorHelper.GetAnimator(this);
        }

        public void PlayAnimationShow()
        {
            AnimatorHelper.SetTrigger(Animator,AnimationTriggerType.Show);
        }

        public void PlayAnimationHide()
        {
            AnimatorHelper.SetTrigger(Animator,AnimationTriggerType.Hide);
        }
        public void PlayAnimationShowInstantly()
        {   
            AnimatorHelper.SetTrigger(Animator, AnimationTriggerType.ShowInstantly);
        }

        /// <summary>
        /// Only Show and ShowInstantly are handled here; any other trigger type, Hide included,
        /// does nothing.
        /// </summary>
        public void Play(AnimationTriggerType animationTriggerType)
        {
            switch (animationTriggerType)
            {
                case AnimationTriggerType.Show:
                    PlayAnimationShow();
                    break;
                case AnimationTriggerType.ShowInstantly:
                    PlayAnimationShowInstantly();
                    break;
            }
        }

        public bool IsHidden()
        {
            return AnimatorHelper.IsCurrent(Animator,"hidden");
        }

        public bool IsIdle()
        {
            return AnimatorHelper.IsCurrent(Animator, "idle");
        }
    }
}
