/*
 * Typed publish/subscribe hub: listeners are grouped by signal type, and each listener holds a
 * reference object plus an Action or Action<T>. Detect appends a listener, Remove drops listeners
 * by reference object or by delegate, and Activate calls the listeners for the exact generic type
 * in the order they were registered. A recurring interval of 5 on an ILRSTime sweeps out listeners
 * whose reference object reports destroyed and drops type entries that become empty. A lazily
 * created global instance is registered with the final cleaner, and OnDispose clears everything
 * and resets the global slot when it points to the disposed hub.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Babybus.Uno;
using UnityEngine;

namespace ILRuntime.Redstone
{
    /// <summary>
    /// 信号处理器
    /// 提供信号发送与信号监听等功能
    /// 默认使用时间驱动的SIGNAL对象（ILRSTime类型）
    /// </summary>
    public class SignalMan : SObject
    {
        /// <summary>
        /// 全局SignalMan对象. 使用时请加上__
        /// </summary>
        public static SignalMan Global = null!;

        /// <summary>
        /// 等效于 SignalMan.Global
        /// </summary>
        public static SignalMan __Global(ILRSTime time)
        {
            if (Global is null)
            {
                // Only the first call's time is used; later calls return the existing instance and
                // ignore their argument.
                Global = new SignalMan(time: time);
                SGlobal.FinalObjectCleaner.AddObject(Global);
            }
            return Global;
        }

        /// <summary>
        /// Keyed by the generic argument used at the call site, not by the runtime type of the
        /// signal, so Activate&lt;Base&gt;(derived) reaches only Base listeners.
        /// </summary>
        private readonly Dictionary<Type, List<DelegateWrapper>> _listeners = new Dictionary<Type, List<DelegateWrapper>>();

        private class DelegateWrapper
        {
            public readonly Delegate action;
            public readonly object refObj;

            public DelegateWrapper(object refObj, Delegate del)
            {
                this.refObj = refObj;
                action = del;
            }
        }

        /// <summary>
        /// time参数未传递时为默认获取全局ILRSTime类型SSCENE
        /// 若没有指定ILRSTime类型时间系统，不可用
        /// </summary>
        public SignalMan(ILRSTime? time = null)
        {
            // Falls back to the current scene's time; if neither exists, no interval is added and
            // destroyed reference objects are never swept automatically.
            time ??= ILRSTunnel.CurrentScene?.Time;
            time?.AddInterval(this, CheckRefObjs, 5f, true, false);
        }

        private void Detect(Type t, object refObj, Delegate action)
        {
            // 默认watchObj不能为空
            if (refObj is null)
            {
                // The sweep calls CheckObjectDestroyed on refObj, so a null reference object is
                // refused here.
                Debug.LogError("refObj不允许为空，取消Detect");
                return;
            }

            // 若不是SObject类型的引用对象
            // 提示用户不能享受资源释放保障
            if (refObj is not ISObject && refObj is not IDestroyable)
            {
                // Only a warning; the listener is still registered below.
                Debug.Log("refObj既不继承SObject，也不继承SObjectInternal，这样不能享受资源释放保障！");
            }

            // Lists are created on demand and duplicates are allowed, so the same delegate
            // registered twice runs twice per activation.
            if (!_listeners.TryGetValue(t, out var directory))
            {
                directory = new List<DelegateWrapper>();
                _listeners.Add(t, directory);
            }
            directory.Add(new DelegateWrapper(refObj, action));
        }

        public void Detect<T>(object refObj, Action action) where T : Signal
        {
            Detect(typeof(T), refObj, action);
        }

        public void Detect<T>(object refObj, Action<T> action) where T : Signal
        {
            Detect(typeof(T), refObj, action);
        }

        private void Remove<T>(Func<DelegateWrapper, bool> func) where T : Signal
        {
            var type_t = typeof(T);
            if (!_listeners.TryGetValue(type_t, out var directory))
            {
                return;
            }
            // Walks backwards so that RemoveAt never shifts entries still to be visited; every
            // match is removed, not just the first.
            for (var i = directory.Count; i-- > 0;)
            {
                if (func(directory[i]))
                {
                    directory.RemoveAt(i);
                }
            }
        }

        public void Remove<T>(object refObj) where T : Signal
        {
            // Compares by reference, removing every listener of T registered with that object.
            Remove<T>(dw => dw.refObj == refObj);
        }

        public void Remove<T>(Action action) where T : Signal
        {
            // Uses delegate equality (same method and target), so a newly created lambda will not
            // match an earlier one.
            Remove<T>(dw => dw.action == action);
        }

        public void Remove<T>(Action<T> action) where T : Signal
        {
            Remove<T>(dw => dw.action == action);
        }

        public void Activate<T>(T info) where T : Signal
        {
            var type_t = typeof(T);
            if (!_listeners.TryGetValue(type_t, out var dwList))
            {
                return;
            }

            // Count is read again on every pass, so listeners added during a callback run in the
            // same activation.
            for (int i = 0; i < dwList.Count; i++)
            {
                var current = dwList[i];
                if (current.action is Action<T> actionT)
                {
                    actionT(info);
                }
                else if (current.action is Action action)
                {
                    action();
                }
                // If the list shifted at this position during the call, revisit the same index.
                if (i >= dwList.Count || !ReferenceEquals(dwList[i], current))
                {
                    i--;
                }
            }
        }

        private void CheckRefObjs()
        {
            // Keys are copied first because CheckRefObjListeners can remove dictionary entries
            // while the sweep is running.
            var ts = _listeners.Keys.ToArray();
            for (int i = 0; i < ts.Length; i++)
            {
                if (_listeners.TryGetValue(ts[i], out var dwList))
                {
                    CheckRefObjListeners(ts[i], dwList);
                }
            }
        }

        private void CheckRefObjListeners(Type t, List<DelegateWrapper> list)
        {
            for (var i = list.Count; i-- > 0;)
            {
                if (list[i] is null)
                {
                    list.RemoveAt(i);
                }
                else if (list[i].refObj.CheckObjectDestroyed())
                {
                    list.RemoveAt(i);
                }
                // The type entry is dropped as soon as its last listener goes; the next Detect for
                // that type creates it again.
                if (list.Count == 0)
                {
                    _listeners.Remove(t);
                }
            }
        }

        protected override void OnDispose()
        {
            _listeners.Clear();
            // Resets Global only when this hub is the global one.
            if (ReferenceEquals(Global, this))
            {
                Global = null!;
            }
        }
    }
}
