// Stand-in for the platform's task runner: resumes awaiting state machines on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Talmenix.TaskUtils
{
    /// <summary>
    /// Runs the async methods of one assembly on the main thread. Start runs a state machine at once;
    /// an await on an unfinished awaiter queues the continuation, and the queue is run once a frame
    /// on EngineLoop.Update, whichever thread completed the awaited work. After SetDisposed nothing
    /// queued runs any more.
    /// </summary>
    public class TaskRunnerController
    {
        readonly object _lock = new object();
        List<Action> _queue = new List<Action>();
        List<Action> _running = new List<Action>();

        public TaskRunnerController(string name)
        {
            Name = name;
            EngineLoop.Update += RunQueued;
        }

        public string Name { get; }

        public bool Disposed { get; private set; }

        public void SetDisposed()
        {
            lock (_lock)
            {
                Disposed = true;
                _queue.Clear();
            }
            EngineLoop.Update -= RunQueued;
        }

        /// <summary>Queues an action for the next run of the frame loop.</summary>
        public void Post(Action action)
        {
            lock (_lock)
            {
                if (!Disposed)
                {
                    _queue.Add(action);
                }
            }
        }

        /// <summary>Runs what was queued before this call; what those queue runs on the next frame.</summary>
        void RunQueued()
        {
            lock (_lock)
            {
                var swap = _running;
                _running = _queue;
                _queue = swap;
            }
            for (var i = 0; i < _running.Count; i++)
            {
                if (Disposed)
                {
                    break;
                }
                EngineLoop.Safe(_running[i]);
            }
            _running.Clear();
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        /// <summary>
        /// The state machine has stored its state before this call and returns right after it, so
        /// a boxed copy taken here is the one to resume.
        /// </summary>
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine boxed = stateMachine;
            awaiter.OnCompleted(() => Post(boxed.MoveNext));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine boxed = stateMachine;
            awaiter.UnsafeOnCompleted(() => Post(boxed.MoveNext));
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }

    /// <summary>Runner for async void methods: a failure has no task to go to, so it is reported to the engine.</summary>
    public class VoidRunnerController : TaskRunnerController
    {
        public VoidRunnerController(string name) : base(name)
        {
        }

        public void SetException(Exception e)
        {
            EngineLoop.ReportException(e);
        }
    }
}
