/*
 * Animates an index on a cycle of PeriodInt steps, shown as a float on a cycle of length
 * PeriodFloat. The index maps linearly onto the float; with PeriodInt 4 and PeriodFloat 360, index
 * 1 maps to 90. Shift sets the target index and eases CurrentFloat toward it through OnUpdate,
 * with Alpha growing by elapse * Speed. When the index leaves [0, PeriodInt), it is brought back
 * by whole periods, which keeps the animation continuous across the wrap.
 */
using System;

namespace UtilsLib
{
    public class MoveableIntCycle
    {
        readonly float PeriodFloat;
        readonly int PeriodInt;

        float Begin;
        float End;

        float Alpha;
        float Speed;
        Func<float, float> Func;

        public MoveableIntCycle(int periodInt, float periodFloat)
        {
            PeriodInt = periodInt;
            PeriodFloat = periodFloat;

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
            this.CurrentFloat = MapIntToFloat(value);
            this.Begin = CurrentFloat;
            this.End = CurrentFloat;
            this.Alpha = 0.0f;
            this.IsMoving = false;
        }

        /// <summary>
        /// Moves the index and all float positions by the same whole number of periods, so the
        /// blend in progress looks the same after the shift.
        /// </summary>
        private void ShiftPeriod(int count)
        {
            CurrentInt += PeriodInt * count;
            CurrentFloat += PeriodFloat * count;
            Begin += PeriodFloat * count;
            End += PeriodFloat * count;
        }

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
        /// With skipProcess, the index is wrapped by Helper.Mod and both values jump, with no
        /// motion. Otherwise, take PeriodInt 4, PeriodFloat 360, index 3 and Shift(1): Begin 270
        /// and End 360 at index 4. ShiftPeriod(-1) then gives index 0 with Begin -90 and End 0, so
        /// the animation still covers a quarter turn.
        /// </summary>
        public void Shift(int value, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                CurrentInt = Helper.Mod(CurrentInt + value, PeriodInt);
                CurrentFloat = MapIntToFloat(CurrentInt);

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
                // CurrentFloat briefly holds the target value here; the first OnUpdate replaces it
                // with the eased value.
                CurrentFloat = MapIntToFloat(CurrentInt);
                End = CurrentFloat;

                while (CurrentInt < 0)
                {
                    ShiftPeriod(1);
                }

                while (CurrentInt >= PeriodInt)
                {
                    ShiftPeriod(-1);
                }

                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0.0f;
            }
        }

        /// <summary>
        /// Multiplies by PeriodFloat before dividing by PeriodInt, so the result is computed in
        /// float and an integer division cannot truncate it.
        /// </summary>
        private float MapIntToFloat(int value)
        {
            return PeriodFloat * value / PeriodInt;
        }
    }
}
