/*
 * Animates a float from its current value to a target over repeated OnUpdate calls, shapes the
 * progress with an easing function, and clamps the result to [MinValue, MaxValue]. MoveTo and
 * MoveToWithConstTime start a move and return a ProcessDelegate that reports true once the move
 * ends, so moves can be chained with Helper.Sequense. IsChanged stays true after any change until
 * ResetChanged is called.
 */
using System;

namespace UtilsLib
{
    public class MoveableFloat : IGetValue<float>
    {
        private float Begin;
        private float End;

        public float Alpha;
        private float Speed;
        private Func<float, float> Func;
        
        public float Current { get; private set; }

        public bool IsMoving { get; private set; }

        public bool IsChanged { get; private set; }

        /// <summary>
        /// Clamps value, jumps straight to it and cancels any running move.
        /// </summary>
        public void Set(float value)
        {
            if (value > MaxValue)
            {
                value = MaxValue;
            }
            if (value < MinValue)
            {
                value = MinValue;
            }
            Current = value;
            Begin = value;
            End = value;
            Alpha = 0;
            IsMoving = false;
            IsChanged = true;
        }

        public void OnUpdate(float elapse)
        {
            if (IsMoving)
            {
                // Alpha runs from 0 to 1, and the easing function maps it to a blend weight
                // between Begin and End.
                Alpha += elapse*Speed;
                if (Alpha >= 1)
                {
                    Current = End;
                    IsMoving = false;
                    Begin = End;
                }
                else
                {
                    var a = Func(Alpha);
                    Current = Begin*(1 - a) + End*a;
                }
                IsChanged = true;
            }
            else Current = End;

            // Clamping goes through Set, so a move that crosses a limit stops at that limit.
            if (Current > MaxValue)
            {
                Set(MaxValue);
            }
            if (Current < MinValue)
            {
                Set(MinValue);
            }
        }

        public float MaxValue = float.MaxValue;
        public float MinValue = float.MinValue;

        public void ResetChanged()
        {
            IsChanged = false;
        }

        /// <summary>
        /// speed is in value units per unit of elapse: moving from 0 to 10 at speed 5 gives Speed
        /// 0.5, and the move finishes after 2 time units of updates. A zero distance uses Speed
        /// 10000, so the move ends almost at once. The target is not clamped here.
        /// </summary>
        public Helper.ProcessDelegate MoveTo(float end, float speed, Func<float, float> func)
        {
            Begin = Current;
            End = end;
            if (Math.Abs(Begin - End) > float.Epsilon)
            {
                Speed = speed / Math.Abs(Begin - End);
            }
            else
            {
                Speed = 10000;
            }
            Func = func;
            IsMoving = true;
            Alpha = 0;
            return elapse => !IsMoving;
        }

        public MoveableFloat(float value)
        {
            Set(value);
        }

        /// <summary>
        /// speed is a rate of Alpha, so the time is 1/speed whatever the distance. skipProcess
        /// jumps to end without clamping and without setting IsChanged, and stops any move
        /// already running.
        /// </summary>
        public Helper.ProcessDelegate MoveToWithConstTime(float end, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                Current = end;
                Begin = end;
                End = end;
                Speed = 0;
                Func = null;
                IsMoving = false;
                return elapse => true;
            }
            // Starts from Current, so a new move continues from wherever a running move has
            // reached.
            Begin = Current;
            End = end;
            Speed = speed;
            Func = func;
            IsMoving = true;
            Alpha = 0;
            return elapse => !IsMoving;
        }

        /// <summary>
        /// Exposes Current through IGetValue&lt;float&gt;, so the value can be sampled, for example
        /// by HistoryQueue.
        /// </summary>
        public float Get()
        {
            return Current;
        }
    }
}
