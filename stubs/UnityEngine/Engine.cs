// Stand-in for Unity's player loop: frames, lifecycle messages, coroutines, deferred destroy; plus the stand-in-only Engine control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    /// <summary>Stand-in-only control of the player: frames, taps, reset.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static int assetDepth;
        static int batchDepth;
        static readonly List<GameObject> batched = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly object postLock = new object();
        static List<Action> posted = new List<Action>();

        /// <summary>Raised each Step after coroutines, with Time.deltaTime.</summary>
        public static event Action<float> Tick;
        /// <summary>Raised first by Reset.</summary>
        public static event Action Resetting;
        /// <summary>Raised by a scene load before the new scene is built.</summary>
        public static event Action SceneLoading;
        internal static void RaiseSceneLoading() => SceneLoading?.Invoke();

        /// <summary>The viewer closes the next reward video, of either ad network, before its end.</summary>
        public static bool CloseNextVideoEarly;

        /// <summary>Thread-safe; runs on the main thread at the start of the next Step.</summary>
        public static void Post(Action a) { lock (postLock) posted.Add(a); }

        /// <summary>One frame.</summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // Unity caps Time.deltaTime at Time.maximumDeltaTime, while here the full dt times
            // timeScale is used, so one long Step moves scaled time by the whole amount.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            SceneManager.ApplyPending();
            List<Action> run;
            lock (postLock) { run = posted; posted = new List<Action>(); }
            foreach (var a in run) Safe(a);
            foreach (var op in operations.ToList())
            {
                if (op.isDone || op.poll == null || op.poll(op)) { operations.Remove(op); if (!op.isDone) op.Finish(); }
            }

            var behaviours = new List<MonoBehaviour>();
            foreach (var root in roots.ToList()) CollectEnabled(root, behaviours);
            foreach (var b in behaviours)
                if (!b.started && b.onEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
            // Only Start, Update and LateUpdate are sent to behaviours each Step; FixedUpdate,
            // OnGUI and the other per-frame messages that Unity sends are never called by this
            // stub.
            foreach (var b in behaviours)
                if (b.started && b.onEnabled && !b.destroyed) Call(b, "Update");
            foreach (var b in behaviours)
                if (b.started && b.onEnabled && !b.destroyed) Call(b, "LateUpdate");

            // Coroutines are advanced here, after LateUpdate, while Unity resumes those waiting on
            // yield return null or WaitForSeconds after Update and before LateUpdate; code in
            // LateUpdate therefore sees the coroutine's effects one Step later than it would in
            // Unity.
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.lastFrame == Time.frameCount) continue;
                c.lastFrame = Time.frameCount;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);

            var tick = Tick;
            if (tick != null) Safe(() => tick(Time.deltaTime));

            foreach (var d in pendingDestroys.ToList())
            {
                if (d.at > Time.time + 1e-4f) continue;
                pendingDestroys.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }

            RenderCameras();
        }

        /// <summary>Fixed 1/30 s frames, sleeping ~1 ms real time each (lets HTTP finish).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 30);
            for (int i = 0; i < frames; i++) { Step(1f / 30); System.Threading.Thread.Sleep(1); }
        }

        public static bool RunUntil(Func<bool> cond, float timeoutSeconds)
        {
            int frames = (int)Math.Round(timeoutSeconds * 30);
            for (int i = 0; i < frames && !cond(); i++) { Step(1f / 30); System.Threading.Thread.Sleep(1); }
            return cond();
        }

        /// <summary>What a touch does: Button.onClick when the button can be clicked, else IPointerClickHandlers.</summary>
        public static void Tap(GameObject go)
        {
            // A real touch reaches the object only through an EventSystem and a raycaster hit, but
            // this call needs neither, so UI covering the object does not block the tap.
            if (go == null || !go.activeInHierarchy) { Debug.LogWarning("Tap on a missing or inactive object"); return; }
            var button = go.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable)
            {
                Safe(() => button.onClick.Invoke());
                return;
            }
            foreach (var h in go.GetComponents<IPointerClickHandler>())
                Safe(() => h.OnPointerClick(new PointerEventData(null)));
        }

        /// <summary>Empty scene, registries, time, in-memory state; raises Resetting first.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var o in LiveObjects(true).ToList()) o.destroyed = true;
            roots.Clear();
            batched.Clear();
            batchDepth = 0;
            assetDepth = 0;
            coroutines.Clear();
            pendingDestroys.Clear();
            operations.Clear();
            lock (postLock) posted.Clear();
            Time.Reset();
            Resources.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Input.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            GUIUtility.systemCopyBuffer = "";
            CloseNextVideoEarly = false;
            EventSystem.current = null;
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        // ---- scene graph ----

        internal static IEnumerable<Object> LiveObjects(bool includeInactive)
        {
            var list = new List<Object>();
            foreach (var root in roots.ToList()) Walk(root, includeInactive, list);
            return list;
        }
        static void Walk(GameObject go, bool includeInactive, List<Object> list)
        {
            if (go.destroyed || (!includeInactive && !go.active)) return;
            list.Add(go);
            foreach (var c in go.components) if (!c.destroyed) list.Add(c);
            foreach (var t in go.transform.children.ToList()) Walk(t.gameObject, includeInactive, list);
        }

        static void CollectEnabled(GameObject go, List<MonoBehaviour> list)
        {
            if (go.destroyed || !go.active) return;
            foreach (var c in go.components) if (c is MonoBehaviour m && m.onEnabled) list.Add(m);
            foreach (var t in go.transform.children.ToList()) CollectEnabled(t.gameObject, list);
        }

        /// <summary>Builders and Instantiate make every object first, then wake them together.</summary>
        internal static void BeginBatch() { batchDepth++; }
        internal static void EndBatch()
        {
            if (--batchDepth > 0) return;
            var list = batched.Select(g => g.transform.root.gameObject).Distinct().ToList();
            batched.Clear();
            foreach (var go in list) Refresh(go);
        }

        /// <summary>Brings every behaviour under go to its state: Awake/OnEnable when active, OnDisable when not.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go == null || go.isAsset) return;
            if (batchDepth > 0) { if (!batched.Contains(go)) batched.Add(go); return; }
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour m) || m.destroyed) continue;
                if (active && go.activeInHierarchy)
                {
                    if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                    if (m.enabled && !m.onEnabled && !m.destroyed && go.activeInHierarchy) { m.onEnabled = true; Call(m, "OnEnable"); }
                    else if (!m.enabled && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
                }
                else if (m.onEnabled)
                {
                    m.onEnabled = false;
                    StopCoroutines(m, null);
                    Call(m, "OnDisable");
                }
            }
            foreach (var t in go.transform.children.ToList()) Refresh(t.gameObject);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            methods[(type, name, args)] = m;
            return m;
        }
        static void Call(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return;
            Safe(() =>
            {
                var r = m.Invoke(b, null);
                if (r is IEnumerator e && name == "Start" && b.gameObject.activeInHierarchy) StartCoroutine(b, e);
            });
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) { pendingDestroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Flatten(go, all);
                foreach (var g in all)
                    foreach (var c in g.components.ToList())
                        if (c is MonoBehaviour m && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
                foreach (var g in all)
                    foreach (var c in g.components.ToList())
                        if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, "OnDestroy");
                var p = go.transform.m_Parent;
                if (p != null) p.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (var g in all)
                {
                    foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) StopCoroutines(m, null); }
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform component and logs an error instead, while
                // this stub destroys the whole GameObject that owns it.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour m)
                {
                    if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
                    if (m.awoken) Call(m, "OnDestroy");
                    StopCoroutines(m, null);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void Flatten(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var t in go.transform.children) Flatten(t.gameObject, list);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, lastFrame = Time.frameCount };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (routine == null || c.stack.Contains(routine))) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            switch (c.wait)
            {
                case WaitForSeconds _ when Time.time + 1e-4f < c.resumeAt: return;
                case Coroutine other when !other.done: return;
                case AsyncOperation op when !op.isDone: return;
            }
            c.wait = null;
            while (true)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                return;
            }
        }

        // ---- rendering ----

        static void RenderCameras()
        {
            // Nothing is drawn: on each Step, every enabled behaviour with OnRenderImage on an
            // active camera gets two new blank screen-sized textures, while in Unity the source
            // holds the image the camera rendered.
            foreach (var cam in LiveObjects(false).OfType<Camera>().ToList())
            {
                if (cam.destroyed || !cam.isActiveAndEnabled) continue;
                foreach (var c in cam.gameObject.components.ToList())
                {
                    if (!(c is MonoBehaviour m) || !m.onEnabled) continue;
                    var method = FindMethod(m.GetType(), "OnRenderImage", 2);
                    if (method == null) continue;
                    var src = new RenderTexture(Screen.width, Screen.height, 24);
                    var dest = new RenderTexture(Screen.width, Screen.height, 24);
                    Safe(() => method.Invoke(m, new object[] { src, dest }));
                }
            }
        }
    }
}
