/*
 * Pushes a point radially away from an impact cell in one short sine pulse that weakens with
 * distance.
 */
using UnityEngine;
using CategoryTheoryLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class ImpactPositionModificator : PositionModificator
    {
        public ImpactPositionModificator(float amplitude, Index2<LevelGrid> cellCoord)
            : base(amplitude, cellCoord)
        {
        }
        protected override Vector2 GetShift(Vector2 delta)
        {
            Vector2 dir = delta.normalized;
            // Form(3 * Time) is a half sine that ends when Time reaches 1/3, and FormByLen falls
            // linearly to 0 at distance 5. At Time 1/6 and distance 2.5 the shift is 0.5 *
            // Amplitude along delta.
            float factor = Form(3 * Time) * FormByLen(delta.magnitude) * Amplitude;
            return dir * factor;
        }
        static float FormByLen(float magnitude)
        {
            float result = (1 - magnitude / 5f);
            if (result < 0)
                return 0;
            else
                return result;
        }
        static float Form(float x)
        {
            if (x < 0)
                return 0;
            if (x > 1)
                return 0;
            return Mathf.Sin(x * Mathf.PI);
        }
    }
}
