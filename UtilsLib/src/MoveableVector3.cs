/*
 * Combines three MoveableFloat channels into one Vector3 position. Set, OnUpdate, ResetChanged and
 * MoveWithConstTime are forwarded to each axis, with the same arguments on every axis. Current is
 * built through the virtual GetCurrent, so a subclass can add an offset on top of the axes.
 * IsChanged reports whether any axis reports a change.
 */
using System;
using UnityEngine;

namespace UtilsLib
{
    public class MoveableVector3
    {
        /// <summary>
        /// Protected so that subclasses can read the x channel's IsMoving and Alpha as the progress
        /// of the whole move.
        /// </summary>
        protected readonly MoveableFloat PositionX = new(0.0f);
        readonly MoveableFloat PositionY = new(0.0f);
        readonly MoveableFloat PositionZ = new(0.0f);

        public MoveableVector3() { }

        public Vector3 Current
        {
            get
            {
                return GetCurrent();
            }
        }

        /// <summary>
        /// Reads only the x channel, which MoveWithConstTime starts with the same speed and easing
        /// as y and z.
        /// </summary>
        public bool IsMoving
        {
            get
            {
                return PositionX.IsMoving;
            }
        }

        public bool IsChanged
        {
            get
            {
                return PositionX.IsChanged || PositionY.IsChanged || PositionZ.IsChanged;
            }
        }

        /// <summary>
        /// Override point for subclasses that add to the position built from the three axes.
        /// </summary>
        protected virtual Vector3 GetCurrent()
        {
            return new(PositionX.Current, PositionY.Current, PositionZ.Current);
        }

        public void Set(Vector3 position)
        {
            this.PositionX.Set(position.x);
            this.PositionY.Set(position.y);
            this.PositionZ.Set(position.z);
        }
        public void OnUpdate(float elapse)
        {
            PositionX.OnUpdate(elapse);
            PositionY.OnUpdate(elapse);
            PositionZ.OnUpdate(elapse);
        }

        public void ResetChanged()
        {
            PositionX.ResetChanged();
            PositionY.ResetChanged();
            PositionZ.ResetChanged();
        }

        public void MoveWithConstTime(Vector3 position, float speed, Func<float, float> func, bool skipProcess)
        {
            PositionX.MoveToWithConstTime(position.x, speed, func, skipProcess);
            PositionY.MoveToWithConstTime(position.y, speed, func, skipProcess);
            PositionZ.MoveToWithConstTime(position.z, speed, func, skipProcess);
        }
    }
}
