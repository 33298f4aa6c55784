/*
 * Timer that advances Time by the elapsed time while it runs and clamps it to Duration. Progress
 * is Time / Duration. Finished is a one-update pulse: it is true only after the OnUpdate in which
 * Time passes Duration. InProgress stays true for that update and turns false on the next one.
 * Start restarts the timer from zero, with an optional new duration; Stop resets it without
 * raising Finished.
 */
using System;

namespace UtilsLib
{
    public class SimpleAnimator
    {
        float Duration;

        bool InProcessValue;

        float Time;

        public SimpleAnimator(float duration)
        {
            Duration = duration;

            InProcessValue = false;
        }


        public float Progress
        {
            get
            {
                return Time / Duration;
            }
        }

        public bool InProgress
        {
            get;
            private set;
        }

        public bool Finished
        {
            get;
            private set;
        }

        public void Start(float duration)
        {
            this.Duration = duration;
            Time = 0.0f;
            InProcessValue = true;
            InProgress = true;
        }

        /// <summary>
        /// Restarts with the duration already set.
        /// </summary>
        public void Start()
        {
            Time = 0.0f;
            InProcessValue = true;
            InProgress = true;
        }

        public void Stop()
        {
            Time = 0.0f;
            InProcessValue = false;
            InProgress = false;
        }

        /// <summary>
        /// Finished is cleared first, so it is true only right after the update that completes the
        /// run.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            Finished = false;
            if (InProcessValue)
            {
                Time += elapse;
                // The comparison is strict. With Duration 1 and elapses of 0.6 and 0.6, Time
                // reaches 1.2, is clamped to 1, and Finished is raised. A run that lands exactly
                // on Duration finishes on a later update with a positive elapse.
                if (Time > Duration)
                {
                    InProcessValue = false;
                    Time = Duration;
                    Finished = true;
                }

                InProgress = true;
            }
            else
            {
                InProgress = false;
            }
        }
    }
}
