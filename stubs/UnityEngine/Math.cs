// Stand-in for the Unity engine: vectors, rotation, colour and the maths helpers the game calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// An empty value here with no components, where Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        /// <summary>
        /// Holds no channels here; Unity's green is (0, 1, 0, 1).
        /// </summary>
        public static Color green => new Color();
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (rng.Next(16777217) / 16777216f);
    }
}
