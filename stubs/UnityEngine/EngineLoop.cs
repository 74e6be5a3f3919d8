// Stand-in for the engine's player loop: the host drives it one frame at a time with Step.
using System;
using System.Collections.Generic;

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

        /// <summary>Logs an exception thrown by the program's code and keeps it for the host.</summary>
        public static void ReportException(Exception e)
        {
            UncaughtExceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Safe(Action action)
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

        /// <summary>Runs one frame of deltaTime seconds (unscaled).</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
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
}
