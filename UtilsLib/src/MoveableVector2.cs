/*
 * Pairs two MoveableFloat instances, one for x and one for y. Set, OnUpdate and MoveWithConstTime
 * are forwarded to both, with the same speed, easing and skip flag. Current combines the two
 * current values into a Vector2 on each read.
 */
using System;
using UnityEngine;

namespace UtilsLib
{
    public class MoveableVector2
    {
        readonly MoveableFloat PositionX = new(0.0f);
        readonly MoveableFloat PositionY = new(0.0f);

        public MoveableVector2() { }

        public Vector2 Current
        {
            get
            {
                return new(PositionX.Current, PositionY.Current);
            }
        }
        public void Set(Vector2 position)
        {
            this.PositionX.Set(position.x);
            this.PositionY.Set(position.y);
        }
        public void OnUpdate(float elapse)
        {
            PositionX.OnUpdate(elapse);
            PositionY.OnUpdate(elapse);
        }

        public void MoveWithConstTime(Vector2 position, float speed, Func<float, float> func, bool skipProcess)
        {
            PositionX.MoveToWithConstTime(position.x, speed, func, skipProcess);
            PositionY.MoveToWithConstTime(position.y, speed, func, skipProcess);
        }
    }
}
