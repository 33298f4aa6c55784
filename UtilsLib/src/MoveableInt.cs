/*
 * Keeps an integer target, CurrentInt, together with CurrentFloat, a float display value that
 * eases toward it. MoveTo and Shift change the integer at once and start an interpolation from the
 * displayed position. OnUpdate advances Alpha by elapse * Speed, so each move lasts 1 / speed time
 * units. Passing skipProcess sets both values at once with no animation.
 */
using System;

namespace UtilsLib
{
    public class MoveableInt
    {
        /// <summary>
        /// Begin and End are interpolation endpoints in float space; End always equals the integer
        /// target once a move starts.
        /// </summary>
        float Begin;
        float End;

        float Alpha;
        float Speed;
        Func<float, float> Func;

        public MoveableInt()
        {
            this.Set(0);
        }

        public int CurrentInt
        {
            get;
            private set;
        }

        public float CurrentFloat
        {
            get;
            private set;
        }

        public bool IsMoving
        {
            get;
            private set;
        }
        public void Set(int value)
        {
            this.CurrentInt = value;
            this.CurrentFloat = value;
            this.Begin = CurrentFloat;
            this.End = CurrentFloat;
            this.Alpha = 0.0f;
            this.IsMoving = false;
        }
        /// <summary>
        /// Alpha is eased through Func and blends Begin and End; at Alpha &gt;= 1 the float lands
        /// exactly on End.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            if (IsMoving)
            {
                this.Alpha += elapse * Speed;
                if (Alpha >= 1.0f)
                {
                    CurrentFloat = End;
                    IsMoving = false;
                    Begin = End;
                }
                else
                {
                    float a = Func.Invoke(Alpha);
                    CurrentFloat = Begin * (1.0f - a) + End * a;
                }
            }
            else
            {
                CurrentFloat = End;
            }
        }

        /// <summary>
        /// Begin is taken from CurrentFloat, so a move started mid-animation continues from where
        /// the value is shown and does not jump.
        /// </summary>
        public void MoveTo(int value, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                CurrentInt = value;
                CurrentFloat = value;

                Begin = CurrentFloat;
                End = CurrentFloat;
                IsMoving = false;

                Func = null;
                Speed = 0;
            }
            else
            {
                Begin = CurrentFloat;
                CurrentInt = value;
                End = CurrentInt;

                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0.0f;
            }
        }
        /// <summary>
        /// The shift is relative to the integer target, not to the displayed float. Two quick
        /// Shift(1) calls from 0 therefore head for 2, even if the first move has not finished.
        /// </summary>
        public void Shift(int value, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                CurrentInt += value;
                CurrentFloat = CurrentInt;

                Begin = CurrentFloat;
                End = CurrentFloat;
                IsMoving = false;

                Func = null;
                Speed = 0;
            }
            else
            {
                Begin = CurrentFloat;
                CurrentInt += value;
                End = CurrentInt;

                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0.0f;
            }
        }
    }
}
