/*
 * View for the low-storage notice, loaded from the prefab at AB. InitFinder caches the close
 * button, the message text, the confirm button and its label by child name or path, and
 * InitMediator builds the mediator that sets the text and wires both buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// UI_Wnd_ParentTipView 窗口界面, 这是一个弹窗，空间不足的弹窗(家长验证，首次不通过弹窗，返回拉起设置按钮)
    /// </summary>
    public class UI_Wnd_ParentTipView : WindowView
    {
        #region 成员变量

        /// <summary>
        /// AB 路径, prefab 的名称及路径
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_parenttip.prefab";
        public UnityEngine.GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public UnityEngine.GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        public UnityEngine.GameObject Confirm { get; private set; }
        public Button Confirm_Button { get; private set; }
        public UnityEngine.GameObject Btn_title { get; private set; }
        public TextMeshProUGUI Btn_title_TextMeshProUGUI { get; private set; }
        #endregion

        #region 事件

        /// <summary>
        /// 初始化 ViewMediator
        /// </summary>
        /// <remarks>可重写此方法，以实现更多自定义的逻辑，如注册其它的 ViewMediator</remarks>
        protected override void InitMediator()
        {
            var m_Mediator = new UI_Wnd_ParentTipMediator(this);
            // The mediator receives this view so its constructor can cast viewComponent back to
            // this type.
            PureMVCUtil.InitViewMediator(this, m_Mediator);
        }

        /// <summary>
        /// 初始化组件查找器
        /// </summary>
        protected override void InitFinder()
        {
            Close = BaseView.FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();
            Title = BaseView.FindObject("title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
            // The confirm object is found by its prefab name, and its label by a path beneath it,
            // so renaming either in the prefab breaks these lookups.
            Confirm = BaseView.FindObject("确定按钮", transform);
            Confirm_Button = Confirm.GetComponent<Button>();
            Btn_title = BaseView.FindObject("确定按钮/btn_title", transform);
            Btn_title_TextMeshProUGUI = Btn_title.GetComponent<TextMeshProUGUI>();
        }
        
        #endregion
    }
}
