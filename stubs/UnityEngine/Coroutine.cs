// Stand-in for the engine's coroutines and yield instructions, resumed by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Step has no case for this, so it resumes like a null yield, in the frame phase after Update,
    /// and not after FixedUpdate as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < _until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    /// <summary>A running coroutine: a stack of enumerators, the innermost resumed first.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            EndOfFrame,
        }

        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        Wait _wait;
        float _resumeAt;
        object _waitingOn;
        internal bool Done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            EngineLoop.Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in EngineLoop.Coroutines.ToArray())
            {
                if (c.Owner == (object)owner && match(c))
                {
                    c.Done = true;
                    EngineLoop.Coroutines.Remove(c);
                }
            }
        }

        internal static void Resume(Wait phase)
        {
            foreach (var c in EngineLoop.Coroutines.ToArray())
            {
                if (!c.Done && c._wait == phase && c.Ready())
                {
                    c.Step();
                }
            }
        }

        bool Ready()
        {
            switch (_waitingOn)
            {
                case null:
                    return Time.time >= _resumeAt;
                case Coroutine inner:
                    return inner.Done;
                case IEnumerator custom:
                    return !custom.MoveNext();
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        void Step()
        {
            _waitingOn = null;
            _resumeAt = 0;
            _wait = Wait.Frame;
            while (_stack.Count > 0)
            {
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                    Finish();
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        _resumeAt = Time.time + w.Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        _wait = Wait.EndOfFrame;
                        return;
                    case Coroutine inner:
                        _waitingOn = inner;
                        return;
                    case CustomYieldInstruction custom:
                        _waitingOn = custom;
                        return;
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                    case AsyncOperation op:
                        _waitingOn = op;
                        return;
                    default:
                        return;
                }
            }
            Finish();
        }

        void Finish()
        {
            Done = true;
            EngineLoop.Coroutines.Remove(this);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is true from the start and nothing here clears it, so a coroutine that yields one
        /// goes on at its next frame phase; in Unity, isDone stays false until the operation
        /// finishes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }
}
