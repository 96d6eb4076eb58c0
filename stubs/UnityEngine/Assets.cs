// Stand-in for the Unity engine's Resources, PlayerPrefs, WWW/WWWForm and the Android bridge (UnityEngine).
// Resources serves the text files of the game's Resources folder and the prefabs that the host registered;
// other art and sound are blank placeholders. PlayerPrefs keeps its keys in a text file named by the
// BUBBLE_PREFS setting and starts from the new-player save. WWW does real HTTP; the BUBBLE_SERVER setting
// points every request at this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly HashSet<Object> registered = new HashSet<Object>();

        /// <summary>The folder of text assets: BUBBLE_RESOURCES, or Resources beside the program.</summary>
        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("BUBBLE_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The host registers a prefab under its path; the object leaves the scene and becomes an asset.</summary>
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) Engine.MakeAsset(go);
            assets[path] = asset;
            registered.Add(asset);
        }

        internal static void Clear() { assets.Clear(); registered.Clear(); }

        /// <summary>
        /// Unity returns null for a path it cannot find, while this stub returns null only under
        /// Levels/.
        /// </summary>
        public static Object Load(string path)
        {
            Object o;
            if (assets.TryGetValue(path, out o)) return o;
            string file = Path.Combine(Root, path + ".txt");
            if (File.Exists(file)) o = new TextAsset { text = File.ReadAllText(file) };
            else if (path.StartsWith("Levels/")) return null;
            else if (path.StartsWith("Audio/")) o = new AudioClip();
            else
            {
                GameObject blank = new GameObject(Path.GetFileName(path));
                Engine.MakeAsset(blank);
                o = blank;
            }
            o.name = Path.GetFileName(path);
            assets[path] = o;
            return o;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (o is T) return (T)o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                Component c = go.GetComponent(typeof(T));
                // If the object lacks the component, one is added, unless the host registered the
                // object; if the type does not fit at all, a blank T is made. Unity's Load<T>
                // gives null in both cases.
                if (c == null && !registered.Contains(go)) c = go.AddComponent(typeof(T));
                return (T)(object)c;
            }
            T blank = (T)Activator.CreateInstance(typeof(T), true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        /// <summary>
        /// Reports done at once, while Unity unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        /// <summary>Opens the store in a file; a file that does not exist starts as the new-player save.</summary>
        public static void Open(string path)
        {
            file = path;
            values = new Dictionary<string, string>();
            string text = File.Exists(path) ? File.ReadAllText(path) : NewPlayerSave();
            foreach (string line in text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
            }
            Save();
        }

        static string NewPlayerSave()
        {
            using (Stream s = typeof(PlayerPrefs).Assembly.GetManifestResourceStream("NewPlayerSave.txt"))
            using (StreamReader r = new StreamReader(s)) return r.ReadToEnd();
        }

        static Dictionary<string, string> Store
        {
            get
            {
                if (values == null) Open(Environment.GetEnvironmentVariable("BUBBLE_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"));
                return values;
            }
        }

        static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var kv in values) sb.Append(kv.Key).Append('\t').Append(kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n")).Append('\n');
            File.WriteAllText(file, sb.ToString());
        }

        /// <summary>
        /// Each set rewrites the whole file at once, where Unity writes on quit or on
        /// PlayerPrefs.Save.
        /// </summary>
        static void Set(string key, string value) { Store[key] = value; Save(); }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Store.TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// Parses whatever string the key holds, so SetString("k", "3") then GetInt("k") gives 3.
        /// Unity keeps each key's type and returns the default on a mismatch.
        /// </summary>
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public sealed class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public Hashtable headers { get; } = new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" }, { "User-Agent", "UnityPlayer/4.6" } };
    }

    public sealed class WWW : YieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
        readonly long frame = Time.frame;
        string _text, _error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            Uri target = Redirect(url);
            request = form == null ? client.GetAsync(target) : client.PostAsync(target, new FormUrlEncodedContent(form.fields));
        }

        /// <summary>Points the request at BUBBLE_SERVER (this machine's game server), keeping its path and query.</summary>
        static Uri Redirect(string url)
        {
            Uri u = new Uri(url);
            string server = Environment.GetEnvironmentVariable("BUBBLE_SERVER");
            return string.IsNullOrEmpty(server) ? u : new Uri(new Uri(server), u.PathAndQuery);
        }

        /// <summary>Never in the frame that made the request; from the next frame on, once the reply is in (the frame waits for it).</summary>
        public bool isDone { get { return Time.frame > frame && ((IAsyncResult)request).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)); } }
        public string error { get { Finish(); return _error; } }
        public string text { get { Finish(); return _text ?? ""; } }

        void Finish()
        {
            if (!request.IsCompleted || _text != null || _error != null) return;
            if (request.IsFaulted || request.IsCanceled) { _error = "Couldn't connect to server"; return; }
            HttpResponseMessage r = request.Result;
            _text = r.Content.ReadAsStringAsync().Result;
            if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
        }
    }

    public class AndroidJavaObject
    {
        internal object target;
        internal AndroidJavaObject() { }
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            // Reads a public static C# property of the target by reflection, where Unity's
            // GetStatic reads a static field of the Java class.
            object v = target.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return (FieldType)(object)new AndroidJavaObject { target = v };
        }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return (ReturnType)Invoke(methodName, args); }
        object Invoke(string methodName, object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(methodName);
            // A missing method throws a plain Exception here, where Unity throws
            // AndroidJavaException.
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(target, args);
        }
    }

    /// <summary>A Java class reached through JNI; only the Unity player class, whose activity is the stand-in in stubs/Android.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            if (className != "com.unity3d.player.UnityPlayer") throw new Exception("java.lang.ClassNotFoundException: " + className);
            target = new com.unity3d.player.UnityPlayer();
        }
    }
}
