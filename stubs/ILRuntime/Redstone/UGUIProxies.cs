// Stand-in for ILRuntime.Redstone's UGUI proxies: pointer and drag events of an engine object passed to hot-fix handlers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ILRuntime.Redstone.UGUIProxies
{
    /// <summary>The UI events a handler can take; the code names several of them more than one way.</summary>
    public enum UGUIEventName
    {
        PointerDown,
        PointerUp,
        PointerClick,
        PointerEnter,
        PointerExit,
        BeginDrag,
        Drag,
        EndDrag,

        OnPointerDown = PointerDown,
        onPointerDown = PointerDown,
        OnPointerDownEvent = PointerDown,
        PointDown = PointerDown,
        MouseDown = PointerDown,
        ButtonDown = PointerDown,
        ClickDown = PointerDown,
        Down = PointerDown,

        OnPointerUp = PointerUp,
        onPointerUp = PointerUp,
        OnPointerUpEvent = PointerUp,
        Pointer_Up = PointerUp,
        PointUp = PointerUp,
        MouseUp = PointerUp,
        ButtonUp = PointerUp,
        ClickUp = PointerUp,
        Up = PointerUp,

        OnPointerClick = PointerClick,
        Pointer_Click = PointerClick,
        Click = PointerClick,

        onPointerEnter = PointerEnter,
        Enter = PointerEnter,
        Exit = PointerExit,

        OnBeginDrag = BeginDrag,
        OnBeginDragEvent = BeginDrag,
        Begin_Drag = BeginDrag,
        OnDrag = Drag,
        OnDragEvent = Drag,
        OnEndDrag = EndDrag,
        OnEndDragEvent = EndDrag,
    }

    /// <summary>An event and its handler; two are equal when both match, so a new one can remove an old one.</summary>
    public class UGUIEventHandleData
    {
        public UGUIEventHandleData(UGUIEventName eventName, Action<PointerEventData> handler)
        {
            EventName = eventName;
            Handler = handler;
        }

        internal UGUIEventName EventName { get; }

        internal Delegate Handler { get; }

        internal void Invoke(PointerEventData eventData)
        {
            switch (Handler)
            {
                case Action<PointerEventData> withData:
                    withData(eventData);
                    break;
                case Action action:
                    action();
                    break;
            }
        }

        public override bool Equals(object obj)
        {
            return obj is UGUIEventHandleData other && other.EventName == EventName && Equals(other.Handler, Handler);
        }

        public override int GetHashCode() => (int)EventName ^ (Handler?.GetHashCode() ?? 0);
    }

    /// <summary>The hidden behaviour that takes one kind of UI event for an object; one component per kind, so an object only answers the events it is given.</summary>
    public abstract class UGUIEventProxy : MonoBehaviour
    {
        internal List<UGUIEventHandleData> Handlers = new List<UGUIEventHandleData>();

        /// <summary>A copy made with Instantiate starts with no handlers, as handlers are not part of the object's data.</summary>
        internal override void OnCopied()
        {
            Handlers = new List<UGUIEventHandleData>();
        }

        protected void Fire(PointerEventData eventData)
        {
            foreach (var handler in Handlers.ToArray())
            {
                try
                {
                    handler.Invoke(eventData);
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                }
            }
        }
    }

    public sealed class UGUIPointerDownProxy : UGUIEventProxy, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIPointerUpProxy : UGUIEventProxy, IPointerUpHandler
    {
        public void OnPointerUp(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIPointerClickProxy : UGUIEventProxy, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIPointerEnterProxy : UGUIEventProxy, IPointerEnterHandler
    {
        public void OnPointerEnter(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIPointerExitProxy : UGUIEventProxy, IPointerExitHandler
    {
        public void OnPointerExit(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIBeginDragProxy : UGUIEventProxy, IBeginDragHandler
    {
        public void OnBeginDrag(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIDragProxy : UGUIEventProxy, IDragHandler
    {
        public void OnDrag(PointerEventData eventData) => Fire(eventData);
    }

    public sealed class UGUIEndDragProxy : UGUIEventProxy, IEndDragHandler
    {
        public void OnEndDrag(PointerEventData eventData) => Fire(eventData);
    }

    /// <summary>The extension methods that give an object's UI events to handlers.</summary>
    public static class GlobalEventSystem
    {
        public static void HandleUGUIEvent(this GameObject go, UGUIEventHandleData data)
        {
            if (!go || data == null)
            {
                return;
            }
            var proxy = GetProxy(go, data.EventName, true);
            if (!proxy.Handlers.Contains(data))
            {
                proxy.Handlers.Add(data);
            }
        }

        public static void HandleUGUIEvent(this Component component, UGUIEventHandleData data)
        {
            if (component)
            {
                component.gameObject.HandleUGUIEvent(data);
            }
        }

        public static void UnHandleUGUIEvent(this GameObject go, UGUIEventHandleData data)
        {
            if (!go || data == null)
            {
                return;
            }
            GetProxy(go, data.EventName, false)?.Handlers.Remove(data);
        }

        public static void UnHandleUGUIEvent(this Component component, UGUIEventHandleData data)
        {
            if (component)
            {
                component.gameObject.UnHandleUGUIEvent(data);
            }
        }

        public static void HandleUGUIEvents(this GameObject go, params UGUIEventHandleData[] data)
        {
            if (data == null)
            {
                return;
            }
            foreach (var d in data)
            {
                go.HandleUGUIEvent(d);
            }
        }

        public static void UnHandleUGUIEvents(this GameObject go, params UGUIEventHandleData[] data)
        {
            if (data == null)
            {
                return;
            }
            foreach (var d in data)
            {
                go.UnHandleUGUIEvent(d);
            }
        }

        /// <summary>Drops every UI event handler of the object.</summary>
        public static void UnHandleAllUGUIEvents(this GameObject go)
        {
            if (!go)
            {
                return;
            }
            foreach (var proxy in go.GetComponents<UGUIEventProxy>())
            {
                proxy.Handlers.Clear();
            }
        }

        static UGUIEventProxy GetProxy(GameObject go, UGUIEventName eventName, bool create)
        {
            var type = ProxyType(eventName);
            var proxy = (UGUIEventProxy)go.GetComponent(type);
            if (!proxy && create)
            {
                proxy = (UGUIEventProxy)go.AddComponent(type);
            }
            return proxy ? proxy : null;
        }

        static Type ProxyType(UGUIEventName eventName)
        {
            switch (eventName)
            {
                case UGUIEventName.PointerDown:
                    return typeof(UGUIPointerDownProxy);
                case UGUIEventName.PointerUp:
                    return typeof(UGUIPointerUpProxy);
                case UGUIEventName.PointerClick:
                    return typeof(UGUIPointerClickProxy);
                case UGUIEventName.PointerEnter:
                    return typeof(UGUIPointerEnterProxy);
                case UGUIEventName.PointerExit:
                    return typeof(UGUIPointerExitProxy);
                case UGUIEventName.BeginDrag:
                    return typeof(UGUIBeginDragProxy);
                case UGUIEventName.Drag:
                    return typeof(UGUIDragProxy);
                default:
                    return typeof(UGUIEndDragProxy);
            }
        }
    }
}

namespace ILRuntime.Redstone.MonoEvents
{
    /// <summary>Passes an object's drag events to listeners.</summary>
    public class MonoEventDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public UnityEngine.Events.UnityEvent<BaseEventData> OnBeginDragEvent = new UnityEngine.Events.UnityEvent<BaseEventData>();
        public UnityEngine.Events.UnityEvent<BaseEventData> OnDragEvent = new UnityEngine.Events.UnityEvent<BaseEventData>();
        public UnityEngine.Events.UnityEvent<BaseEventData> OnEndDragEvent = new UnityEngine.Events.UnityEvent<BaseEventData>();

        public void OnBeginDrag(PointerEventData eventData) => OnBeginDragEvent.Invoke(eventData);

        public void OnDrag(PointerEventData eventData) => OnDragEvent.Invoke(eventData);

        public void OnEndDrag(PointerEventData eventData) => OnEndDragEvent.Invoke(eventData);
    }
}
