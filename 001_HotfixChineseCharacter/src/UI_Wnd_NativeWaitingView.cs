/*
 * View for the waiting window, loaded from the prefab at AB. InitFinder caches the spinner
 * graphic, the prompt text object and the background mask by child name, and InitMediator builds
 * the mediator that reads these properties.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{

    /// <summary>
    /// UI_Wnd_NativeWaitingView 窗口界面, 全局等待菊花转界面窗口
    /// </summary>
    public class UI_Wnd_NativeWaitingView : WindowView
    {
        #region 成员变量

        /// <summary>
        /// AB 路径, prefab 的名称及路径
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_nativewaiting.prefab";
        public UnityEngine.GameObject LoadingView { get; private set; }
        public RectTransform LoadingView_RectTransform { get; private set; }
        public UnityEngine.GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }
        public UnityEngine.GameObject Mask { get; private set; }
        public UnityEngine.UI.Image Mask_Image { get; private set; }
        #endregion

        #region 事件

        /// <summary>
        /// 初始化 ViewMediator
        /// </summary>
        /// <remarks>可重写此方法，以实现更多自定义的逻辑，如注册其它的 ViewMediator</remarks>
        protected override void InitMediator()
        {
            var m_Mediator = new UI_Wnd_NativeWaitingMediator(this);
            // The mediator receives this view so its constructor can cast viewComponent back to
            // this type.
            PureMVCUtil.InitViewMediator(this, m_Mediator);
        }

        /// <summary>
        /// 初始化组件查找器
        /// </summary>
        protected override void InitFinder()
        {
            // The child names "LoadingView", "Text (TMP)" and "Mask" must match the prefab, since
            // each component lookup uses the found object directly. Info is the text object
            // itself.
            LoadingView = BaseView.FindObject("LoadingView", transform);
            LoadingView_RectTransform = LoadingView.GetComponent<RectTransform>();
            Info = BaseView.FindObject("Text (TMP)", transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();
        }
       
        #endregion
    }
}
