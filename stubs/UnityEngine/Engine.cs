// Stand-in for the Unity engine: the headless runtime behind the API. It keeps the scene roots
// and live behaviours, sends MonoBehaviour messages found by name, runs coroutines, Invoke,
// deferred destruction and scene loads, and ticks frames for the host (the player program).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static float fixedAccumulator;
        static bool cloning;
        static int fillDepth;
        static List<Component> deferred;
        /// <summary>For each game assembly, the scripts that its code adds with AddComponent&lt;T&gt;.</summary>
        static readonly Dictionary<Assembly, HashSet<Type>> codeAddedScripts = new Dictionary<Assembly, HashSet<Type>>();

        /// <summary>The host's scene table: called with a scene's name after its blank contents are made.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The host's shapes of missing prefabs: called with a placeholder prefab and its path.</summary>
        public static Action<string, GameObject> PrefabBuilder;
        /// <summary>Scene names in build order; a scene's index is its place here.</summary>
        public static List<string> BuildScenes = new List<string>();
        /// <summary>Scene loads that wait for the end of a frame.</summary>
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

        class InvokeEntry { public MonoBehaviour target; public string method; public float at; public float repeat; }

        /// <summary>Forgets every object, behaviour and timer and resets the clock (a fresh host).</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            roots.Clear(); live.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); invokes.Clear();
            pendingLoads.Clear(); fixedAccumulator = 0f;
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Resources.Reset(); Physics.Reset();
        }

        // ---- scene roots ----
        internal static void RegisterRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
            if (go.sceneName == null) go.sceneName = SceneManager.activeSceneName;
        }
        internal static void UnregisterRoot(GameObject go) { roots.Remove(go); }
        internal static void MarkScene(GameObject go, bool asAsset)
        {
            foreach (GameObject g in go.transform.SelfAndDescendants()) g.isAsset = asAsset;
        }
        public static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject r in roots.ToList())
                if (!r.destroyed && !r.isAsset)
                    foreach (GameObject g in r.transform.SelfAndDescendants()) yield return g;
        }
        public static IList<GameObject> RootObjects { get { return roots.Where(r => !r.destroyed && !r.isAsset).ToList(); } }

        /// <summary>GameObject.Find: a name, or a path from a root ("Canvas/Panel/root"), active objects only.</summary>
        public static GameObject FindByPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.TrimStart('/').Split('/');
            if (parts.Length == 1 && !path.StartsWith("/"))
                return AllSceneObjects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
            foreach (GameObject r in roots.ToList())
            {
                if (r.destroyed || r.isAsset || r.name != parts[0] || !r.activeSelf) continue;
                Transform t = r.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.gameObject.name == parts[i] && c.gameObject.activeSelf);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- components ----
        internal static Component AddComponent(GameObject go, Type type, bool byCode = false)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform))
            {
                if (go.transform is RectTransform) return go.transform;
                var rt = new RectTransform();
                Transform old = go.transform;
                rt.CopyLocalFrom(old);
                rt.parentValue = old.parentValue;
                if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
                foreach (Transform c in old.children) { c.parentValue = rt; rt.children.Add(c); }
                old.children.Clear();
                go.ReplaceTransform(rt);
                return rt;
            }
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            foreach (Type req in RequiredTypes(type))
                if (go.FindComponent(req) == null) AddComponent(go, req);
            var c2 = (Component)Activator.CreateInstance(type, true);
            c2.owner = go;
            go.components.Add(c2);
            if (c2 is MonoBehaviour mb) live.Add(mb);
            // A game script that the code adds at run time was never on the prefab: nothing wires
            // its references, only its lists are made.
            if (go.placeholder && !cloning && fillDepth < 2) { fillDepth++; try { FillPlaceholderFields(c2, byCode && deferred == null); } finally { fillDepth--; } }
            if (deferred != null) deferred.Add(c2);
            else if (!cloning && go.activeInHierarchy) Activate(c2);
            return c2;
        }

        static IEnumerable<Type> RequiredTypes(Type type)
        {
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (FieldInfo f in a.GetType().GetFields())
                    if (f.GetValue(a) is Type t) yield return t;
        }

        /// <summary>An object of a host scene: a placeholder carrying the given components.</summary>
        public static GameObject NewSceneObject(string name, params Type[] components)
        {
            var go = new GameObject(name) { placeholder = true };
            foreach (Type t in components) AddComponent(go, t);
            return go;
        }

        internal static Component AddForPlaceholder(GameObject go, Type type)
        {
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            // A game script that the code adds with AddComponent is not conjured on request, so a
            // check such as GetComponent<ShopGood>() != null on a placeholder answers as the prefab would.
            if (CodeAddedScripts(type.Assembly).Contains(type)) return null;
            return AddComponent(go, type);
        }

        /// <summary>The scripts that an assembly's code adds with AddComponent&lt;T&gt;, read from the
        /// generic method instances that it references, so the answer does not hang on call order.</summary>
        static HashSet<Type> CodeAddedScripts(Assembly assembly)
        {
            HashSet<Type> set;
            if (codeAddedScripts.TryGetValue(assembly, out set)) return set;
            set = codeAddedScripts[assembly] = new HashSet<Type>();
            for (int row = 1; ; row++)
            {
                MethodBase m;
                try { m = assembly.ManifestModule.ResolveMethod(0x2B000000 | row); }
                catch (ArgumentOutOfRangeException) { break; }
                catch (ArgumentException) { continue; }   // an instance over a generic parameter
                if (m.Name == "AddComponent" && m.DeclaringType == typeof(GameObject) && m.IsGenericMethod && m.GetGenericArguments()[0].Assembly == assembly)
                    set.Add(m.GetGenericArguments()[0]);
            }
            return set;
        }

        internal static Transform NewPlaceholderChild(Transform parent, string name)
        {
            var go = new GameObject(name, parent.gameObject.isAsset) { placeholder = true };
            if (parent is RectTransform) AddComponent(go, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static bool IsInspectorField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.GetCustomAttributes(typeof(NonSerializedAttribute), false).Length > 0) return false;
            return f.IsPublic || f.GetCustomAttributes(typeof(SerializeField), true).Length > 0;
        }

        static IEnumerable<FieldInfo> OwnFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Gives a component of a placeholder blank placeholders in its inspector fields.</summary>
        static void FillPlaceholderFields(Component c, bool listsOnly = false)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in OwnFields(c.GetType()))
            {
                if (!IsInspectorField(f) || f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft.IsArray) { if (ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
                if (listsOnly || !typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
                // A field of one of the game's own scripts points at that script where the object's
                // hierarchy already has it; the game wires the others itself.
                if (ft.Assembly != typeof(Engine).Assembly)
                {
                    Component near = c.gameObject.GetComponentInParent(ft) ?? c.transform.root.gameObject.GetComponentsInChildren(ft, true).FirstOrDefault();
                    if (near != null) f.SetValue(c, near);
                    continue;
                }
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    // Unity leaves an unassigned reference field null; here a child named after
                    // the field is made, and the field points at it or at a new component of the
                    // field's type on it.
                    Transform child = NewPlaceholderChild(c.transform, f.Name);
                    if (ft == typeof(GameObject)) f.SetValue(c, child.gameObject);
                    else f.SetValue(c, AddComponent(child.gameObject, ft));
                }
                else
                {
                    var asset = (Object)Activator.CreateInstance(ft, true);
                    asset.name = f.Name;
                    f.SetValue(c, asset);
                }
            }
        }

        /// <summary>While a scene is built, Awake and OnEnable wait until all its objects stand.</summary>
        internal static void BeginSceneBuild() { deferred = new List<Component>(); }
        internal static void EndSceneBuild()
        {
            List<Component> list = deferred;
            deferred = null;
            foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Activate(c);
        }

        // ---- activation and messages ----
        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            var affected = new List<GameObject>();
            Collect(go, affected);
            foreach (GameObject g in affected)
                foreach (Component c in g.components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (nowActive) Activate(mb);
                    else
                    {
                        if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                        foreach (Coroutine co in mb.coroutines.ToList()) Stop(co);
                    }
                }
        }
        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.children.ToList())
                if (c.gameObject.activeSelfValue) Collect(c.gameObject, list);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (value) Activate(mb);
            else if (mb.awoken) Call(mb, "OnDisable");
        }

        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "|" + name + "|" + argCount;
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message by name if the behaviour has it; logs what it throws, as Unity does.</summary>
        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null && args.Length == 1) { m = FindMethod(mb.GetType(), name, 0); args = new object[0]; }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static bool SendMessageTo(GameObject go, string name, object value, bool includeDisabled)
        {
            bool received = false;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && (includeDisabled || mb.enabled))
                    received |= value == null ? Call(mb, name) || Call(mb, name, new object[] { null }) : Call(mb, name, value);
            return received;
        }

        /// <summary>Sends a message to every active behaviour of an object (trigger, collision, mouse).</summary>
        public static void Message(GameObject go, string name, object arg)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
                {
                    if (arg == null) Call(mb, name); else Call(mb, name, arg);
                }
        }

        // ---- coroutines ----
        internal static void Step(Coroutine co)
        {
            co.waitingOn = null;
            while (true)
            {
                if (co.done) return;
                if (co.stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y ?? co;
                co.lastFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; co.owner.coroutines.Remove(co); }
        internal static void Stop(Coroutine co) { Finish(co); }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w == co) return co.lastFrame < Time.frameCount;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            // The coroutine resumes in the next frame's pass after Update, not right after the
            // fixed step as in Unity.
            if (w is WaitForFixedUpdate) return true;
            return co.lastFrame < Time.frameCount;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in live.ToList())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in mb.coroutines.ToList())
                    if (!co.done && Ready(co, endOfFrame)) Step(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == mb && i.method == method); }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (e.target.destroyed) { invokes.Remove(e); continue; }
                if (Time.time < e.at || !e.target.isActiveAndEnabled && e.repeat < 0) continue;
                if (e.repeat >= 0) e.at += Math.Max(e.repeat, 1e-4f); else invokes.Remove(e);
                Call(e.target, e.method);
            }
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        internal static void QueueDestroyAt(Object o, float at) { timedDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().ToList();
                bool active = go.activeInHierarchy;
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList())
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            if (active && g.activeInHierarchy && mb.enabled) Call(mb, "OnDisable");
                            Call(mb, "OnDestroy");
                        }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                roots.Remove(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) { live.Remove(mb); mb.coroutines.Clear(); } }
                    g.destroyed = true;
                }
                invokes.RemoveAll(i => i.target.destroyed);
            }
            else if (o is Component c)
            {
                // Unity logs an error when asked to destroy a Transform; here the call does
                // nothing, as it does for a component with no owner.
                if (c is Transform || c.owner == null) return;
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                    live.Remove(mb); mb.coroutines.Clear();
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- instantiation ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            cloning = true;
            GameObject rootCopy;
            try
            {
                rootCopy = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                    else if (pair.Key is RectTransform srt) CopyFields(srt, (Component)pair.Value, map);
            }
            finally { cloning = false; }
            rootCopy.name = source.name + "(Clone)";
            Transform rt = rootCopy.transform;
            if (parent != null)
            {
                rt.parentValue = parent; parent.children.Add(rt);
                rootCopy.sceneName = parent.gameObject.sceneName;
                MarkScene(rootCopy, parent.gameObject.isAsset);
                if (!worldStays) { rt.CopyLocalFrom(source.transform); }
            }
            else
            {
                MarkScene(rootCopy, false);
                rootCopy.sceneName = SceneManager.activeSceneName;
                roots.Add(rootCopy);
            }
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            if (rootCopy.activeInHierarchy)
            {
                var all = new List<GameObject>();
                Collect(rootCopy, all);
                foreach (GameObject g in all) foreach (Component c in g.components.ToList()) if (!c.destroyed) Activate(c);
            }
            return original is GameObject ? rootCopy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { placeholder = src.placeholder, tag = src.tag, layer = src.layer };
            go.activeSelfValue = src.activeSelfValue;
            if (src.transform is RectTransform) AddComponent(go, typeof(RectTransform));
            go.transform.CopyLocalFrom(src.transform);
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) live.Add(mb);
                if (copy is Behaviour b && c is Behaviour sb && !sb.enabled) b.SetEnabledSilently(false);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
            foreach (FieldInfo f in OwnFields(src.GetType()))
            {
                if (f.IsStatic || f.IsLiteral) continue;
                if (!engineType && !IsInspectorField(f)) continue;
                if (f.DeclaringType == typeof(Transform)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map, engineType, 0));
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, bool deep, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate || depth > 8) return v;
            // For a game script (deep is false), a multidimensional array here, and below an
            // object of a class without [Serializable], become null in the copy; Unity does not
            // serialize such fields, so its copy keeps what the new object's initializers made.
            if (v is Array multi && multi.Rank > 1) return deep ? v : null;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, deep, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CloneValue(e, map, deep, depth + 1));
                return copy;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CloneValue(e.Value, map, deep, depth + 1);
                return copy;
            }
            if (!deep && t.GetCustomAttributes(typeof(SerializableAttribute), false).Length == 0) return null;
            object inst = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(inst, CloneValue(f.GetValue(v), map, deep, depth + 1));
            return inst;
        }

        // ---- the frame ----
        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale), as the player loop does.</summary>
        public static void Tick(float dt)
        {
            Time.BeginFrame(dt);
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // FixedUpdate reaches behaviours whose Start has not run yet; Unity calls Start
                // before a behaviour's first FixedUpdate.
                ForEachActive(mb => Call(mb, "FixedUpdate"));
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            foreach (MonoBehaviour mb in live.ToList())
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled && mb.awoken) { mb.started = true; Call(mb, "Start"); }
            ForEachActive(mb => { if (mb.started) Call(mb, "Update"); });
            RunCoroutines(false);
            RunInvokes();
            ForEachActive(mb => { if (mb.started) Call(mb, "LateUpdate"); });
            SceneManager.ProcessLoads();
            RunCoroutines(true);
            foreach (Camera cam in Camera.allCameras)
                foreach (Component c in cam.gameObject.components.ToList())
                    if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnPostRender");
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            foreach (var pair in timedDestroys.ToList())
                if (Time.time >= pair.Value) { timedDestroys.Remove(pair); DestroyNow(pair.Key); }
            Input.EndFrame();
        }

        static void ForEachActive(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour mb in live.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) action(mb);
        }

        /// <summary>Destroys every scene object that is not kept across loads (a single scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject r in roots.ToList())
                if (!r.dontDestroy && !r.isAsset) DestroyNow(r);
        }

        internal static void SendLevelLoaded(int index)
        {
            foreach (MonoBehaviour mb in live.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>The hierarchy under an object (or every root) with components and Text contents.</summary>
        public static string Dump(GameObject from)
        {
            var sb = new System.Text.StringBuilder();
            IEnumerable<GameObject> starts = from != null ? new[] { from } : RootObjects;
            foreach (GameObject g in starts) DumpInto(sb, g, 0);
            return sb.ToString();
        }
        static void DumpInto(System.Text.StringBuilder sb, GameObject g, int depth)
        {
            if (!g.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(g.name).Append(" [");
            sb.Append(string.Join(", ", g.components.Where(c => !(c is Transform) || c is RectTransform).Select(c => c.GetType().Name)));
            sb.Append("]");
            // A world object shows where it stands (x, y, z); a UI object (under a canvas) does not.
            if (!(g.transform is RectTransform) && g.GetComponentInParent<Canvas>() == null) sb.Append(" @").Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", g.transform.position.x, g.transform.position.y, g.transform.position.z));
            foreach (Component c in g.components)
            {
                PropertyInfo p = c.GetType().Name == "Text" ? c.GetType().GetProperty("text") : null;
                object text = p?.GetValue(c) ?? (c.GetType().Name == "Text" ? c.GetType().GetField("text")?.GetValue(c) : null);
                if (text != null) sb.Append(" \"").Append(text.ToString().Replace("\n", "\\n")).Append("\"");
            }
            sb.AppendLine();
            foreach (Transform c in g.transform.children.ToList()) DumpInto(sb, c.gameObject, depth + 1);
        }
    }
}
