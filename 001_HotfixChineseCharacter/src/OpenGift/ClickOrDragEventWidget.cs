/*
 * Turns pointer presses, drags and releases on the widget's GameObject into world points on a
 * collider whose name contains "dragPlane", and sorts each drag into a direction. Init must be
 * called with the event camera first: it registers the three handlers and converts edgeLimit from
 * reference units into pixel margins. A press records lastPos, a drag clamps the pointer inside
 * the margins and raycasts to fill curPosScreen and direction, and a release stores the final
 * point in lastPos. Callbacks from SetDownUpCallback fire in each phase.
 */
using System;
using Babybus.Evo.Gestures;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class ClickOrDragEventWidget : BaseWidget
    {
        // 四周滑动限制
        public Vector4 edgeLimit = new Vector4(30, 30, 30, 30);
        /// <summary>
        /// Despite the name, this holds a world-space hit point on the drag plane, not a screen
        /// position.
        /// </summary>
        public Vector3 curPosScreen;

        /// <summary>
        /// 0 means +x, 1 means -x, 2 means +z and 3 means -z, all measured from lastPos; -1 means
        /// the point has moved no more than 0.25 units.
        /// </summary>
        public int direction;
        /// <summary>
        /// Set on press and release but not during a drag, so direction is always measured from the
        /// press point.
        /// </summary>
        public Vector3 lastPos;
        private Vector2 _screenSize;

        private Action<DragEvent3D> _downCallback;
        private Action<DragEvent3D> _upCallback;
        private Action<DragEvent3D> _dragCallback;
        private Ray _ray;
        private Vector2 _screenPos;
        private bool _isDown;
        private Camera _eventCam;

        protected ClickOrDragEventWidget(Transform transform) : base(transform)
        {
        }

        public void Init(Camera cam)
        {
            gameObject.OnDrag3D(cam, OnPointerDown, OnDrag, OnPointerUp);
            // SetLimit reads Screen size, so the margins match the resolution at the time Init
            // runs.
            _eventCam = cam;
            SetLimit();
        }

        /// <summary>
        /// 设置屏幕四周限制
        /// </summary>
        private void SetLimit()
        {
            // 按屏幕比例x,y,z,w
            var scaleLimit = edgeLimit / 300;

            // Each reference unit becomes 1/300 of the screen side, and the bottom margin (w) is
            // doubled; with the default 30s on 1920x1080 this gives x=192, y=192, z=108, w=216.
            edgeLimit = new Vector4(Screen.width * scaleLimit.x, Screen.width * scaleLimit.y, Screen.height * scaleLimit.z, Screen.height * scaleLimit.w * 2);
            _screenSize = new Vector2(Screen.width, Screen.height);
        }

        public void OnPointerDown(DragEvent3D eventData)
        {
            // A second press before a release is ignored, so the first press keeps ownership of
            // the drag.
            if (_isDown) return;
            _isDown = true;
            _ray = _eventCam.ScreenPointToRay(eventData.PointerEventData.position);
            // Rays reach 100 units; the first hit in array order whose collider name contains
            // "dragPlane" is used, and with no such hit lastPos keeps its old value.
            var allHits = Physics.RaycastAll(_ray, 100);
            for (var i = 0; i < allHits.Length; i++)
            {
                if (allHits[i].collider.name.Contains("dragPlane"))
                {
                    lastPos = allHits[i].point;
                    break;
                }
            }

            curPosScreen = lastPos;
            // Cleared so a press alone never reports a direction.
            direction = -1;

            _downCallback?.Invoke(eventData);
        }

        public void OnPointerUp(DragEvent3D eventData)
        {
            // Releases without a matching press are ignored, and so are drags in OnDrag.
            if (!_isDown) return;
            _isDown = false;
            _ray = _eventCam.ScreenPointToRay(eventData.PointerEventData.position);
            var allHits = Physics.RaycastAll(_ray, 100);
            for (var i = 0; i < allHits.Length; i++)
            {
                if (allHits[i].collider.name.Contains("dragPlane"))
                {
                    lastPos = allHits[i].point;
                    break;
                }
            }

            _upCallback?.Invoke(eventData);
        }

        public void OnDrag(DragEvent3D eventData)
        {
            if (!_isDown) return;
            // The callback runs before curPosScreen and direction are updated, so it sees the
            // values from the previous drag event.
            _dragCallback?.Invoke(eventData);
            _screenPos = eventData.PointerEventData.position;

            // Clamps x to [edgeLimit.x, width - edgeLimit.y] and y to [edgeLimit.w, height -
            // edgeLimit.z]; on 1920x1080 with the defaults that is x in [192, 1728] and y in [216,
            // 972].
            if (_screenPos.x < edgeLimit.x)
            {
                _screenPos.x = edgeLimit.x;
            }
            else if (_screenPos.x > _screenSize.x - edgeLimit.y)
            {
                _screenPos.x = _screenSize.x - edgeLimit.y;
            }

            if (_screenPos.y < edgeLimit.w)
            {
                _screenPos.y = edgeLimit.w;
            }
            else if (_screenPos.y > _screenSize.y - edgeLimit.z)
            {
                _screenPos.y = _screenSize.y - edgeLimit.z;
            }

            _ray = _eventCam.ScreenPointToRay(_screenPos);
            var allHits = Physics.RaycastAll(_ray, 100);
            for (var i = 0; i < allHits.Length; i++)
            {
                if (allHits[i].collider.name.Contains("dragPlane"))
                {
                    curPosScreen = allHits[i].point;
                    break;
                }
            }

            // Example: lastPos (0,0,0) and curPosScreen (0.3,0,0.1) give a distance near 0.32,
            // above 0.25; |x| beats |z| and x is positive, so direction becomes 0. When |x| equals
            // |z|, the z branch decides.
            if (Vector3.Distance(lastPos, curPosScreen) > 0.25f)
            {
                var pos = curPosScreen - lastPos;
                if (Mathf.Abs(pos.x) > Mathf.Abs(pos.z))
                {
                    if (pos.x > 0)
                    {
                        direction = 0;
                    }
                    else if (pos.x < 0)
                    {
                        direction = 1;
                    }
                    else
                    {
                        direction = -1;
                    }
                }
                else
                {
                    if (pos.z > 0)
                    {
                        direction = 2;
                    }
                    else if (pos.z < 0)
                    {
                        direction = 3;
                    }
                    else
                    {
                        direction = -1;
                    }
                }
            }
            else
            {
                direction = -1;
            }
        }

        public void SetDownUpCallback(Action<DragEvent3D> onDownCallback, Action<DragEvent3D> onUpCallback, Action<DragEvent3D> onDragCallback)
        {
            _downCallback = onDownCallback;
            _upCallback = onUpCallback;
            _dragCallback = onDragCallback;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
