/*
 * View for the offline notice, loaded from the prefab at AB. InitFinder caches the close, title,
 * continue and settings objects and their buttons by child name, and InitMediator builds the
 * mediator that wires them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 这是一个离线操作提示窗口1
    /// </summary>
    public class UI_Wnd_OfflineTipView : WindowView
    {
        #region 成员变量

        /// <summary>
        /// AB 路径, prefab 的名称及路径
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_offlinetip.prefab";
        public UnityEngine.GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }

        public UnityEngine.GameObject Title { get; private set; }

        public UnityEngine.GameObject Continue { get; private set; }
        public Button Continue_Button { get; private set; }

        public UnityEngine.GameObject Setting { get; private set; }
        public Button Setting_Button { get; private set; }
        #endregion

        #region 事件

        /// <summary>
        /// 初始化 ViewMediator
        /// </summary>
        /// <remarks>可重写此方法，以实现更多自定义的逻辑，如注册其它的 ViewMediator</remarks>
        protected override void InitMediator()
        {
            var m_Mediator = new UI_Wnd_OfflineTipMediator(this);
            // The mediator receives this view so its constructor can cast viewComponent back to
            // this type.
            PureMVCUtil.InitViewMediator(this, m_Mediator);
        }

        /// <summary>
        /// 初始化组件查找器
        /// </summary>
        protected override void InitFinder()
        {
            // Child names must match the prefab exactly, including the lowercase "title". Title
            // has no component fetched, since the mediator only adjusts its RectTransform.
            Close = BaseView.FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();
            Title = BaseView.FindObject("title", transform);
            Continue = BaseView.FindObject("Continue", transform);
            Continue_Button = Continue.GetComponent<Button>();
            Setting = BaseView.FindObject("Setting", transform);
            Setting_Button = Setting.GetComponent<Button>();
        }

        #endregion
    }
}
