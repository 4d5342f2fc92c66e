// Engine stand-in: the player loop. The host builds a scene, sets the input and calls Engine.Step
// once a frame; messages (Awake, Start, Update, ...) are found on the scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<string> s_SceneOrder = new List<string>();
        static string s_PendingScene;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; }

        /// <summary>Length of one frame the player uses.</summary>
        public const float FrameTime = 1f / 60f;

        public static IEnumerable<GameObject> GameObjects() { return s_GameObjects.ToArray(); }
        public static IEnumerable<Component> Components() { return s_Components.ToArray(); }
        internal static void Register(GameObject go) { s_GameObjects.Add(go); }
        internal static void Register(Component c) { s_Components.Add(c); }
        internal static bool IsAwake(Component c) { return c.m_Awoken; }

        /// <summary>Registers a scene the host can build, under its name and the next build index.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
            if (!s_SceneOrder.Contains(name)) s_SceneOrder.Add(name);
        }
        internal static string SceneName(int index) { return index >= 0 && index < s_SceneOrder.Count ? s_SceneOrder[index] : null; }
        internal static void RequestScene(string name)
        {
            if (name == null || !s_Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered"); return; }
            s_PendingScene = name;
        }
        public static string ActiveScene { get; private set; }

        /// <summary>Builds a registered scene now, after removing every object not kept across loads.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (var go in s_GameObjects.ToArray())
                if (go.transform.parent == null && !go.m_Kept && !go.m_Destroyed) DestroyNow(go);
            ActiveScene = name;
            s_Scenes[name]();
        }

        /// <summary>Forgets every object, coroutine, timer and input state: a clean engine.</summary>
        public static void Reset()
        {
            foreach (var go in s_GameObjects) go.m_Destroyed = true;
            foreach (var c in s_Components) c.m_Destroyed = true;
            s_GameObjects.Clear(); s_Components.Clear(); s_ToDestroy.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_Scenes.Clear(); s_SceneOrder.Clear(); s_PendingScene = null; ActiveScene = null;
            Time.Reset(); Input.Reset(); Physics.Reset(); GUI.Reset(); Shader.Reset(); Application.Reset();
            QualitySettings.Reset(); EventSystems.EventSystem.current.pointerOverUI = false;
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            foreach (var c in Components())
                if (c is MonoBehaviour mb && !mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            if (Time.deltaTime > 0) Physics.Simulate(Time.deltaTime);
            SendAll("Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var c in Components())
                if (c is Animator a && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            SendAll("LateUpdate");
            // OnGUI runs twice a frame, to lay out and to draw; the labels kept are the drawn ones.
            foreach (var pass in new[] { EventType.Layout, EventType.Repaint })
            {
                GUI.BeginFrame();
                Event.current.type = pass;
                SendAll("OnGUI");
            }
            RunCoroutines(true);
            foreach (var o in s_ToDestroy.ToArray()) DestroyNow(o);
            s_ToDestroy.Clear();
            if (s_PendingScene != null) { string s = s_PendingScene; s_PendingScene = null; LoadSceneNow(s); }
        }

        /// <summary>Runs frames of FrameTime for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n && !Application.m_Quit; i++) Step(FrameTime);
        }

        static void SendAll(string message)
        {
            foreach (var c in Components())
                if (c is MonoBehaviour mb && mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) Send(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            if (s_Methods.TryGetValue(key, out var found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1).ToList();
                best = ms.FirstOrDefault(m => m.GetParameters().Length == args) ?? ms.FirstOrDefault();
            }
            s_Methods[key] = best;
            return best;
        }

        /// <summary>Sends a message to one component by name, with or without its argument.</summary>
        public static object Send(Component c, string message, object arg = null)
        {
            var m = FindMethod(c.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return null;
            object result = null;
            try
            {
                result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            return result;
        }

        /// <summary>Sends a message to every script on a game object.</summary>
        public static void SendToObject(GameObject go, string message, object arg = null)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Send(mb, message, arg);
        }

        internal static void Wake(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
                if (!c.m_Destroyed && go.activeInHierarchy) Wake(c);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Enabled && c.m_Awoken) Send(c, "OnDisable");
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !s_ToDestroy.Contains(o)) s_ToDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c, active);
                go.transform.SetParent(null, true);
                go.m_Destroyed = true;
                s_GameObjects.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is Behaviour b && b.m_Enabled && active && c.m_Awoken) Send(c, "OnDisable");
            if (c.m_Awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
            c.m_Destroyed = true;
            s_Components.Remove(c);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var c in s_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed && c.gameObject.activeInHierarchy) return c;
            return null;
        }

        // Invoke: a method called by name after a delay in game time.
        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }
        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || e.time > Time.time) continue;
                s_Invokes.Remove(e);
                if (!e.target.m_Destroyed) Send(e.target, e.method);
            }
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.m_GameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            s_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.owner == (object)owner) { co.done = true; s_Coroutines.Remove(co); }
        }

        internal static void Track(Coroutine co) { if (!s_Coroutines.Contains(co)) s_Coroutines.Add(co); }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.done) { s_Coroutines.Remove(co); continue; }
                if (co.Ready(endOfFrame)) co.Advance();
                if (co.done) s_Coroutines.Remove(co);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object m_Wait;
        Coroutine m_Parent; // waits on this one, and resumes in the frame this one ends
        int m_Frame;
        float m_Until;

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more)
            {
                done = true;
                if (m_Parent != null && !m_Parent.done && m_Parent.m_Wait == this) m_Parent.Advance();
                return;
            }
            m_Wait = routine.Current;
            m_Frame = Time.frameCount;
            if (m_Wait is WaitForSeconds ws) m_Until = Time.time + ws.m_Seconds;
            else if (m_Wait is WaitForSecondsRealtime wr) m_Until = Time.realtimeSinceStartup + wr.m_Seconds;
            else if (m_Wait is IEnumerator nested) m_Wait = Engine.StartCoroutine(owner, nested);
            if (m_Wait is Coroutine child && !child.done) child.m_Parent = this;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= m_Frame) return false;
            if (m_Wait is WaitForSeconds) return Time.time >= m_Until - 1e-5f;
            if (m_Wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= m_Until - 1e-5f;
            if (m_Wait is Coroutine c) return c.done;
            if (m_Wait is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (m_Wait is AsyncOperation op) return op.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
        public override bool keepWaiting { get { return false; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
