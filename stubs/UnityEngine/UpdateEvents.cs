// Stand-in for the platform's per-frame hook on a GameObject: the action runs each frame until the
// object is destroyed or the handler is removed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class UpdateEventExtensions
    {
        static readonly List<(GameObject go, Action action)> _handlers = new List<(GameObject, Action)>();
        static bool _hooked;

        public static void HandleUpdateEvent(this GameObject go, Action action)
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Update += Tick;
            }
            _handlers.Add((go, action));
        }

        public static void UnHandleUpdateEvent(this GameObject go, Action action)
        {
            _handlers.RemoveAll(h => ReferenceEquals(h.go, go) && h.action == action);
        }

        static void Tick()
        {
            _handlers.RemoveAll(h => !h.go);
            foreach (var (go, action) in _handlers.ToArray())
            {
                if (go && go.activeInHierarchy)
                {
                    EngineLoop.Safe(action);
                }
            }
        }
    }
}
