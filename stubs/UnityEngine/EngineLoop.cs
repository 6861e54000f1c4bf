// The stand-in engine's own frame loop (no Unity counterpart): the host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames: Start for new behaviours, FixedUpdate, Update, coroutines, Invokes, LateUpdate, OnPostRender
    /// of the scripts beside each enabled camera (its target texture active),
    /// end-of-frame coroutines, deferred Destroy, then pending scene loads. Time is game time advanced here.
    /// </summary>
    public static class EngineLoop
    {
        sealed class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Due, Repeat; }

        static readonly List<MonoBehaviour> _behaviours = new();
        static readonly List<Coroutine> _coroutines = new();
        static readonly List<InvokeEntry> _invokes = new();
        static readonly List<(Object obj, float due)> _destroys = new();
        static readonly List<AsyncOperation> _operations = new();
        static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new();

        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds (scaled by Time.timeScale).</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            // Game time moves by the given step, rather than by the real time between frames as in
            // Unity.
            Time.Advance(deltaTime);
            foreach (var op in _operations.ToArray())
                if (op._task.IsCompleted) { _operations.Remove(op); op._onTaskDone?.Invoke(); op.Finish(); }
            RunStarts();
            // FixedUpdate runs exactly once per frame, whereas Unity runs it once for each fixed
            // timestep that fits into the elapsed time, which can be zero or several times.
            CallAll("FixedUpdate");
            Resume(c => c._wait is WaitForFixedUpdate);
            CallAll("Update");
            Resume(c => c._wait is not (WaitForFixedUpdate or WaitForEndOfFrame) && c._frame < Time.frameCount && Ready(c._wait, c));
            foreach (var e in _invokes.ToArray())
            {
                if (!_invokes.Contains(e) || Time.time < e.Due) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat; else _invokes.Remove(e);
                if (e.Owner) CallByName(e.Owner, e.Method, null); else _invokes.Remove(e);
            }
            CallAll("LateUpdate");
            foreach (var mb in _behaviours.Where(b => Find(b.GetType(), "OnPostRender", false) != null).ToArray())
            {
                var camera = mb.GetComponent<Camera>();
                if (!mb._started || !mb._enabledCalled || mb._destroyed || !camera || !camera.enabled) continue;
                var previous = RenderTexture.active;
                RenderTexture.active = camera.targetTexture;
                Send(mb, "OnPostRender");
                RenderTexture.active = previous;
            }
            Resume(c => c._wait is WaitForEndOfFrame);
            foreach (var d in _destroys.ToArray())
                if (d.due <= Time.time) { _destroys.Remove(d); Object.DestroyNow(d.obj); }
            SceneManager.ProcessPending();
            Input.EndFrame();
        }

        public static void RunFrames(int n, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < n; i++) Step(deltaTime);
        }

        /// <summary>
        /// Runs at least one frame, then frames until nothing is pending (coroutine, Invoke, Destroy, scene load,
        /// web request, Start) or <paramref name="maxGameSeconds"/> of unscaled game time have passed. True if idle.
        /// </summary>
        public static bool RunUntilIdle(float maxGameSeconds = 30f, float deltaTime = 1f / 30f)
        {
            float end = Time.unscaledTime + maxGameSeconds;
            do
            {
                if (_operations.Count > 0)
                    System.Threading.Tasks.Task.WaitAny(_operations.Select(o => o._task).ToArray(), 50);
                Step(deltaTime);
            } while (!IsIdle && Time.unscaledTime < end);
            return IsIdle;
        }

        public static bool IsIdle => !_coroutines.Any(c => !c._done) && _invokes.Count == 0 && _destroys.Count == 0
            && _operations.Count == 0 && !SceneManager.HasPending && !_behaviours.Any(NeedsStart);

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested => Application._quitting;

        /// <summary>Destroys every object and clears scenes, coroutines, Invokes, time, scene builders and loaded resources.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToArray()) Object.DestroyNow(go);
            GameObject.All.Clear();
            _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroys.Clear(); _operations.Clear();
            Time.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            Rewired.ReInput.players.Reset();
            Analytics.Analytics.Reset();
            RemoteSettings.Reset();
            Steamworks.SteamUserStats.Reset();
            Application._quitting = false;
        }

        /// <summary>Calls the static methods of <paramref name="assembly"/> marked [RuntimeInitializeOnLoadMethod(<paramref name="when"/>)].</summary>
        public static void RunInitializers(Assembly assembly, RuntimeInitializeLoadType when)
        {
            // Unity calls these methods by itself at each load stage, but here the host has to
            // call this once for each stage.
            foreach (var t in assembly.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == when) Invoke(m, null, null);
        }

        internal static void Register(MonoBehaviour mb) { if (!_behaviours.Contains(mb)) _behaviours.Add(mb); }
        internal static void Unregister(MonoBehaviour mb) => _behaviours.Remove(mb);
        internal static void Track(AsyncOperation op) => _operations.Add(op);
        internal static void ScheduleDestroy(Object obj, float t) => _destroys.Add((obj, Time.time + t));
        internal static void SendToAll(string message)
        {
            foreach (var mb in _behaviours.ToArray()) if (mb) Send(mb, message);
        }

        static bool NeedsStart(MonoBehaviour mb) => !mb._started && mb._enabledCalled && !mb._destroyed;
        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = _behaviours.Where(NeedsStart).ToArray();
                if (todo.Length == 0) return;
                foreach (var mb in todo)
                    if (NeedsStart(mb)) { mb._started = true; Send(mb, "Start"); }
            }
        }
        static void CallAll(string message)
        {
            foreach (var mb in _behaviours.ToArray())
                if (mb._started && mb._enabledCalled && !mb._destroyed) Send(mb, message);
        }

        static MethodInfo Find(Type type, string name, bool anyArgs)
        {
            if (_methods.TryGetValue((type, name, anyArgs), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= (anyArgs ? 1 : 0));
            return _methods[(type, name, anyArgs)] = m;
        }

        /// <summary>Sends a message (Awake, Update, ...) if the behaviour has it; a thrown exception is logged, as the engine does.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            var m = Find(mb.GetType(), message, false);
            if (m == null) return;
            var r = Invoke(m, mb, null);
            if (message == "Start" && r is IEnumerator e) StartCoroutine(mb, e, null);
        }

        internal static object CallByName(MonoBehaviour mb, string method, object value)
        {
            var m = Find(mb.GetType(), method, true);
            if (m == null) { Debug.LogError($"Trying to call method {mb.GetType().Name}.{method}, but it does not exist."); return null; }
            return Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { value } : null);
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = mb, _root = routine, _method = method };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in _coroutines)
                if (c._owner == (object)mb && (which == null || which(c))) c._done = true;
        }

        static bool Ready(object wait, Coroutine c) => wait switch
        {
            WaitForSeconds => Time.time >= c._resumeAt,
            Coroutine other => other._done,
            AsyncOperation op => op.isDone,
            _ => true,
        };

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in _coroutines.ToArray())
            {
                if (!c._done && c._owner._destroyed) c._done = true;
                if (!c._done && ready(c)) Advance(c);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        /// <summary>Runs the coroutine to its next wait; a yielded IEnumerator runs nested, its parent goes on when it ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                if (co._stack.Count == 0) { co._done = true; return; }
                var top = co._stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co._done = true; return; }
                if (co._done) return;
                if (!moved) { co._stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co._stack.Push(nested); continue; }
                co._wait = y;
                co._frame = Time.frameCount;
                if (y is WaitForSeconds w) co._resumeAt = Time.time + w._seconds;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            _invokes.Add(new InvokeEntry { Owner = mb, Method = method, Due = Time.time + time, Repeat = repeat });
        internal static void CancelInvokes(MonoBehaviour mb, string method) =>
            _invokes.RemoveAll(e => e.Owner == (object)mb && (method == null || e.Method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            _invokes.Any(e => e.Owner == (object)mb && (method == null || e.Method == method));
    }
}
