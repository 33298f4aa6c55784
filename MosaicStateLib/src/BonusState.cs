/*
 * Tracks one bonus's charge as a Progress value that grows with elapsed time and is capped at 1,
 * where the bonus counts as available; the Clone methods return new states with the same type and
 * fill time, leaving this one untouched.
 */
using System;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UtilsLib;

namespace MosaicStateLib
{
    public class BonusState
    {
        public readonly int TotalFillTimeSecond;
        public readonly BonusType BonusType;

        public BonusState(BonusType bonusType, float progress, int totalFillTimeSecond)
        {
            this.Progress = progress;
            this.BonusType = bonusType;
            this.TotalFillTimeSecond = totalFillTimeSecond;
        }

        public float Progress { get; private set; }

        public bool IsAvailable()
        {
            return this.Progress >= 1;
        }

        public void OnUpdate(float elapse)
        {
            // Progress grows by elapse divided by the fill time, so with TotalFillTimeSecond 10 an
            // update of 2.5 adds 0.25; only the upper end is clamped.
            this.Progress += elapse / this.TotalFillTimeSecond;
            if (this.Progress > 1)
            {
                this.Progress = 1;
            }
        }

        public BonusState CloneFill()
        {
            return new BonusState(this.BonusType, 1, this.TotalFillTimeSecond);
        }

        public BonusState CloneEmpty()
        {
            return new BonusState(this.BonusType, 0, this.TotalFillTimeSecond);
        }

        public BonusState CloneAdd(float delta)
        {
            // The sum is not clamped, so a result above 1 is available at once and a negative
            // delta can put Progress below 0.
            return new BonusState(this.BonusType, this.Progress + delta, this.TotalFillTimeSecond);
        }
    }
}
