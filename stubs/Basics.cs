// Stand-in for Unity's value types and static services (Vector2, Vector3, Color, Rect, Bounds,
// Time, Input, Debug, Random, Mathf, PlayerPrefs, Application, Cursor, Camera, JsonUtility),
// behaving as shared/DESIGN.md describes; Host sets time and input each frame.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public static class Time
    {
        public const float FrameSeconds = 0.1f;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Each frame lasts a fixed tenth of a second, times timeScale, whereas Unity measures the
        /// real time since the last frame.
        /// </summary>
        public static float deltaTime => FrameSeconds * timeScale;
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
        /// <summary>
        /// Only button 0 can be down in this stub, whereas Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Host.Write("warning: " + message);
        public static void LogError(object message) => Host.Write("error: " + message);
    }

    public static class Random
    {
        internal static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float value => (float)rng.NextDouble();
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)System.Math.Floor(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    // Lives in memory for the run of the player.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only strings are kept and nothing is written out, whereas Unity saves PlayerPrefs to
        /// disk so they outlast the run.
        /// </summary>
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        public static string GetString(string key) => strings.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => strings[key] = value;
    }

    public static class Application
    {
        internal static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        internal static Texture2D texture;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.ActiveObjects())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        /// <summary>
        /// Returns the screen position unchanged, whereas Unity maps it through the camera's
        /// projection into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    // Hands on to Newtonsoft.Json.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
