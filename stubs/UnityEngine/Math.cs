// Stand-in for Unity's math types (Unity is the host and is not rebuilt): Mathf, Quaternion, Matrix4x4, Rect and Ray with real math, only the members the game calls.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Exp(float power) => (float)Math.Exp(power);

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Unlike Unity, where the components and the four-argument constructor are public, these
        /// are internal, so game code can neither read nor set them.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Rotation by angle degrees around axis.
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (axis.magnitude == 0)
            {
                return identity;
            }
            Vector3 n = axis / axis.magnitude;
            double half = angle * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        // Degrees; Unity applies z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return n == 0 ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Rotates the point.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    // A 4x4 matrix acting on column vectors, as Unity's. Its cells are made on first write; the stand-in builds each matrix
    // afresh and never changes one after handing it out.
    public struct Matrix4x4
    {
        private float[] m;

        private float this[int row, int column]
        {
            get => m == null ? 0 : m[row * 4 + column];
            set
            {
                m ??= new float[16];
                m[row * 4 + column] = value;
            }
        }

        /// <summary>
        /// Unity offers this as the public static property identity, and Translate, Scale, Rotate
        /// and matrix multiplication as public members or operators; in this stub they are internal
        /// methods.
        /// </summary>
        internal static Matrix4x4 Identity()
        {
            var r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                r[i, i] = 1;
            }
            return r;
        }

        internal static Matrix4x4 Translate(Vector3 v)
        {
            Matrix4x4 r = Identity();
            r[0, 3] = v.x;
            r[1, 3] = v.y;
            r[2, 3] = v.z;
            return r;
        }

        internal static Matrix4x4 Scale(Vector3 v)
        {
            Matrix4x4 r = Identity();
            r[0, 0] = v.x;
            r[1, 1] = v.y;
            r[2, 2] = v.z;
            return r;
        }

        internal static Matrix4x4 Rotate(Quaternion q)
        {
            Matrix4x4 r = Identity();
            Vector3[] columns = { q * new Vector3(1, 0, 0), q * new Vector3(0, 1, 0), q * new Vector3(0, 0, 1) };
            for (int c = 0; c < 3; c++)
            {
                r[0, c] = columns[c].x;
                r[1, c] = columns[c].y;
                r[2, c] = columns[c].z;
            }
            return r;
        }

        internal static Matrix4x4 Multiply(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a[i, k] * b[k, j];
                    }
                    r[i, j] = sum;
                }
            }
            return r;
        }

        public static Vector4 operator *(Matrix4x4 a, Vector4 v) => new Vector4(
            a[0, 0] * v.x + a[0, 1] * v.y + a[0, 2] * v.z + a[0, 3] * v.w,
            a[1, 0] * v.x + a[1, 1] * v.y + a[1, 2] * v.z + a[1, 3] * v.w,
            a[2, 0] * v.x + a[2, 1] * v.y + a[2, 2] * v.z + a[2, 3] * v.w,
            a[3, 0] * v.x + a[3, 1] * v.y + a[3, 2] * v.z + a[3, 3] * v.w);

        public Vector3 MultiplyPoint3x4(Vector3 point) => this * new Vector4(point.x, point.y, point.z, 1);
    }

    public struct Rect
    {
        public float width;
        public float height;

        /// <summary>
        /// The x and y arguments are dropped in this stub, unlike Unity's Rect, which keeps them as
        /// its position.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    /// <summary>
    /// Only origin is kept in this stub; Unity's Ray also has a direction.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    // Named by a using alias only; the game takes its random numbers from System.Random.
    public static class Random
    {
    }
}
