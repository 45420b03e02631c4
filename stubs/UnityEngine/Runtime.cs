// Stand-in for the Unity engine: time, input, the application's folders and platform, logging,
// type lookup, resources (missing assets come back as blank placeholders), local WWW reads and
// scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        // Inside FixedUpdate and the physics messages it is fixedDeltaTime, as in Unity (Engine.Tick).
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unlike Unity, which reads a real clock, this returns the sum of the frame times the host
        /// passed to BeginFrame, so it stands still between frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0f; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Input as the host feeds it: keys and mouse buttons held, pressed and released this frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        static readonly List<Touch> fingers = new List<Touch>();
        public static Touch[] touches { get { return fingers.ToArray(); } }
        public static int touchCount { get { return fingers.Count; } }
        public static Touch GetTouch(int index) { return fingers[index]; }

        /// <summary>The host puts a finger down at a screen point, or moves the one that is down.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            int i = fingers.FindIndex(t => t.fingerId == fingerId);
            if (i < 0) { fingers.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began, tapCount = 1 }); return; }
            Touch t0 = fingers[i];
            t0.deltaPosition = position - t0.position;
            t0.position = position;
            t0.phase = TouchPhase.Moved;
            fingers[i] = t0;
        }
        /// <summary>The host lifts a finger: it is seen as Ended for one frame.</summary>
        public static void EndTouch(int fingerId)
        {
            int i = fingers.FindIndex(t => t.fingerId == fingerId);
            if (i < 0) return;
            Touch t0 = fingers[i];
            t0.phase = TouchPhase.Ended;
            fingers[i] = t0;
        }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        /// <summary>
        /// A key name that no KeyCode matches gives None here, so the string overloads answer false
        /// where Unity throws an ArgumentException; spaces are dropped and case is ignored, so
        /// "left shift" finds LeftShift.
        /// </summary>
        static KeyCode Parse(string name)
        {
            KeyCode k;
            return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
        }
        public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }

        /// <summary>The host presses or releases a key (or mouse button) before the next frame.</summary>
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < fingers.Count; i++) { Touch t = fingers[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; fingers[i] = t; }
        }
        internal static void Reset() { held.Clear(); fingers.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string dataPath = ".";
        public static string persistentDataPath = ".";
        public static string streamingAssetsPath = "StreamingAssets";
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static event Action quitting;
        public static bool quitRequested;
        /// <summary>
        /// Unlike Unity, nothing shuts down here: the flag is set and quitting is raised at once,
        /// and the host decides what to do.
        /// </summary>
        public static void Quit() { quitRequested = true; quitting?.Invoke(); }
    }

    public static class Debug
    {
        public static Action<string> output = s => Console.WriteLine(s);
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        /// <summary>
        /// Warnings and errors go to the same output as Log with no level marked, and the context
        /// object is ignored, whereas Unity keeps the log types apart.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void LogError(object message, Object context) { Log(message); }
        public static void LogException(Exception e) { Log(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }

    public static class Types
    {
        public static Type GetType(string typeName, string assemblyName)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                if (asm.GetName().Name == assemblyName)
                {
                    Type t = asm.GetType(typeName);
                    if (t != null) return t;
                }
            return null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority;
        public bool allowSceneActivation = true;
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>There are no shipped assets: each path gives one blank placeholder of the asked type.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Reset() { cache.Clear(); }

        /// <summary>
        /// Unity loads an asset of any type here, while this stub asks for a GameObject, as Load
        /// with typeof(Object) also does.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Where Unity returns null for a path with no asset, this stub returns null only for an
        /// empty path or one ending in a slash; otherwise it builds a placeholder and caches it by
        /// type and path, so repeated loads give the same object until it is destroyed.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            if (string.IsNullOrEmpty(path)) return null;
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object found) && !Object.IsNull(found)) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (name.Length == 0) return null;
            Object asset;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true) { placeholder = true };
                Type script = ScriptNamed(name);
                if (script != null) Engine.AddComponent(go, script); // the prefab's own script, wired
                Engine.PrefabBuilder?.Invoke(path, go);
                asset = type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            cache[key] = asset;
            return asset;
        }
        /// <summary>A prefab named after a script of the game's carries that script, as its prefab would.</summary>
        static Type ScriptNamed(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == typeof(Resources).Assembly || asm.IsDynamic) continue;
                Type t = asm.GetType(name, false);
                if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract) return t;
            }
            // "PanelPublic_StorageOperate_eat" carries PanelPublicStorageOperateEat.
            if (name.Contains("_"))
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm == typeof(Resources).Assembly || asm.IsDynamic) continue;
                    Type t = asm.GetTypes().FirstOrDefault(x => string.Equals(x.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                    if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract) return t;
                }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // Finished at once, with the asset already set, where Unity completes the request over
            // later frames.
            return new ResourceRequest { asset = Load<T>(path), isDone = true, progress = 1f };
        }
        /// <summary>Objects of the type in the scenes, inactive ones too, and in loaded assets.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            IEnumerable<GameObject> assets = cache.Values.Select(a => a as GameObject ?? (a as Component)?.gameObject).Where(g => !Object.IsNull(g));
            return Engine.AllSceneObjects().Concat(assets).SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().Distinct().ToArray();
        }
        /// <summary>
        /// Unloads nothing, and the cache of placeholders stays.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    /// <summary>Reads local files (file:// URLs) at once; there is no network.</summary>
    public class WWW : IDisposable
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            // Any non-file URL fails at once with this error instead of making a request, and
            // isDone is true from the start.
            if (url.Contains("://") && !url.StartsWith("file://")) { error = "Cannot connect to destination host"; bytes = new byte[0]; return; }
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; }
        }
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which frees the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        internal static string activeSceneName = "";
        static readonly List<string> loaded = new List<string>();
        public static int sceneCount { get { return loaded.Count; } }

        internal static void Reset() { activeSceneName = ""; loaded.Clear(); }

        public static Scene GetActiveScene() { return new Scene { name = activeSceneName, buildIndex = Engine.BuildScenes.IndexOf(activeSceneName) }; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static void LoadScene(int index) { LoadScene(Engine.BuildScenes[index]); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = sceneName, mode = mode };
            Engine.pendingLoads.Add(op);
            return op;
        }

        /// <summary>At the end of a frame, loads what was asked: a single load replaces all but the kept objects.</summary>
        internal static void ProcessLoads()
        {
            foreach (AsyncOperation op in Engine.pendingLoads.ToList())
            {
                if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                Engine.pendingLoads.Remove(op);
                Load(op.sceneName, op.mode);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        /// <summary>Makes the scene at once: the blank scene's camera and light, then the host's objects for it.</summary>
        public static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) { Engine.UnloadScene(); loaded.Clear(); }
            string previous = activeSceneName;
            activeSceneName = sceneName;
            loaded.Add(sceneName);
            Engine.BeginSceneBuild();
            GameObject cam = Engine.NewSceneObject("Main Camera", typeof(Camera), typeof(AudioListener));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 1f, -10f);
            GameObject light = Engine.NewSceneObject("Directional Light", typeof(Light));
            light.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
            Engine.SceneBuilder?.Invoke(sceneName);
            Engine.EndSceneBuild();
            if (mode == LoadSceneMode.Additive) activeSceneName = previous;
            else Time.levelLoadTime = Time.time;
            Engine.SendLevelLoaded(Engine.BuildScenes.IndexOf(sceneName));
        }
    }
}

namespace UnityEngine.Assertions.Must
{
    /// <summary>The namespace is only imported by the game's files; nothing in it is called.</summary>
    public static class MustExtensions { }
}
