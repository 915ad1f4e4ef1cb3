// Stand-in for the rest of the Unity engine the game calls: PlayerPrefs (a file), Resources (files
// beside the program), Debug (stdout), device, input, math types, audio and animation state, WWW
// (fetches for real) and SceneManager (scenes registered by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>Kept in the JSON file named by GAME_PREFS; written at Save() and when the app quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, Dictionary<string, JsonElement>> store;

        internal static string path { get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "prefs.json"; } }

        static Dictionary<string, Dictionary<string, JsonElement>> Store
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(path))
                        : new Dictionary<string, Dictionary<string, JsonElement>>();
                    foreach (var kind in new[] { "int", "float", "string" })
                        if (!store.ContainsKey(kind)) store[kind] = new Dictionary<string, JsonElement>();
                }
                return store;
            }
        }

        static bool TryGet(string kind, string key, out JsonElement value) { return Store[kind].TryGetValue(key, out value); }

        static void Set(string kind, string key, object value)
        {
            DeleteKey(key);
            Store[kind][key] = JsonSerializer.SerializeToElement(value);
        }

        public static int GetInt(string key, int defaultValue = 0) { return TryGet("int", key, out var v) ? v.GetInt32() : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return TryGet("float", key, out var v) ? v.GetSingle() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return TryGet("string", key, out var v) ? v.GetString() : defaultValue; }
        public static void SetInt(string key, int value) { Set("int", key, value); }
        public static void SetFloat(string key, float value) { Set("float", key, value); }
        public static void SetString(string key, string value) { Set("string", key, value); }
        public static bool HasKey(string key) { return Store.Values.Any(kind => kind.ContainsKey(key)); }

        public static void DeleteKey(string key)
        {
            foreach (var kind in Store.Values) kind.Remove(key);
        }

        public static void Save()
        {
            if (store != null) File.WriteAllText(path, JsonSerializer.Serialize(store));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    /// <summary>Resources.Load(name) reads Resources/name.json beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a .json file is looked for, so every asset found is a TextAsset holding that
            // file's text; Unity's Resources.Load finds an asset of any type by its name without
            // extension.
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(OneLine(message)); }
        public static void LogError(object message) { Console.WriteLine("error: " + OneLine(message)); }
        /// <summary>
        /// Whitespace around each line break is folded into one space, so "a\n  b" prints as "a b";
        /// Unity's console keeps multi-line messages.
        /// </summary>
        static string OneLine(object message) { return Regex.Replace((message ?? "Null").ToString(), @"\s*\n\s*", " "); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>From GAME_PLATFORM (a RuntimePlatform name), Android by default.</summary>
        public static RuntimePlatform platform
        {
            get { return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>From GAME_DEVICE_ID, else an id made once and kept beside the PlayerPrefs file.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                if (!string.IsNullOrEmpty(id)) return id;
                var file = PlayerPrefs.path + ".id";
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, whatever the display, while Unity reports the real
        /// screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>Touches are set by the host for one frame at a time.</summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Every axis reads 0 here, where Unity reads the axes set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// NextDouble is below 1, so the maximum is never returned (0..1 gives values under 1),
        /// while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        /// <summary>
        /// Trailing zeros are dropped and the added 0d turns a rounded -0 into 0, so (1.5, -0.001)
        /// prints as "(1.5, 0)"; Unity prints a fixed number of decimals.
        /// </summary>
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", Math.Round(x, 2) + 0d, Math.Round(y, 2) + 0d); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>Keeps the state the game sets; each start, pause or resume prints one line, as the speaker would sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake, isPlaying;
        public float spatialBlend;

        void Say(string what) { Console.WriteLine("audio: " + name + " " + what + " (volume " + volume.ToString("0.##") + ")"); }
        public void Play() { isPlaying = true; Say("plays"); }
        public void PlayOneShot(AudioClip oneShot) { isPlaying = true; Say("plays once"); }
        public void Pause() { isPlaying = false; Say("pauses"); }
        public void UnPause() { isPlaying = true; Say("resumes"); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Keeps the state the game asked for; no clip is played.</summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This always reports success, whereas Unity returns false when there is no default clip
        /// to play.
        /// </summary>
        public bool Play() { return isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Fetches http(s) and file:// URLs for real, at once; a failed fetch leaves text empty.</summary>
    public class WWW : IDisposable
    {
        public bool isDone { get; private set; }
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url)
        {
            try
            {
                // The fetch blocks the constructor for up to 10 seconds and is done when it
                // returns, while Unity's WWW runs in the background with isDone false until it
                // completes.
                var uri = new Uri(url);
                if (uri.IsFile)
                    text = File.ReadAllText(uri.LocalPath);
                else
                    using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                        text = client.GetStringAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    /// <summary>Scenes are the host's builders, registered with Engine.AddScene by build index.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene, name = Engine.SceneName(Engine.activeScene) };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (Known(sceneBuildIndex)) Engine.LoadScene(sceneBuildIndex);
        }

        /// <summary>The scene loads at the next frame.</summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            if (Known(sceneBuildIndex)) Engine.Later(() => Engine.LoadScene(sceneBuildIndex));
        }

        static bool Known(int buildIndex)
        {
            if (Engine.SceneName(buildIndex) != null) return true;
            Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
            return false;
        }
    }
}
