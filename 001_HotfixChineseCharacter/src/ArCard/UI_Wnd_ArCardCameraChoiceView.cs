/*
 * Window view for the camera picker. It finds the scroll view, its content rect, and the close and
 * confirm buttons by child name under its transform. It then creates
 * UI_Wnd_ArCardCameraChoiceMediator and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardCameraChoiceView : WindowView
    {
        public new const string AB = "arcard.seg/prefab/ui_wnd_arcardcamerachoice.prefab";

        public GameObject Scroll_View { get; private set; }
        public ScrollRect Scroll_View_ScrollRect { get; private set; }
        public GameObject Content { get; private set; }
        public RectTransform Content_RectTransform { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject Confirm { get; private set; }
        public Button Confirm_Button { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ArCardCameraChoiceMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
                this.Scroll_View = BaseView.FindObject("Scroll View",transform);
                this.Scroll_View_ScrollRect = Scroll_View.GetComponent<ScrollRect>();
                // The mediator parents each new item under Content and grows this RectTransform's
                // height per item. It also turns off vertical scrolling on Scroll_View_ScrollRect
                // when there are four items or fewer.
                this.Content = BaseView.FindObject("Scroll View/Viewport/Content",transform);
                this.Content_RectTransform = Content.GetComponent<RectTransform>();
                // Child names must match the prefab exactly, including the non-ASCII names of both
                // buttons.
                this.Close = BaseView.FindObject("关闭",transform);
                this.Close_Button = Close.GetComponent<Button>();
                this.Confirm = BaseView.FindObject("确定按钮",transform);
                this.Confirm_Button = Confirm.GetComponent<Button>();
        }
    }
}
