/* 该脚本由工具自动生成 */
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Generated view for the learning-testing window; the mediator reads data[0] as the lesson id.
    /// </summary>
    public class UI_Wnd_LearningTestingView : WindowView
    {
        /// <summary>
        /// Asset key of the window prefab; it must match the bundle path.
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_learningtesting.prefab";    
        public GameObject ScrollRect { get; private set; }
        public ScrollRect ScrollRect_ScrollRect { get; private set; }
        public GameObject Content { get; private set; }
        public GameObject CloseButton { get; private set; }
        public Button CloseButton_Button { get; private set; }
        public GameObject StartButton { get; private set; }
        public Image StartButton_Image { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_LearningTestingMediator viewMediator = new UI_Wnd_LearningTestingMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
            }
        protected override void InitFinder()
        {
            ScrollRect = BaseView.FindObject("ScrollRect", transform);
            ScrollRect_ScrollRect = ScrollRect.GetComponent<ScrollRect>();
            // Content is the parent for spawned word items and must stay under ScrollRect so they
            // scroll.
            Content = BaseView.FindObject("ScrollRect/Content", transform);
            CloseButton = BaseView.FindObject("CloseButton", transform);
            CloseButton_Button = CloseButton.GetComponent<Button>();
            // Only an Image is cached for StartButton; the mediator scales its transform for the
            // pulse.
            StartButton = BaseView.FindObject("StartButton", transform);
            StartButton_Image = StartButton.GetComponent<Image>();
        }
    }
}
