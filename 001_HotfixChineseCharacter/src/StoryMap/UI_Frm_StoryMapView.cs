/*
 * Binds the story map window's prefab objects to properties and attaches widget controllers to
 * five of them. InitFinder looks up each child by a slash path under this view's transform and
 * caches Button and Text components from some of the found objects. InitMediator then builds one
 * UI_Frm_StoryMapMediator, adds the five widgets on the matching transforms, and hands view and
 * mediator to PureMVCUtil.InitViewMediator. InitMediator dereferences objects that InitFinder
 * assigns, so InitFinder must run first.
 */
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Frm_StoryMapView : WindowView
    {
        /// <summary>
        /// Each widget property is set once, in InitMediator, from the mediator's AddWidget on the
        /// transform of the found object with the same prefix.
        /// </summary>
        public LearningPlanButtonWidget LearningPlan_Widget { get; private set; }
        public PlayerInfoWidget PlayerInfo_Widget { get; private set; }
        public MemberCenterEntranceWidget MemberCenterEntrance_Widget { get; private set; }
        public AREntranceWidget AREntrance_Widget { get; private set; }
        public ConnectCourseWidget ConnectCourse_Widget { get; private set; }

        public const string AB = "_com#storymap/prefab/ui/ui_frm_storymap.prefab";
        public UnityEngine.GameObject LeftTop { get; private set; }
        public UnityEngine.GameObject LearningPlan { get; private set; }
        public UnityEngine.GameObject TopCenter { get; private set; }
        public UnityEngine.GameObject RightTop { get; private set; }
        public UnityEngine.GameObject ParentCenterButton { get; private set; }
        public UnityEngine.UI.Button ParentCenterButton_Button { get; private set; }
        public UnityEngine.GameObject ParentGuideButton { get; private set; }
        public UnityEngine.UI.Button ParentGuideButton_Button { get; private set; }
        public UnityEngine.GameObject ServerMsgTip { get; private set; }
        public UnityEngine.GameObject ServerMsgCount { get; private set; }
        public UnityEngine.UI.Text ServerMsgCount_Text { get; private set; }
        public UnityEngine.GameObject LeftDown { get; private set; }
        public UnityEngine.GameObject PlayerInfo { get; private set; }
        public UnityEngine.GameObject RightDown { get; private set; }
        public UnityEngine.GameObject Center { get; private set; }
        public UnityEngine.GameObject MemberCenterEntrance { get; private set; }
        public UnityEngine.GameObject AREntrance { get; private set; }
        public UnityEngine.GameObject ConnectCourse { get; private set; }
        public UnityEngine.GameObject ActiveEntrance { get; private set; }

        /// <summary>
        /// All five widgets are added before PureMVCUtil.InitViewMediator receives the mediator, so
        /// it is handed over already holding them. Each AddWidget call reads .transform from an
        /// object found in InitFinder, so a null object there throws here.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Frm_StoryMapMediator uI_Frm_StoryMapMediator = new UI_Frm_StoryMapMediator(this);
            LearningPlan_Widget = uI_Frm_StoryMapMediator.AddWidget<LearningPlanButtonWidget>(LearningPlan.transform);
            PlayerInfo_Widget = uI_Frm_StoryMapMediator.AddWidget<PlayerInfoWidget>(PlayerInfo.transform);
            MemberCenterEntrance_Widget = uI_Frm_StoryMapMediator.AddWidget<MemberCenterEntranceWidget>(MemberCenterEntrance.transform);
            AREntrance_Widget = uI_Frm_StoryMapMediator.AddWidget<AREntranceWidget>(AREntrance.transform);
            ConnectCourse_Widget = uI_Frm_StoryMapMediator.AddWidget<ConnectCourseWidget>(ConnectCourse.transform);
            PureMVCUtil.InitViewMediator(this, uI_Frm_StoryMapMediator);
        }

        /// <summary>
        /// Paths are relative to this view's transform. Most entries sit under SafeArea, while
        /// Center and ConnectCourse live under _Center outside it. Each child is searched by its
        /// full path, so line order matters only where a GetComponent reads the object found just
        /// before.
        /// </summary>
        protected override void InitFinder()
        {
            LeftTop = BaseView.FindObject("SafeArea/_LeftTop", transform);
            TopCenter = BaseView.FindObject("SafeArea/_TopCenter", transform);
            LearningPlan = BaseView.FindObject("SafeArea/_TopCenter/学习计划", transform);
            RightTop = BaseView.FindObject("SafeArea/_RightTop", transform);
            ParentCenterButton = BaseView.FindObject("SafeArea/_RightTop/家长中心", transform);
            // The Button is read straight off the found object, so the lookup above must succeed.
            // The same holds for the Text below.
            ParentCenterButton_Button = ParentCenterButton.GetComponent<UnityEngine.UI.Button>();
            ParentGuideButton = BaseView.FindObject("SafeArea/_RightTop/家长指南", transform);
            ParentGuideButton_Button = ParentGuideButton.GetComponent<UnityEngine.UI.Button>();
            // The message tip and its count text are children of the 家长指南 button, so they are
            // found under its path.
            ServerMsgTip = BaseView.FindObject("SafeArea/_RightTop/家长指南/MsgTip", transform);
            ServerMsgCount = BaseView.FindObject("SafeArea/_RightTop/家长指南/MsgTip/Count", transform);
            ServerMsgCount_Text = ServerMsgCount.GetComponent<UnityEngine.UI.Text>();
            LeftDown = BaseView.FindObject("SafeArea/_LeftDown", transform);
            PlayerInfo = BaseView.FindObject("SafeArea/_LeftDown/PlayerInfo", transform);
            RightDown = BaseView.FindObject("SafeArea/_RightDown", transform);
            Center = BaseView.FindObject("_Center", transform);
            MemberCenterEntrance = BaseView.FindObject("SafeArea/_RightTop/MemberCenterEntrance", transform);
            AREntrance = BaseView.FindObject("SafeArea/_RightTop/AREntrance", transform);
            ConnectCourse = BaseView.FindObject("_Center/ConnectCourse", transform);
            ActiveEntrance = BaseView.FindObject("SafeArea/_LeftTop/活动入口", transform);
        }
    }
}
