// Stand-in for the platform's gestures: components that turn the pointer into down, up, click, drag
// and slide callbacks. The only pointer here is the host's injected click (EngineLoop.Clicked): it
// reaches the gestures of the clicked object (or of its nearest ancestor that has any) as a press
// and release on the spot, so down, up and click fire and a drag ends where it began.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Babybus.Evo.ScreenAdapter;

namespace Babybus.Evo.Gestures
{
    /// <summary>The one axis a drag may move along.</summary>
    public enum LimitShaft
    {
        None,
        XAxis,
        YAxis,
        ZAxis,
    }

    /// <summary>The common part of the gesture components.</summary>
    public abstract class GestureEvent : MonoBehaviour
    {
        static bool _hooked;

        /// <summary>The pointer data of the last event.</summary>
        public PointerEventData PointerEventData { get; protected set; }

        /// <summary>Down before up before click, when one object has several.</summary>
        internal abstract int Order { get; }

        internal abstract void Tap(PointerEventData data);

        protected virtual void Awake()
        {
            Hook();
        }

        internal static void Hook()
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Clicked += OnClicked;
            }
        }

        static void OnClicked(GameObject target)
        {
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                var gestures = new List<GestureEvent>(t.GetComponents<GestureEvent>());
                gestures.RemoveAll(g => !g.isActiveAndEnabled);
                if (gestures.Count == 0)
                {
                    continue;
                }
                gestures.Sort((a, b) => a.Order.CompareTo(b.Order));
                var data = new PointerEventData(EventSystem.current)
                {
                    button = PointerEventData.InputButton.Left,
                    position = Input.mousePosition,
                    rawPointerPress = target,
                };
                foreach (var gesture in gestures)
                {
                    gesture.Tap(data);
                }
                return;
            }
        }
    }

    public class DownEvent : GestureEvent
    {
        internal Action Callback;
        internal Action<DownEvent> EventCallback;

        internal override int Order => 0;

        internal override void Tap(PointerEventData data)
        {
            PointerEventData = data;
            Callback?.Invoke();
            EventCallback?.Invoke(this);
        }
    }

    public class UpEvent : GestureEvent
    {
        internal Action Callback;
        internal Action<UpEvent> EventCallback;

        internal override int Order => 1;

        internal override void Tap(PointerEventData data)
        {
            PointerEventData = data;
            Callback?.Invoke();
            EventCallback?.Invoke(this);
        }
    }

    public class ClickEvent : GestureEvent
    {
        internal Action Callback;
        internal Action<ClickEvent> EventCallback;

        internal override int Order => 2;

        internal override void Tap(PointerEventData data)
        {
            PointerEventData = data;
            Callback?.Invoke();
            EventCallback?.Invoke(this);
        }
    }

    /// <summary>A drag: down, then drag while the pointer moves, then up; the object follows the pointer
    /// unless told not to.</summary>
    public abstract class DragEvent<T> : GestureEvent where T : DragEvent<T>
    {
        internal Action<T> DownCallback;
        internal Action<T> DragCallback;
        internal Action<T> UpCallback;
        Action<T> _beginDragCallback;
        Action<T> _dragEndCallback;
        Action<T> _offsetCallback;
        bool _updatePosition = true;
        int[] _limit;
        protected Vector3 _offset;

        internal override int Order => 0;

        T Self => (T)this;

        /// <summary>Whether the object follows the pointer while dragged.</summary>
        public bool UpdatePositionState => _updatePosition;

        public T SetUpdatePositionState(bool state)
        {
            _updatePosition = state;
            return Self;
        }

        /// <summary>Keeps the pointer left, right, up and down pixels inside the screen's edges.</summary>
        public T SetPositionLimit(int left, int right, int up, int down, ScreenAdapterType type = ScreenAdapterType.NULL)
        {
            _limit = new[] { left, right, up, down };
            return Self;
        }

        public T SetOffset(Vector3 offset)
        {
            _offset = offset;
            return Self;
        }

        public T SetOffset(Vector2 offset) => SetOffset((Vector3)offset);

        public T SetOffset() => SetOffset(Vector3.zero);

        public T OnBeginDrag(Action<T> callback)
        {
            _beginDragCallback = callback;
            return Self;
        }

        public T OnDragEnd(Action<T> callback)
        {
            _dragEndCallback = callback;
            return Self;
        }

        /// <summary>Called at the start of each drag so the offset can be set for it.</summary>
        public T OnOffset(Action<T> callback)
        {
            _offsetCallback = callback;
            return Self;
        }

        public void OnPointerDown(PointerEventData data)
        {
            PointerEventData = data;
            DownCallback?.Invoke(Self);
        }

        public void OnBeginDrag(PointerEventData data)
        {
            PointerEventData = data;
            _offsetCallback?.Invoke(Self);
            _beginDragCallback?.Invoke(Self);
        }

        public void OnDrag(PointerEventData data)
        {
            PointerEventData = data;
            if (_updatePosition)
            {
                MoveTo(Limit(data.position));
            }
            DragCallback?.Invoke(Self);
        }

        public void OnEndDrag(PointerEventData data)
        {
            PointerEventData = data;
            _dragEndCallback?.Invoke(Self);
        }

        public void OnPointerUp(PointerEventData data)
        {
            PointerEventData = data;
            UpCallback?.Invoke(Self);
        }

        /// <summary>A tap: pressed and released on the spot, with no movement between.</summary>
        internal override void Tap(PointerEventData data)
        {
            OnPointerDown(data);
            OnPointerUp(data);
        }

        Vector2 Limit(Vector2 p)
        {
            if (_limit == null)
            {
                return p;
            }
            return new Vector2(
                Mathf.Clamp(p.x, _limit[0], Screen.width - _limit[1]),
                Mathf.Clamp(p.y, _limit[3], Screen.height - _limit[2]));
        }

        /// <summary>Moves the object under the screen point.</summary>
        protected abstract void MoveTo(Vector2 screenPoint);

        public void DestroySelf()
        {
            Destroy(this);
        }
    }

    /// <summary>Drags a world object along a plane seen through a camera.</summary>
    public class DragEvent3D : DragEvent<DragEvent3D>
    {
        internal Camera Camera;
        Plane? _plane;
        BoxCollider _area;
        LimitShaft _shaft;

        /// <summary>Lets the drag move the object along that axis only.</summary>
        public DragEvent3D SetLimitShaft(LimitShaft shaft)
        {
            _shaft = shaft;
            return this;
        }

        public DragEvent3D SetPlane(Plane plane)
        {
            _plane = plane;
            return this;
        }

        /// <summary>Keeps the object inside the collider's bounds while dragged.</summary>
        public DragEvent3D SetAreaLimit(BoxCollider area)
        {
            _area = area;
            return this;
        }

        public DragEvent3D SetBannerLimitAreaScale(float scale)
        {
            return this;
        }

        protected override void MoveTo(Vector2 screenPoint)
        {
            var camera = Camera != null ? Camera : Camera.main;
            if (camera == null)
            {
                return;
            }
            var plane = _plane ?? new Plane(-camera.transform.forward, transform.position);
            var ray = camera.ScreenPointToRay(screenPoint);
            if (plane.Raycast(ray, out float enter))
            {
                var p = ray.GetPoint(enter) + _offset;
                var now = transform.position;
                switch (_shaft)
                {
                    case LimitShaft.XAxis:
                        p = new Vector3(p.x, now.y, now.z);
                        break;
                    case LimitShaft.YAxis:
                        p = new Vector3(now.x, p.y, now.z);
                        break;
                    case LimitShaft.ZAxis:
                        p = new Vector3(now.x, now.y, p.z);
                        break;
                }
                if (_area != null)
                {
                    var b = _area.bounds;
                    p = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
                }
                transform.position = p;
            }
        }
    }

    /// <summary>Drags a UI object on a canvas.</summary>
    public class DragEvent2D : DragEvent<DragEvent2D>
    {
        internal Canvas Canvas;

        public DragEvent2D SetBannerLimitAreaScale(float scale)
        {
            return this;
        }

        protected override void MoveTo(Vector2 screenPoint)
        {
            var camera = Canvas != null && Canvas.renderMode != RenderMode.ScreenSpaceOverlay ? Canvas.worldCamera : null;
            if (transform is RectTransform rt && transform.parent is RectTransform parent
                && RectTransformUtility.ScreenPointToWorldPointInRectangle(parent, screenPoint, camera, out var world))
            {
                rt.position = world + _offset;
            }
        }
    }

    /// <summary>A slide in one direction: down, slide once the pointer moved far enough that way, up.</summary>
    public class SlideEvent : GestureEvent
    {
        public enum Direction
        {
            Up,
            Down,
            Left,
            Right,
        }

        internal Direction SlideDirection;
        internal Action DownCallback;
        internal Action SlideCallback;
        internal Action UpCallback;
        float _disX = 50f;

        internal override int Order => 0;

        /// <summary>The distance in pixels a horizontal slide needs.</summary>
        public void SetDisX(float distance)
        {
            _disX = distance;
        }

        /// <summary>A tap: pressed and released on the spot, so no slide.</summary>
        internal override void Tap(PointerEventData data)
        {
            PointerEventData = data;
            DownCallback?.Invoke();
            UpCallback?.Invoke();
        }
    }

    public static class GesturesExtension
    {
        static T Get<T>(GameObject go) where T : GestureEvent
        {
            GestureEvent.Hook();
            var gesture = go.GetComponent<T>();
            return gesture != null ? gesture : go.AddComponent<T>();
        }

        public static ClickEvent OnClick(this GameObject go, Action callback)
        {
            var e = Get<ClickEvent>(go);
            e.Callback = callback;
            e.EventCallback = null;
            return e;
        }

        public static ClickEvent OnClick(this GameObject go, Action<ClickEvent> callback)
        {
            var e = Get<ClickEvent>(go);
            e.Callback = null;
            e.EventCallback = callback;
            return e;
        }

        public static ClickEvent OnClick(this Component c, Action callback) => OnClick(c.gameObject, callback);

        public static ClickEvent OnClick(this Component c, Action<ClickEvent> callback) => OnClick(c.gameObject, callback);

        public static DownEvent OnDown(this GameObject go, Action callback)
        {
            var e = Get<DownEvent>(go);
            e.Callback = callback;
            e.EventCallback = null;
            return e;
        }

        public static DownEvent OnDown(this GameObject go, Action<DownEvent> callback)
        {
            var e = Get<DownEvent>(go);
            e.Callback = null;
            e.EventCallback = callback;
            return e;
        }

        public static DownEvent OnDown(this Component c, Action callback) => OnDown(c.gameObject, callback);

        public static DownEvent OnDown(this Component c, Action<DownEvent> callback) => OnDown(c.gameObject, callback);

        public static UpEvent OnUp(this GameObject go, Action callback)
        {
            var e = Get<UpEvent>(go);
            e.Callback = callback;
            e.EventCallback = null;
            return e;
        }

        public static UpEvent OnUp(this GameObject go, Action<UpEvent> callback)
        {
            var e = Get<UpEvent>(go);
            e.Callback = null;
            e.EventCallback = callback;
            return e;
        }

        public static UpEvent OnUp(this Component c, Action callback) => OnUp(c.gameObject, callback);

        public static UpEvent OnUp(this Component c, Action<UpEvent> callback) => OnUp(c.gameObject, callback);

        public static DragEvent3D OnDrag3D(this GameObject go, Camera camera, Action<DragEvent3D> downAction, Action<DragEvent3D> dragAction = null, Action<DragEvent3D> upAction = null)
        {
            var e = Get<DragEvent3D>(go);
            e.Camera = camera;
            e.DownCallback = downAction;
            e.DragCallback = dragAction;
            e.UpCallback = upAction;
            return e;
        }

        public static DragEvent3D OnDrag3D(this Component c, Camera camera, Action<DragEvent3D> downAction, Action<DragEvent3D> dragAction = null, Action<DragEvent3D> upAction = null)
            => OnDrag3D(c.gameObject, camera, downAction, dragAction, upAction);

        public static DragEvent2D OnDrag2D(this GameObject go, Canvas canvas, Action<DragEvent2D> downAction, Action<DragEvent2D> dragAction = null, Action<DragEvent2D> upAction = null)
        {
            var e = Get<DragEvent2D>(go);
            e.Canvas = canvas;
            e.DownCallback = downAction;
            e.DragCallback = dragAction;
            e.UpCallback = upAction;
            return e;
        }

        public static DragEvent2D OnDrag2D(this Component c, Canvas canvas, Action<DragEvent2D> downAction, Action<DragEvent2D> dragAction = null, Action<DragEvent2D> upAction = null)
            => OnDrag2D(c.gameObject, canvas, downAction, dragAction, upAction);

        public static SlideEvent OnSlide(this GameObject go, SlideEvent.Direction direction, Action onDown, Action onSlide, Action onUp)
        {
            var e = Get<SlideEvent>(go);
            e.SlideDirection = direction;
            e.DownCallback = onDown;
            e.SlideCallback = onSlide;
            e.UpCallback = onUp;
            return e;
        }

        public static SlideEvent OnSlide(this Component c, SlideEvent.Direction direction, Action onDown, Action onSlide, Action onUp)
            => OnSlide(c.gameObject, direction, onDown, onSlide, onUp);
    }
}
