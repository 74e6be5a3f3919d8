// Stand-in for ILRuntime.Redstone's clock tree: timeouts, intervals and frame loops driven by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ILRuntime.Redstone
{
    /// <summary>A timer, interval or frame loop added to an ILRSTime.</summary>
    public interface ITimeHandler : IDisposable
    {
        /// <summary>Runs the handler: a stopped one starts from zero, a paused one goes on.</summary>
        void Start();
        /// <summary>Halts the handler and clears its elapsed time.</summary>
        void Stop();
        /// <summary>Halts the handler and keeps its elapsed time.</summary>
        void Pause();
    }

    public abstract class ILRSTimeHandlerBase : ITimeHandler
    {
        /// <summary>Marks loops the runtime adds for itself.</summary>
        public bool __hidden__;

        internal ILRSTime Time;
        internal ISObject Owner;
        internal bool Running;
        internal bool Removed;
        internal bool Late;
        internal int StartFrame;
        protected float Elapsed;

        public void Start()
        {
            if (Running)
            {
                return;
            }
            Running = true;
            StartFrame = UnityEngine.Time.frameCount;
            if (Removed)
            {
                // A finished timeout started again goes back on its clock from zero.
                Elapsed = 0f;
                Time.Readd(this);
            }
            OnStart();
        }

        public void Stop()
        {
            Running = false;
            Elapsed = 0f;
        }

        public void Pause()
        {
            Running = false;
        }

        /// <summary>Takes the handler off its clock.</summary>
        public void Dispose()
        {
            Time?.Remove(this);
        }

        protected virtual void OnStart()
        {
        }

        internal abstract void Tick(float deltaTime);
    }

    /// <summary>
    /// A clock: its deltaTime is its parent's scaled by TimeScale (the root follows the engine's
    /// Time.deltaTime). Each frame it runs its handlers and coroutines, then its child clocks.
    /// A handler starts counting on the frame after it is added; one whose owner is destroyed is
    /// dropped.
    /// </summary>
    public class ILRSTime : SObjectInternal
    {
        static ILRSTime _root;

        readonly ILRSTime _parent;
        readonly List<ILRSTime> _children = new List<ILRSTime>();
        readonly List<ILRSTimeHandlerBase> _handlers = new List<ILRSTimeHandlerBase>();
        readonly List<ILRSTimeHandlerBase> _lateHandlers = new List<ILRSTimeHandlerBase>();
        readonly List<ILRSCoroutine> _coroutines = new List<ILRSCoroutine>();

        ILRSTime(ILRSTime parent, ISObject owner)
        {
            _parent = parent;
            Owner = owner;
        }

        /// <summary>The engine-side root clock, run on EngineLoop.Update and EngineLoop.LateUpdate.</summary>
        public static ILRSTime Root
        {
            get
            {
                if (_root == null)
                {
                    _root = new ILRSTime(null, null);
                    EngineLoop.Update += () => _root.Tick(UnityEngine.Time.deltaTime);
                    EngineLoop.LateUpdate += () => _root.LateTick();
                }
                return _root;
            }
        }

        internal ISObject Owner { get; }

        public float TimeScale { get; set; } = 1f;

        float _deltaTime;

        /// <summary>The engine's physics step (a global setting).</summary>
        public float fixedDeltaTime
        {
            get => UnityEngine.Time.fixedDeltaTime;
            set => UnityEngine.Time.fixedDeltaTime = value;
        }

        /// <summary>The engine's longest frame step (a global setting).</summary>
        public float maximumDeltaTime
        {
            get => UnityEngine.Time.maximumDeltaTime;
            set => UnityEngine.Time.maximumDeltaTime = value;
        }

        /// <summary>A child clock for owner; it goes when disposed or when its owner is destroyed.</summary>
        public ILRSTime GetTime(ISObject owner)
        {
            var child = new ILRSTime(this, owner);
            _children.Add(child);
            return child;
        }

        public ILRSCoroutine GetCoroutineManager()
        {
            var coroutine = new ILRSCoroutine(this);
            _coroutines.Add(coroutine);
            return coroutine;
        }

        public ITimeHandler AddTimeout(ISObject owner, Action action, float timeout, bool autoStart = true)
        {
            return Add(new Timeout(action, timeout), owner, autoStart, _handlers);
        }

        /// <summary>A timeout with no owner: it stays until it fires or is removed.</summary>
        public ITimeHandler AddTimeout(Action action, float timeout, bool autoStart = true)
        {
            return Add(new Timeout(action, timeout), null, autoStart, _handlers);
        }

        public ITimeHandler AddInterval(ISObject owner, Action action, float interval, bool autoStart = true, bool immediately = false)
        {
            return Add(new Interval(count => action(), interval, immediately), owner, autoStart, _handlers);
        }

        /// <summary>The action receives how many times the interval has fired, this call included.</summary>
        public ITimeHandler AddInterval(ISObject owner, Action<int> action, float interval, bool autoStart = true, bool immediately = false)
        {
            return Add(new Interval(action, interval, immediately), owner, autoStart, _handlers);
        }

        /// <summary>The action receives this clock's scaled frame time, every frame.</summary>
        public ITimeHandler AddFrameLoop(ISObject owner, Action<float> action, bool autoStart = true)
        {
            return Add(new FrameLoop(action), owner, autoStart, _handlers);
        }

        /// <summary>Like AddFrameLoop, run after the engine's LateUpdate.</summary>
        public ITimeHandler AddLateFrameLoop(ISObject owner, Action<float> action, bool autoStart = true)
        {
            return Add(new FrameLoop(action), owner, autoStart, _lateHandlers);
        }

        public void Remove(ITimeHandler handler)
        {
            if (handler is ILRSTimeHandlerBase h && h.Time == this)
            {
                h.Removed = true;
                h.Running = false;
                _handlers.Remove(h);
                _lateHandlers.Remove(h);
            }
        }

        /// <summary>Removes every handler of owner on this clock.</summary>
        public void RemoveAll(ISObject owner)
        {
            foreach (var h in _handlers.ToArray())
            {
                if (h.Owner == owner)
                {
                    Remove(h);
                }
            }
            foreach (var h in _lateHandlers.ToArray())
            {
                if (h.Owner == owner)
                {
                    Remove(h);
                }
            }
        }

        ITimeHandler Add(ILRSTimeHandlerBase handler, ISObject owner, bool autoStart, List<ILRSTimeHandlerBase> list)
        {
            handler.Time = this;
            handler.Owner = owner;
            handler.Late = list == _lateHandlers;
            list.Add(handler);
            if (autoStart && !Destroyed)
            {
                handler.Start();
            }
            return handler;
        }

        internal void Readd(ILRSTimeHandlerBase handler)
        {
            handler.Removed = false;
            if (!Destroyed)
            {
                (handler.Late ? _lateHandlers : _handlers).Add(handler);
            }
        }

        void Tick(float parentDelta)
        {
            if (Destroyed)
            {
                return;
            }
            _deltaTime = parentDelta * TimeScale;
            RunHandlers(_handlers);
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (coroutine.Destroyed)
                {
                    _coroutines.Remove(coroutine);
                    continue;
                }
                coroutine.Tick(_deltaTime);
            }
            foreach (var child in _children.ToArray())
            {
                if (child.Destroyed || (child.Owner != null && child.Owner.Destroyed))
                {
                    _children.Remove(child);
                    continue;
                }
                child.Tick(_deltaTime);
            }
        }

        void LateTick()
        {
            if (Destroyed)
            {
                return;
            }
            RunHandlers(_lateHandlers);
            foreach (var child in _children.ToArray())
            {
                child.LateTick();
            }
        }

        void RunHandlers(List<ILRSTimeHandlerBase> list)
        {
            foreach (var h in list.ToArray())
            {
                if (h.Removed)
                {
                    continue;
                }
                if (h.Owner != null && h.Owner.Destroyed)
                {
                    Remove(h);
                    continue;
                }
                if (!h.Running || h.StartFrame == UnityEngine.Time.frameCount)
                {
                    continue;
                }
                try
                {
                    h.Tick(_deltaTime);
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                }
            }
        }

        protected override void OnDispose()
        {
            foreach (var h in _handlers)
            {
                h.Removed = true;
                h.Running = false;
            }
            foreach (var h in _lateHandlers)
            {
                h.Removed = true;
                h.Running = false;
            }
            _handlers.Clear();
            _lateHandlers.Clear();
            _coroutines.Clear();
            foreach (var child in _children.ToArray())
            {
                child.Dispose();
            }
            _children.Clear();
            _parent?._children.Remove(this);
        }

        sealed class Timeout : ILRSTimeHandlerBase
        {
            readonly Action _action;
            readonly float _timeout;

            public Timeout(Action action, float timeout)
            {
                _action = action;
                _timeout = timeout;
            }

            internal override void Tick(float deltaTime)
            {
                Elapsed += deltaTime;
                if (Elapsed >= _timeout)
                {
                    Time.Remove(this);
                    _action?.Invoke();
                }
            }
        }

        sealed class Interval : ILRSTimeHandlerBase
        {
            readonly Action<int> _action;
            readonly float _interval;
            readonly bool _immediately;
            int _count;

            public Interval(Action<int> action, float interval, bool immediately)
            {
                _action = action;
                _interval = interval;
                _immediately = immediately;
            }

            protected override void OnStart()
            {
                if (_immediately && Elapsed == 0f)
                {
                    _action?.Invoke(++_count);
                }
            }

            internal override void Tick(float deltaTime)
            {
                Elapsed += deltaTime;
                if (_interval <= 0f)
                {
                    _action?.Invoke(++_count);
                    return;
                }
                while (Elapsed >= _interval && Running && !Removed)
                {
                    Elapsed -= _interval;
                    _action?.Invoke(++_count);
                }
            }
        }

        sealed class FrameLoop : ILRSTimeHandlerBase
        {
            readonly Action<float> _action;

            public FrameLoop(Action<float> action)
            {
                _action = action;
            }

            internal override void Tick(float deltaTime)
            {
                _action?.Invoke(deltaTime);
            }
        }
    }
}
