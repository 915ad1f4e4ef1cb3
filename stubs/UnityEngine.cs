// Stand-in for the Unity engine (UnityEngine): a plain engine that runs the game's scripts as
// Unity would (objects, components, lifecycle, frames, coroutines, scenes), with no rendering.
// Engine is the host's handle on it: the host lays out scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name in this stub, whereas Unity's ToString adds the type in brackets
        /// after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        /// <summary>
        /// An original that is a component, not a GameObject, fails here because only GameObjects
        /// are cloned. Unity clones the component's whole object and returns the copy of that
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Engine.building = true;
            GameObject clone;
            try { clone = Engine.Clone(original as GameObject, parent); }
            finally { Engine.building = false; }
            Engine.Reconcile(clone, false);
            return clone as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, persistent;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Register(this);
            foreach (var type in components)
                if (type != typeof(RectTransform) && type != typeof(Transform))
                    AddComponent(type);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Reconcile(this, false);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null)
                    AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!Engine.building)
                Engine.Reconcile(this, false);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.awoken = copy.live = copy.started = false;
            owner.Attach(copy);
            return copy;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent { get { return _parent; } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }

        /// <summary>
        /// Local position, scale and angles are kept as they are when the parent changes here.
        /// Unity's SetParent by default adjusts them to keep the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            Engine.Reconcile(gameObject, false);
        }

        /// <summary>
        /// The relativeTo argument is ignored, and the angles are only added per axis and wrapped
        /// with % 360. Unity composes the rotation in world or local space as asked.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            eulerAngles = new Vector3((eulerAngles.x + eulers.x) % 360f, (eulerAngles.y + eulers.y) % 360f, (eulerAngles.z + eulers.z) % 360f);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The rect is always centred on the object, as if the pivot were in the middle, whereas
        /// Unity's rect follows the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.Reconcile(gameObject, false);
            }
        }
        public bool isActiveAndEnabled { get { return live; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double resumeAt;
        internal long resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// The host's handle on the engine: scenes, frames, focus and quitting, as Unity's player does.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 32;

        internal static bool building;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> toStart = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long frame;

        sealed class Timer
        {
            public double at;
            public Component owner;
            public Action action;
        }
        internal static int activeScene = -1;
        internal static double time, unscaledTime;

        /// <summary>Every live object, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        internal static string SceneName(int buildIndex)
        {
            return scenes.TryGetValue(buildIndex, out var scene) ? scene.Key : null;
        }

        /// <summary>Destroys every object not kept across loads, builds the scene, then runs Awake, OnEnable and Start.</summary>
        internal static void LoadScene(int buildIndex)
        {
            foreach (var go in Objects.Where(o => o.transform.parent == null && !o.persistent))
                DestroyNow(go);
            activeScene = buildIndex;
            int first = objects.Count;
            building = true;
            try { scenes[buildIndex].Value(); }
            finally { building = false; }
            var created = objects.Skip(first).ToList();
            foreach (var go in created) Reconcile(go, true);
            foreach (var go in created) Reconcile(go, false);
            RunStarts();
        }

        /// <summary>One frame of the player loop; seconds is real time, scaled by Time.timeScale for game time.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            unscaledTime += seconds;
            time += Time.deltaTime;
            frame++;
            var actions = nextFrame.ToList();
            nextFrame.Clear();
            foreach (var action in actions) Guard(action);
            RunStarts();
            // Only Update runs each frame in this stub. LateUpdate and FixedUpdate are never
            // called, unlike in Unity's player loop.
            foreach (var b in Live<MonoBehaviour>())
                if (b.live && b.started) Call(b, "Update");
            foreach (var co in coroutines.ToList())
                if (!co.done && frame >= co.resumeFrame && time >= co.resumeAt) Step(co);
            foreach (var timer in timers.Where(t => t.at <= time).ToList())
            {
                timers.Remove(timer);
                Guard(timer.action);
            }
            LeanTween.Update(Time.deltaTime);
            Flush();
        }

        /// <summary>Runs frames until the given real seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Frame(FrameTime);
        }

        public static void Focus(bool hasFocus)
        {
            foreach (var b in Live<MonoBehaviour>()) Call(b, "OnApplicationFocus", hasFocus);
            Flush();
        }

        /// <summary>The app is closed: it loses focus, every object is destroyed and PlayerPrefs are written.</summary>
        public static void Quit()
        {
            // No OnApplicationQuit is sent here, unlike Unity, which sends it to the game's
            // objects before quitting.
            Focus(false);
            foreach (var go in Objects.Where(o => o.transform.parent == null)) DestroyNow(go);
            PlayerPrefs.Save();
        }

        /// <summary>Carries out the Destroy calls made since the last flush, as Unity does at the end of a frame.</summary>
        public static void Flush()
        {
            while (toDestroy.Count > 0)
            {
                var go = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(go);
            }
        }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        internal static void Later(Action action) { nextFrame.Add(action); }

        internal static void Register(GameObject go) { objects.Add(go); }

        static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<T>()).Where(c => c.live).ToList();
        }

        /// <summary>
        /// Brings the components of an object and its children in line with their active and enabled
        /// state: Awake on first activation, OnEnable and OnDisable on changes, Start queued.
        /// </summary>
        internal static void Reconcile(GameObject go, bool awakeOnly)
        {
            if (building || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                if (awakeOnly) continue;
                bool shouldLive = active && (!(c is Behaviour b) || b.enabled) && !go.destroyed;
                if (shouldLive && !c.live)
                {
                    c.live = true;
                    Call(c, "OnEnable");
                    if (!c.started) toStart.Add(c);
                }
                else if (!shouldLive && c.live)
                {
                    c.live = false;
                    Call(c, "OnDisable");
                }
            }
            if (!active) coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var child in go.transform.children.ToList())
                Reconcile(child.gameObject, awakeOnly);
        }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                var c = toStart[0];
                toStart.RemoveAt(0);
                if (c.live && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            // Destroying a component takes its whole GameObject here, children included, unlike
            // Unity, which removes only that component.
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (immediate) DestroyNow(go);
            else if (!toDestroy.Contains(go)) toDestroy.Add(go);
        }

        /// <summary>As Unity does: OnDisable on every component of the object and its children, then OnDestroy, then gone.</summary>
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = Subtree(go).ToList();
            var components = all.SelectMany(o => o.components).ToList();
            foreach (var c in components.Where(c => c.live))
            {
                c.live = false;
                Call(c, "OnDisable");
            }
            foreach (var c in components.Where(c => c.awoken)) Call(c, "OnDestroy");
            foreach (var c in components) c.destroyed = true;
            foreach (var o in all)
            {
                o.destroyed = true;
                objects.Remove(o);
            }
            var parent = go.transform.parent;
            if (!(parent is null)) parent.children.Remove(go.transform);
            coroutines.RemoveAll(co => co.owner.destroyed);
            timers.RemoveAll(t => t.owner.destroyed);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Subtree(c.gameObject)));
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // Every object in the cloned hierarchy gets "(Clone)" appended here, whereas Unity
            // appends it only to the root of the copy.
            var go = new GameObject(original.name + "(Clone)", original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.active = original.active;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.eulerAngles = original.transform.eulerAngles;
            if (go.transform is RectTransform rt) rt.sizeDelta = ((RectTransform)original.transform).sizeDelta;
            foreach (var c in original.components.Where(c => !(c is Transform)))
                c.CloneFor(go);
            foreach (var child in original.transform.children)
                Clone(child.gameObject, go.transform);
            go.transform.SetParent(parent);
            return go;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A coroutine starts even on an inactive object here. Unity refuses to start it and
            // logs an error.
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.</summary>
        static void Step(Coroutine co)
        {
            bool more = false;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); }
            if (!more || co.done)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds waits one frame here, so a yielded
            // Coroutine does not wait for that coroutine to finish, as it would in Unity.
            co.resumeAt = time + (co.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float seconds)
        {
            var method = FindMethod(owner.GetType(), methodName);
            timers.Add(new Timer { at = time + seconds, owner = owner, action = () => method.Invoke(owner, null) });
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        /// <summary>Calls a lifecycle method the way Unity does: by name, private or not; an exception is logged.</summary>
        static void Call(Component c, string name, params object[] args)
        {
            var method = FindMethod(c.GetType(), name, args.Length);
            if (method != null) Guard(() => method.Invoke(c, args));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e); }
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var frame = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + frame);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)Engine.time; } }
        /// <summary>
        /// This is the sum of the seconds passed to Engine.Frame, not the wall clock that Unity's
        /// realtimeSinceStartup reads.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
