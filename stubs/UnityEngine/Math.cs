// Stand-in for Unity's Vector2, Vector3 and Quaternion: only the members the project calls, so its
// scripts can run without the engine.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A point or size on the screen.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    /// <summary>
    /// A point or direction in the world, in Unity's left-handed axes (x right, y up, z forward).
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>
        /// Dot and Cross are internal in this stub, while Unity's Vector3 offers both as public.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return Mathf.Sqrt(Dot(d, d));
        }

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
        }
    }

    /// <summary>
    /// A rotation.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        /// <summary>
        /// Internal here, so scripts cannot build a quaternion from its four components as Unity's
        /// public constructor allows.
        /// </summary>
        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * Mathf.Deg2Rad / 2f;
            Vector3 unit = axis / Vector3.Distance(axis, Vector3.zero);
            float sin = Mathf.Sin(half);
            return new Quaternion(unit.x * sin, unit.y * sin, unit.z * sin, Mathf.Cos(half));
        }

        /// <summary>
        /// Degrees, turning about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>
        /// The angles Euler would take to build this rotation, each from 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2f * (this.y * this.z - this.w * this.x);
                float m02 = 2f * (this.x * this.z + this.w * this.y);
                float m22 = 1f - 2f * (this.x * this.x + this.y * this.y);
                float m10 = 2f * (this.x * this.y + this.w * this.z);
                float m11 = 1f - 2f * (this.x * this.x + this.z * this.z);
                float pitch = Mathf.Asin(Math.Clamp(-m12, -1f, 1f));
                float yaw;
                float roll = 0f;
                if (Math.Abs(m12) < 0.9999f)
                {
                    yaw = Mathf.Atan2(m02, m22);
                    roll = Mathf.Atan2(m10, m11);
                }
                else
                    yaw = Mathf.Atan2(-(2f * (this.x * this.z - this.w * this.y)), 1f - 2f * (this.y * this.y + this.z * this.z));
                return new Vector3(degrees(pitch), degrees(yaw), degrees(roll));
            }
        }

        private static float degrees(float radians)
        {
            float angle = radians * Mathf.Rad2Deg % 360f;
            return angle < 0f ? angle + 360f : angle;
        }

        /// <summary>
        /// An internal instance method here, where Unity has a public static Quaternion.Inverse
        /// instead.
        /// </summary>
        internal Quaternion Inverse()
        {
            return new Quaternion(-this.x, -this.y, -this.z, this.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2f;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    /// <summary>
    /// Float math in degrees' and radians' terms.
    /// </summary>
    internal static class Mathf
    {
        /// <summary>
        /// Mathf is internal in this stub and has only these few members, unlike Unity's public
        /// Mathf.
        /// </summary>
        internal const float Deg2Rad = (float)(Math.PI / 180.0);
        internal const float Rad2Deg = (float)(180.0 / Math.PI);

        internal static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        internal static float Sin(float f) { return (float)Math.Sin(f); }
        internal static float Cos(float f) { return (float)Math.Cos(f); }
        internal static float Asin(float f) { return (float)Math.Asin(f); }
        internal static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }
}
