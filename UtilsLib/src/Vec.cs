/*
 * Mutable 2D vector of doubles, with arithmetic that returns new vectors (apart from LightCorect,
 * which changes this one). Rotate and the axis helpers treat angles as radians. A Vec implements
 * IGetValue<Vec> by returning itself, so a fixed point can be passed wherever a source of
 * positions is expected.
 */
using System;

namespace UtilsLib
{
    public struct Vec : IGetValue<Vec>
    {
        public double X;
        public double Y;

        public Vec(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static Vec Zero
        {
            get
            {
                return new Vec(0, 0);
            }
        }

        public Vec Get()
        {
            return this;
        }

        public Vec Plus(Vec vec)
        {
            return new Vec(X + vec.X, Y + vec.Y);
        }

        public Vec Minus(Vec vec)
        {
            return new Vec(X - vec.X, Y - vec.Y);
        }

        public Vec Mult(double a)
        {
            return new Vec(X * a, Y * a);
        }

        public Vec Scale(Vec vec)
        {
            return new Vec(vec.X * X, vec.Y * Y);
        }

        /// <summary>
        /// Divides the argument by this vector's components; a zero component gives an infinite or
        /// NaN result under double rules.
        /// </summary>
        public Vec ScaleBack(Vec vec)
        {
            return new Vec(vec.X / X, vec.Y / Y);
        }

        /// <summary>
        /// Sets both magnitudes to their average and keeps each sign. For example, (3,-1) becomes
        /// (2,-2), and (4,0) becomes (2,0) because the sign of zero is zero.
        /// </summary>
        public void LightCorect()
        {
            double sum = (Math.Abs(X) + Math.Abs(Y)) / 2;


            X = sum * Math.Sign(X);
            Y = sum * Math.Sign(Y);
        }

        public double Dot(Vec vec)
        {
            return X * vec.X + Y * vec.Y;
        }

        /// <summary>
        /// Turns the vector a quarter turn clockwise: (1,0) becomes (0,-1).
        /// </summary>
        public Vec Perp()
        {
            return new Vec(Y, -X);
        }

        public double LenghtSquare()
        {
            return X * X + Y * Y;
        }

        public double Lenght()
        {
            return Math.Sqrt(LenghtSquare());
        }

        /// <summary>
        /// A zero-length vector gives non-finite components.
        /// </summary>
        public Vec NormVec()
        {
            return Mult(1 / Lenght());
        }

        /// <summary>
        /// Unit x axis of a frame rotated by the given angle; GetAxisY is the same axis turned a
        /// quarter turn counterclockwise.
        /// </summary>
        public static Vec GetAxisX(double rotation)
        {
            return new Vec(Math.Cos(rotation), Math.Sin(rotation));
        }

        public static Vec GetAxisY(double rotation)
        {
            return new Vec(-Math.Sin(rotation), Math.Cos(rotation));
        }
        /// <summary>
        /// Standard rotation matrix: a positive angle turns counterclockwise, so (1,0) rotated by
        /// π/2 becomes (0,1).
        /// </summary>
        public Vec Rotate(double rotation)
        {
            var sin = Math.Sin(rotation);
            var cos = Math.Cos(rotation);
            var newX = X * cos - Y * sin;
            var newY = X * sin + Y * cos;
            return new Vec(newX, newY);
        }

        public Vec Back()
        {
            return new Vec(-X, -Y);
        }

        /// <summary>
        /// Alpha 0 returns this vector and alpha 1 returns p; values outside [0,1] extrapolate.
        /// </summary>
        public Vec Interp(Vec p, float alpha)
        {
            return Mult(1 - alpha).Plus(p.Mult(alpha));
        }
    }
}
