using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Events of the component observers (BaseComponent): the first argument of a show or hide
    /// event is the name of the GameObject it is meant for.
    /// </summary>
    public enum EventId
    {
        HideComponent,
        ShowComponent,
    }

    /// <summary>
    /// Observers of EventId events, kept per observer so that each removes only its own handler.
    /// </summary>
    public static class EventObserver
    {
        private static readonly Dictionary<EventId, List<KeyValuePair<object, Action<object, object>>>> _observers =
            new Dictionary<EventId, List<KeyValuePair<object, Action<object, object>>>>();

        public static void AddObserver(this object observer, Action<object, object> handler, EventId eventId)
        {
            if (!_observers.TryGetValue(eventId, out var list))
            {
                list = new List<KeyValuePair<object, Action<object, object>>>();
                _observers[eventId] = list;
            }
            list.Add(new KeyValuePair<object, Action<object, object>>(observer, handler));
        }

        public static void RemoveObserver(this object observer, Action<object, object> handler, EventId eventId)
        {
            if (_observers.TryGetValue(eventId, out var list))
            {
                list.RemoveAll(pair => pair.Key == observer && pair.Value == handler);
            }
        }

        /// <summary>
        /// Calls every handler of the event; a handler may add or remove observers meanwhile.
        /// </summary>
        public static void PostNotification(EventId eventId, object arg1 = null, object arg2 = null)
        {
            if (!_observers.TryGetValue(eventId, out var list))
            {
                return;
            }
            foreach (var pair in list.ToArray())
            {
                pair.Value(arg1, arg2);
            }
        }
    }
}
