// Stand-in for the engine's player loop: the host drives it one frame at a time with Step.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop of the stand-in engine. Each Step advances Time, runs Start, Update, the
    /// coroutines and the registered per-frame callbacks, LateUpdate, the end-of-frame waits, then
    /// destroys what was destroyed during the frame.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Runs after MonoBehaviour.Update and the coroutines, each frame.</summary>
        public static event Action Update;
        /// <summary>Runs after LateUpdate, before the end of the frame.</summary>
        public static event Action LateUpdate;
        /// <summary>Runs at the end of each frame, before destroyed objects are removed.</summary>
        public static event Action EndOfFrame;
        /// <summary>Raised when a click that the host asked for reaches its target (the platform's gestures listen).</summary>
        public static event Action<GameObject> Clicked;

        /// <summary>The folder that saved data (PlayerPrefs, save regions, persistentDataPath) goes under; the host sets it.</summary>
        public static string DataFolder { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-data");

        /// <summary>The folder that resources are read from (a file per resource key); the host sets it.</summary>
        public static string ResourceFolder { get; set; } = "";

        /// <summary>Exceptions that reached the engine from the program's callbacks.</summary>
        public static readonly List<Exception> UncaughtExceptions = new List<Exception>();

        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        static readonly List<(Object target, float at)> _pendingDestroy = new List<(Object, float)>();
        static readonly FrameContext _context = new FrameContext();
        static readonly Queue<GameObject> _clicks = new Queue<GameObject>();
        static Vector2? _release;

        /// <summary>Logs an exception thrown by the program's code and keeps it for the host (also from
        /// the finalizer thread, where a fault that no task awaited is reported).</summary>
        public static void ReportException(Exception e)
        {
            lock (UncaughtExceptions)
            {
                UncaughtExceptions.Add(e);
            }
            Debug.LogException(e);
        }

        /// <summary>Runs a callback of the program; an exception from it is reported, not thrown.</summary>
        public static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportException(e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            _pendingDestroy.Add((target, Time.time + delay));
        }

        /// <summary>Makes the calling thread the loop's thread, as the engine's main thread is: the
        /// continuations that code awaiting on it posts run inside Step, once a frame after Update
        /// (a throw is reported). Step does this itself; the host calls it before starting the
        /// program, so that the program's first awaits come back to the loop.</summary>
        public static void InstallSynchronizationContext()
        {
            _context.LoopThread = Thread.CurrentThread;
            if (SynchronizationContext.Current != _context)
            {
                SynchronizationContext.SetSynchronizationContext(_context);
            }
        }

        /// <summary>Taps the object: on the next frame the finger goes down at its position (its world x, y)
        /// and the click goes to its handlers; on the frame after, the finger is lifted.</summary>
        public static void Click(GameObject target)
        {
            _clicks.Enqueue(target);
        }

        static void UpdateInput()
        {
            if (_release != null)
            {
                Input.SetFrame(TouchPhase.Ended, _release.Value);
                _release = null;
                return;
            }
            if (_clicks.Count == 0)
            {
                Input.SetFrame(null, Vector2.zero);
                return;
            }
            var target = _clicks.Dequeue();
            if (!target)
            {
                Debug.LogWarning("[EngineLoop] click on an object that no longer exists");
                Input.SetFrame(null, Vector2.zero);
                return;
            }
            var p = target.transform.position;
            _release = new Vector2(p.x, p.y);
            Input.SetFrame(TouchPhase.Began, _release.Value);
            Safe(() => EventSystems.EventSystem.DispatchClick(target));
            if (Clicked != null)
            {
                foreach (Action<GameObject> a in Clicked.GetInvocationList())
                {
                    Safe(() => a(target));
                }
            }
        }

        /// <summary>Runs one frame of deltaTime seconds (unscaled).</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            InstallSynchronizationContext();
            Time.Advance(deltaTime);
            UpdateInput();
            foreach (var b in Behaviours.ToArray())
            {
                if (b.IsRunning)
                {
                    b.CallStart();
                }
            }
            foreach (var b in Behaviours.ToArray())
            {
                if (b.IsRunning && b.Started)
                {
                    b.CallFixedUpdate();
                    b.CallUpdate();
                }
            }
            Coroutine.Resume(Coroutine.Wait.Frame);
            _context.RunPosted();
            Invoke(Update);
            foreach (var b in Behaviours.ToArray())
            {
                if (b.IsRunning && b.Started)
                {
                    b.CallLateUpdate();
                }
            }
            Invoke(LateUpdate);
            Coroutine.Resume(Coroutine.Wait.EndOfFrame);
            Invoke(EndOfFrame);
            FlushDestroyed();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames, float deltaTime = 1f / 30f)
        {
            for (var i = 0; i < frames; i++)
            {
                Step(deltaTime);
            }
        }

        static void Invoke(Action callbacks)
        {
            if (callbacks == null)
            {
                return;
            }
            foreach (Action a in callbacks.GetInvocationList())
            {
                Safe(a);
            }
        }

        internal static void FlushDestroyed()
        {
            var due = _pendingDestroy.FindAll(p => p.at <= Time.time);
            _pendingDestroy.RemoveAll(p => p.at <= Time.time);
            foreach (var (target, _) in due)
            {
                Object.DestroyNow(target);
            }
        }

        /// <summary>The live root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            foreach (var go in GameObjects.ToArray())
            {
                if (go && go.transform.parent == null)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Destroys every root object that is not marked DontDestroyOnLoad, as a scene load does.</summary>
        public static void UnloadSceneObjects()
        {
            foreach (var go in Roots())
            {
                if (!go.DontDestroy)
                {
                    Object.DestroyNow(go);
                }
            }
        }

        /// <summary>Writes the object tree, one line an object, indented by depth.</summary>
        public static string DumpTree()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var go in Roots())
            {
                Dump(go.transform, 0, sb);
            }
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, System.Text.StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.gameObject.activeSelf ? "" : "(inactive) ").Append(t.name).AppendLine();
            for (var i = 0; i < t.childCount; i++)
            {
                Dump(t.GetChild(i), depth + 1, sb);
            }
        }
    }

    /// <summary>The loop thread's SynchronizationContext: what is posted to it waits for the next frame.</summary>
    sealed class FrameContext : SynchronizationContext
    {
        readonly object _lock = new object();
        List<(SendOrPostCallback callback, object state)> _posted = new List<(SendOrPostCallback, object)>();
        internal Thread LoopThread;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_lock)
            {
                _posted.Add((d, state));
            }
        }

        /// <summary>Runs at once on the loop thread; from another thread, waits until a frame has run it.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == LoopThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs what has been posted so far; what those callbacks post in turn waits for the next frame.</summary>
        internal void RunPosted()
        {
            List<(SendOrPostCallback callback, object state)> due;
            lock (_lock)
            {
                due = _posted;
                _posted = new List<(SendOrPostCallback, object)>();
            }
            foreach (var (callback, state) in due)
            {
                EngineLoop.Safe(() => callback(state));
            }
        }
    }
}
