/*
 * Makes an object draggable in 3D through a DragEvent3D bound in InitDrag, which must run before
 * SetInteractive or any drag input because it caches the camera, the collider and the rest pose.
 * On press the current local pose is saved. At drag start a direction test decides whether the
 * item is picked up, and only a picked-up item has position following switched on. An item that is
 * not picked up is snapped back to the press pose during and after the drag, while a picked one
 * returns to its InitDrag pose on release when isAutoBack is set. Each phase forwards this widget
 * to the matching callback from SetCallbacks.
 */
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix
{
    public class DragItemBaseWidget : BaseWidget
    {
        public Vector3 dragAngle;
        public float dragScale;
        public Vector3 dragOffset;
        public bool isAutoBack = true;//自动
        public bool isCheckUpdatePos;
        public bool isSelect;
        public DragEvent3D dragEvent;
        protected Camera _cam;
        protected float _oriScale;
        private Vector3 _oriPos;
        private Vector3 _oriAngle;
        private System.Action<DragItemBaseWidget> _onDown;
        private System.Action<DragItemBaseWidget> _onBeginDrag;
        private System.Action<DragItemBaseWidget> _onDrag;
        private System.Action<DragItemBaseWidget> _onEndDrag;
        private Transform _camTrans;
        private Collider _coll;
        private Vector3 _lastPos;
        private Vector3 _lastRot;
        private Vector3 _lastScale;
        private Vector2 _screenCenter;

        protected override void Initialize()
        {
            base.Initialize();
            // Computed once, so a later change in screen size does not reach the drag-direction
            // test.
            _screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        }
        /// <summary>
        /// Records the rest pose that Back restores: local position, local Euler angles and only
        /// the x component of local scale, so Back always restores a uniform scale. A dragScale of
        /// 0 counts as unset and becomes 1. Position following starts off and is switched on for
        /// each drag in DragItemBeginDrag.
        /// </summary>
        public void InitDrag(Camera cam, float bannerLimitAreaScale = 0.8f)
        {
            _camTrans = cam.transform;
            _cam = cam;
            _coll = transform.GetComponent<Collider>();
            if (dragAngle == default)
            {
                dragAngle = Vector3.zero;
            }
            if (dragScale == 0)
            {
                dragScale = 1;
            }
            _oriPos = transform.localPosition;
            _oriScale = transform.localScale.x;
            _oriAngle = transform.localEulerAngles;
            // DownItem, DragItem and EndDragItem become the press, drag and release handlers; the
            // begin-drag handler is attached separately on the returned event.
            dragEvent = transform.OnDrag3D(cam, DownItem, DragItem, EndDragItem);
            dragEvent.OnBeginDrag(DragItemBeginDrag);
            dragEvent.SetBannerLimitAreaScale(bannerLimitAreaScale);
            dragEvent.SetPositionLimit(30, 30, 0, 0);
            dragEvent.SetUpdatePositionState(false);
            isCheckUpdatePos = true;
        }

        public void SetCallbacks(System.Action<DragItemBaseWidget> onDown, System.Action<DragItemBaseWidget> onBeginDrag, System.Action<DragItemBaseWidget> onDrag, System.Action<DragItemBaseWidget> onEndDrag)
        {
            _onDown = onDown;
            _onBeginDrag = onBeginDrag;
            _onDrag = onDrag;
            _onEndDrag = onEndDrag;
        }
        /// <summary>
        /// Needs InitDrag first, because _coll is set there.
        /// </summary>
        public void SetInteractive(bool isInteractive)
        {
            if (_coll.enabled != isInteractive)
            {
                _coll.enabled = isInteractive;
            }
        }
        /// <summary>
        /// Snapshot taken on every press; it is the pose reapplied whenever the drag is not
        /// accepted as a pick-up.
        /// </summary>
        private void DownItem(DragEvent3D dragEvent3D)
        {
            _lastPos = transform.localPosition;
            _lastRot = transform.localEulerAngles;
            _lastScale = transform.localScale;
            _onDown?.Invoke(this);
        }
        /// <summary>
        /// When isCheckUpdatePos is false the picked state is left as it was, for example as
        /// SetSelect or SetUnselect set it, and only the callback runs.
        /// </summary>
        private void DragItemBeginDrag(DragEvent3D dragEvent3D)
        {
            if (isCheckUpdatePos)
            {
                PointerEventData ped = dragEvent3D.PointerEventData;
                // Pick-up rule on the movement delta: either an upward move steeper than |dx|
                // times Mathf.Tan(10), about 0.648, or a move aimed within 10 degrees of the line
                // from the pointer to the screen centre. Example: delta (1, 2) passes because 2 >
                // 0.648; delta (5, -1) fails the first test and is picked only if it points at the
                // centre.
                if ((ped.delta.y > 0 && ped.delta.y > Mathf.Abs(ped.delta.x) * Mathf.Tan(10)) ||
                    (ped.delta.y < Mathf.Abs(ped.delta.x) * Mathf.Tan(10) && Vector2.Angle(_screenCenter - (Vector2)Input.mousePosition, ped.delta) < 10))
                {
                    isSelect = true;
                    dragEvent3D.SetUpdatePositionState(true);
                }
                else
                {
                    transform.localPosition = _lastPos;
                    transform.localEulerAngles = _lastRot;
                    transform.localScale = _lastScale;
                    isSelect = false;
                    dragEvent3D.SetUpdatePositionState(false);
                }
            }
            _onBeginDrag?.Invoke(this);
        }
        /// <summary>
        /// While picked, dragOffset is added to the world position on every drag callback.
        /// Otherwise the press pose is reapplied each time, which pins an item that was not picked
        /// up.
        /// </summary>
        private void DragItem(DragEvent3D dragEvent3D)
        {
            if (isSelect)
            {
                transform.position += dragOffset;
            }
            else
            {
                transform.localPosition = _lastPos;
                transform.localEulerAngles = _lastRot;
                transform.localScale = _lastScale;
            }
            _onDrag?.Invoke(this);
        }
        /// <summary>
        /// The end callback runs before the state is reset, so a listener still sees isSelect as it
        /// was during the drag. Position following is then turned off through the stored dragEvent.
        /// </summary>
        private void EndDragItem(DragEvent3D dragEvent3D)
        {
            _onEndDrag?.Invoke(this);
            dragEvent.SetUpdatePositionState(false);
            if (isSelect)
            {
                isSelect = false;
                if (isAutoBack)
                {
                    Back();
                }
            }
            else
            {
                transform.localPosition = _lastPos;
                transform.localEulerAngles = _lastRot;
                transform.localScale = _lastScale;
            }
        }
        public void SetIsCheckUpdatePos(bool state)
        {
            isCheckUpdatePos = state;
        }
        /// <summary>
        /// Forces the picked state and turns the direction test back on; SetUnselect does the
        /// reverse and sets layer 23 instead of 8.
        /// </summary>
        public void SetSelect()
        {
            isCheckUpdatePos = true;
            isSelect = true;
            Utility.ChangeLayer(transform, 8);
        }
        public void SetUnselect()
        {
            isCheckUpdatePos = false;
            isSelect = false;
            Utility.ChangeLayer(transform, 23);
        }
        /// <summary>
        /// Returns to the pose recorded in InitDrag. EndDragItem calls it only when an item that
        /// was picked up is released with isAutoBack set.
        /// </summary>
        public virtual void Back()
        {
            transform.localPosition = _oriPos;
            transform.localScale = Vector3.one * _oriScale;
            transform.localEulerAngles = _oriAngle;
        }
        /// <summary>
        /// With isOffset the world position shifts by dragOffset and the local rotation becomes
        /// dragAngle. The scale becomes dragScale either way, the same on all axes.
        /// </summary>
        public void SetSelectState(bool isOffset = true)
        {
            if (isOffset)
            {
                transform.position += dragOffset;
                transform.localEulerAngles = dragAngle;
            }
            transform.localScale = Vector3.one * dragScale;
        }
        protected DragItemBaseWidget(Transform transform)
            :base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
