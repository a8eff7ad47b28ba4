// Stand-in for the engine's runtime (UnityEngine): the frame loop that calls the scripts'
// lifecycle messages and coroutines, scene loading from a table that the host fills, Instantiate
// and Destroy, time, input, screen, application, scene manager, player prefs, resources and the
// log. `Engine` itself is not an engine class: it is the door through which the host plays the
// engine's part (scene table, frames, input, printed output).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;
        /// <summary>Scenes in build order: index 0 is the boot scene.</summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        /// <summary>Every line the engine and the stand-ins printed since the last Reset.</summary>
        public static readonly List<string> Output = new List<string>();
        /// <summary>Exceptions that scripts threw (logged and skipped, as the engine does).</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool Echo = true;
        public static string PrefsPath;
        public static int SceneIndex = -1;
        /// <summary>Set by Application.Quit: no frame runs after it; the host ends.</summary>
        public static bool Quitting;
        public static string SceneName = "";

        internal static readonly List<GameObject> Live = new List<GameObject>();
        /// <summary>The objects of the open scene and the kept ones, in the order they were made.</summary>
        public static List<GameObject> Objects { get { return Live.ToList(); } }
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static bool building;
        static object pendingScene;
        static AsyncOperation pendingOp;
        static int pendingFrames;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Report(string line)
        {
            Output.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static void AddScene(string name, Action build) { Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Takes a built object out of the scene: it becomes a prefab that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in go.transform.Tree()) { t.gameObject.isPrefab = true; Live.Remove(t.gameObject); }
            return go;
        }

        /// <summary>Drops every object, tween, pref and pending load: a fresh start (tests use it).</summary>
        public static void Reset()
        {
            foreach (var g in Live.ToList()) if (ReferenceEquals(g.transform.parent, null)) DestroyNow(g);
            Live.Clear();
            destroyQueue.Clear();
            pendingScene = null; pendingOp = null;
            Output.Clear(); Errors.Clear();
            PlayerPrefs.values.Clear();
            DG.Tweening.DOTween.Reset();
            Time.time = 0; Time.frameCount = 0;
            Input.Release();
            AudioListener.volume = 1;
            RenderTexture.active = null;
            SceneIndex = -1; SceneName = "";
            Quitting = false;
            SceneManager.Clear();
        }

        internal static void Register(GameObject go) { Live.Add(go); }

        // ---- scenes ----

        internal static void RequestLoad(object scene, AsyncOperation op)
        {
            pendingScene = scene;
            pendingOp = op;
            pendingFrames = op == null ? 0 : 10;
        }

        /// <summary>Loads a scene by name (in any case, as the engine matches it) or build index now; prints the engine's message when there is none.</summary>
        public static bool LoadScene(object scene)
        {
            int index = scene is int ? (int)scene : Scenes.FindIndex(s => string.Equals(s.Key, (string)scene, StringComparison.OrdinalIgnoreCase));
            if (index < 0 || index >= Scenes.Count)
            {
                Report("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            foreach (var g in Live.ToList())
                if (!g.destroyed && ReferenceEquals(g.transform.parent, null) && !g.persistent) DestroyNow(g);
            destroyQueue.RemoveAll(p => p.Key.destroyed);
            SceneIndex = index;
            SceneName = Scenes[index].Key;
            Report("load: " + SceneName);
            int before = Live.Count;
            building = true;
            try { Scenes[index].Value(); }
            finally { building = false; }
            foreach (var g in Live.ToList())
                if (g.activeInHierarchy)
                    foreach (var b in g.components.OfType<Behaviour>().ToList())
                        if (!b.awoken) Activate(b);
            SceneManager.RaiseLoaded(new Scene(SceneName));
            foreach (var g in Live.Where(g => g.persistent && g.activeInHierarchy).ToList())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnLevelWasLoaded", index);
            return true;
        }

        // ---- the frame ----

        public static void Frame()
        {
            if (Quitting) return;
            Time.frameCount++;
            Time.deltaTime = FrameStep;
            Time.time += FrameStep;
            Input.BeginFrame();
            foreach (var b in Behaviours())
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                var r = Call(b, "Start");
                if (r is System.Collections.IEnumerator && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine((System.Collections.IEnumerator)r);
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame on its own fixed timestep.
            Each("FixedUpdate");
            if (Input.GetMouseButtonDown(0)) EventSystems.EventSystem.PointerDown(Input.mousePosition);
            Each("Update");
            foreach (var b in Behaviours())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (var co in b.coroutines.ToList())
                {
                    if (co.Ready()) { try { co.Step(); } catch (Exception e) { co.done = true; Fail(e); } }
                    if (co.done) b.coroutines.Remove(co);
                }
            }
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Each("LateUpdate");
            foreach (var cam in Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled).ToList())
            {
                RenderTexture.active = cam.targetTexture;
                foreach (var b in cam.gameObject.components.OfType<MonoBehaviour>().Where(x => x.isActiveAndEnabled).ToList()) Call(b, "OnPostRender");
            }
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                Event.current = new Event { type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : EventType.MouseUp, mousePosition = Input.mousePosition };
                // OnGUI runs only on frames with a press or release, and only once with that
                // event; Unity calls it at least once every frame, also for layout and repaint
                // events.
                Each("OnGUI");
                Event.current = null;
            }
            foreach (var p in destroyQueue.ToList())
                if (p.Value <= Time.time + 1e-4f) { destroyQueue.Remove(p); DestroyNow(p.Key); }
            if (pendingScene != null && pendingFrames-- <= 0)
            {
                var scene = pendingScene;
                var op = pendingOp;
                pendingScene = null; pendingOp = null;
                LoadScene(scene);
                if (op != null) { op.isDone = true; op.progress = 1f; }
            }
            else if (pendingOp != null) pendingOp.progress = Math.Min(0.9f, pendingOp.progress + 0.1f);
            if (PrefsPath != null && PlayerPrefs.dirty) { PlayerPrefs.Write(PrefsPath); PlayerPrefs.dirty = false; }
        }

        /// <summary>The application quits: OnApplicationQuit on every script, then the prefs are written.</summary>
        public static void Quit()
        {
            foreach (var b in Behaviours()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationQuit");
            if (PrefsPath != null) { PlayerPrefs.Write(PrefsPath); PlayerPrefs.dirty = false; }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < n; i++) Frame();
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var g in Live.ToList()) foreach (var c in g.components) if (c is Behaviour) list.Add((Behaviour)c);
            return list;
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, message);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
            catch (ArgumentException) { }
            return null;
        }

        internal static void Fail(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault() ?? "";
            Errors.Add(e.GetType().Name + ": " + e.Message + " " + where);
            Report("exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static void Activate(Behaviour b)
        {
            if (building || b.gameObject.isPrefab || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Deactivate(Behaviour b)
        {
            if (!b.awoken) return;
            if (b.enabled) Call(b, "OnDisable");
            foreach (var co in b.coroutines) co.done = true;
            b.coroutines.Clear();
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var tree = go.transform.Tree().ToList();
                foreach (var t in tree)
                    foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
                    {
                        if (b.awoken && b.enabled && t.gameObject.activeInHierarchy) Call(b, "OnDisable");
                        if (b.awoken) Call(b, "OnDestroy");
                        foreach (var co in b.coroutines) co.done = true;
                    }
                var p = go.transform.parent;
                if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
                foreach (var t in tree)
                {
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    Live.Remove(t.gameObject);
                }
                return;
            }
            var comp = obj as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            var beh = obj as Behaviour;
            if (beh != null && beh.awoken)
            {
                if (beh.enabled && beh.gameObject.activeInHierarchy) Call(beh, "OnDisable");
                Call(beh, "OnDestroy");
                foreach (var co in beh.coroutines) co.done = true;
            }
            if (comp != null) comp.gameObject.components.Remove(comp);
            obj.destroyed = true;
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            foreach (var t in copy.transform.Tree().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList()) Activate(b);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            var st = src.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            foreach (var c in src.components.Skip(1))
            {
                var cc = (Component)c.ShallowCopy();
                cc.destroyed = false;
                cc.Attach(go);
                cc.OnCloned();
                map[c] = cc;
            }
            foreach (var child in st.children.ToList())
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t == typeof(Transform)) return;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !typeof(System.Collections.IList).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(c);
                    if (v is Object)
                    {
                        Object mapped;
                        if (map.TryGetValue((Object)v, out mapped)) f.SetValue(c, mapped);
                    }
                    else if (v is Array)
                    {
                        var a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            var e = a.GetValue(i) as Object;
                            Object mapped;
                            if (!ReferenceEquals(e, null) && map.TryGetValue(e, out mapped)) a.SetValue(mapped, i);
                        }
                        f.SetValue(c, a);
                    }
                    else if (v is System.Collections.IList && v.GetType().IsGenericType)
                    {
                        var list = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in (System.Collections.IList)v)
                        {
                            Object mapped;
                            list.Add(e is Object && map.TryGetValue((Object)e, out mapped) ? mapped : e);
                        }
                        f.SetValue(c, list);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Time and deltaTime advance only by Engine.FrameStep, 0.02 s, per Frame call; in Unity,
    /// deltaTime follows the real duration of each frame.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only Escape exists here; Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { Escape }

    /// <summary>The pointer and keys as the host sets them for each frame.</summary>
    public static class Input
    {
        static Vector3 next;
        static bool nextHeld, held, wasHeld;
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), oldKeys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host: where the pointer is (screen pixels) and whether it is held, from the next frame on.</summary>
        public static void SetPointer(Vector2 screen, bool down) { next = screen; nextHeld = down; }
        /// <summary>Host: the key is held during the next frame only.</summary>
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }
        internal static void Release() { nextHeld = held = wasHeld = false; nextKeys.Clear(); keys.Clear(); oldKeys.Clear(); }

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = nextHeld;
            mousePosition = next;
            oldKeys.Clear(); oldKeys.UnionWith(keys);
            keys.Clear(); keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        /// <summary>
        /// Only button 0 can ever be held here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !oldKeys.Contains(key); }
    }

    public enum EventType { MouseDown, MouseUp }
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public Vector2 mousePosition;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity gives the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>
    /// Seven languages only; Unity's SystemLanguage lists many more.
    /// </summary>
    public enum SystemLanguage { Belarusian, English, French, Portuguese, Russian, Spanish, Ukrainian }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The device language; the host may set it (English unless told otherwise).</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return Engine.SceneName; } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
        public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestLoad(name, op); return op; }
        public static AsyncOperation LoadLevelAsync(int index) { var op = new AsyncOperation(); Engine.RequestLoad(index, op); return op; }
        /// <summary>
        /// The URL is only printed here; Unity opens it in the browser or the matching app.
        /// </summary>
        public static void OpenURL(string url) { Engine.Report("open: " + url); }
        /// <summary>
        /// Here the call only prints and stops further frames; Unity closes the player, and ignores
        /// the call in the Editor.
        /// </summary>
        public static void Quit() { Engine.Report("quit"); Engine.Quitting = true; }
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string message) : base(message) { }
    }

    /// <summary>Kept in memory; the host writes them to a file so that progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        internal static bool dirty;
        public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

        // The engine takes a null key as the empty key (a script may read or write one unset name).
        static T Get<T>(string key, T def) { object v; return values.TryGetValue(key ?? "", out v) && v is T ? (T)v : def; }
        static void Set(string key, object v) { values[key ?? ""] = v; dirty = true; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) dirty = true; }

        /// <summary>Host: reads the prefs file (one "key TAB type TAB value" a line).</summary>
        public static void Read(string path)
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                var text = string.Join("\t", p.Skip(2));
                if (p[1] == "int") values[p[0]] = int.Parse(text);
                else if (p[1] == "float") values[p[0]] = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                else values[p[0]] = text.Replace("\\n", "\n");
            }
        }

        internal static void Write(string path)
        {
            File.WriteAllLines(path, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" +
                Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\n", "\\n")));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    /// <summary>Text assets come from the files under Assets/Resources beside the program; art and
    /// sound are the placeholders that the host registers; a path that holds nothing gives null.</summary>
    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        /// <summary>Host: puts a placeholder asset at a resource path (several make a sheet).</summary>
        public static void Register(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }

        static bool textsRead;

        /// <summary>The assets at a path; the text files are read once, on the first load.</summary>
        static IEnumerable<Object> At(string path)
        {
            if (!textsRead && Directory.Exists(Root))
                foreach (var f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f))
                {
                    var key = Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/');
                    Register(key, new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(key) });
                }
            textsRead = true;
            return assets.Where(kv => kv.Key == path).Select(kv => kv.Value);
        }

        public static Object Load(string path) { return At(path).FirstOrDefault(); }
        public static Object Load(string path, Type type) { return At(path).FirstOrDefault(type.IsInstanceOfType); }
        public static T Load<T>(string path) where T : Object { return At(path).OfType<T>().FirstOrDefault(); }
        /// <summary>The assets at the path, or in the folder of that name (not its subfolders), in the order they were put there.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.Where(kv => kv.Key == path || Path.GetDirectoryName(kv.Key) == path).Select(kv => kv.Value).OfType<T>().ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report("log: " + message); }
        /// <summary>
        /// The context object is dropped here; Unity uses it to highlight that object from the
        /// console.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Engine.Report("error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; private set; }
    }
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void Clear() { sceneLoaded = null; }
        internal static void RaiseLoaded(Scene s) { if (sceneLoaded != null) sceneLoaded(s, LoadSceneMode.Single); }
    }
}
