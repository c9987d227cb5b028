// Stand-in for Unity's player loop and runtime services (messages, coroutines, Invoke, scenes,
// Time, Input, Application, Screen, Debug, Random, PlayerPrefs, WWW, attributes): plain code
// written for this project's host, not Unity's. The host program drives it through Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Frame advances time by exactly this much, whatever real time has passed; Unity
        /// measures each frame's real duration.
        /// </summary>
        public const float frameTime = 0.02f;

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        private static int deferWake;
        private static float fixedTimeLeft;

        public static string activeScene = "";
        public static bool quitRequested;
        public static int frameCount;

        // Marks a hierarchy built by the host as a prefab: it stays out of every scene and wakes nothing.
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            roots.Remove(go);
            return go;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            void Walk(GameObject g)
            {
                all.Add(g);
                foreach (Transform c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            foreach (GameObject r in roots.ToArray()) Walk(r);
            return all;
        }

        // Sends a message to every live script, as the player does for focus and pause.
        public static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live) Call(mb, methodName, value, true);
            }
        }

        public static void LoadScene(string sceneName)
        {
            if (!SceneManagement.SceneManager.sceneBuilders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Debug.Log("[scene] " + sceneName);
            activeScene = sceneName;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.persistent) DestroyNow(root);
            }
            var before = new HashSet<GameObject>(roots);
            deferWake++;
            try { build(); }
            finally { deferWake--; }
            foreach (GameObject root in roots.ToArray())
            {
                if (!before.Contains(root)) Refresh(root);
            }
        }

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledTime += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            foreach (AsyncOperation op in sceneLoads.ToArray())
            {
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    sceneLoads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }

            RunPhase("FixedUpdate", true);
            RunPhase("Update", false);
            foreach (PendingInvoke inv in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToArray())
            {
                if (!invokes.Remove(inv) || inv.owner == null) continue;
                Call(inv.owner, inv.method, null, false);
            }
            ResumeRoutines(false);
            RunPhase("LateUpdate", false);
            // OnGUI runs once per frame here; Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            RunPhase("OnGUI", false);
            ResumeRoutines(true);

            foreach (var entry in destroyQueue.Where(d => d.at <= Time.time).ToArray())
            {
                destroyQueue.Remove(entry);
                if (entry.obj is GameObject go) DestroyNow(go);
                else if (entry.obj is Component c && !c.destroyed) DestroyComponent(c);
            }
        }

        private static void RunPhase(string phase, bool fixedStep)
        {
            int steps = 1;
            if (fixedStep)
            {
                fixedTimeLeft += Time.deltaTime;
                steps = (int)Math.Floor(fixedTimeLeft / Time.fixedDeltaTime + 1e-4);
                fixedTimeLeft -= steps * Time.fixedDeltaTime;
            }
            float frameDelta = Time.deltaTime;
            if (fixedStep) Time.deltaTime = Time.fixedDeltaTime;
            for (int s = 0; s < steps; s++)
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.live) continue;
                    if (!mb.started)
                    {
                        mb.started = true;
                        Call(mb, "Start", null, false);
                        if (!mb.live) continue;
                    }
                    Call(mb, phase, null, false);
                }
            }
            Time.deltaTime = frameDelta;
            // Set to the raw frame delta; Unity smooths it over recent frames.
            Time.smoothDeltaTime = frameDelta;
        }

        // Applies activation: Awake once when first active, then OnEnable / OnDisable as scripts go live or not.
        public static void Refresh(GameObject go)
        {
            if (deferWake > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                bool active = go.activeInHierarchy;
                if (active && c is MonoBehaviour awake && !awake.awoken)
                {
                    awake.awoken = true;
                    behaviours.Add(awake);
                    Call(awake, "Awake", null, false);
                    active = go.activeInHierarchy;
                }
                if (!active && c is MonoBehaviour stopped) routines.RemoveAll(r => r.owner == stopped);
                bool live = active && !c.destroyed && (!(c is Behaviour b) || b.enabledFlag);
                if (live == c.live) continue;
                c.live = live;
                if (c is MonoBehaviour mb) Call(mb, live ? "OnEnable" : "OnDisable", null, false);
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) destroyQueue.Add((obj, Time.time + delay));
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            roots.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) Call(mb, "OnDisable", null, false);
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
                routines.RemoveAll(r => r.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.live = false;
            c.destroyed = true;
        }

        // ---- messages ----

        private static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            }
            return methodCache[(type, name)] = list.ToArray();
        }

        // Calls a method by name: the one with a parameter gets the value, one without is called without it.
        internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue)
        {
            MethodInfo[] methods = Methods(mb.GetType(), name);
            MethodInfo m = withValue ? methods.FirstOrDefault(x => x.GetParameters().Length == 1 && Accepts(x, value)) : null;
            m ??= methods.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        private static bool Accepts(MethodInfo m, object value)
        {
            Type p = m.GetParameters()[0].ParameterType;
            return value == null ? !p.IsValueType : p.IsInstanceOfType(value);
        }

        internal static object CallWith(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Methods(mb.GetType(), name).First(x => x.GetParameters().Length == args.Length);
            return m.Invoke(mb, args);
        }

        internal static void BroadcastMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (mb.gameObject.activeInHierarchy) received |= Call(mb, name, value, true);
            }
            if (!received) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
        }

        public static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
            if (c.wait is WaitForSecondsRealtime wr) c.resumeAt = Time.unscaledTime + wr.waitTime;
        }

        private static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (!routines.Contains(c) || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = c.wait switch
                {
                    null => c.frame < frameCount,
                    WaitForEndOfFrame _ => true,
                    WaitForSeconds _ => Time.time >= c.resumeAt,
                    WaitForSecondsRealtime _ => Time.unscaledTime >= c.resumeAt,
                    AsyncOperation op => op.isDone,
                    Coroutine inner => inner.done,
                    _ => c.frame < frameCount,
                };
                if (ready) Step(c);
            }
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferWake++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { deferWake--; }
            Refresh(copy);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
            copy.tag = source.tag;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                roots.Remove(childCopy);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static readonly HashSet<string> engineFields = new HashSet<string> { "owner", "live", "destroyed", "awoken", "started", "parentTransform", "children" };

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineFields.Contains(f.Name) || f.IsInitOnly) continue;
                    if (!engineType && !Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        // A scene saves public fields and [SerializeField] ones, of types it can store.
        private static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) return false;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType()
                : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0]
                : f.FieldType;
            // Serializable library types such as Dictionary also pass this test, and Remap hands
            // the copy the same instance; Unity does not serialize a Dictionary, so its clone gets
            // the field's initial value instead.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t) || t.IsSerializable;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                case UnityEventBase ev:
                    return ev.CloneWith(o => (Object)Remap(o, map));
                // A [Serializable] class of the game or engine (e.g. EventTrigger.Entry) is stored by value.
                case object plain when plain.GetType().IsClass && plain.GetType().IsSerializable && plain.GetType().Assembly != typeof(object).Assembly:
                    object copy = Activator.CreateInstance(plain.GetType(), true);
                    foreach (FieldInfo f in plain.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(plain), map));
                    }
                    return copy;
                default:
                    return value;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) => waitTime = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.frameTime;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Simulated, like unscaledTime; Unity's counts wall-clock seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    // Keys and the mouse button as the host feeds them: a key pressed for one frame is released on the next.
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<KeyCode> pressed = new List<KeyCode>();
        private static bool mouseUp, mouseUpNext;

        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static void ReleaseMouseButton() => mouseUpNext = true;

        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(held);
            held.Clear();
            down.Clear();
            down.UnionWith(pressed);
            held.UnionWith(pressed);
            pressed.Clear();
            mouseUp = mouseUpNext;
            mouseUpNext = false;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Fixed to Android whatever machine runs the host; Unity reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Under the system temp folder by default, and settable; in Unity it is read-only and
        /// chosen per platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>
        /// Stored only: Frame always steps 0.02 s, while Unity tries to render at this rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only prints the URL; Unity opens it in the system browser or app.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);

        /// <summary>
        /// Prints and sets Engine.quitRequested, so the host has to stop calling Frame itself;
        /// Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.quitRequested = true;
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 pixels here; Unity reports the real display or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>
        /// NextDouble never reaches 1, so value stays below 1 and the float Range stays below max;
        /// Unity's value and float Range can return the upper end.
        /// </summary>
        public static float value => (float)generator.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    // Preferences kept in one file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : defaultValue;

        /// <summary>
        /// Each set rewrites the whole file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    // Downloads at once: file:// from disk, http(s):// through HttpClient.
    public class WWW : YieldInstruction, IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        /// <summary>
        /// The constructor blocks until the download ends (up to the 10 s timeout), so the object
        /// is complete when it is returned; Unity's WWW loads in the background and is not done at
        /// first.
        /// </summary>
        public bool isDone => true;
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Keeps only a size: a PNG gives its header's width and height, and any other data, JPEG
        /// included, gives an 8 by 8 blank; Unity decodes the pixels.
        /// </summary>
        public Texture2D texture => Texture2D.FromBytes(bytes);

        public WWW(string url)
        {
            this.url = url;
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
                else
                {
                    HttpResponseMessage response = http.GetAsync(uri).Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else bytes = response.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }

        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;
        public RequireComponent(Type type) => requiredType = type;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Filled by the host: every scene it can build, by name.
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        /// <summary>
        /// Unity completes LoadScene in the next frame; here it goes through the async queue, so
        /// the first Frame afterwards only raises progress to 0.9 and the scene is built in the
        /// second Frame.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.sceneLoads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
