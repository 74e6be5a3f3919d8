/*
 * Wraps a button on the widget's own transform and forwards its clicks to a single callback that
 * the owner sets. A check-mark child is shown or hidden by the owner, not by the click itself.
 */
namespace Hotfix.ChineseCharacter.ParentCenter
{
    using System;
    using XPI;
    using UnityEngine;
    using UnityEngine.UI;
    
    public class SelectAllWidget : BaseWidget
    {
        public Button Cur_Button { get; private set; }
        public GameObject SelectedObj { get; private set; }
        
        /// <summary>
        /// Only one callback is held; each SetClickCallback call replaces the previous one, and
        /// clicks before any call do nothing.
        /// </summary>
        private Action _onClickCallback;

        public void SetClickCallback(Action clickAction)
        {
            _onClickCallback = clickAction;
        }
        
        public void SelectedBtn(bool isSelect)
        {
            SelectedObj.SetActive(isSelect);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // The listener is added here and removed in OnDispose, so one widget instance never
            // keeps a stale handler after disposal.
            Cur_Button.onClick.AddListener(OnClickBtn);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            Cur_Button.onClick.RemoveAllListeners();
        }
        
        private void OnClickBtn()
        {
            _onClickCallback?.Invoke();
        }
        
        #region Finder

        protected SelectAllWidget(UnityEngine.Transform trans) : 
                base(trans)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Cur_Button = this.transform.GetComponent<Button>();
            SelectedObj = BaseView.FindObject("选中勾", this.transform);
        }
        #endregion
    }
}
