// Stand-in for the Unity engine's player: the host program. It loads the first scene, ticks
// frames at a fixed step of game time and plays the input script read from a file or stdin.
//   usage: Player DATA_FOLDER [SCENE] [SCRIPT_FILE]   (SCENE defaults to AreaCity, SCRIPT to stdin)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Player
{
    public const float FrameStep = 1f / 30f;

    public static int Main(string[] args)
    {
        if (args.Length < 1) { Console.Error.WriteLine("usage: Player DATA_FOLDER [SCENE] [SCRIPT_FILE]"); return 2; }
        Boot(args[0], args.Length > 1 ? args[1] : "AreaCity");
        TextReader script = args.Length > 2 ? new StreamReader(args[2]) : Console.In;
        string line;
        while ((line = script.ReadLine()) != null && !Application.quitRequested) Run(line);
        return 0;
    }

    /// <summary>Points the application at its folders and loads the first scene.</summary>
    public static void Boot(string dataFolder, string scene)
    {
        string data = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(Path.Combine(data, "StreamingAssetsPC"));
        Application.dataPath = data;
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = FindStreamingAssets();
        Application.platform = RuntimePlatform.WindowsPlayer;
        Engine.SceneBuilder = SceneTable.Build;
        Engine.PrefabBuilder = SceneTable.Prefab;
        Engine.BuildScenes = SceneTable.BuildOrder;
        SceneManager.Load(scene, LoadSceneMode.Single);
        Frames(1);
    }

    public static string FindStreamingAssets()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string p = Path.Combine(dir.FullName, "src", "StreamingAssets");
            if (Directory.Exists(p)) return p;
        }
        // Built elsewhere (an artifacts folder): the project's own folder, recorded at build time.
        foreach (var a in typeof(Player).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false))
            if (a is System.Reflection.AssemblyMetadataAttribute m && m.Key == "StreamingAssets") return Path.GetFullPath(m.Value);
        return Path.GetFullPath("src/StreamingAssets");
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Tick(FrameStep); }
    public static void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / FrameStep))); }

    /// <summary>Plays one line of the input script.</summary>
    public static void Run(string line)
    {
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        string arg = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
        switch (w[0])
        {
            case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "frames": Frames(int.Parse(w[1])); break;
            case "key": Keys(w[1]); break;
            case "click": Click(arg); break;
            case "send": Send(w); break;
            case "mouse": MouseOver(arg); break;
            case "press": Input.SetMouseButton(0, true); EventSystem.SimulatePointerDown(EventSystem.pointerTarget); Frames(1); break;
            case "release": Input.SetMouseButton(0, false); if (EventSystem.pointerTarget != null) EventSystem.SimulatePointerUp(null); Frames(1); break;
            case "touch": EventSystem.SimulatePointerExit(); Input.SetTouch(0, new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture))); Frames(1); break;
            case "untouch": Input.EndTouch(0); Frames(1); break;
            case "walk":
                float s;
                bool timed = float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out s) && w.Length > 2;
                Walk(timed ? arg.Substring(0, arg.LastIndexOf(' ')).Trim() : arg, timed ? s : 10f);
                break;
            case "dump":
                GameObject from = w.Length > 1 ? Find(arg) : null;
                if (w.Length == 1 || from != null) Console.Write(Engine.Dump(from));
                break;
            default: Console.WriteLine("? unknown command: " + line); break;
        }
    }

    static GameObject Find(string path)
    {
        GameObject go = path.Contains("[") ? FindNth(path) : Engine.FindByPath(path);
        if (go == null) Console.WriteLine("? no live object at " + path);
        return go;
    }

    /// <summary>A path whose parts may pick one of several active children of the same name by
    /// its place among them, from 0: "grid/goodtemp(Clone)[3]/root/buybut".</summary>
    static GameObject FindNth(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = Engine.FindByPath(parts[0]);
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            string name = parts[i];
            int n = 0, b = name.LastIndexOf('[');
            if (b > 0 && name.EndsWith("]")) { n = int.Parse(name.Substring(b + 1, name.Length - b - 2)); name = name.Substring(0, b); }
            go = go.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.name == name && g.activeSelf).Skip(n).FirstOrDefault();
        }
        return go;
    }

    /// <summary>Holds the keys down one frame, then releases them, last key first.</summary>
    static void Keys(string spec)
    {
        KeyCode[] keys = spec.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        Frames(1);
        for (int i = keys.Length - 1; i >= 0; i--) { Input.SetKey(keys[i], false); Frames(1); }
    }

    /// <summary>A pointer press, release and click on the object, then a frame.</summary>
    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        Input.SetMouseButton(0, true);
        Engine.Message(go, "OnMouseDown", null);
        EventSystem.SimulateClick(go);
        Frames(1);
        Input.SetMouseButton(0, false);
        Engine.Message(go, "OnMouseUp", null);
        Engine.Message(go, "OnMouseUpAsButton", null);
        Frames(1);
    }

    /// <summary>Moves the mouse onto a UI object (under a canvas, with no collider for a camera's
    /// raycast) at its screen point, its place under the root canvas whose middle is the screen's;
    /// or off the UI to the screen point of a world object, as the main camera sees it; then a frame.</summary>
    static void MouseOver(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        Canvas canvas = go.GetComponentInParent<Canvas>();
        while (canvas != null && !canvas.isRootCanvas) canvas = canvas.transform.parent.gameObject.GetComponentInParent<Canvas>();
        if (canvas != null && go.GetComponents<Collider>().Length == 0)
        {
            Input.mousePosition = canvas.transform.InverseTransformPoint(go.transform.position) + new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            EventSystem.pointerTarget = go;
            Frames(1);
            return;
        }
        if (Camera.main == null) { Console.WriteLine("? no main camera"); return; }
        Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        EventSystem.SimulatePointerExit();
        Frames(1);
    }

    /// <summary>Walks the player's unit with the joystick (a finger held at 200, 150 and pushed
    /// toward the object, as the main camera turns the stick) until it stands over the object,
    /// another scene takes over or the seconds pass; then lifts the finger.</summary>
    static void Walk(string path, float seconds)
    {
        GameObject target = Find(path);
        PLPUnitController unit = UnityEngine.Object.FindObjectOfType<PLPUnitController>();
        if (target == null || unit == null) { if (unit == null) Console.WriteLine("? no unit to walk"); return; }
        Vector2 origin = new Vector2(200f, 150f);
        EventSystem.SimulatePointerExit();
        Input.SetTouch(0, origin);
        Frames(1);
        for (float t = 0f; t < seconds && target != null && unit != null && unit.gameObject.activeInHierarchy && Camera.main != null; t += FrameStep)
        {
            Vector3 d = target.transform.position - unit.transform.position;
            d.y = 0f;
            if (d.magnitude < 0.15f) break;
            Vector3 stick = Quaternion.Euler(0f, -Camera.main.transform.eulerAngles.y, 0f) * d.normalized;
            Input.SetTouch(0, origin + new Vector2(stick.x, stick.z) * 100f);
            Frames(1);
        }
        Input.EndTouch(0);
        Frames(1);
    }

    /// <summary>Calls a method by name on the object's components, as a button's OnClick would.</summary>
    static void Send(string[] w)
    {
        if (w.Length < 3) { Console.WriteLine("? send PATH Method [arg]"); return; }
        GameObject go = Find(w[1]);
        if (go == null) return;
        object arg = w.Length > 3 ? (object)string.Join(" ", w.Skip(3)) : null;
        bool done = false;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            var m = Engine.FindMethod(mb.GetType(), w[2], arg == null ? 0 : 1);
            if (m == null) continue;
            object a = arg;
            if (a != null)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                a = pt == typeof(GameObject) ? Find((string)arg) : pt.IsEnum ? Enum.Parse(pt, (string)arg) : Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
            }
            try { m.Invoke(mb, a == null && arg == null ? null : new[] { a }); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            done = true;
        }
        if (!done) Console.WriteLine("? no method " + w[2] + " on " + w[1]);
        Frames(1);
    }
}
