// Stand-in for the Unity engine's small services: Vector3, Mathf, Random, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        /// <summary>
        /// Any axis other than 0 or 1 gives z; Unity throws for an index outside 0 to 2.
        /// </summary>
        public float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }

        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) { _random = new System.Random(seed); }

        // The upper bound is excluded; an empty range gives its lower bound.
        public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }

        public static int RandomRange(int min, int max) { return Range(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in a plain text file, key=value a line, whose path the start sets with Open.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string _path;
        private static readonly Dictionary<string, int> _values = new Dictionary<string, int>();

        public static void Open(string path)
        {
            _path = path;
            _values.Clear();
            if (File.Exists(path))
            {
                foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2))
                {
                    _values[pair[0].Trim()] = int.Parse(pair[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out int v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            _values[key] = value;
            // Each SetInt rewrites the whole file at once; Unity's PlayerPrefs reach disk on Save
            // or on quit.
            File.WriteAllLines(_path, _values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
