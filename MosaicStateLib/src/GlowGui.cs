/*
 * Drives a glow image that spins continuously and flashes white at random intervals. A wait
 * animator and a glow animator hand off to each other inside OnUpdate: when the wait finishes the
 * glow starts, and when the glow finishes a new wait starts with a freshly randomised length.
 * Start skips the wait to flash at once. The rotation angle grows from Time, which advances only
 * in OnUpdate.
 */
using UnityEngine;
using UtilsLib;
using GuiLib;

namespace MosaicStateLib
{
    public class GlowGui
    {
        readonly IStateMachineRnd StateMachineRnd;
        readonly IImageGui BaseImageGui;
        readonly float Period;
        float Time;
        readonly SimpleAnimator AnimatorGlow = new SimpleAnimator(1);
        readonly SimpleAnimator AnimatorWait = new SimpleAnimator(1);
        public GlowGui(float period, IStateMachineGf stateMachineGf, IStateMachineRnd stateMachineRnd, GameObject gameObject)
        {
            Period = period;
            BaseImageGui = stateMachineGf.CreateImageGui(gameObject);
            StateMachineRnd = stateMachineRnd;
            StartAnimatorWait();
            BaseImageGui.SetWhiteColor(0f);
        }
        public void OnUpdate(float elapse)
        {
            Time += elapse;
            AnimatorWait.OnUpdate(elapse);
            AnimatorGlow.OnUpdate(elapse);

            if (AnimatorWait.Finished)
            {
                AnimatorGlow.Start();
            }
            if (AnimatorGlow.Finished)
            {
                StartAnimatorWait();
            }
            BaseImageGui.SetRotation(Time * -80f);
            if (AnimatorGlow.InProgress)
            {
                // Helper.Impulse maps the glow's progress to the white alpha. Between glows no
                // alpha is written, so the image keeps the last value set.
                float alpha = Helper.Impulse(AnimatorGlow.Progress);
                BaseImageGui.SetWhiteColor(alpha);
            }
        }
        public void SetActive(bool active)
        {
            BaseImageGui.SetActive(active);
        }
        public void Start()
        {
            SetActive(true);
            AnimatorWait.Stop();
            AnimatorGlow.Start();
        }
        void StartAnimatorWait()
        {
            // Each wait lasts Period plus a fresh value from StateMachineRnd.GetRandom(3f), so
            // successive gaps between flashes differ.
            AnimatorWait.Start(Period + StateMachineRnd.GetRandom(3f));
        }
        public Vector3 GetWorldPosition()
        {
            return BaseImageGui.GetWorldPosition();
        }
        public void SetGlowScale(float size)
        {
            BaseImageGui.SetScale(size, size);
        }
    }
}
