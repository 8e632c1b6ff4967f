// Stand-in for Unity's player loop (the engine is a host: plain stand-in). The program that plays the game
// (player/) calls Engine.Frame() once a frame; Engine calls the behaviours' messages in Unity's order and
// advances coroutines, animators, tweens and trigger contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives behaviours by reflection rather than by engine callbacks: each message is looked up
    /// by name and argument count and cached per type, and a message that throws is logged and
    /// skipped. Awake and OnEnable come from adding a component or activating its object, and
    /// OnDisable and OnDestroy come from deactivation and destruction. Coroutines are stepped
    /// according to what they last yielded. Unlike in Unity, a frame passes only when Frame is
    /// called.
    /// </summary>
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingOn;
        internal float resumeAt;
        internal bool done;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool building;
        static bool inEndOfFrame;

        // Runs one frame: time, triggers, Start, Update, coroutines, animators, tweens, end of frame, destroys, scene loads.
        public static void Frame()
        {
            // Every frame lasts exactly 1/60 s here, so deltaTime is FrameTime times timeScale (0
            // when paused, 1/120 s at scale 0.5), whereas Unity measures the real frame duration.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Time.frameCount++;

            Physics2D.CheckContacts();
            foreach (Behaviour b in Live())
            {
                if (!b.started && b.isActiveAndEnabled && b.awoken)
                {
                    b.started = true;
                    object r = Call(b, "Start");
                    if (r is IEnumerator) StartCoroutine((MonoBehaviour)b, (IEnumerator)r, null);
                }
            }
            // Only Update is sent each frame, whereas Unity also sends FixedUpdate and LateUpdate,
            // and no behaviour receives either of those here.
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            Resume(false);
            foreach (Animator a in Live().OfType<Animator>().ToList()) a.Tick();
            DG.Tweening.TweenRunner.Tick(Time.deltaTime, Time.unscaledDeltaTime);
            Resume(true);
            for (int i = destroyQueue.Count - 1; i >= 0; i--)
            {
                var d = destroyQueue[i];
                float left = d.Value - Time.deltaTime;
                if (left > 0f) { destroyQueue[i] = new KeyValuePair<Object, float>(d.Key, left); continue; }
                destroyQueue.RemoveAt(i);
                DestroyNow(d.Key);
            }
            SceneManagement.SceneManager.EndOfFrame();
            Input.EndOfFrame();
        }

        // A new run in the same process: no objects, time and input as at start.
        public static void Reset()
        {
            foreach (GameObject root in Roots()) DestroyNow(root);
            coroutines.Clear();
            destroyQueue.Clear();
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = 0f;
            Time.frameCount = 0;
            Input.EndOfFrame();
            Input.SetPointer(Vector3.zero, false);
            Input.EndOfFrame();
            SceneManagement.SceneManager.Reset();
            AudioListener.volume = 1f;
            Application.quitting = false;
        }

        // Builds objects without waking them; EndBuild wakes what is active, as a loaded scene does.
        public static void BeginBuild() { building = true; }
        public static void EndBuild(IEnumerable<GameObject> built)
        {
            building = false;
            foreach (GameObject go in built.ToList())
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
        }

        public static IEnumerable<GameObject> Roots() { return objects.Where(o => o.transform.parent == null).ToList(); }

        // Every active object under the point, topmost (drawn last) first; a rectangle is its position and size.
        public static List<GameObject> ObjectsAt(Vector3 point)
        {
            List<GameObject> drawn = new List<GameObject>();
            foreach (GameObject root in Roots()) Collect(root.transform, drawn);
            // Here "topmost" follows hierarchy order alone, whereas Unity's UI raycasting also
            // weighs canvas sorting order.
            drawn.Reverse();
            return drawn.Where(o => Contains(o, point)).ToList();
        }
        static void Collect(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeSelf) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToList()) Collect(c, list);
        }
        /// <summary>
        /// The hit test is an axis-aligned rectangle centred on the position that ignores rotation,
        /// scale and pivot, all of which Unity's colliders and rect transforms take into account.
        /// </summary>
        internal static bool Contains(GameObject o, Vector3 point)
        {
            Vector2 size = o.GetComponent<BoxCollider2D>() != null ? o.GetComponent<BoxCollider2D>().size : ((RectTransform)o.transform).sizeDelta;
            Vector3 p = o.transform.position;
            return Math.Abs(point.x - p.x) <= size.x / 2 && Math.Abs(point.y - p.y) <= size.y / 2;
        }

        static List<Behaviour> Live()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed) list.AddRange(go.components.OfType<Behaviour>());
            return list;
        }

        // Sends a message to a behaviour (any access level, as Unity does); returns what the method returns.
        public static object Call(Component c, string method, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), method, args.Length);
            if (m == null || c.destroyed) return null;
            try { return m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(c.GetType().Name + "." + method + ": " + e.InnerException); return null; }
        }
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static MethodInfo Find(Type t, string method, int argc)
        {
            string key = t.FullName + "." + method + "/" + argc;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type ty = t; ty != null && m == null; ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == argc);
            return methods[key] = m;
        }
        // SendMessage: every behaviour on the object that has the method.
        public static void Send(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Call(b, method, args);
        }

        internal static void Added(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && !building && c.gameObject.activeInHierarchy) Wake(b);
        }
        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy && !b.destroyed) Enable(b);
        }
        internal static void Enable(Behaviour b)
        {
            b.onEnableCalled = true;
            if (b is Animator) ((Animator)b).Restart();
            Call(b, "OnEnable");
        }
        internal static void Disable(Behaviour b)
        {
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }
        internal static void Activate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                Wake(b);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.onEnableCalled) Disable(b);
                StopCoroutines(b as MonoBehaviour, null);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(o, t)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                Behaviour b = c as Behaviour;
                if (b != null && b.onEnableCalled) Disable(b);
                if (b != null && b.awoken) Call(b, "OnDestroy");
                StopCoroutines(c as MonoBehaviour, null);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
            go.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && (name == null || c.methodName == name)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(co.owner.GetType().Name + "." + co.methodName + ": " + e); more = false; }
            if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
            co.waitingOn = co.routine.Current;
            WaitForSeconds w = co.waitingOn as WaitForSeconds;
            if (w != null) co.resumeAt = Time.time + w.seconds;
            co.resumeAt = w != null ? co.resumeAt : (co.waitingOn is WaitForEndOfFrame && inEndOfFrame ? -Time.frameCount : Time.frameCount);
        }
        // Resumes the coroutines whose wait is over: in the update phase, or at the end of the frame.
        static void Resume(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner == null) { coroutines.Remove(co); continue; }
                object w = co.waitingOn;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame && co.resumeAt != -Time.frameCount;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (w is Coroutine) ready = ((Coroutine)w).done;
                else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
                else ready = co.resumeAt < Time.frameCount;
                if (ready) Step(co);
            }
            inEndOfFrame = false;
        }
    }
}
