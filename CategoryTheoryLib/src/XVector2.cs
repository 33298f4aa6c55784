/*
 * Unity Vector2 values tagged with the space they belong to: XVector2 is a point and XVectorDelta2
 * is a displacement in the same space. A delta moves a point by Map (addition) or BackMap
 * (subtraction), and the operators on XVectorDelta2 give point ± delta, delta ± delta and scaling.
 * Points of different spaces cannot be combined without a conversion such as RealToVirtualMap.
 */
using UnityEngine;

namespace CategoryTheoryLib
{
    public struct XVector2<T> : IElement<T> where T : LinearSpace2
    {
        /// <summary>
        /// Vector2 is a struct, so the X and Y setters change this field in place, while the
        /// Vector2 property hands out a copy.
        /// </summary>
        private Vector2 Vector2Prop;

        public XVector2(Vector2 vector) {
            Vector2Prop = vector;
        }

        public XVector2(float x, float y) {
            Vector2Prop = new Vector2(x, y);
        }

        public Vector2 Vector2 {
            get {
                return Vector2Prop;
            }
        }

        public float X {
            get {
                return Vector2Prop.x;
            }
            set {
                Vector2Prop.x = value;
            }
        }

        public float Y {
            get {
                return Vector2Prop.y;
            }
            set {
                Vector2Prop.y = value;
            }
        }
    }

     public struct XVectorDelta2<T> : IElement<T>, IBilinearMap2<T, T>, IVectorSpace<XVectorDelta2<T>>, IInvertable<XVectorDelta2<T>>, ILinearMap2<T, T>
    where T : LinearSpace2
    {
        private Vector2 Vector2Prop;

        public XVectorDelta2(Vector2 vector) {
            Vector2Prop = vector;
        }

        public XVectorDelta2(float x, float y) {
            Vector2Prop = new Vector2(x, y);
        }

        public Vector2 Vector2 {
            get {
                return Vector2Prop;
            }
        }

        /// <summary>
        /// Negates both components; delta subtraction is built as adding this inverse.
        /// </summary>
        public XVectorDelta2<T> Invert {
            get {
                return new XVectorDelta2<T>(-Vector2Prop);
            }
        }

        public float X {
            get {
                return Vector2Prop.x;
            }
            set {
                Vector2Prop.x = value;
            }
        }

        public float Y {
            get {
                return Vector2Prop.y;
            }
            set {
                Vector2Prop.y = value;
            }
        }



        /// <summary>
        /// Adds the delta to the point; with delta (2, 1), point (3, 4) becomes (5, 5).
        /// </summary>
        public XVector2<T> Map(XVector2<T> value) {
            return new XVector2<T>(value.Vector2 + Vector2Prop);
        }

        public XVector2<T> BackMap(XVector2<T> value) {
            return new XVector2<T>(value.Vector2 - Vector2Prop);
        }

        public XVectorDelta2<T> Multiply(float a) {
            return new XVectorDelta2<T>(Vector2Prop * a);
        }

        public XVectorDelta2<T> Plus(XVectorDelta2<T> other) {
            return new XVectorDelta2<T>(Vector2Prop + other.Vector2Prop);
        }

        public static XVectorDelta2<T> operator*(XVectorDelta2<T> x, float a) {
            return x.Multiply(a);
        }

        /// <summary>
        /// Divides by multiplying by 1 / a; an a of 0 gives infinite or NaN components under float
        /// arithmetic rather than an exception.
        /// </summary>
        public static XVectorDelta2<T> operator/(XVectorDelta2<T> x, float a) {
            return x.Multiply(1 / a);
        }

        public static XVectorDelta2<T> operator+(XVectorDelta2<T> x, XVectorDelta2<T> y) {
            return x.Plus(y);
        }

        public static XVectorDelta2<T> operator -(XVectorDelta2<T> x, XVectorDelta2<T> y) {
            return x.Plus(y.Invert);
        }

        /// <summary>
        /// Point minus delta: for (5, 5) minus (2, 1), BackMap gives (3, 4). These point operators
        /// are declared here because C# requires an operand of the declaring type.
        /// </summary>
        public static XVector2<T> operator -(XVector2<T> x, XVectorDelta2<T> y) {
            return y.BackMap(x);
        }

        public static XVector2<T> operator+(XVector2<T> x, XVectorDelta2<T> y) {
            return y.Map(x);
        }
    }
}
