// A plain stand-in for the Unity engine, so that the scripts in src/ run here: vectors, rotations
// and colours. System.Numerics does the quaternion arithmetic.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, the indexer below returns z for any index other than 0 or 1, where Unity
    /// throws IndexOutOfRangeException.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 right = new Vector3(1, 0, 0);
        public static readonly Vector3 up = new Vector3(0, 1, 0);
        public static readonly Vector3 forward = new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        private N.Quaternion q;

        private Quaternion(N.Quaternion q)
        {
            this.q = q;
        }

        private const float Deg2Rad = MathF.PI / 180;
        public static readonly Quaternion identity = new Quaternion(N.Quaternion.Identity);

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Deg2Rad));
        public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            N.Vector3 t = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(t.X, t.Y, t.Z);
        }

        // The shortest turn from one direction onto another.
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = MathF.Atan2(axis.magnitude, Vector3.Dot(from, to)) / Deg2Rad;
            if (axis.magnitude < 1e-6f)
            {
                axis = Vector3.Cross(from, MathF.Abs(from.x) < 0.9f * from.magnitude ? Vector3.right : Vector3.up);
            }
            return AngleAxis(angle, axis);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(upwards, f);
            if (r.magnitude < 1e-4f * upwards.magnitude)
            {
                return FromToRotation(Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
        }

        // Degrees from 0 to 360, read back in the order Euler builds them.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                bool gimbal = MathF.Abs(f.y) > 0.9999f;
                return new Vector3(Degrees(MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z))),
                    Degrees(gimbal ? MathF.Atan2(-r.z, r.x) : MathF.Atan2(f.x, f.z)),
                    Degrees(gimbal ? 0 : MathF.Atan2(r.y, u.y)));
            }
        }

        private static float Degrees(float radians)
        {
            float d = radians / Deg2Rad;
            return d < -1e-4f ? d + 360 : MathF.Max(d, 0);
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static float Max(float a, float b) => MathF.Max(a, b);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static readonly Color green = new Color { g = 1, a = 1 };
    }
}
