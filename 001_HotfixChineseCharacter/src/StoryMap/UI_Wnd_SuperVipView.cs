/*
 * Binds a window prefab's child objects and their components, then builds the window's mediator
 * from them. InitFinder looks up each child by its path under the window's transform and caches
 * both the GameObject and the component read from it. InitMediator creates a
 * UI_Wnd_SuperVipMediator, attaches three widgets to the VideoPop, LocalLong and ShareButton
 * objects, and then hands the view and mediator to PureMVCUtil.InitViewMediator. InitMediator
 * reads objects that only InitFinder assigns, so InitFinder has to run first or InitMediator
 * throws a null reference.
 */
#pragma warning disable 0169, 0649

namespace Hotfix.ChineseCharacter.StoryMap
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_Wnd_SuperVipView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab, made of a bundle segment and a prefab path inside it.
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_supervip.prefab";

        /// <summary>
        /// Each child is exposed as a GameObject and, where the code needs one, a component read
        /// from that same object. Both are set only in InitFinder.
        /// </summary>
        public UnityEngine.GameObject Mask { get; private set; }
        public UnityEngine.UI.Button Mask_Button { get; private set; }

        public UnityEngine.GameObject VideoPop { get; private set; }
        public Hotfix.ChineseCharacter.VideoPopWidget VideoPop_Widget { get; private set; }

        public UnityEngine.GameObject DefaultLong { get; private set; }
        public UnityEngine.GameObject LocalLong { get; private set; }
        public Hotfix.ChineseCharacter.StoryMap.LocalLongWidget LocalLong_Widget { get; private set; }

        public UnityEngine.GameObject Bg { get; private set; }
        public UnityEngine.UI.Button Bg_Button { get; private set; }

		public UnityEngine.GameObject BgImg { get; private set; }
		public UnityEngine.UI.Image BgImg_Image { get; private set; }

        public UnityEngine.GameObject ConfigLong { get; private set; }

        public UnityEngine.GameObject ShareButton { get; private set; }
        public Hotfix.ChineseCharacter.ShareButtonWidget ShareButton_Widget { get; private set; }

        public UnityEngine.GameObject ButtonScale { get; private set; }

        public UnityEngine.GameObject DefultLongBtn { get; private set; }
        public UnityEngine.UI.Button DefultLongBtn_Button { get; private set; }

        public UnityEngine.GameObject ConfirmButton { get; private set; }
        public UnityEngine.UI.Button ConfirmButton_Button { get; private set; }

		public UnityEngine.UI.Image ConfirmButton_Image { get; private set; }

		public UnityEngine.GameObject Close { get; private set; }
        public UnityEngine.UI.Button Close_Button { get; private set; }

        public UnityEngine.GameObject Back { get; private set; }
        public UnityEngine.UI.Button Back_Button { get; private set; }

        public UnityEngine.GameObject Login { get; private set; }
        public UnityEngine.UI.Button Login_Button { get; private set; }

        /// <summary>
        /// Widgets are attached before PureMVCUtil.InitViewMediator runs, so they already exist on
        /// the mediator when it is initialised.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_SuperVipMediator(this);
            // The widget properties hold what AddWidget returns, so other code can reach a widget
            // through the view without asking the mediator.
            VideoPop_Widget = mediator.AddWidget<VideoPopWidget>(VideoPop.transform);
            LocalLong_Widget = mediator.AddWidget<LocalLongWidget>(LocalLong.transform);
            ShareButton_Widget = mediator.AddWidget<ShareButtonWidget>(ShareButton.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to this window's transform, and a slash steps into a child. Renaming
        /// a node in the prefab breaks the matching lookup here.
        /// </summary>
        protected override void InitFinder()
        {
            Mask = BaseView.FindObject("mask", transform);
            Mask_Button = this.Mask.GetComponent<UnityEngine.UI.Button>();

            VideoPop = BaseView.FindObject("VideoPop", transform);

            DefaultLong = BaseView.FindObject("DefaultLong", transform);
            // LocalLong sits under DefaultLong, so hiding DefaultLong also hides LocalLong.
            LocalLong = BaseView.FindObject("DefaultLong/LocalLong", transform);

            Bg = BaseView.FindObject("Bg", transform);
            Bg_Button = this.Bg.GetComponent<UnityEngine.UI.Button>();
			BgImg = BaseView.FindObject("Bg/img", transform);
			BgImg_Image = this.BgImg.GetComponent<UnityEngine.UI.Image>();

			ConfigLong = BaseView.FindObject("ConfigLong", transform);

            ShareButton = BaseView.FindObject("ShareButton", transform);

            ButtonScale = BaseView.FindObject("ButtonScale", transform);

            // These two buttons sit under ButtonScale, so that parent can be scaled or hidden as a
            // group.
            DefultLongBtn = BaseView.FindObject("ButtonScale/DefultLongBtn", transform);
            DefultLongBtn_Button = this.DefultLongBtn.GetComponent<UnityEngine.UI.Button>();

            ConfirmButton = BaseView.FindObject("ButtonScale/ConfirmButton", transform);
            ConfirmButton_Button = this.ConfirmButton.GetComponent<UnityEngine.UI.Button>();
            // ConfirmButton has both a Button and an Image on the same object, so callers can
            // change its look without a second lookup.
            ConfirmButton_Image = this.ConfirmButton.GetComponent<UnityEngine.UI.Image>();

            // These three controls sit under SafeArea. The node names are used as written and must
            // match the prefab exactly.
            Close = BaseView.FindObject("SafeArea/关闭", transform);
            Close_Button = this.Close.GetComponent<UnityEngine.UI.Button>();

            Back = BaseView.FindObject("SafeArea/返回键", transform);
            Back_Button = this.Back.GetComponent<UnityEngine.UI.Button>();

            Login = BaseView.FindObject("SafeArea/登录", transform);
            Login_Button = this.Login.GetComponent<UnityEngine.UI.Button>();

        }
    }
}
