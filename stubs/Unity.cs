// Stand-in for the Unity engine (UnityEngine): maths, time, input, 2D physics, saved preferences,
// resources, web requests, the application, and UI and media components that hold state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI, Deg2Rad = MathF.PI / 180f;
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same numbers; Unity seeds its generator
        /// differently on each start.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, so 60 frames make one second, whereas Unity
        /// measures the time the last frame took.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public enum KeyCode { Escape, F }
    public enum Space { World, Self }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector3 point, float radius) =>
            Engine.colliders().Where(c => Engine.touch(c, point, radius)).ToArray();
    }

    /// <summary>Integers kept in a file (the PLAYERPREFS environment variable names it) that Save writes.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string file => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(Path.GetTempPath(), "playerprefs.txt");

        internal static void Load() =>
            prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

        static Dictionary<string, int> all { get { if (prefs == null) Load(); return prefs; } }
        public static int GetInt(string key, int defaultValue = 0) => all.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => all[key] = value;
        public static bool HasKey(string key) => all.ContainsKey(key);
        public static void DeleteAll() => all.Clear();
        public static void Save() => File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    /// <summary>A web request run in the background; its text is empty when it fails.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
        string failure;

        // The WWW_SERVER environment variable, when set, takes the place of the URL's scheme and host.
        public WWW(string url)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            request = Task.Run(async () => { try { return await http.GetStringAsync(url); } catch (Exception e) { failure = e.Message; return ""; } });
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result : "";
        public string error => isDone ? failure : null;
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, so code meant for iOS or macOS never runs here.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Always 0 here, whichever scene was loaded last.
        /// </summary>
        public static int loadedLevel => 0;
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
        /// <summary>
        /// The index is ignored and every call rebuilds the scene through Engine.Load, while Unity
        /// loads the scene with that build index.
        /// </summary>
        public static void LoadLevel(int index) => Engine.Load();
        // As the app quits, the preferences set since the last Save go to disk.
        public static void Quit() => PlayerPrefs.Save();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here; on a phone Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Component
    {
        float level = 1;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public float volume { get => level; set => level = Mathf.Clamp(value, 0, 1); }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
