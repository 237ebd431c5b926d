// Stand-in for the Unity engine: Application, Time, Screen, Input, Debug, PlayerPrefs (kept in a file
// that a setting names), Resources (text read from the data folder, art and sound blank), Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        private static LogCallback logCallback, logCallbackThreaded;
        internal static string loadedLevelNameValue = "Start";

        /// <summary>
        /// Unity reports the platform it runs on; this stub always says WindowsEditor.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Unity returns the version from the player settings; here it is always "1.0".
        /// </summary>
        public static string version { get { return "1.0"; } }

        /// <summary>Setting GAME_DATA_PATH; the game's data folder is its sibling ResControl.</summary>
        public static string dataPath
        {
            get { return EngineHost.Setting("GAME_DATA_PATH", Path.Combine(Directory.GetCurrentDirectory(), "Assets")).Replace('\\', '/'); }
        }
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a folder for each company and product; this stub uses one folder
                // under the temp path and creates it on every read.
                var p = Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
        }

        /// <summary>Setting GAME_REACHABILITY: lan (the default, as a desktop reports), carrier or none.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                switch (EngineHost.Setting("GAME_REACHABILITY", "lan").ToLowerInvariant())
                {
                    case "none": return NetworkReachability.NotReachable;
                    case "carrier": return NetworkReachability.ReachableViaCarrierDataNetwork;
                    default: return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
            }
        }

        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        /// <summary>The level is switched at the end of the frame: root objects not kept by
        /// DontDestroyOnLoad are destroyed and OnLevelWasLoaded is called.</summary>
        public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
        /// <summary>
        /// Unity loads the scene at this build index under its own name; this stub names the level
        /// "Level" plus the index.
        /// </summary>
        public static void LoadLevel(int index) { EngineHost.pendingLevel = "Level" + index; }

        public static void Quit() { EngineHost.QuitApplication(); }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallbackThreaded = handler; }

        internal static void Reset()
        {
            loadedLevelNameValue = "Start";
            logCallback = null;
            logCallbackThreaded = null;
        }

        internal static void Report(string condition, string stackTrace, LogType type)
        {
            var a = logCallback; var b = logCallbackThreaded;
            try { a?.Invoke(condition, stackTrace, type); b?.Invoke(condition, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("log callback failed: " + e.Message); }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// In Unity this is wall-clock time since startup; here it moves only when a frame
        /// advances.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = 0; deltaTime = 0; unscaledDeltaTime = 0; unscaledTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed, unlike Unity, which reports the real window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }


    /// <summary>No keyboard or mouse here: the host and tests act through EngineHost.Click and Type.
    /// A click releases the left button: GetMouseButtonUp(0) holds during the frame after it.</summary>
    public static class Input
    {
        private static bool released, releasedThisFrame;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// This stub has no keyboard or touch, so these always give false and 0.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && releasedThisFrame; }
        public static int touchCount { get { return 0; } }
        internal static void Release() { released = true; }
        internal static void BeginFrame() { releasedThisFrame = released; released = false; }
        internal static void EndFrame() { releasedThisFrame = false; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, null, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, null, LogType.Log); }
        public static void LogWarning(object message) { Write(message, null, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, null, LogType.Warning); }
        public static void LogError(object message) { Write(message, Environment.StackTrace, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, Environment.StackTrace, LogType.Error); }
        public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception); }

        private static void Write(object message, string stack, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Exception || type == LogType.Error || EngineHost.Setting("GAME_LOG", "") == "all")
                Console.Error.WriteLine("[" + type + "] " + text + (type == LogType.Exception ? "\n" + stack : ""));
            Application.Report(text, stack ?? "", type);
        }
    }

    /// <summary>Kept in the file that the setting GAME_PREFS_FILE names, saved on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string file;

        private static Dictionary<string, string> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        internal static void Reload()
        {
            file = EngineHost.Setting("GAME_PREFS_FILE", Path.Combine(Path.GetTempPath(), "game-playerprefs.txt"));
            values = new Dictionary<string, string>();
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
            }
        }

        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(file, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        /// <summary>
        /// Unity writes prefs to disk on Save or on quit; this stub rewrites the whole file on
        /// every set.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// Unity keeps each value's type and gives the default for a key set as a string; this stub
        /// parses the stored text, so "5" set by SetString reads back as 5.
        /// </summary>
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    /// <summary>Text assets are read from the data folder (the ResControl folder beside dataPath);
    /// a prefab is an object that stands for asset content; art and sound are blank.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] textEndings = { "", ".txt", ".xml", ".json", ".bytes", ".csv" };

        internal static string DataFolder { get { return Path.GetFullPath(Path.Combine(Application.dataPath, "..", "ResControl")); } }

        internal static string TextFile(string path)
        {
            foreach (var ending in textEndings)
            {
                var f = Path.Combine(DataFolder, path + ending);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            // Unity returns null for a path it does not find; this stub makes a GameObject or
            // component for any path, so those requests never give null.
            string key = path + "|" + (type == null ? "" : type.Name);
            if (cache.TryGetValue(key, out var o) && o != null) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            var file = TextFile(path);
            if (type == null) type = file != null ? typeof(TextAsset) : typeof(GameObject);
            if (type == typeof(TextAsset) || type == typeof(Object) && file != null)
                o = file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            else if (type == typeof(GameObject) || type == typeof(Object)) o = GameObject.CreateAsset(name);
            else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(0, 0) { name = name };
            else if (type == typeof(AudioClip)) o = new AudioClip { name = name };
            else if (typeof(Component).IsAssignableFrom(type)) o = GameObject.CreateAsset(name).GetComponent(type);
            else o = null;
            if (o != null) cache[key] = o;
            return o;
        }
        /// <summary>
        /// Unity frees assets that nothing uses; this stub frees nothing, and its cache keeps every
        /// loaded object.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }


    public static class Caching
    {
        /// <summary>
        /// Unity deletes cached asset bundles; this stub deletes nothing and always gives true.
        /// </summary>
        public static bool CleanCache() { return true; }
    }
}
