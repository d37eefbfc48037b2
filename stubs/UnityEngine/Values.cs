// Stand-in for the Unity engine (UnityEngine): the value types, the log, time, screen and yield
// instructions that the project's scripts call. Written here, not Unity's code.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this / magnitude : zero; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
    }

    /// <summary>Only as far as Transform.up needs: a rotation from one direction to another.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from.normalized, to.normalized);
            float w = 1 + Vector3.Dot(from.normalized, to.normalized);
            float length = (float)Math.Sqrt(axis.sqrMagnitude + w * w);
            return new Quaternion(axis.x / length, axis.y / length, axis.z / length, w / length);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }

        /// <summary>
        /// Colours compare exactly here; Unity compares them approximately, so colours a tiny
        /// amount apart are equal there.
        /// </summary>
        public static bool operator ==(Color lhs, Color rhs) { return lhs.Equals(rhs); }
        public static bool operator !=(Color lhs, Color rhs) { return !lhs.Equals(rhs); }
        public override bool Equals(object other) { return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }

        /// <summary>The squared distance from the point to the box; 0 inside it.</summary>
        public float SqrDistance(Vector3 point)
        {
            Vector3 outside = Vector3.Max(Vector3.Max(min - point, point - max), Vector3.zero);
            return outside.sqrMagnitude;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Time
    {
        /// <summary>Game time: each frame of Frames.Run adds deltaTime.</summary>
        public static float time { get; internal set; }
        /// <summary>
        /// This is a fixed 0.05 here, so 20 frames make one second of Time.time; in Unity, each
        /// frame's real length sets it.
        /// </summary>
        public static float deltaTime { get { return 0.05f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a writable field set to 96 here; Unity's Screen.dpi is read-only and comes from
        /// the device.
        /// </summary>
        public static float dpi = 96;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped here, as is the header below; in Unity, both attributes only lay
        /// out the Inspector.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
