// Stand-in for the Unity player loop: the frame loop the host drives (Engine), lifecycle
// messages, coroutines and yield instructions, Time, Input, Screen, Application, Debug,
// Resources, Camera and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: one frame is 0.02 s of unscaled time.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>Every line a player would see or hear outside the UI tree, in order.</summary>
        public static readonly List<string> Output = new List<string>();
        /// <summary>Scene builders by name, called inside a build so the tree wakes when it is whole.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        internal static int buildingAsset, building;
        internal static string activeScene = "";
        internal static string pendingScene;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        static List<GameObject> objects = new List<GameObject>();
        static List<Component> pendingWake = new List<Component>();
        static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static float fixedAccumulator;

        public static void Print(string line) => Output.Add(line);

        /// <summary>Clears the world: objects, coroutines, time, input, screen and the resource table.</summary>
        public static void Reset()
        {
            // Torn down as a scene unload would, so OnDestroy unregisters what the objects registered.
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
            {
                try { DestroyNow(go); } catch (Exception) { }
            }
            foreach (var go in objects.ToList()) go.destroyed = true;
            objects.Clear(); pendingWake.Clear(); destroys.Clear(); coroutines.Clear(); resources.Clear();
            Output.Clear(); Scenes.Clear();
            building = buildingAsset = 0; FrameCount = 0; fixedAccumulator = 0;
            activeScene = ""; pendingScene = null; QuitRequested = false;
            SceneManager.activeSceneChanged = null;
            Time.Reset(); Input.Reset(); Physics2D.ResetLayerCollisions(); Screen.Set(1080, 1920, 1920);
            Random.rng = new System.Random(1);
            Application.persistentDataPath = "save";
        }

        /// <summary>Makes a prefab asset from its build function; the asset itself never wakes.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingAsset++;
            try { var root = build(); root.builder = build; return root; }
            finally { buildingAsset--; }
        }

        /// <summary>Registers an asset that Resources.Load returns for this path.</summary>
        public static void Resource(string path, Object asset) => resources[path] = asset;

        /// <summary>Runs a build; the objects it made wake, in build order, once the outermost build ends.</summary>
        public static T Build<T>(Func<T> build)
        {
            building++;
            T result;
            try { result = build(); }
            finally { building--; }
            if (building == 0) WakePending();
            return result;
        }

        public static void LoadSceneNow(string name) { pendingScene = name; ProcessSceneLoad(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                StartNew();
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                StepCoroutines(true);
            }
            StartNew();
            // Only FixedUpdate and Update are sent each frame; LateUpdate, which Unity calls after
            // Update, is never called here.
            Broadcast("Update");
            StepCoroutines(false);
            Input.EndFrame();
            ProcessDestroys();
            ProcessSceneLoad();
        }

        // ---- objects and lifecycle ----

        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Unity calls Start before an object's first FixedUpdate or Update.
        static void StartNew()
        {
            foreach (var mb in Behaviours()) if (!mb.started && mb.enabled && mb.awoken) CallStart(mb);
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy && mb.started) Call(mb, message);
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building > 0) pendingWake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void WakePending()
        {
            while (pendingWake.Count > 0)
            {
                var batch = pendingWake.ToList();
                pendingWake.Clear();
                foreach (var c in batch) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        /// <summary>Awake the first time, then OnEnable while enabled.</summary>
        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb && !mb.gameObject.activeInHierarchy) StopCoroutines(mb);
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.started = true;
            var m = Find(mb.GetType(), "Start", 0);
            if (m == null) return;
            var result = m.Invoke(mb, null);
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methodCache.TryGetValue((type, name, args), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methodCache[(type, name, args)] = found;
        }

        /// <summary>Calls a message by name, private ones too; an exception inside is rethrown as it is.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            object[] converted = args.Select((a, i) => a is IConvertible && m.GetParameters()[i].ParameterType != a.GetType() && m.GetParameters()[i].ParameterType.IsPrimitive
                ? Convert.ChangeType(a, m.GetParameters()[i].ParameterType) : a).ToArray();
            try { m.Invoke(c, converted); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new NotSupportedException("Only prefabs can be instantiated here");
            var path = new List<int>();
            Transform t = source.transform;
            for (; t.parent != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            var build = t.gameObject.builder ?? throw new NotSupportedException(source.name + " is not a prefab");
            return Build(() =>
            {
                var root = build();
                root.builder = build;
                root.name = t.gameObject.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                Transform target = root.transform;
                foreach (int i in path) target = target.GetChild(i);
                if (original is GameObject) return (T)(Object)target.gameObject;
                int index = source.components.Where(c => c.GetType() == original.GetType()).ToList().IndexOf(original as Component);
                return (T)(Object)target.gameObject.components.Where(c => c.GetType() == original.GetType()).ElementAt(index);
            });
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add((obj, Time.time + t));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroys.Where(d => d.due <= Time.time + 1e-5f).ToList();
                if (due.Count == 0) return;
                destroys.RemoveAll(d => due.Contains(d));
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        static void ProcessSceneLoad()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            if (!Scenes.TryGetValue(name, out var builder)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad && !o.destroyed).ToList()) DestroyNow(go);
            destroys.RemoveAll(d => d.obj == null);
            var old = new Scene(activeScene);
            activeScene = name;
            Print("scene " + name);
            Build<object>(() => { builder(); return null; });
            SceneManager.activeSceneChanged?.Invoke(old, new Scene(name));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            co.child?.Let(StopCoroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner).ToList()) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch { co.done = true; throw; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.yieldFrame = FrameCount;
            co.child = null;
            if (y is WaitForSeconds ws) co.until = Time.time + ws.seconds;
            else if (y is WaitForSecondsRealtime wr) co.until = Time.unscaledTime + wr.seconds;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) co.child = StartCoroutine(co.owner, nested);
            else if (y is Coroutine other) co.child = other;
        }

        static bool Ready(Coroutine co, bool fixedPhase)
        {
            object y = co.routine.Current;
            if (y is WaitForFixedUpdate) return fixedPhase;
            if (fixedPhase) return false;
            if (co.child != null) return co.child.done;
            switch (y)
            {
                case WaitForSeconds _: return Time.time >= co.until - 1e-5f;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= co.until - 1e-5f;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return co.yieldFrame < FrameCount;
            }
        }

        static void StepCoroutines(bool fixedPhase)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) { coroutines.Remove(co); continue; }
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (co.yieldFrame == FrameCount) continue;
                if (Ready(co, fixedPhase)) Advance(co);
            }
        }

        static void Let<T>(this T value, Action<T> action) => action(value);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine child;
        internal bool done;
        internal int yieldFrame;
        internal float until;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        /// <summary>
        /// Always false here, with the wait timed by the engine's Ready check instead, whereas
        /// Unity's keepWaiting stays true until the time has passed.
        /// </summary>
        public override bool keepWaiting => false;
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Engine.FrameTime;
        /// <summary>
        /// Advances only by the fixed frame steps, not by real time as it does in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; fixedDeltaTime = Engine.FrameTime; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>The pointer and the Escape key as the host set them for the coming frame.</summary>
    public static class Input
    {
        static bool down, held, up, escape;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only the left button, 0, is reported; other buttons always give false here, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// Only Escape is reported; every other key gives false, unlike Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;

        public static void SetPointer(Vector3 screenPosition, bool pressed, bool released)
        {
            mousePosition = screenPosition;
            down = pressed && !held;
            up = released;
            held = !released;
        }
        public static void PressEscape() => escape = true;
        internal static void EndFrame() { down = up = escape = false; }
        internal static void Reset() { down = held = up = escape = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        static Screen() => Set(1080, 1920, 1920);
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static Rect safeArea { get; private set; }
        /// <summary>A notched phone has a safe area shorter than the screen.</summary>
        public static void Set(int screenWidth, int screenHeight, int safeHeight)
        {
            width = screenWidth; height = screenHeight;
            safeArea = new Rect(0, 0, screenWidth, safeHeight);
        }
    }

    public static class Application
    {
        public static string persistentDataPath = "save";
        /// <summary>
        /// Prints quit and stops the Engine.Run loop instead of closing the player.
        /// </summary>
        public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only prints the address here; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("url " + url);
    }

    public static class Debug
    {
        /// <summary>
        /// All three levels print the same line with no severity mark, and a null message adds a
        /// null entry, whereas Unity logs it as Null.
        /// </summary>
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogWarning(object message) => Engine.Print(message?.ToString());
        public static void LogError(object message) => Engine.Print(message?.ToString());
    }

    /// <summary>Host assets by path, else files under the output's Resources folder.</summary>
    public static class Resources
    {
        static readonly string[] imageExtensions = { ".png", ".jpg" };
        static readonly string[] soundExtensions = { ".wav", ".ogg", ".mp3" };
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.resources.TryGetValue(path, out var asset))
            {
                if (asset is T direct) return direct;
                if (asset is GameObject go && go.GetComponent<T>() is T component) return component;
            }
            // Unlike Unity, a path missing from the host table is looked up as a file under the
            // program's Resources folder, matched by its name with any extension.
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : FromFile<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(FromFile<T>).Where(o => o != null).ToArray();
        }

        static T FromFile<T>(string file) where T : Object
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object result;
            // An image gives a Sprite with no texture, rect or pivot, and a sound gives an
            // AudioClip with no data, unlike the assets Unity loads.
            if (imageExtensions.Contains(ext)) result = new Sprite { name = name };
            else if (soundExtensions.Contains(ext)) result = new AudioClip { name = name };
            else result = new TextAsset(File.ReadAllText(file)) { name = name };
            return result as T;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>
        /// Falls back to any camera when none is tagged MainCamera, where Unity returns null.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? Object.FindObjectOfType<Camera>();

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Always maps points as an unrotated orthographic camera would, whatever the orthographic
        /// flag and the rotation are set to, whereas Unity takes both into account.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
    }
}
