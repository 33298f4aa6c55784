/*
 * Animates a float on a cycle of length 2π, easing Current from Begin toward End as OnUpdate
 * advances a progress value Alpha from 0 to 1. The move methods set the endpoints, speed and
 * easing function, then return a ProcessDelegate that reports true once the motion has ended.
 * MoveTo and MoveToWithConstTime wrap the target so the motion takes the shorter way round.
 * Normalize then shifts all three positions by whole periods so End stays within [0, 2π]. A
 * HistoryQueue, built with this object and a float vector space and stepped on every OnUpdate,
 * supplies the distance that MoveByInertia travels.
 */
using System;

using static UtilsLib.Helper;

namespace UtilsLib
{
    public class MoveableFloatCycle: IGetValue<float>
    {   
        private const float Period = 2f * MathF.PI;
        private const float HalfPeriod = MathF.PI;

        private readonly HistoryQueue<float, MoveableFloatCycle> History;

        float Begin;
        float End;

        /// <summary>
        /// Alpha is the progress of the current move, from 0 to 1; Speed is how much Alpha grows
        /// per unit of elapsed time.
        /// </summary>
        float Alpha;
        float Speed;
        Func<float, float> Func;

        public MoveableFloatCycle(float value)
        {
            this.Set(value);
            this.History = new (this, new FloatVectorSpace());
        }

        public float Current
        {
            get; private set;
        }
        public bool IsMoving
        {
            get;
            private set;
        }
        public void Set(float value)
        {
            this.Current = value;
            this.Begin = value;
            this.End = value;
            this.Alpha = 0.0f;
            this.IsMoving = false;
        }
        /// <summary>
        /// Alpha grows by elapse * Speed and is eased through Func before blending Begin and End.
        /// With Speed 2 and elapse 0.1, Alpha becomes 0.2 and Current = Begin * (1 - Func(0.2)) +
        /// End * Func(0.2). Once Alpha reaches 1, Current snaps exactly to End.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            this.History.OnUpdate(elapse);
            if (IsMoving)
            {
                this.Alpha += elapse * Speed;
                if (Alpha >= 1.0f)
                {
                    Current = End;
                    IsMoving = false;
                    Begin = End;
                }
                else
                {
                    float a = Func.Invoke(Alpha);
                    Current = Begin * (1.0f - a) + End * a;
                }
            }
            else
            {
                // While idle, Current follows End, so a skipped move shows its target on the next
                // update.
                Current = End;
            }
        }

        /// <summary>
        /// Every non-skipped move lasts 1 / speed time units, whatever its distance. With
        /// skipProcess, the motion stops at once and the returned delegate is already done; Current
        /// is set to the old End here and takes the new target on the next OnUpdate.
        /// </summary>
        public ProcessDelegate MoveToWithConstTime(float end, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                Current = End;
                Begin = end;
                End = end;
                IsMoving = false;

                Func = null;
                Speed = 0;

                Normalize();
                return (float elapse) => { return true; };
            }
            else
            {
                // Brings the target within π of Current, so the shorter arc is used. With Current
                // 0.1 and end 6.2, end becomes about -0.083, a move of about 0.18 backwards.
                // Normalize then lifts all three values by 2π.
                while (end - Current > HalfPeriod)
                {
                    end -= Period;
                }
                while (Current - end > HalfPeriod)
                {
                    end += Period;
                }

                Begin = Current;
                End = end;

                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0.0f;

                Normalize();

                return (float elapse) =>
                {
                    return !IsMoving;
                };
            }
        }
        /// <summary>
        /// Here speed is distance per unit time, so Speed is scaled by the distance. A move of π/2
        /// at speed π gives Speed 2 and lasts 0.5 time units. A zero-length move gets Speed 10000,
        /// so it ends after any elapse of at least 0.0001.
        /// </summary>
        public ProcessDelegate MoveTo(float end, float speed, Func<float, float> func)
        {
            while (end - Current > HalfPeriod)
            {
                end -= Period;
            }
            while (Current - end > HalfPeriod)
            {
                end += Period;

            }

            Begin = Current;
            End = end;

            if (Math.Abs(Begin - End) > float.Epsilon)
            {
                Speed = speed / Math.Abs(Begin - End);
            }
            else
            {
                Speed = 10000.0f;
            }


            Func = func;
            IsMoving = true;
            Alpha = 0.0f;

            Normalize();

            return (float elapse) =>
            {
                return !IsMoving;
            };
        }
        /// <summary>
        /// The delta is not wrapped, so a move can cover more than one turn; it still lasts 1 /
        /// speed time units.
        /// </summary>
        public ProcessDelegate MoveWithDeltaConstTime(float delta, float speed, Func<float, float> func)
        {
            Begin = Current;
            End = Current + delta;

            Speed = speed;
            Func = func;
            IsMoving = true;
            Alpha = 0.0f;

            Normalize();

            return (float elapse) =>
            {
                return !IsMoving;
            };
        }

        /// <summary>
        /// Shifting Begin, End and Current by the same whole period keeps the blend between them
        /// unchanged. End equal to exactly 2π is left as it is.
        /// </summary>
        private void Normalize()
        {
            while (End < 0.0f)
            {
                End += Period;
                Begin += Period;
                Current += Period;
            }

            while (End > Period)
            {
                End -= Period;
                Begin -= Period;
                Current -= Period;
            }
        }

        /// <summary>
        /// Continues with the inertia distance that History has measured, over one time unit with
        /// Helper.Slow easing.
        /// </summary>
        public ProcessDelegate MoveByInertia()
        {
            return MoveWithDeltaConstTime(History.GetInertiaDistance(), 1.0f, Helper.Slow);
        }

        public float Get()
        {
            return Current;
        }
    }
}
