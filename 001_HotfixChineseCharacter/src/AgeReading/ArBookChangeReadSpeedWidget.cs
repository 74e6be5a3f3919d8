/*
 * A reading-speed panel with three speed buttons (slow, default, fast) and a close button, each
 * found by its child object name. Clicking a speed button stores the speed, refreshes every
 * button's selected look and shows a click mask. After a short delay it hands the speed to the
 * owner's callback and hides the mask. InitReadSpeedPanel must run before SetDefaultSpeed or any
 * click, because it builds the button array, and _clickMask is filled in by InitFinder.
 */
using System;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 改变绘本朗读速度组件
    /// </summary>
    public class ArBookChangeReadSpeedWidget : BaseWidget
    {
        private ArBookChangeButtonWidget[] _buttonArrays;//朗读速度选择组件
        private ArNormalClickBaseWidget _closeButtonWidget;//关闭组件
        private AgeReadingProxy.PicBookReadSpeed _readSpeed;//当前选中的速度
        private Action _closeCallback;//关闭组件的回调
        private Action<AgeReadingProxy.PicBookReadSpeed> _changeSpeedCallback;//改变速度的回调
        private GameObject _clickMask;//点击遮罩

        public void InitReadSpeedPanel(Action closeCallback, Action<AgeReadingProxy.PicBookReadSpeed> changeSpeedCallback)
        {
            _closeCallback = closeCallback;
            _changeSpeedCallback = changeSpeedCallback;
            _readSpeed = AgeReadingProxy.PicBookReadSpeed.默认;
            // The array order is slow, default, fast, following the child names; each button
            // reports its own speed back through OnClickChangeSpeedCallback.
            _buttonArrays = new ArBookChangeButtonWidget[3];
            _buttonArrays[0] = AddWidget<ArBookChangeButtonWidget>(FindObject("慢速", transform).transform);
            _buttonArrays[1] = AddWidget<ArBookChangeButtonWidget>(FindObject("默认", transform).transform);
            _buttonArrays[2] = AddWidget<ArBookChangeButtonWidget>(FindObject("快速", transform).transform);
            for (int i = 0; i < _buttonArrays.Length; i++)
            {
                _buttonArrays[i].InitCallback(OnClickChangeSpeedCallback);
            }
            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(FindObject("关闭", transform).transform);
            _closeButtonWidget.SetClickCallback(OnClickCloseCallback);            
        }

        /// <summary>
        /// Resets only the selection display to the default speed; unlike a click, it does not
        /// invoke the change-speed callback.
        /// </summary>
        public void SetDefaultSpeed()
        {
            _readSpeed = AgeReadingProxy.PicBookReadSpeed.默认;
            for (int i = 0; i < _buttonArrays.Length; i++)
            {
                _buttonArrays[i].CheckSelectState(_readSpeed);
            }
        }
        private void OnClickChangeSpeedCallback(AgeReadingProxy.PicBookReadSpeed readSpeed)
        {
            _readSpeed = readSpeed;
            // The mask is shown here and hidden only when the delayed callback below runs.
            _clickMask.SetActive(true);
            for (int i = 0; i < _buttonArrays.Length; i++)
            {
                _buttonArrays[i].CheckSelectState(readSpeed);
            }
            // After 0.125 seconds the owner receives _readSpeed as it is at that moment, so a
            // second click within the delay decides the value passed.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _changeSpeedCallback?.Invoke(_readSpeed);
                _clickMask.SetActive(false);
            }, 0.125f, true);
        }     
        private void OnClickCloseCallback()
        {
            _closeCallback?.Invoke();
        }        
        public void ShowPanel()
        {
            gameObject.SetActive(true);
        }     
        public void HidePanel()
        {
            gameObject.SetActive(false);
        }     
        protected override void InitFinder()
        {
            base.InitFinder();
            _clickMask = FindObject("ClickMask", transform);
        }

        protected ArBookChangeReadSpeedWidget(Transform transform) : base(transform)
        {
           
        }

    }

}
