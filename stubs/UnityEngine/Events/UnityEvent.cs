// Stand-in for the engine's UnityEngine.Events: events whose run-time listeners really run on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>The listeners of an event, called in the order they were added.</summary>
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only run-time listeners exist in this stub; Unity's UnityEvent also calls persistent
        /// listeners set in the Inspector on Invoke.
        /// </summary>
        readonly List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate listener)
        {
            if (listener != null)
            {
                _listeners.Add(listener);
            }
        }

        protected void Remove(Delegate listener)
        {
            // Only the first matching listener is removed here, so a listener added twice still
            // runs once; Unity's RemoveListener drops every matching call.
            var i = _listeners.FindIndex(d => Equals(d, listener));
            if (i >= 0)
            {
                _listeners.RemoveAt(i);
            }
        }

        /// <summary>A copy of the listeners, so a listener may add or remove others while it runs.</summary>
        protected Delegate[] Listeners => _listeners.ToArray();

        public void RemoveAllListeners() => _listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in Listeners)
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners)
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> call in Listeners)
            {
                call(arg0, arg1, arg2);
            }
        }
    }
}
