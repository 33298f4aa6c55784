/*
 * Maps AnimationTriggerType values to Animator parameter hashes and wraps the Animator calls that
 * use them. The hashes are computed once in the static constructor, so every trigger and bool
 * write reuses a cached int instead of hashing a string. Writes are skipped while the animator's
 * object is inactive in the hierarchy.
 */
using InterfacesLib;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    public static class AnimatorHelper
    {
        public static int ClickTriggerHash;
        public static int ShowTriggerHash;
        public static int ShowInstantlyTriggerHash;
        public static int HideTriggerHash;
        public static int OverTriggerHash;
        public static int SelectedTriggerHash;
        public static int IdleJimJimHash;

        /// <summary>
        /// These names must match the animator controllers' parameter names exactly, since a
        /// different spelling or case hashes to a different int.
        /// </summary>
        static AnimatorHelper()
        {
            ClickTriggerHash = Animator.StringToHash("click");
            ShowTriggerHash = Animator.StringToHash("show");
            ShowInstantlyTriggerHash = Animator.StringToHash("showInstantly");
            HideTriggerHash = Animator.StringToHash("hide");
            OverTriggerHash = Animator.StringToHash("over");
            SelectedTriggerHash = Animator.StringToHash("selected");
            IdleJimJimHash = Animator.StringToHash("idleJimJim");
        }
    
        public static Animator GetAnimator(this GameObject go)
        {
            return go.GetComponentRelyable<Animator>();
        }

        public static Animator GetAnimator(this IGameObjectGui go)
        {
            return go.GameObject.GetAnimator();
        }

        /// <summary>
        /// Any enum value without a case here falls through to ImpossibleCaseException, so a new
        /// trigger type needs its hash added both here and in the static constructor.
        /// </summary>
        public static int GetTriggerTypeHash(this AnimationTriggerType triggerType)
        {
            switch (triggerType)
            {
                case AnimationTriggerType.Click:
                    return ClickTriggerHash;
                case AnimationTriggerType.Show:
                    return ShowTriggerHash;
                case AnimationTriggerType.ShowInstantly:
                    return ShowInstantlyTriggerHash;
                case AnimationTriggerType.Hide:
                    return HideTriggerHash;
                case AnimationTriggerType.Over:
                    return OverTriggerHash;
                case AnimationTriggerType.ImSelected:
                    return SelectedTriggerHash;
                case AnimationTriggerType.IdleJimJim:
                    return IdleJimJimHash;
            }

            throw new ImpossibleCaseException();
        }

        /// <summary>
        /// When the object is inactive the trigger is dropped rather than queued, so a trigger set
        /// on a hidden element is lost.
        /// </summary>
        public static void SetTrigger(this Animator animator, AnimationTriggerType triggerType)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                animator.SetTrigger(triggerType.GetTriggerTypeHash());
            }
        }
        public static void SetBool(this Animator animator, AnimationTriggerType triggerType, bool value)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                animator.SetBool(triggerType.GetTriggerTypeHash(), value);
            }
        }

        /// <summary>
        /// Checks only layer 0 and matches the state by name, so states on other layers are never
        /// seen.
        /// </summary>
        public static bool IsCurrent(this Animator animator, string stateName)
        {

            return animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);

        }
    }

}
