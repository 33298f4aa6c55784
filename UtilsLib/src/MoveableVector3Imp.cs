/*
 * Adds an offset to the base position while a move runs. The offset is Imp scaled by
 * Helper.Impulse of the x channel's progress Alpha; once x stops moving, the plain position is
 * returned.
 */
using System;
using UnityEngine;

namespace UtilsLib
{
    public class MoveableVector3Imp : MoveableVector3
    {
        Vector3 Imp;

        public MoveableVector3Imp() { }

        protected override Vector3 GetCurrent()
        {
            if(PositionX.IsMoving)
            {
                return base.GetCurrent() + Helper.Impulse(PositionX.Alpha) * Imp;
            }
            else
            {
                return base.GetCurrent();
            }
        }

        /// <summary>
        /// Imp is stored before the move starts, so GetCurrent uses the new offset from the first
        /// frame onward.
        /// </summary>
        public void MoveWithConstTime(Vector3 position, Vector3 imp, float speed, Func<float, float> func, bool skipProcess)
        {
            Imp = imp;
            MoveWithConstTime(position, speed, func, skipProcess);
        }
    }
}
