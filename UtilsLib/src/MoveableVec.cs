/*
 * Animates a 2D Vec between two endpoints given as IGetValue<Vec> sources, rather than as fixed
 * points. Both endpoints are read again on every OnUpdate, so a move follows an end source that
 * changes while it runs. A move starts from the current position, eases Alpha through Func and
 * ends at End. A HistoryQueue, built with this object and a Vec vector space and stepped on every
 * update, supplies the end point that MoveByInertia heads for.
 */
using System;

namespace UtilsLib
{
    public class MoveableVec : IGetValue<Vec>
    {
        private readonly HistoryQueue<Vec, MoveableVec> History;

        IGetValue<Vec> Begin;
        public IGetValue<Vec> End
        {
            get;
            private set;
        }

        float Alpha;
        float Speed;
        Func<float, float> Func;

        public MoveableVec(IGetValue<Vec> value)
        {
            this.Set(value);
            this.History = new(this, new VecVectorSpace());
        }

        public Vec Current
        {
            get; private set;
        }

        public bool IsMoving
        {
            get;
            private set;
        }
        public void Set(IGetValue<Vec> value)
        {
            this.Current = value.Get();
            // Begin and End share the same source here, so an idle vector keeps following it.
            this.Begin = value;
            this.End = value;
            this.Alpha = 0.0f;
            this.IsMoving = false;
        }

        public Vec Get()
        {
            return Current;
        }

        /// <summary>
        /// End.Get() is evaluated on every call, both while moving and while idle.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            this.History.OnUpdate(elapse);
            if (IsMoving)
            {
                this.Alpha += elapse * Speed;
                if (Alpha >= 1.0f)
                {
                    Current = End.Get();
                    IsMoving = false;
                    Begin = End;
                }
                else
                {
                    float a = Func.Invoke(Alpha);
                    Current = Begin.Get().Interp(End.Get(), a);
                }
            }
            else
            {
                Current = End.Get();
            }
        }

        /// <summary>
        /// The move lasts 1 / speed time units, whatever its distance.
        /// </summary>
        public Helper.ProcessDelegate MoveToWithConstTime(IGetValue<Vec> end, float speed, Func<float, float> func)
        {
            // Current is a Vec, which implements IGetValue<Vec> by returning itself, so the
            // starting point is a fixed copy and does not change as Current moves.
            Begin = Current;
            End = end;

            Speed = speed;
            Func = func;
            IsMoving = true;
            Alpha = 0.0f;

            return (float elapse) =>
            {
                return !IsMoving;
            };
        }
        /// <summary>
        /// Heads for the inertia end point reported by History, over one time unit with Helper.Slow
        /// easing.
        /// </summary>
        public Helper.ProcessDelegate MoveByInertia()
        {
            return MoveToWithConstTime(History.GetInertiaEnd(), 1.0f, Helper.Slow);
        }
    }
}
