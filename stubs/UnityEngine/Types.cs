// Stand-in for the Unity engine: values, input, time and the small static services the scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 0 makes every run draw the same numbers; Unity seeds its generator
        /// differently at each start.
        /// </summary>
        internal static System.Random source = new System.Random(0);

        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself is never returned, though Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
    }

    // Each frame lasts 1/60 s of game time
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// This is fixed per frame, unlike Unity, where deltaTime is the measured frame time times
        /// timeScale.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public enum KeyCode { A, D, S, W, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }

    // The held keys are those host/ or a test set with Engine.Hold
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

        public static bool GetMouseButton(int button) => button == 0 && GetKey(KeyCode.Mouse0);

        /// <summary>
        /// Values jump straight to -1, 0 or 1 from held keys; Unity's input axes ramp with
        /// sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message.ToString());

        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Print("quit");
            Engine.Quitting = true;
        }
    }

    public enum CursorLockMode { None }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
