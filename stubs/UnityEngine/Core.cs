// Stand-in for Unity's engine core (plain, no rendering): objects, components, the lifecycle messages,
// the frame loop, coroutines, Invoke, scenes, Time and Input. The host (example/, tests) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        /// <summary>
        /// The ID is the runtime's identity hash code, which two live objects can share, unlike
        /// Unity's instance IDs, which are unique among loaded objects.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// The object is destroyed at once here: OnDisable and OnDestroy run, and it compares equal
        /// to null before the call returns. Unity defers Destroy to the end of the current frame's
        /// update.
        /// </summary>
        public static void Destroy(Object o) => Engine.Destroy(o);
        public static void Destroy(Object o, float t) => Engine.Later(t, () => Engine.Destroy(o));
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            // Any object here keeps its whole hierarchy by marking its root, whereas Unity applies
            // DontDestroyOnLoad only to root GameObjects and warns for a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static Object Instantiate(Object original) => Engine.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.Clone(original, null);
            var t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static T FindObjectOfType<T>() where T : Object => (T)Engine.Found(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Found(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, inScene, keep;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            inScene = !Engine.loading;
            if (inScene) Engine.roots.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Engine.Refresh(this, false);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// A method that no component has is silently skipped here, whereas Unity's SendMessage by
        /// default logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (var c in components.ToArray())
                if (!c.destroyed) Engine.Call(c, method, value);
        }

        /// <summary>The first active scene object at this path ("A/B" ends with B under A; "/A" a root).</summary>
        public static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                var t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!path.StartsWith("/") || t == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started, enabledCalled;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Refresh(owner, false); }
        }
        public bool isActiveAndEnabled => m_Enabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(r => r.owner == (object)this && r.root == routine);
        public void Invoke(string method, float time) => Engine.timers.Add(new Engine.Timer { owner = this, method = method, at = Engine.now + time, rate = -1 });
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = method, at = Engine.now + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position here is the parent's world position plus localPosition, ignoring the
            // parent's rotation and scale, which Unity applies. For example, a child at local (1,
            // 0, 0) under a parent turned 90° about z is at world (1, 0, 0) here, not (0, 1, 0).
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Quaternion rotation
        {
            // World rotation here adds the Euler angles of parent and child rather than
            // multiplying quaternions as Unity does, so the two agree only for rotations about z.
            get => parentTransform == null ? localRotation : Quaternion.Euler(parentTransform.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.eulerAngles);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up
        {
            get => rotation * Vector3.up;
            // Setting up only turns about z here, dropping any x or y tilt, whereas Unity picks
            // the 3D rotation that turns the y axis onto the vector.
            set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg);
        }
        /// <summary>
        /// Rotate adds Euler angles to the local ones. This matches Unity's self-space Rotate only
        /// when the current rotation and the turn are about the same single axis.
        /// </summary>
        public void Rotate(Vector3 euler) => localRotation = Quaternion.Euler(localRotation.eulerAngles + euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            Attach(newParent);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.Refresh(owner);
        }
        internal void Attach(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(owner);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (owner.inScene) Engine.roots.Add(owner);
        }

        /// <summary>The child at this path, inactive ones included.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class ScriptableObject : Object { }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// Every frame here lasts exactly FrameLength (0.02 s), so deltaTime is fixed and
        /// FixedUpdate runs once per Update. In Unity, deltaTime varies and FixedUpdate runs zero
        /// or more times per frame.
        /// </summary>
        public static float deltaTime => Engine.FrameLength;
        public static float fixedDeltaTime => Engine.FrameLength;
        public static int frameCount => Engine.frame;
    }

    /// <summary>The finger (mouse button 0) and keys; the host sets them, the frame loop clears the one-frame parts.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// Only mouse button 0 exists here; any other button always reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static void Touch(Vector3 point) { down |= !held; held = true; mousePosition = point; }
        public static void Release() => held = false;
        public static void PressKey(KeyCode key) => keys.Add(key);
        internal static void EndFrame() { down = false; keys.Clear(); }
        internal static void Reset() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    /// <summary>The host's handle on the stand-in engine: the frame loop, scenes, and what it printed.</summary>
    public static class Engine
    {
        public const float FrameLength = 0.02f;
        public static TextWriter Out = Console.Out;
        public static int Errors;
        public static bool Quit;
        internal static bool loading;
        internal static int frame;
        internal static double now;
        internal static string activeScene = "", pendingScene;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Timer> timers = new List<Timer>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public double until;
            public int startFrame;
            public bool done;
        }
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public double at;
            public float rate;
        }

        public static void Log(string line) => Out.WriteLine(line);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static string ActiveScene => activeScene;

        /// <summary>Runs an action of the host (a tap, a contact) as the engine runs its own: an exception is printed and counted.</summary>
        public static void Guard(Action action, string where)
        {
            try { action(); }
            catch (Exception e) { Report(e, where); }
        }
        internal static void Report(Exception e, string where)
        {
            Errors++;
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, Invokes, OnGUI, then a pending scene load.</summary>
        public static void Step()
        {
            frame++;
            now = frame * (double)FrameLength;
            foreach (var c in Live()) if (!c.started && Alive(c)) { c.started = true; Call(c, "Start"); }
            foreach (var c in Live()) if (c.started && Alive(c)) Call(c, "FixedUpdate");
            // No LateUpdate message is sent in this frame loop, though Unity calls it after Update
            // each frame.
            foreach (var c in Live()) if (c.started && Alive(c)) Call(c, "Update");
            foreach (var r in routines.ToArray()) if (r.startFrame != frame && !r.done && Ready(r)) Advance(r);
            routines.RemoveAll(r => r.done);
            foreach (var t in timers.Where(t => t.at <= now + 1e-6).ToArray())
            {
                if (t.rate > 0) t.at += t.rate; else timers.Remove(t);
                if (t.action != null) Guard(t.action, "a delayed call");
                else Call(t.owner, t.method);
            }
            foreach (var c in Live()) if (c.started && Alive(c)) Call(c, "OnGUI");
            Input.EndFrame();
            if (pendingScene != null) LoadNow();
        }
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameLength); i > 0; i--) Step();
        }

        /// <summary>Destroys every object, and forgets assets, timers, input and saved-data caches: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToArray()) Destroy(go);
            roots.Clear(); routines.Clear(); timers.Clear();
            Resources.cache.Clear();
            Assets.blanks.Clear();
            Input.Reset();
            PlayerPrefs.Reset();
            frame = 0; now = 0; Errors = 0; Quit = false;
            activeScene = ""; pendingScene = null;
        }

        internal static void LoadScene(string name, AsyncOperation op = null)
        {
            pendingScene = name;
            pendingOperation = op;
        }
        static AsyncOperation pendingOperation;
        static void LoadNow()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var go in roots.ToArray()) if (!go.keep) Destroy(go);
            activeScene = name;
            if (scenes.TryGetValue(name, out var build)) Guard(build, "scene " + name);
            else Report(new ArgumentException("no scene named " + name), "SceneManager.LoadScene");
            if (pendingOperation != null) pendingOperation.isDone = true;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var go in Tree(r)) yield return go;
        }
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }
        internal static IEnumerable<Object> Found(Type type) =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c))
                .Cast<Object>().Concat(type == typeof(GameObject) ? SceneObjects().Where(g => g.activeInHierarchy) : Enumerable.Empty<Object>());
        static List<Component> Live() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).ToList();
        static bool Alive(Component c) => !c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>Brings the lifecycle of a subtree up to date after an activation change: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go, bool subtree = true)
        {
            if (!go.inScene) return;
            foreach (var g in subtree ? Tree(go).ToList() : new List<GameObject> { go })
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    bool on = g.activeInHierarchy;
                    if (on && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
                    bool enable = on && !c.destroyed && (!(c is Behaviour b) || b.enabled);
                    if (enable && !c.enabledCalled) { c.enabledCalled = true; Call(c, "OnEnable"); }
                    else if (!enable && c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
                    if (!g.activeInHierarchy) StopRoutines(r => r.owner == (object)c);
                }
            }
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                go.active = false;
                Refresh(go);
                foreach (var g in Tree(go).ToList())
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c.awoken) Call(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                go.transform.Attach(null);
                roots.Remove(go);
            }
            else if (o is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // to destroy a Transform and logs an error.
                if (c is Transform) { Destroy(c.gameObject); return; }
                if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else o.destroyed = true;
            StopRoutines(r => r.owner == null);
            timers.RemoveAll(t => t.owner is MonoBehaviour m && m.destroyed);
        }

        internal static void Later(float seconds, Action action) => timers.Add(new Timer { action = action, at = now + seconds, rate = -1 });

        /// <summary>Calls a message by name (the most derived declaration, private ones included), passing the value when the method takes one.</summary>
        internal static void Call(Component c, string name, object value = null)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, name), out var found))
            {
                found = new MethodInfo[2];
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == name && n < 2 && found[n] == null && !m.ContainsGenericParameters) found[n] = m;
                    }
                methods[(type, name)] = found;
            }
            var method = value != null && found[1] != null ? found[1] : found[0] ?? found[1];
            if (method == null) return;
            try
            {
                var result = method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { value } : null, null);
                if (result is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
            }
            catch (Exception e) { Report(e, type.Name + "." + name); }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) return null;
            var r = new Routine { owner = owner, root = e, startFrame = frame };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return new Coroutine { routine = r };
        }
        /// <summary>Ends the routines that match: they leave the list and are marked done, so neither the running frame nor a waiter sees them again.</summary>
        internal static void StopRoutines(Predicate<Routine> which) => routines.RemoveAll(r => which(r) && (r.done = true));
        static bool Ready(Routine r)
        {
            if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { r.done = true; return false; }
            switch (r.wait)
            {
                case WaitForSeconds _: return now >= r.until - 1e-6;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine co: return co.routine == null || co.routine.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
        static void Advance(Routine r)
        {
            while (true)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { r.done = true; Report(e, r.owner.GetType().Name + " coroutine"); return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
                r.wait = current;
                if (current is WaitForSeconds w) r.until = now + w.seconds;
                return;
            }
        }

        /// <summary>Instantiate: copies a hierarchy; references inside it point to the copies, others stay.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // A copied non-GameObject keeps the original's name here, whereas Unity appends
                // "(Clone)" to it as it does for GameObjects.
                copy.name = original.name;
                Assets.CopyFields(original, copy, map);
                return copy;
            }
            loading = true;
            GameObject root;
            try { root = CopyTree(src, map); }
            finally { loading = false; }
            foreach (var pair in map)
                if (pair.Key is Component from) Assets.CopyFields(from, pair.Value, map);
            root.name = src.name + "(Clone)";
            foreach (var g in Tree(root)) g.inScene = true;
            root.transform.Attach(parent);
            root.transform.localPosition = parent == null ? src.transform.position : src.transform.localPosition;
            Refresh(root);
            return (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
