// Stand-in for Unity's runtime services (UnityEngine): Time, Input, Screen, SystemInfo,
// Application, Debug, PlayerPrefs (in memory), Resources, scene loading, and the attribute types
// the game's scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The bounds are dropped; Unity's RangeAttribute keeps them in its min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            unscaledTime += seconds;
            // A long frame passes through in full; Unity caps deltaTime at Time.maximumDeltaTime.
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        internal bool present;
        private bool on;
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
        // Reads back false on a device without a gyro, whatever was asked.
        public bool enabled { get => present && on; set => on = value; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> heldBefore = new HashSet<string>();
        internal static Touch[] currentTouches = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        public static Gyroscope gyro { get; internal set; } = new Gyroscope();
        public static Touch[] touches => (Touch[])currentTouches.Clone();
        public static int touchCount => currentTouches.Length;
        public static Touch GetTouch(int i) => currentTouches[i];

        // As in Unity, the first touch is also the left mouse button, held until the touch ends.
        private static bool Touching => currentTouches.Length > 0 && currentTouches[0].phase != TouchPhase.Ended && currentTouches[0].phase != TouchPhase.Canceled;
        private static bool Now(string k) => held.Contains(k) || (k == "mouse0" && Touching);
        private static bool Before(string k) => heldBefore.Contains(k);
        public static bool GetMouseButton(int b) => Now("mouse" + b);
        public static bool GetMouseButtonDown(int b) => Now("mouse" + b) && !Before("mouse" + b);
        public static bool GetMouseButtonUp(int b) => !Now("mouse" + b) && Before("mouse" + b);
        public static bool GetKey(string k) => Now(k);
        public static bool GetKeyUp(string k) => !Now(k) && Before(k);
        // "Fire1" is the left mouse button or the left control key, as in Unity's default input.
        public static bool GetButtonDown(string button) =>
            button == "Fire1" && (GetMouseButtonDown(0) || (Now("left ctrl") && !Before("left ctrl")));

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
            if (Touching) heldBefore.Add("mouse0");
        }
        internal static void Reset()
        {
            held.Clear(); heldBefore.Clear();
            currentTouches = new Touch[0];
            mousePosition = Vector3.zero;
            gyro = new Gyroscope();
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
        public static string deviceUniqueIdentifier
        {
            get
            {
                // The ID is derived from the machine name alone, so two machines with the same
                // name get the same ID.
                byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
    }

    public enum SystemLanguage { English, French, German, Spanish, Italian, Japanese, Chinese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    default: return c.Name == "" ? SystemLanguage.English : SystemLanguage.Unknown;
                }
            }
        }
        /// <summary>
        /// Nothing is opened; the URL is only logged.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        private static void Write(string s) { lines.Add(s); Console.WriteLine(s); }
        public static void Log(object message) => Write(message?.ToString());
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public class Sprite : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object found)) return found;
            Object asset;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                bool was = Engine.buildingAsset;
                Engine.buildingAsset = true;
                try
                {
                    GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                    // A path with no registered builder still yields an empty object named after
                    // the last part of the path; Unity returns null for an asset that is not
                    // there.
                    if (prefabs.TryGetValue(path, out Action<GameObject> build)) build(go);
                    asset = go;
                }
                finally { Engine.buildingAsset = was; }
            }
            else
            {
                // Missing art: a blank placeholder of the type asked for.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = path;
            }
            loaded[key] = asset;
            return asset;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 to 1; Unity reports values in between while loading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = string.Empty;
        internal static readonly List<string> order = new List<string>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return op;
            }
            Engine.pendingScene = name;
            Engine.pendingMode = mode;
            Engine.pendingOps.Add(op);
            return op;
        }
        internal static int IndexOf(string name) => order.IndexOf(name);
        internal static void Build(string name) => scenes[name]();
    }
}
