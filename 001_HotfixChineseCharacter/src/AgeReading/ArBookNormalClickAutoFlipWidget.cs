/*
 * Toggles between automatic and manual page flipping, swapping the two mode icons and showing a
 * toast for the new mode. Presses that come within half a second of _downTime show a "too
 * frequent" toast instead of toggling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 自动翻页按键
    /// </summary>
    public class ArBookNormalClickAutoFlipWidget : ArNormalClickBaseWidget
    {

        private int _clickTime = 0;

        #region 变量定义
        private GameObject _handObj;
        private GameObject _autoObj;
        #endregion

        #region 组件生命周期方法

        protected override void Initialize()
        {
            base.Initialize();
            _isIgnoreSound = true;
        }

        #endregion

        private bool _isAutoFlip = true;

        public bool IsAutoFlip => _isAutoFlip;

        /// <summary>
        /// Forces auto mode and its icon whatever the current state, without a toast.
        /// </summary>
        public void SetDefaultState()
        {
            _isAutoFlip = true;
            _autoObj.SetActive(true);
            _handObj.SetActive(false);
        }

        protected override bool CheckIsIgnoreDown()
        {
            // Returns true, after a toast, when under 0.5 s has passed since _downTime; otherwise
            // returns false.
            if (Time.time - _downTime < 0.5f)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_toast","操作频繁，请稍后再试试吧");
                XPI.Log.Info("操作频繁，请稍后再试试吧");
                return true;
            }
            
            return  false;
        }
        
        protected override void OnClickAction(PointerEventData data)
        {
            // The mode, icons and toast are switched before base.OnClickAction runs.
            if (_isAutoFlip)
            {
                _isAutoFlip = false;
                _autoObj.SetActive(false);
                _handObj.SetActive(true);
                AppCore.Facade.SendNotification("appcmd_show_simple_toast","已切换到手动翻页");
                XPI.Log.Info("已切换到手动翻页");
            }
            else
            {
                _isAutoFlip = true;
                _autoObj.SetActive(true);
                _handObj.SetActive(false);
                AppCore.Facade.SendNotification("appcmd_show_simple_toast","已切换到自动翻页");
                XPI.Log.Info("已切换到自动翻页");
            }
            base.OnClickAction(data);
        }
        #region 查找组件


        protected ArBookNormalClickAutoFlipWidget(Transform transform) : base(transform) { }


        /// <summary>
        /// ！！！自动生成！！！
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _handObj=BaseView.FindObject("手动", transform);
            _autoObj=BaseView.FindObject("自动", transform);
        }
        #endregion
    }
}
