// Stand-in for ILRuntime.Redstone's coroutines: IEnumerator routines stepped by their ILRSTime clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace ILRuntime.Redstone
{
    /// <summary>Waits for the routines: yield return Coro.Wait(seconds).</summary>
    public static class Coro
    {
        /// <summary>A wait of seconds on the clock running the coroutine (its TimeScale applies).</summary>
        public static CoroWaiter Wait(float seconds) => new CoroWaiter(seconds, false);

        /// <summary>A wait of seconds on the engine's Time.deltaTime, whatever the clock's TimeScale.</summary>
        public static CoroWaiter WaitUnityTime(float seconds) => new CoroWaiter(seconds, true);

        /// <summary>Holds no progress itself, so one waiter can be yielded again and again.</summary>
        public class CoroWaiter
        {
            internal readonly float Seconds;
            internal readonly bool UnityTime;

            internal CoroWaiter(float seconds, bool unityTime)
            {
                Seconds = seconds;
                UnityTime = unityTime;
            }
        }
    }

    public static class CoroExtensions
    {
        /// <summary>yield return 0.5f.Wait(): the same as Coro.Wait(0.5f).</summary>
        public static Coro.CoroWaiter Wait(this float seconds) => Coro.Wait(seconds);
    }

    /// <summary>
    /// Runs routines on a clock. Add steps the routine at once up to its first yield; later steps
    /// come on the clock's frames. A routine may yield null (next frame), Coro waits, a nested
    /// IEnumerator, another CoroutineID, the engine's yield instructions or a Task. A routine whose
    /// owner is destroyed stops.
    /// </summary>
    public class ILRSCoroutine : SObjectInternal
    {
        /// <summary>A running routine; yield it to wait for its end.</summary>
        public class CoroutineID : CustomYieldInstruction
        {
            internal readonly ISObject Owner;
            internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            internal object WaitingOn;
            internal float Remaining;
            internal int YieldFrame;

            internal CoroutineID(ISObject owner, IEnumerator routine)
            {
                Owner = owner;
                Stack.Push(routine);
            }

            internal bool IsDone { get; set; }

            public override bool keepWaiting => !IsDone;
        }

        readonly ILRSTime _time;
        readonly List<CoroutineID> _running = new List<CoroutineID>();

        internal ILRSCoroutine(ILRSTime time)
        {
            _time = time;
        }

        public CoroutineID Add(ISObject owner, IEnumerator routine)
        {
            var id = new CoroutineID(owner, routine);
            if (routine == null || Destroyed)
            {
                id.IsDone = true;
                return id;
            }
            _running.Add(id);
            Step(id);
            return id;
        }

        /// <summary>A routine with no owner: it runs until it ends or is removed.</summary>
        public CoroutineID Add(IEnumerator routine) => Add(null, routine);

        public void Remove(CoroutineID id)
        {
            if (id == null)
            {
                return;
            }
            id.IsDone = true;
            _running.Remove(id);
        }

        public void RemoveAll(ISObject owner)
        {
            foreach (var id in _running.ToArray())
            {
                if (id.Owner == owner)
                {
                    Remove(id);
                }
            }
        }

        internal void Tick(float deltaTime)
        {
            foreach (var id in _running.ToArray())
            {
                if (id.IsDone)
                {
                    continue;
                }
                if (id.Owner != null && id.Owner.Destroyed)
                {
                    Remove(id);
                    continue;
                }
                if (id.YieldFrame != Time.frameCount && Ready(id, deltaTime))
                {
                    Step(id);
                }
            }
        }

        static bool Ready(CoroutineID id, float deltaTime)
        {
            switch (id.WaitingOn)
            {
                case Coro.CoroWaiter waiter:
                    id.Remaining -= waiter.UnityTime ? Time.deltaTime : deltaTime;
                    return id.Remaining <= 0f;
                case WaitForSeconds _:
                    id.Remaining -= Time.deltaTime;
                    return id.Remaining <= 0f;
                case IEnumerator custom:
                    return !custom.MoveNext();
                case AsyncOperation op:
                    return op.isDone;
                case Task task:
                    return task.IsCompleted;
                default:
                    return true;
            }
        }

        void Step(CoroutineID id)
        {
            id.WaitingOn = null;
            id.YieldFrame = Time.frameCount;
            while (id.Stack.Count > 0)
            {
                var top = id.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                    Remove(id);
                    return;
                }
                if (id.IsDone)
                {
                    // Removed from inside its own step.
                    return;
                }
                if (!more)
                {
                    id.Stack.Pop();
                    continue;
                }
                var current = top.Current;
                switch (current)
                {
                    case Coro.CoroWaiter waiter:
                        id.Remaining = waiter.Seconds;
                        id.WaitingOn = waiter;
                        return;
                    case WaitForSeconds wait:
                        id.Remaining = wait.Seconds;
                        id.WaitingOn = wait;
                        return;
                    case CustomYieldInstruction custom:
                        id.WaitingOn = custom;
                        return;
                    case IEnumerator nested:
                        id.Stack.Push(nested);
                        continue;
                    default:
                        id.WaitingOn = current;
                        return;
                }
            }
            Remove(id);
        }

        protected override void OnDispose()
        {
            foreach (var id in _running)
            {
                id.IsDone = true;
            }
            _running.Clear();
        }
    }
}
