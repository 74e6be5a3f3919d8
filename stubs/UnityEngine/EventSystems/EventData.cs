// Stand-in for the engine's event data: what a handler is told about an event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject rawPointerPress { get; set; }
        /// <summary>Set while a drag is in progress; the host's clicks never drag.</summary>
        public bool dragging { get; set; }

        /// <summary>The camera of the raycaster that hit the pressed object (none for screen-space overlay UI).</summary>
        public Camera pressEventCamera => pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null;
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        /// <summary>The hit point in world space.</summary>
        public Vector3 worldPosition;
    }
}
