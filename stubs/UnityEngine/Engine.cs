// Stand-in for the Unity player loop: MonoBehaviour messages found by reflection, coroutines,
// Invoke, Time, Input, deferred Destroy, and the frame step (1/30 s) that drives them all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated player loop: Step advances time by a fixed 1/30 s, calls Start and Update
    /// on live scripts, runs physics, fires due Invoke calls and resumes coroutines whose wait has
    /// ended, then carries out deferred destroys.
    /// </summary>
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float s) { m_Seconds = s; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal float m_Seconds; public WaitForSecondsRealtime(float s) { m_Seconds = s; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Func<bool> m_ready;

        /// <summary>Runs the routine until its next yield, then records what it waits for.</summary>
        internal void Step()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { m_done = true; Debug.LogException(e); return; }
                if (m_done) return;
                if (!more) { m_stack.Pop(); if (m_stack.Count == 0) { m_done = true; return; } continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) { double at = Time.s_time + ws.m_Seconds; m_ready = () => Time.s_time >= at - 1e-6; }
                else if (y is WaitForSecondsRealtime wr) { double at = Time.s_unscaledTime + wr.m_Seconds; m_ready = () => Time.s_unscaledTime >= at - 1e-6; }
                else if (y is Coroutine c) m_ready = () => c.m_done;
                else { int f = Time.frameCount; m_ready = () => Time.frameCount > f; }
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started, m_onEnabled;
        [NonSerialized] internal List<Coroutine> m_coroutines = new List<Coroutine>();
        [NonSerialized] internal List<Engine.Invocation> m_invokes = new List<Engine.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Lifecycle.Find(GetType(), methodName, 0);
            if (m == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started");
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            var c = new Coroutine { m_owner = this, m_name = name };
            // On an inactive object this logs the error and hands back an already finished
            // Coroutine, whereas Unity returns null.
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); c.m_done = true; return c; }
            c.m_stack.Push(routine);
            m_coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName) { foreach (var c in m_coroutines.Where(c => c.m_name == methodName)) c.m_done = true; }
        public void StopCoroutine(Coroutine c) { if (c != null) c.m_done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in m_coroutines.Where(c => c.m_stack.Contains(routine))) c.m_done = true; }
        public void StopAllCoroutines() { foreach (var c in m_coroutines) c.m_done = true; m_coroutines.Clear(); }

        public void Invoke(string methodName, float time) { m_invokes.Add(new Engine.Invocation { name = methodName, at = Time.s_time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new Engine.Invocation { name = methodName, at = Time.s_time + time, rate = repeatRate }); }
        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.name == methodName); }
        public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.name == methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static double s_time, s_unscaledTime;
        public static float time { get { return (float)s_time; } }
        public static float unscaledTime { get { return (float)s_unscaledTime; } }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool s_held, s_down, s_up;
        /// <summary>
        /// Only button 0 is simulated: buttons 1 and 2 always read false here, while Unity reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && s_held; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && s_down; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && s_up; }
    }

    /// <summary>Calls the MonoBehaviour messages in Unity's order.</summary>
    static class Lifecycle
    {
        internal static bool Suspended;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type t, string name, int args)
        {
            var key = (t, name, args);
            if (s_cache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
            return s_cache[key] = m;
        }
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList())
                Call(b, name, arg == null ? new object[0] : new[] { arg });
        }

        /// <summary>Awake and OnEnable for every script that is now active (only one when given).</summary>
        internal static void Activate(GameObject root, Component only = null)
        {
            if (Suspended) return;
            foreach (GameObject go in Collect(root))
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList())
                {
                    if (only != null && b != only) continue;
                    if (b.m_destroyed || !go.activeInHierarchy) continue;
                    if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
                    if (b.m_enabled && !b.m_onEnabled && go.activeInHierarchy) { b.m_onEnabled = true; Call(b, "OnEnable"); }
                }
        }
        static List<GameObject> Collect(GameObject go)
        {
            var list = new List<GameObject>();
            if (!go.activeInHierarchy) return list;
            list.Add(go);
            foreach (Transform c in go.transform.m_children.ToList()) list.AddRange(Collect(c.gameObject));
            return list;
        }
        internal static void Deactivate(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList()) Disable(b, true);
        }
        internal static void Disable(MonoBehaviour b, bool stopCoroutines)
        {
            if (stopCoroutines) b.StopAllCoroutines();
            if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable"); }
        }
    }

    /// <summary>The frame loop and the registries of live components.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal class Invocation { public string name; public double at; public float rate; }
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        internal static readonly List<Camera> Cameras = new List<Camera>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        /// <summary>Hooks for the other stand-ins: before the scripts' Update, and after coroutines (tweens).</summary>
        public static event Action BeforeUpdate, AfterUpdate;
        internal static Action PendingScene;

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b) Behaviours.Add(b);
            if (c is Collider col) Colliders.Add(col);
            if (c is Rigidbody rb) Bodies.Add(rb);
            if (c is Camera cam) Cameras.Add(cam);
        }

        public static IEnumerable<GameObject> SceneRoots { get { return Roots.ToList(); } }

        /// <summary>Runs one frame.</summary>
        internal static bool InFrame;
        public static void Step()
        {
            InFrame = true;
            Time.frameCount++;
            // Each Step counts as exactly 1/30 s whatever the wall clock did, unlike Unity, which
            // measures each frame's real duration; so Run(1f) is 30 frames, and at timeScale 1 a
            // WaitForSeconds(0.5f) resumes on the 15th Step after it was yielded.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.s_unscaledTime += 1.0 / 30;
            Time.s_time += Time.timeScale / 30.0;
            UI.LayoutGroup.LayoutAll();
            BeforeUpdate?.Invoke();
            List<MonoBehaviour> live = Behaviours.Where(b => !b.m_destroyed && b.isActiveAndEnabled).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.m_started && b.isActiveAndEnabled) { b.m_started = true; Lifecycle.Call(b, "Start"); }
            foreach (MonoBehaviour b in live)
                if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, "Update");
            // Physics steps once per frame with the scaled frame time and after Update, and
            // FixedUpdate is never called; Unity instead runs FixedUpdate and physics in steps of
            // fixedDeltaTime before Update.
            Physics.Simulate(Time.deltaTime);
            foreach (MonoBehaviour b in Behaviours.ToList())
            {
                if (b.m_destroyed) continue;
                foreach (Invocation inv in b.m_invokes.ToList())
                {
                    if (Time.s_time < inv.at - 1e-6 || !b.m_invokes.Contains(inv)) continue;
                    if (inv.rate > 0) inv.at += inv.rate; else b.m_invokes.Remove(inv);
                    Lifecycle.Call(b, inv.name);
                }
                foreach (Coroutine c in b.m_coroutines.ToList())
                    if (!c.m_done && c.m_ready()) c.Step();
                b.m_coroutines.RemoveAll(c => c.m_done);
            }
            // Scripts get no LateUpdate call from this loop, though Unity calls it after Update
            // and the coroutines; AfterUpdate is the only hook at that point.
            AfterUpdate?.Invoke();
            UI.LayoutGroup.LayoutAll();
            FlushDestroy();
            Input.s_down = Input.s_up = false;
            InFrame = false;
            if (PendingScene != null) { Action a = PendingScene; PendingScene = null; a(); }
        }

        public static void Run(float seconds) { int n = (int)Math.Round(seconds / FrameTime); for (int i = 0; i < n; i++) Step(); }

        internal static void QueueDestroy(Object o) { if (o != null && !s_toDestroy.Contains(o)) s_toDestroy.Add(o); }
        static void FlushDestroy()
        {
            while (s_toDestroy.Count > 0)
            {
                Object o = s_toDestroy[0]; s_toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                List<GameObject> all = go.Walk().ToList();
                Lifecycle.Deactivate(all.Where(g => g.activeInHierarchy).ToList());
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToList()) DestroyComponent(c);
                foreach (GameObject g in all) g.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                Roots.Remove(go);
            }
            else if (o is Component c) { if (c is MonoBehaviour b) Lifecycle.Disable(b, true); DestroyComponent(c); c.m_gameObject.m_components.Remove(c); }
            else o.m_destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines(); b.CancelInvoke();
                if (b.m_awoken) Lifecycle.Call(b, "OnDestroy");
                Behaviours.Remove(b);
            }
            if (c is Collider col) Colliders.Remove(col);
            if (c is Rigidbody rb) Bodies.Remove(rb);
            if (c is Camera cam) Cameras.Remove(cam);
            c.m_destroyed = true;
        }

        /// <summary>The player is closing: OnApplicationQuit to every live script.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours.ToList()) if (!b.m_destroyed) Lifecycle.Call(b, "OnApplicationQuit");
        }

        /// <summary>Destroys every scene object and resets time and input (a scene load, or a fresh start in a test).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots.ToList()) DestroyNow(go);
            s_toDestroy.Clear();
            Roots.Clear(); Behaviours.Clear(); Colliders.Clear(); Bodies.Clear(); Cameras.Clear();
            Time.timeScale = 1;
            Input.s_held = Input.s_down = Input.s_up = false;
            EventSystems.EventSystem.Reset();
            SceneReset?.Invoke();
        }
        /// <summary>Tells the other stand-ins that the scene was unloaded.</summary>
        public static event Action SceneReset;
    }
}
