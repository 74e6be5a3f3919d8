/*
 * Binds the course panel window's prefab to code. InitFinder resolves the title text, the scroll
 * area with its content rect, the award panel object and the courseware download button by path
 * under the window. InitMediator then creates the panel's mediator and registers an
 * AwardPanelWidget on the award panel before wiring the mediator to this view. The mediator and
 * widget reach those objects only through the properties set here.
 */
namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    /// <summary>
    /// UI_Wnd_CoursePanelView
    /// </summary>
    public class UI_Wnd_CoursePanelView : WindowView
    {
        public const string AB = "connectingcourses.seg/prefab/ui_wnd_coursepanel.prefab";

        /// <summary>
        /// 标题/Text (TMP)
        /// </summary>
        public UnityEngine.GameObject TitleText { get; private set; }
        public TMPro.TextMeshProUGUI TitleText_TextMeshProUGUI { get; private set; }
        
        /// <summary>
        /// 课程表/内容
        /// </summary>
        public UnityEngine.GameObject ScrollTran { get; private set; }
        public UnityEngine.UI.ScrollRect ScrollTran_ScrollRect { get; private set; }
        
        /// <summary>
        /// 课程表/内容/Content
        /// </summary>
        public UnityEngine.GameObject Content { get; private set; }
        public UnityEngine.RectTransform Content_RectTransform { get; private set; }
        
        /// <summary>
        /// AwardPanel
        /// </summary>
        public UnityEngine.GameObject AwardPanel { get; private set; }
        public AwardPanelWidget AwardPanel_Widget { get; private set; }
        
        /// <summary>
        /// SafeArea/下载课件
        /// </summary>
        public UnityEngine.GameObject Kejian { get; private set; }
        public UnityEngine.UI.Button Kejian_Button { get; private set; }
        
        /// <summary>
        /// AwardPanel must already be resolved by InitFinder, because its transform is passed to
        /// AddWidget. The widget is added before InitViewMediator links the mediator to this view.
        /// </summary>
        protected override void InitMediator() 
        {
            var uiWndcoursepaneMediator = new UI_Wnd_CoursePanelMediator(this);
            AwardPanel_Widget = uiWndcoursepaneMediator.AddWidget<AwardPanelWidget>(AwardPanel.transform);
            PureMVCUtil.InitViewMediator(this, uiWndcoursepaneMediator);
        }
        
        /// <summary>
        /// Each lookup except AwardPanel is dereferenced at once, so every one of those paths must
        /// exist in the prefab.
        /// </summary>
        protected override void InitFinder() 
        {
            TitleText = BaseView.FindObject("标题/Text (TMP)", transform);
            TitleText_TextMeshProUGUI = TitleText.GetComponent<TMPro.TextMeshProUGUI>();
            ScrollTran = BaseView.FindObject("课程表/内容", transform);
            ScrollTran_ScrollRect = ScrollTran.GetComponent<UnityEngine.UI.ScrollRect>();
            Content = BaseView.FindObject("课程表/内容/Content", transform);
            Content_RectTransform = Content.GetComponent<UnityEngine.RectTransform>();
            AwardPanel = BaseView.FindObject("AwardPanel", transform);
            Kejian = BaseView.FindObject("SafeArea/下载课件", transform);
            Kejian_Button = Kejian.GetComponent<UnityEngine.UI.Button>();
        }
    }
}
