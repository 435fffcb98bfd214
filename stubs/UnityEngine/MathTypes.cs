// Stand-in for UnityEngine.Mathf, Color, Rect, Bounds, Plane, Ray, Random, ColorUtility (Unity engine).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
        }
        /// A triangle wave for t from 0 up: it climbs from 0 to length, falls back to 0, and so on.
        public static float PingPong(float t, float length)
        {
            // For negative t the remainder is negative, so the result drops below zero, whereas
            // Unity first wraps t into the cycle.
            float along = t % (2f * length);
            return along <= length ? along : 2f * length - along;
        }
    }

    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        /// <summary>
        /// Compares the components exactly here, whereas Unity's Color == treats colours with a
        /// tiny difference as equal.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.Equals(y); }
        public static bool operator !=(Color x, Color y) { return !x.Equals(y); }
        public bool Equals(Color o) { return r == o.r && g == o.g && b == o.b && a == o.a; }
        public override bool Equals(object o) { return o is Color c && Equals(c); }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public static class ColorUtility
    {
        static int B(float f) { return (int)Math.Round(Mathf.Clamp01(f) * 255f); }
        public static string ToHtmlStringRGBA(Color c) { return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", B(c.r), B(c.g), B(c.b), B(c.a)); }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2f; } }
    }

    [Serializable]
    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } }
        public Vector3 direction { get { return d; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
    }

    [Serializable]
    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(normal, p) + distance; }
        /// enter is how far along the ray it meets the plane; false if the ray runs along the plane or away from it.
        public bool Raycast(Ray ray, out float enter)
        {
            float closing = Vector3.Dot(ray.direction, normal);
            enter = 0f;
            if (Math.Abs(closing) < 1e-6f) return false;
            enter = -GetDistanceToPoint(ray.origin) / closing;
            return enter > 0f;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return rng.Next(min, max); }
        /// <summary>
        /// Never returns max, because NextDouble stays below one, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
