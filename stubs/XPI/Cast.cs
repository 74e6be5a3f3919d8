// Stand-in for the platform's event bus (XPI.Cast): named channels of message handlers.
// A broadcast calls the handlers added under its name, in the order they were added.
using System;
using System.Collections.Generic;

namespace XPI
{
    public static class Cast
    {
        public interface ICaster
        {
            string Name { get; }
            void Add(string message, Action handler);
            void Add(string message, Action<object> handler);
            void Add<T>(string message, T handler) where T : Delegate;
            /// <summary>A handler of the message's argument, typed.</summary>
            void Add<T>(string message, Action<T> handler);
            void Remove(string message);
            void Remove(string message, Action handler);
            void Remove(string message, Action<object> handler);
            void Remove<T>(string message, T handler) where T : Delegate;
            void Remove<T>(string message, Action<T> handler);
            void Send(string message);
            void Send(string message, object arg);
            void Kill();
        }

        static readonly Dictionary<string, ICaster> _channels = new Dictionary<string, ICaster>();

        public static ICaster Default { get; } = new Caster("Default");

        /// <summary>The channel of that name; a missing one is opened when create is set, else null.</summary>
        public static ICaster Get(string name, bool create)
        {
            if (!_channels.TryGetValue(name, out var caster) && create)
            {
                caster = new Caster(name);
                _channels[name] = caster;
            }
            return caster;
        }

        sealed class Caster : ICaster
        {
            readonly Dictionary<string, List<Delegate>> _handlers = new Dictionary<string, List<Delegate>>();

            public Caster(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public void Add(string message, Action handler) => AddDelegate(message, handler);

            public void Add(string message, Action<object> handler) => AddDelegate(message, handler);

            public void Add<T>(string message, T handler) where T : Delegate => AddDelegate(message, handler);

            public void Add<T>(string message, Action<T> handler) => AddDelegate(message, handler);

            void AddDelegate(string message, Delegate handler)
            {
                if (!_handlers.TryGetValue(message, out var list))
                {
                    _handlers[message] = list = new List<Delegate>();
                }
                list.Add(handler);
            }

            public void Remove(string message) => _handlers.Remove(message);

            public void Remove(string message, Action handler) => RemoveDelegate(message, handler);

            public void Remove(string message, Action<object> handler) => RemoveDelegate(message, handler);

            public void Remove<T>(string message, T handler) where T : Delegate => RemoveDelegate(message, handler);

            public void Remove<T>(string message, Action<T> handler) => RemoveDelegate(message, handler);

            void RemoveDelegate(string message, Delegate handler)
            {
                if (_handlers.TryGetValue(message, out var list))
                {
                    list.Remove(handler);
                }
            }

            public void Send(string message) => Send(message, null);

            public void Send(string message, object arg)
            {
                if (!_handlers.TryGetValue(message, out var list))
                {
                    return;
                }
                foreach (var handler in list.ToArray())
                {
                    if (handler is Action action)
                    {
                        action();
                    }
                    else if (handler is Action<object> withArg)
                    {
                        withArg(arg);
                    }
                    else
                    {
                        // A handler of another delegate type takes the argument when it has a parameter.
                        handler.DynamicInvoke(handler.Method.GetParameters().Length == 0 ? null : new[] { arg });
                    }
                }
            }

            public void Kill()
            {
                _handlers.Clear();
                _channels.Remove(Name);
            }
        }
    }
}
