// Stand-in for UniTask's player loop: runs IPlayerLoopItems and queued continuations each frame on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// The PreLateUpdate and PostLateUpdate timings (and their Last ones) run on EngineLoop.LateUpdate,
    /// the others on EngineLoop.Update, in timing order. Each run first takes the continuations
    /// queued before it, then moves every item once; an item that returns false leaves. What is
    /// added during a run waits for the next one. Kill drops everything and stops the loop until
    /// Init.
    /// </summary>
    public static class PlayerLoopHelper
    {
        const int TimingCount = 16;

        static readonly object _gate = new object();
        static readonly List<IPlayerLoopItem>[] _items = NewLists<IPlayerLoopItem>();
        static readonly List<IPlayerLoopItem>[] _addedItems = NewLists<IPlayerLoopItem>();
        static readonly List<Action>[] _continuations = NewLists<Action>();
        static int _mainThreadId = Thread.CurrentThread.ManagedThreadId;
        static bool _running;
        static bool _killed;

        public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == _mainThreadId;

        /// <summary>Hooks the loop into the engine's frame loop, from the calling (main) thread.</summary>
        public static void Init()
        {
            lock (_gate)
            {
                _mainThreadId = Thread.CurrentThread.ManagedThreadId;
                _killed = false;
                Hook();
            }
        }

        /// <summary>Unhooks the loop and drops every waiting item and continuation.</summary>
        public static void Kill()
        {
            lock (_gate)
            {
                _killed = true;
                if (_running)
                {
                    EngineLoop.Update -= RunUpdate;
                    EngineLoop.LateUpdate -= RunLateUpdate;
                    _running = false;
                }
                for (var i = 0; i < TimingCount; i++)
                {
                    _items[i].Clear();
                    _addedItems[i].Clear();
                    _continuations[i].Clear();
                }
            }
        }

        public static void AddAction(PlayerLoopTiming timing, IPlayerLoopItem action)
        {
            lock (_gate)
            {
                Hook();
                _addedItems[(int)timing].Add(action);
            }
        }

        public static void AddContinuation(PlayerLoopTiming timing, Action continuation)
        {
            lock (_gate)
            {
                Hook();
                _continuations[(int)timing].Add(continuation);
            }
        }

        /// <summary>Runs action now on the main thread; from another thread, queues it for the next Update run.</summary>
        internal static void RunOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                AddContinuation(PlayerLoopTiming.Update, action);
            }
        }

        /// <summary>Hooks on first use too, unless killed: then items wait for Init.</summary>
        static void Hook()
        {
            if (_running || _killed)
            {
                return;
            }
            _running = true;
            EngineLoop.Update += RunUpdate;
            EngineLoop.LateUpdate += RunLateUpdate;
        }

        static bool IsLate(int timing)
        {
            return timing >= (int)PlayerLoopTiming.PreLateUpdate && timing <= (int)PlayerLoopTiming.LastPostLateUpdate;
        }

        static void RunUpdate()
        {
            for (var i = 0; i < TimingCount; i++)
            {
                if (!IsLate(i))
                {
                    Run(i);
                }
            }
        }

        static void RunLateUpdate()
        {
            for (var i = 0; i < TimingCount; i++)
            {
                if (IsLate(i))
                {
                    Run(i);
                }
            }
        }

        static void Run(int timing)
        {
            Action[] continuations;
            IPlayerLoopItem[] items;
            lock (_gate)
            {
                continuations = _continuations[timing].ToArray();
                _continuations[timing].Clear();
                _items[timing].AddRange(_addedItems[timing]);
                _addedItems[timing].Clear();
                items = _items[timing].ToArray();
            }
            foreach (var continuation in continuations)
            {
                try
                {
                    continuation();
                }
                catch (Exception e)
                {
                    UniTaskScheduler.PublishUnobservedTaskException(e);
                }
            }
            foreach (var item in items)
            {
                bool keep;
                try
                {
                    keep = item.MoveNext();
                }
                catch (Exception e)
                {
                    keep = false;
                    UniTaskScheduler.PublishUnobservedTaskException(e);
                }
                if (!keep)
                {
                    lock (_gate)
                    {
                        _items[timing].Remove(item);
                    }
                }
            }
        }

        static List<T>[] NewLists<T>()
        {
            var lists = new List<T>[TimingCount];
            for (var i = 0; i < TimingCount; i++)
            {
                lists[i] = new List<T>();
            }
            return lists;
        }
    }
}
