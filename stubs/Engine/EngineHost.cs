// Stand-in for the Unity engine: the player loop. For the host and the tests only: Frame runs one
// frame with a given time step, Click and Type act on a GameObject given by its path from the root.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingLevel;
        internal static int levelIndex;

        /// <summary>For the host: builds the objects a scene holds, by the scene's name, when the level
        /// loads (after the old scene's objects are gone, before OnLevelWasLoaded).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Set by Application.Quit: the host stops running frames.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Reads a setting (an environment variable) with its default.</summary>
        public static string Setting(string name, string fallback)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        /// <summary>Queues an action for the next frame, from any thread.</summary>
        public static void Post(Action action) { posted.Enqueue(action); }

        internal static void Later(float seconds, Action action)
        {
            timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
        }

        /// <summary>Runs one frame with the given time step.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var action); n--) Run(action);
            foreach (var t in timers.Where(t => t.Key <= Time.time).ToList()) { timers.Remove(t); Run(t.Value); }
            Input.BeginFrame();

            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (!b.started && b.isActiveAndEnabled) b.RunStart();
            foreach (var b in snapshot)
                if (b.started && b.isActiveAndEnabled) CallMethod(b, "Update", null, false);
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed) b.RunCoroutines();
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject != null && !b.gameObject.isAsset) b.RunInvokes();
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) CallMethod(b, "LateUpdate", null, false);

            DestroyPending();
            if (pendingLevel != null) LoadPendingLevel();
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given step for the given time.</summary>
        public static void Run(float seconds, float step = 0.05f)
        {
            for (float t = 0; t < seconds && !QuitRequested; t += step) Frame(step);
        }

        /// <summary>Clicks the active GameObject at the path from the root, as UICamera delivers a touch.</summary>
        public static void Click(string path)
        {
            var go = Require(path);
            UICamera.DeliverClick(go);
        }

        /// <summary>Types the text into the UIInput of the active GameObject at the path.</summary>
        public static void Type(string path, string text)
        {
            var go = Require(path);
            var input = go.GetComponent<UIInput>();
            if (input == null) throw new InvalidOperationException("No UIInput on " + path);
            UICamera.selectedObject = go;
            input.value = text;
        }

        /// <summary>The active GameObject at a path from the root (null when there is none).</summary>
        public static GameObject Find(string path)
        {
            var go = GameObject.Find("/" + path.TrimStart('/'));
            return go != null && go.activeInHierarchy ? go : null;
        }

        private static GameObject Require(string path)
        {
            var go = Find(path);
            if (go == null) throw new InvalidOperationException("No active object at " + path);
            return go;
        }

        /// <summary>The root objects of the scene.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Ends every object and timer, so a test starts from an empty scene.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray()) root.DestroyHierarchy();
            roots.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            timers.Clear();
            while (posted.TryDequeue(out _)) { }
            pendingLevel = null;
            levelIndex = 0;
            Scenes.Clear();
            QuitRequested = false;
            Time.Reset();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) Object.DestroyNow(o);
            }
        }

        private static void LoadPendingLevel()
        {
            var level = pendingLevel;
            pendingLevel = null;
            foreach (var root in roots.ToArray())
                if (!root.keepOnLoad) root.DestroyHierarchy();
            Application.loadedLevelNameValue = level;
            levelIndex++;
            if (Scenes.TryGetValue(level, out var build)) Run(build);
            foreach (var b in behaviours.ToArray())
                if (b.isActiveAndEnabled) CallMethod(b, "OnLevelWasLoaded", levelIndex, false);
        }

        internal static void QuitApplication()
        {
            foreach (var b in behaviours.ToArray()) CallMethod(b, "OnApplicationQuit", null, false);
            QuitRequested = true;
        }

        private static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a script's message method (private too), with or without its argument;
        /// an exception is logged and the frame goes on. Returns whether the method exists.</summary>
        internal static bool CallMethod(MonoBehaviour target, string name, object arg, bool acceptArg)
        {
            var m = (arg != null ? FindMethod(target.GetType(), name, 1) : null) ?? FindMethod(target.GetType(), name, 0);
            if (m == null && acceptArg) m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                var result = m.Invoke(target, args);
                if (result is System.Collections.IEnumerator routine && name != "Update" && name != "LateUpdate") target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }
    }
}
