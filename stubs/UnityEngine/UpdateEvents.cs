// Stand-in for the platform's message hooks on a GameObject: a hidden behaviour on the object passes
// its engine messages (Start, Update, OnEnable, OnDestroy, triggers ...) to the registered actions.
// The callers reach GameObjectExtensions from any namespace, with or without `using UnityEngine`, so
// it is in the global namespace.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    public static void HandleStartEvent(this GameObject go, Action action) => Hooks(go)?.Pending.Add(action);
    public static void HandleUpdateEvent(this GameObject go, Action action) => Add(go, "Update", action);
    public static void UnHandleUpdateEvent(this GameObject go, Action action) => Remove(go, "Update", action);
    public static void HandleFixedUpdateEvent(this GameObject go, Action action) => Add(go, "FixedUpdate", action);
    public static void UnHandleFixedUpdateEvent(this GameObject go, Action action) => Remove(go, "FixedUpdate", action);
    public static void HandleLateUpdateEvent(this GameObject go, Action action) => Add(go, "LateUpdate", action);
    public static void UnHandleLateUpdateEvent(this GameObject go, Action action) => Remove(go, "LateUpdate", action);
    public static void HandleOnEnableEvent(this GameObject go, Action action) => Add(go, "OnEnable", action);
    public static void UnHandleOnEnableEvent(this GameObject go, Action action) => Remove(go, "OnEnable", action);
    public static void HandleOnDisableEvent(this GameObject go, Action action) => Add(go, "OnDisable", action);
    public static void UnHandleOnDisableEvent(this GameObject go, Action action) => Remove(go, "OnDisable", action);
    public static void HandleOnDestroyEvent(this GameObject go, Action action) => Add(go, "OnDestroy", action);
    public static void UnHandleOnDestroyEvent(this GameObject go, Action action) => Remove(go, "OnDestroy", action);
    public static void HandleOnBecameVisibleEvent(this GameObject go, Action action) => Add(go, "OnBecameVisible", action);
    public static void UnHandleOnBecameVisibleEvent(this GameObject go, Action action) => Remove(go, "OnBecameVisible", action);
    public static void HandleOnBecameInvisibleEvent(this GameObject go, Action action) => Add(go, "OnBecameInvisible", action);
    public static void UnHandleOnBecameInvisibleEvent(this GameObject go, Action action) => Remove(go, "OnBecameInvisible", action);
    public static void HandleApplicationPauseEvent(this GameObject go, Action<object> action) => Add(go, "OnApplicationPause", action);
    public static void UnHandleApplicationPauseEvent(this GameObject go, Action<object> action) => Remove(go, "OnApplicationPause", action);
    public static void HandleOnTriggerEnterEvent(this GameObject go, Action<object> action) => Add(go, "OnTriggerEnter", action);
    public static void UnHandleOnTriggerEnterEvent(this GameObject go, Action<object> action) => Remove(go, "OnTriggerEnter", action);
    public static void HandleOnTriggerStayEvent(this GameObject go, Action<object> action) => Add(go, "OnTriggerStay", action);
    public static void UnHandleOnTriggerStayEvent(this GameObject go, Action<object> action) => Remove(go, "OnTriggerStay", action);
    public static void HandleOnTriggerExitEvent(this GameObject go, Action<object> action) => Add(go, "OnTriggerExit", action);
    public static void UnHandleOnTriggerExitEvent(this GameObject go, Action<object> action) => Remove(go, "OnTriggerExit", action);
    public static void HandleOnCollisionEnterEvent(this GameObject go, Action<object> action) => Add(go, "OnCollisionEnter", action);
    public static void UnHandleOnCollisionEnterEvent(this GameObject go, Action<object> action) => Remove(go, "OnCollisionEnter", action);
    public static void HandleOnCollisionStayEvent(this GameObject go, Action<object> action) => Add(go, "OnCollisionStay", action);
    public static void HandleOnCollisionExitEvent(this GameObject go, Action<object> action) => Add(go, "OnCollisionExit", action);
    public static void UnHandleOnCollisionExitEvent(this GameObject go, Action<object> action) => Remove(go, "OnCollisionExit", action);
    public static void HandleOnParticleCollision(this GameObject go, Action<object> action) => Add(go, "OnParticleCollision", action);

    public static void HandleOnDrag(this GameObject go, Action<object> action) => DragHooksOf(go, true)?.Drag.Add(action);
    public static void UnHandleOnDrag(this GameObject go, Action<object> action) => DragHooksOf(go, false)?.Drag.Remove(action);
    public static void HandleOnEndDrag(this GameObject go, Action<object> action) => DragHooksOf(go, true)?.EndDrag.Add(action);
    public static void UnHandleOnEndDrag(this GameObject go, Action<object> action) => DragHooksOf(go, false)?.EndDrag.Remove(action);

    /// <summary>Drops every action registered on the object, its UI event handlers included.</summary>
    public static void UnHandleAllMonoEvents(this GameObject go)
    {
        var hooks = Existing(go);
        if (hooks != null)
        {
            hooks.Handlers.Clear();
            hooks.Pending.Clear();
        }
        var drags = DragHooksOf(go, false);
        if (drags != null)
        {
            drags.Drag.Clear();
            drags.EndDrag.Clear();
        }
        if (go)
        {
            ILRuntime.Redstone.UGUIProxies.GlobalEventSystem.UnHandleAllUGUIEvents(go);
        }
    }

    static MessageHooks Existing(GameObject go)
    {
        if (!go)
        {
            return null;
        }
        foreach (var c in go.Components)
        {
            if (c is MessageHooks h)
            {
                return h;
            }
        }
        return null;
    }

    /// <summary>The drag actions live on their own behaviour, added only when asked for, since a drag
    /// handler on an object takes the drags that its parents (a scroll view) would get.</summary>
    static DragHooks DragHooksOf(GameObject go, bool add)
    {
        if (!go)
        {
            return null;
        }
        var found = go.GetComponents<DragHooks>();
        return found.Length > 0 ? found[0] : add ? go.AddComponent<DragHooks>() : null;
    }

    static MessageHooks Hooks(GameObject go) => !go ? null : Existing(go) ?? go.AddComponent<MessageHooks>();

    static void Add(GameObject go, string message, Delegate action)
    {
        var hooks = Hooks(go);
        if (hooks == null || action == null)
        {
            return;
        }
        if (!hooks.Handlers.TryGetValue(message, out var list))
        {
            hooks.Handlers[message] = list = new List<Delegate>();
        }
        list.Add(action);
    }

    static void Remove(GameObject go, string message, Delegate action)
    {
        var hooks = Existing(go);
        if (hooks != null && hooks.Handlers.TryGetValue(message, out var list))
        {
            var i = list.LastIndexOf(action);
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The behaviour that receives the object's messages for the registered actions. Nothing here
    /// renders, solves physics or pauses the app, so the visibility, trigger, collision and pause actions
    /// are kept but never called.</summary>
    internal sealed class MessageHooks : MonoBehaviour
    {
        internal Dictionary<string, List<Delegate>> Handlers = new Dictionary<string, List<Delegate>>();
        /// <summary>Start actions not yet run: at this behaviour's Start, or on its next Update when added later.</summary>
        internal List<Action> Pending = new List<Action>();

        /// <summary>A copy made by Instantiate starts with no actions, as the actions are not part of the object.</summary>
        internal override void OnCopied()
        {
            Handlers = new Dictionary<string, List<Delegate>>();
            Pending = new List<Action>();
        }

        void Start() => RunPending();

        void Update()
        {
            RunPending();
            Run("Update");
        }

        void FixedUpdate() => Run("FixedUpdate");
        void LateUpdate() => Run("LateUpdate");
        void OnEnable() => Run("OnEnable");
        void OnDisable() => Run("OnDisable");
        void OnDestroy() => Run("OnDestroy");

        void RunPending()
        {
            while (Pending.Count > 0)
            {
                var action = Pending[0];
                Pending.RemoveAt(0);
                EngineLoop.Safe(action);
            }
        }

        void Run(string message)
        {
            if (Handlers.TryGetValue(message, out var list))
            {
                foreach (Action action in list.ToArray())
                {
                    EngineLoop.Safe(action);
                }
            }
        }
    }

    /// <summary>Receives the drags that the event system sends to the object.</summary>
    internal sealed class DragHooks : MonoBehaviour, EventSystems.IDragHandler, EventSystems.IEndDragHandler
    {
        internal List<Action<object>> Drag = new List<Action<object>>();
        internal List<Action<object>> EndDrag = new List<Action<object>>();

        internal override void OnCopied()
        {
            Drag = new List<Action<object>>();
            EndDrag = new List<Action<object>>();
        }

        public void OnDrag(EventSystems.PointerEventData eventData) => Run(Drag, eventData);

        public void OnEndDrag(EventSystems.PointerEventData eventData) => Run(EndDrag, eventData);

        static void Run(List<Action<object>> actions, object eventData)
        {
            foreach (var action in actions.ToArray())
            {
                EngineLoop.Safe(() => action(eventData));
            }
        }
    }
}
