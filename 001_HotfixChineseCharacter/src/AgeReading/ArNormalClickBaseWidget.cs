/*
 * Base for tappable AR buttons. Pointer down records the press position and time, scales the
 * button up and plays a click sound; pointer up scales it back and fires the click only if the
 * pointer moved no more than 30 units. Show and Hide toggle the object and register or unregister
 * OnPressEscape with the back-key handler, and a disable hook also unregisters, so the back key
 * acts like a click only while the button is shown. _isBind keeps the handler from being
 * registered twice or removed when it was not added.
 */
using System;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    // 通用按钮-定义一个基类，用于实现返回键的相关功能
    public class ArNormalClickBaseWidget : BaseWidget
    {
        /// <summary>
        /// These instances are kept so the same handlers can be unregistered in OnDispose.
        /// </summary>
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        protected bool _isClicking = false;
        protected bool _isIgnoreSound = false;
        protected Vector3 _downPos;
        protected float _downTime;
        /// <summary>
        /// Captured in Initialize; a press scales to 1.2 times this value and a release goes back
        /// to it.
        /// </summary>
        protected Vector3 _oriScale;

        protected Action _clickCallback;

        private bool _isBind = false;

        protected bool _isCanClick = true;

        protected ArNormalClickBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            _oriScale = transform.localScale;

            // If the object is disabled by other code, the back-key handler is still removed.
            gameObject.HandleOnDisableEvent(UnBindEscapeHandle);
        }

        /// <summary>
        /// 设置点击回调
        /// </summary>
        /// <param name="clickCallback"></param>
        public void SetClickCallback(Action clickCallback)
        {
            _clickCallback = clickCallback;
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
                gameObject.UnHandleOnDisableEvent(UnBindEscapeHandle);
            }

            // Runs even when gameObject is already gone, so the back-key handler does not outlive
            // the widget.
            UnBindEscapeHandle();
        }

        /// <summary>
        /// 设置是否可被点击
        /// </summary>
        /// <param name="isCanClick"></param>
        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        /// <summary>
        /// 设置点击声音
        /// </summary>
        /// <param name="isIgnoreSound"></param>
        public void SetIsIgnoreSound(bool isIgnoreSound)
        {
            _isIgnoreSound = isIgnoreSound;
        }

        protected virtual void ClickDown(PointerEventData data)
        {
            // Presses within 0.1 s of the last accepted press are ignored, because _downTime is
            // only updated past this check.
            if (!_isCanClick || CheckIsIgnoreDown())
            {
                return;
            }

            _downPos = data.position;
            _downTime = Time.time;
            _isClicking = true;

            // DOKill stops any running scale tween, so press and release tweens do not fight over
            // the scale.
            transform.DOKill();
            transform.DOScale(_oriScale * 1.2f, 0.125f).SetLink(gameObject);

            if (!_isIgnoreSound)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            }
        }

        protected virtual void ClickUp(PointerEventData data)
        {
            // A release with no accepted press, such as one made while clicks were disabled, does
            // nothing.
            if (!_isClicking)
            {
                return;
            }

            _isClicking = false;
            transform.DOKill();
            transform.DOScale(_oriScale, 0.125f).SetLink(gameObject);

            // The scale goes back even when the click is then cancelled because the pointer moved.
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }

            OnClickAction(data);
        }

        protected virtual void OnClickAction(PointerEventData data)
        {
            _clickCallback?.Invoke();
        }

        /// <summary>
        /// 检查是否忽略Click
        /// </summary>
        /// <param name="currentPos"></param>
        /// <returns></returns>
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // For example, a press at (100,100) and a release at (120,125) are about 32 apart,
            // which is more than 30, so there is no click.
            if (Vector3.Distance(currentPos, _downPos) > 30)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否忽略按下事件
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckIsIgnoreDown()
        {
            if (Time.time - _downTime < 0.1f)
            {
                return true;
            }

            return false;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            BindEscapeHandler();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            UnBindEscapeHandle();
        }

        /// <summary>
        /// 绑定返回键回调
        /// 点击关闭按钮时也需绑定返回键回调
        /// 如果界面一开始时显示，则会在构造时调用
        /// </summary>
        public void BindEscapeHandler()
        {
            if (_isBind)
            {
                return;
            }

            // The flag is set even when the back-button switch is off, so later calls to
            // UnBindEscapeHandle stay balanced.
            _isBind = true;

            //返回键开关打开时注册返回键
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 解绑返回键回调
        /// 点击关闭按钮时也需解除绑定返回键回调
        /// </summary>
        public void UnBindEscapeHandle()
        {
            if (!_isBind)
            {
                return;
            }

            _isBind = false;

            //返回键开关打开时注销返回键
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Dispose时UI已经被销毁了，不适用于子类的业务逻辑处理
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnPressEscape()
        {
            // The back key runs the same callback as a tap.
            _clickCallback?.Invoke();
            return true;
        }
    }
}
