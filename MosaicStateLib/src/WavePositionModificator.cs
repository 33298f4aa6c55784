/*
 * Produces a decaying radial ripple: each cell is pushed along its direction from the source by
 * Amplitude times a damped sine of a front that travels outward at 30 cells per unit of Time.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class WavePositionModificator : PositionModificator
    {
        public WavePositionModificator(float amplitude, Index2<LevelGrid> cellCoord) 
            : base(amplitude, cellCoord)
        {

        }

        protected override Vector2 GetShift(Vector2 delta)
        {
            float distance = delta.magnitude;
            // For the source cell delta is zero and Unity's normalized returns a zero vector, so
            // that cell never moves.
            Vector2 direction = delta.normalized;
            // The front starts 2 cells out; a cell 8 away starts moving at Time 0.2, when 2 + 6 -
            // 8 reaches 0.
            float factor = Form(2 + 30 * Time - distance) * Amplitude;
            return direction * factor;
        }

        private static float Form(float x)
        {
            // Cells ahead of the front get no shift; behind it the sine swing dies off by
            // exp(-x/2).
            if (x < 0) return 0;
            return Mathf.Exp(-x / 2) * Mathf.Sin(x);
        }
    }
}
