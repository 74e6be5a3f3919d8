/*
 * Makes a scene object act as a button that can also be dragged. A press scales the object to 1.3
 * times its original size and plays a sound. A release restores the size and invokes the click
 * callback, unless a drag happened since that press. Drag handlers are registered only once
 * CheckDrag is called, and `isOnlyClick` turns all drag handling off. When the app pauses, the
 * code fakes the end of an open drag and a release. Dispose kills the transform's tweens and
 * unregisters both handler arrays.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix
{
    public class ObjBtnWidget : BaseWidget
    {
        /// <summary>
        /// When true, the drag handlers return at once and every release counts as a click.
        /// </summary>
        public bool isOnlyClick; //是否只能点击
        /// <summary>
        /// Only the X scale is captured, and it is applied to all three axes; with an X scale of
        /// 0.5, a press sets the scale to 0.65 on every axis.
        /// </summary>
        private float _oriScale;
        private UGUIEventHandleData[] _clickDatas;
        private UGUIEventHandleData[] _dragDatas;
        private Action<ObjBtnWidget> _click;
        private Action<PointerEventData> _beginDrag;
        private Action<PointerEventData> _drag;
        private Action<PointerEventData> _endDrag;
        /// <summary>
        /// Filled lazily by SetEnable. Protected so that subclasses can read it.
        /// </summary>
        protected Collider[] _colls;
        /// <summary>
        /// True from press until release. OnApplicationPause uses it to decide whether to fake a
        /// release.
        /// </summary>
        private bool _isDowning;
        private bool _isDragging;
        /// <summary>
        /// Set on begin-drag and cleared on the next press; while it is set, UpBtn suppresses the
        /// click.
        /// </summary>
        private bool _isDragged;


        protected ObjBtnWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();

            isOnlyClick = false;

            _oriScale = transform.localScale.x;
            _clickDatas = new[]
            {
                new UGUIEventHandleData(UGUIEventName.MouseDown, DownBtn),
                new UGUIEventHandleData(UGUIEventName.MouseUp, UpBtn),
            };
            //应用状态回调
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            // The same array is kept in `_clickDatas` so that OnDispose can unregister exactly
            // these handlers.
            gameObject.HandleUGUIEvents(_clickDatas);
        }
        public void SetEnable(bool isEnable)
        {
            if (_colls == null)
            {
                // Cached on the first call, so colliders added under the object later are never
                // toggled.
                _colls = gameObject.GetComponentsInChildren<Collider>();
            }

            for (int i = 0; i < _colls.Length; i++)
            {
                _colls[i].enabled = isEnable;
            }
        }
        public void PlayShow(Action callback)
        {
            // Starts 2 world units higher at zero scale. Over 0.5 s it grows with overshoot to the
            // original scale, then over the next 0.5 s it bounces 2 units back down, 1 s in total.
            transform.Translate(0, 2f, 0, Space.World);
            transform.localScale = Vector3.zero;

            var seq = DOTween.Sequence();
            seq.Append(transform.DOScale(_oriScale, 0.5f).SetEase(Ease.OutBack))
                .Append(transform.DOBlendableMoveBy(Vector3.up * -2, 0.5f).SetEase(Ease.OutBounce))
                .OnComplete(() =>
                {
                    if (this != null)
                    {
                        callback?.Invoke();
                    }
                })
                .SetTarget(transform);
        }

        public void SetClickCallback(Action<ObjBtnWidget> cb)
        {
            _click = cb;
        }

        private void DownBtn(PointerEventData obj)
        {
            // Stops a running show animation or other transform tween before the press scale is
            // applied.
            transform.DOKill();
            _isDowning = true;
            // A new press starts with no drag recorded, so a press and release without a drag
            // counts as a click.
            _isDragged = false;
            transform.localScale = Vector3.one * _oriScale * 1.3f;
            Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg", false);
        }

        private void UpBtn(PointerEventData obj)
        {
            transform.DOKill();
            transform.localScale = Vector3.one * _oriScale;
            if (isOnlyClick || !_isDragged)
            {
                _click?.Invoke(this);
            }
            _isDowning = false;
        }

        /// <summary>
        /// Handlers are registered only on the first call. Later calls only replace the three
        /// callbacks.
        /// </summary>
        public void CheckDrag(Action<PointerEventData> beginDrag, Action<PointerEventData> drag, Action<PointerEventData> endDrag)
        {
            if (this._dragDatas == null)
            {
                _dragDatas = new[]
                {
                    new UGUIEventHandleData(UGUIEventName.BeginDrag, BeginDrag),
                    new UGUIEventHandleData(UGUIEventName.Drag, Drag),
                    new UGUIEventHandleData(UGUIEventName.EndDrag, EndDrag),
                };
                gameObject.HandleUGUIEvents(_dragDatas);
            }

            this._beginDrag = beginDrag;
            this._drag = drag;
            this._endDrag = endDrag;
        }

        private void BeginDrag(PointerEventData ed)
        {
            if (isOnlyClick) return;
            _isDragging = true;
            _isDragged = true;
            // Undoes the 1.3x press enlargement, so the object is dragged at its normal size.
            transform.localScale = Vector3.one * _oriScale;
            _beginDrag?.Invoke(ed);
        }

        private void Drag(PointerEventData ed)
        {
            if (isOnlyClick) return;
            _drag?.Invoke(ed);
        }

        private void EndDrag(PointerEventData ed)
        {
            if (isOnlyClick) return;
            _endDrag?.Invoke(ed);
            _isDragging = false;
        }
        private void OnApplicationPause(object pause)
        {
            // The pause flag arrives boxed and must be a bool, or the cast throws.
            if ((bool)pause)
            {
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                // Cleared before UpBtn, so a press still held when the app pauses invokes the
                // click callback even if a drag was in progress.
                _isDragged = false;
                if (_isDragging)
                {
                    // The synthetic end-drag runs before the synthetic release. The
                    // PointerEventData is empty, with no real pointer position.
                    EndDrag(pointerEventData);
                }
                if (_isDowning)
                {
                    UpBtn(pointerEventData);
                }
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            transform.DOKill();
            if (this._clickDatas != null)
            {
                gameObject.UnHandleUGUIEvents(_clickDatas);
            }
            if (this._dragDatas != null)
            {
                gameObject.UnHandleUGUIEvents(_dragDatas);
            }
            
        }
    }
}
