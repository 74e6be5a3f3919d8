/*
 * Wraps a UGUI Button. A click plays a sound unless that is turned off, then invokes one stored
 * callback. Scale() attaches a ScaleWidget pulse to the same transform; a press stops the pulse
 * and a release restarts it. Initialize relies on `_btn`, which InitFinder fetches.
 */
using System;
using static Hotfix.AppCore;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix
{
    public class UIBtnWidget : BaseWidget
    {
        /// <summary>
        /// Set to true in Initialize, so it can only be turned off after initialization.
        /// </summary>
        public bool isAutoPlayClickSound; // 是否默认播放点击音效
        /// <summary>
        /// Taken from the Button's object in Initialize. It is used directly by SetAnimEnable.
        /// </summary>
        public Animator btnAnim; // 动画组件，可played和pausa来控制道具的动画播放
        private Button _btn;
        private Action _clickCallback;
        private ScaleWidget _scaleWidget;
        private UGUIEventHandleData[] _eventDatas;

        protected UIBtnWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            isAutoPlayClickSound = true;

            btnAnim = _btn.GetComponent<Animator>();
            _btn.onClick.AddListener(ClickBtn);

            _eventDatas = new[]
            {
                new UGUIEventHandleData(UGUIEventName.MouseDown, DownBtn),
                new UGUIEventHandleData(UGUIEventName.MouseUp, UpBtn),
            };
            gameObject.HandleUGUIEvents(_eventDatas);
        }

        private void DownBtn(PointerEventData obj)
        {
            if (_scaleWidget != null)
            {
                // StopFlow freezes the pulse at a fixed point in its cycle, so the button stops
                // pulsing while held.
                _scaleWidget.StopFlow();
            }
        }

        private void UpBtn(PointerEventData obj)
        {
            // Guards against a release that arrives after disposal.
            if (null != gameObject && !IsDisposed)
            {
                if (_scaleWidget != null)
                {
                    _scaleWidget.StartFlow();
                }
            }
        }

        private void ClickBtn()
        {
            if (null != gameObject && !IsDisposed)
            {
                if (isAutoPlayClickSound)
                {
                    Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg", false);
                }

                _clickCallback?.Invoke();
            }
        }


        protected override void InitFinder()
        {
            base.InitFinder();
            _btn = transform.GetComponent<Button>();
        }

        /// <summary>
        /// Replaces any earlier callback; only one is kept.
        /// </summary>
        public void AddClickListener(Action cb)
        {
            _clickCallback = cb;
        }

        public void SetEnable(bool isEnable)
        {
            // Disables only the Button component, which stops onClick from firing.
            _btn.enabled = isEnable;
        }

        public void SetAnimEnable(bool isEnable)
        {
            btnAnim.enabled = isEnable;
        }
        public void Scale()
        {
            // Created on first use, on the button's own transform.
            if (_scaleWidget == null)
            {
                _scaleWidget = this.AddWidget<ScaleWidget>(transform);
            }

            _scaleWidget.StartFlow();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes every runtime onClick listener, including any added outside this widget.
            _btn.onClick.RemoveAllListeners();
            gameObject.UnHandleUGUIEvents(_eventDatas);
        }
    }
}
