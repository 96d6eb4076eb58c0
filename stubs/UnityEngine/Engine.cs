// Stand-in for the Unity player's runtime (UnityEngine): the frame loop in game time, the lifecycle
// messages called by name, coroutines, Invoke, deferred Destroy, scene loading through a table that the
// host fills, and Time, Input, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int loading;
        static float fixedClock;

        /// <summary>The scene table: each scene name the code loads, and what builds it.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The build order, for LoadLevel(index).</summary>
        public static readonly List<string> BuildOrder = new List<string>();
        public static string CurrentScene { get; private set; }
        public static Action<string> Log = Console.WriteLine;
        public static bool QuitRequested { get; internal set; }
        static string pendingScene;
        static bool pendingAdditive;
        static AsyncOperation pendingOp;

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            Transform.Walk(go.transform, t => { objects.Remove(t.gameObject); pendingAwake.RemoveAll(c => c.gameObject == t.gameObject); return true; });
        }
        public static GameObject[] Objects() { return objects.ToArray(); }

        /// <summary>Starts a fresh engine: no objects, game time at 0, the settings back to their defaults.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); Errors.Clear(); posted.Clear(); pendingAwake.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
            Time.time = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; fixedClock = 0;
            Input.Clear(); pendingScene = null; CurrentScene = null; QuitRequested = false; loading = 0;
            Resources.Clear();
        }

        // ---- scene building and loading ----
        /// <summary>While a scene is built, Awake waits until every object and field is in place.</summary>
        public static void BeginLoad() { loading++; }
        public static void EndLoad()
        {
            if (--loading > 0) return;
            foreach (Component c in pendingAwake.ToArray())
                if (c.gameObject.activeInHierarchy) AwakeOne(c);
            pendingAwake.Clear();
        }

        public static void LoadScene(string name, bool additive)
        {
            Action build;
            if (!Scenes.TryGetValue(name, out build)) { Log("[engine] no scene named " + name); return; }
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keep && !go.isAsset) DestroyNow(go);
                routines.RemoveAll(r => r.owner.destroyed);
                invokes.RemoveAll(i => i.owner.destroyed);
                CurrentScene = name;
            }
            BeginLoad();
            try { build(); } finally { EndLoad(); }
        }

        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            pendingScene = name; pendingAdditive = additive;
            return pendingOp = new AsyncOperation();
        }

        internal static string SceneAt(int index) { return index < BuildOrder.Count ? BuildOrder[index] : null; }

        // ---- lifecycle ----
        internal static void Activate(GameObject go)
        {
            if (go.isAsset) return;
            Transform.Walk(go.transform, t =>
            {
                if (!t.gameObject.activeInHierarchy) return false;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c.awoken) continue;
                    if (loading > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); }
                    else AwakeOne(c);
                }
                return true;
            });
        }

        static void AwakeOne(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Safe(c, "Awake");
            // OnEnable runs here even when the script's enabled flag is false. Unity instead calls
            // Awake for a disabled script on an active object and holds OnEnable back until the
            // script is enabled.
            Safe(c, "OnEnable");
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            return methods[key] = m;
        }

        /// <summary>Calls a method by name, whatever its access, as Unity's messages do.</summary>
        public static object Call(object target, string name, object arg, bool withArg)
        {
            MethodInfo m = withArg ? Find(target.GetType(), name, 1) : null;
            if (m == null) { m = Find(target.GetType(), name, 0); withArg = false; }
            if (m == null) return null;
            try { return m.Invoke(target, withArg ? new[] { arg } : new object[0]); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        /// <summary>The exceptions that scripts threw; Unity logs them and goes on with the frame.</summary>
        public static readonly List<string> Errors = new List<string>();
        static object Safe(object target, string name, object arg = null, bool withArg = false)
        {
            try { return Call(target, name, arg, withArg); }
            catch (Exception e)
            {
                string where = e.StackTrace == null ? "" : string.Join(" < ", e.StackTrace.Split('\n'), 0, Math.Min(3, e.StackTrace.Split('\n').Length)).Replace("   at ", "").Trim();
                string msg = "[exception] " + e.GetType().Name + ": " + e.Message + " " + where;
                Errors.Add(msg);
                Log(msg);
                return null;
            }
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
        }

        /// <summary>Sends a message such as OnApplicationPause or OnApplicationQuit to every live script.</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && Live(c)) Safe(c, name, arg, arg != null);
        }

        static readonly List<Action> posted = new List<Action>();
        /// <summary>Runs an action on the main thread once the next frame has ended, as messages from plugins arrive.</summary>
        public static void Post(Action action) { posted.Add(action); }

        /// <summary>Runs one frame of dt seconds (before time scale).</summary>
        public static void Step(float dt)
        {
            Action[] arrived = posted.ToArray();
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && Live(c) && !c.started) { c.started = true; Safe(c, "Start"); }
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedClock -= Time.fixedDeltaTime;
                // Inside FixedUpdate, Time.deltaTime in this stub still holds the frame's scaled
                // step, while Unity returns fixedDeltaTime there.
                Each("FixedUpdate");
            }
            Each("Update");
            RunInvokes();
            RunRoutines(false);
            Each("LateUpdate");
            RunRoutines(true);
            foreach (Action a in arrived) { posted.Remove(a); a(); }
            Input.EndFrame();
            EndFrame();
            if (pendingScene != null)
            {
                string s = pendingScene; pendingScene = null;
                LoadScene(s, pendingAdditive);
                if (pendingOp != null) { pendingOp.isDone = true; pendingOp = null; }
            }
        }

        static void Each(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && Live(c) && c.started) Safe(c, message);
        }

        // ---- Invoke ----
        class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time + 1e-4f < i.at) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy && i.owner.enabled) Safe(i.owner, i.method);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            // Starting a coroutine on an inactive object quietly returns a finished Coroutine in
            // this stub, while Unity logs an error that the coroutine couldn't be started.
            if (!owner.gameObject.activeInHierarchy) { co.done = true; return co; }
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
                object w = co.waiting;
                if (co.started == Time.frame && !(w is WaitForEndOfFrame)) continue;
                if (w is WaitForEndOfFrame != endOfFrame) continue;
                if (w is WaitForSeconds && Time.time + 1e-4f < ((WaitForSeconds)w).until) continue;
                if (w is Coroutine && !((Coroutine)w).done) continue;
                if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
                if (w is WWW && !((WWW)w).isDone) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.started = Time.frame;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Errors.Add("[exception] " + e.GetType().Name + ": " + e.Message); Log(Errors[Errors.Count - 1] + " " + e.StackTrace.Split('\n')[0].Trim()); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
                co.waiting = y;
                return;
            }
            co.done = true;
            routines.Remove(co);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsNull(obj)) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        static void EndFrame()
        {
            Time.frame++;
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.time + 1e-4f) { doomed.Remove(d); DestroyNow(d.Key); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            Component comp = obj as Component;
            if (comp == null && !(obj is GameObject)) { obj.destroyed = true; return; }
            if (comp != null && !(comp is Transform))
            {
                // Unity sends OnDisable before OnDestroy to an enabled script that is destroyed
                // while active. This stub sends only OnDestroy, both here and for whole objects
                // below.
                if (comp.awoken) Safe(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = obj as GameObject ?? comp.gameObject;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c.awoken && c is MonoBehaviour) Safe(c, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        // ---- Instantiate ----
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            BeginLoad();
            GameObject copy = CopyTree(original, map);
            foreach (object o in map.Values)
                if (o is Component && !(o is Transform)) Remap(o, map);
            if (copy.activeInHierarchy) Activate(copy);
            EndLoad();
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name + (map.Count == 0 ? "(Clone)" : ""));
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                CopyFields(c, n);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parent = go.transform;
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
            }
            return go;
        }

        /// <summary>Copies what Unity serializes: the public fields of the game's scripts, and the whole state of the stand-ins.</summary>
        static void CopyFields(Component from, Component to)
        {
            // A reference value such as a public List or an instance of a serializable class is
            // copied as the same instance, so the original and the clone share it. Unity
            // serializes such values and gives the clone its own copy. Private fields marked
            // SerializeField in the game's scripts aren't copied here, though Unity copies them.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || t.Assembly == typeof(Engine).Assembly))
                        f.SetValue(to, f.GetValue(from));
        }

        static void Remap(object o, Dictionary<object, object> map)
        {
            for (Type t = o.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o), n;
                    if (v is Object && map.TryGetValue(v, out n)) f.SetValue(o, n);
                    else if (v is Object[] && f.FieldType.GetElementType() != null)
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++) if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out n)) a.SetValue(n, i);
                        f.SetValue(o, a);
                    }
                }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done;
        internal long started = -1;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static long frame;
    }

    public enum KeyCode { None, Escape, F1, F2, F4, F5, Menu, Mouse0 }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>The host presses or releases a key (or the mouse, KeyCode.Mouse0) for the next frame.</summary>
        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(Convert.ToString(message)); }
        public static void LogWarning(object message) { Engine.Log("[warning] " + message); }
        public static void LogError(object message) { Engine.Log("[error] " + message); }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public sealed class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// This is a fixed string, whereas Unity reports the version of the engine that is running.
        /// </summary>
        public static string unityVersion { get { return "4.6"; } }
        /// <summary>
        /// This always says local network, whereas Unity reports the device's current connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        static string Folder(string name)
        {
            // Both data paths come from this environment variable or the temp folder, and the
            // folder is created whenever it is read. Unity sets these paths per platform and
            // product.
            string root = Environment.GetEnvironmentVariable("BUBBLE_DATA_DIR") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bubble-data");
            string dir = System.IO.Path.Combine(root, name);
            System.IO.Directory.CreateDirectory(dir);
            return dir;
        }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string dataPath { get { return Folder("data"); } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneAt(index), false); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoad(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.RequestLoad(levelName, true); }
        /// <summary>
        /// The URL is only logged, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
        /// <summary>
        /// This writes an empty file and ignores superSize, whereas Unity saves a PNG of the
        /// rendered screen.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) { System.IO.File.WriteAllBytes(filename, new byte[0]); }
        /// <summary>
        /// Quit only sets a flag for the host, rather than ending the process as a Unity player
        /// does.
        /// </summary>
        public static void Quit() { Engine.Broadcast("OnApplicationQuit"); Engine.QuitRequested = true; }
    }
}
