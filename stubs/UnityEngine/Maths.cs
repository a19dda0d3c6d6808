// Stand-in for the engine's vector and rotation maths, handed on to System.Numerics.
using System;
using System.Globalization;
using SN = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal SN.Vector3 N => new SN.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => N.Length();

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(SN.Vector3.Lerp(a.N, b.N, Math.Clamp(t, 0f, 1f)));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.N * f);
        public static Vector3 operator *(float f, Vector3 a) => new Vector3(a.N * f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        internal Quaternion(SN.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        internal SN.Quaternion N => new SN.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(SN.Quaternion.Identity);

        // The engine turns about z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(SN.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180f, x * MathF.PI / 180f, z * MathF.PI / 180f));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(SN.Quaternion.Lerp(a.N, b.N, Math.Clamp(t, 0f, 1f)));
        internal Quaternion Inverse => new Quaternion(SN.Quaternion.Inverse(N));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(SN.Vector3.Transform(v.N, q.N));
    }

    public static class Mathf
    {
        /// <summary>
        /// Unlike Unity's Mathf.Clamp, which never throws, Math.Clamp throws ArgumentException when
        /// min is greater than max.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in this stub, while Unity's hit also carries point, normal
        /// and distance.
        /// </summary>
        public Collider collider;
    }
}
