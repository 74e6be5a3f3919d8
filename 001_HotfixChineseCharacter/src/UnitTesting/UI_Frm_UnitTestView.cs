/*
 * Generated view for the unit-test window. InitFinder looks up anchor, effect and title objects by
 * path under the view's own transform and caches them, with the Image component of each anchor.
 * InitMediator creates UI_Frm_UnitTestMediator with this view, which the mediator then uses for
 * these references.
 */
using XPI;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.UnitTesting {
    /// <summary>
    /// UI_Frm_UnitTest界面窗体类，自动生成，不要手动修改！不要手动修改！
    /// </summary>
    public class UI_Frm_UnitTestView : WindowView {
        /// <summary>
        /// Asset path of the prefab this view is built from.
        /// </summary>
        public const string AB = "unittestingcommon.seg/prefab/ui_frm_unittest.prefab";
        public GameObject LeftTop { get; private set; }
        public Image LeftTop_Image { get; private set; }
        public GameObject RightTop { get; private set; }
        public Image RightTop_Image { get; private set; }
        public GameObject LeftDown { get; private set; }
        public Image LeftDown_Image { get; private set; }
        public GameObject RightDown { get; private set; }
        public Image RightDown_Image { get; private set; }
        public GameObject TopCenter { get; private set; }
        public Image TopCenter_Image { get; private set; }
        public GameObject Center { get; private set; }
        public Image Center_Image { get; private set; }
        public GameObject SuccessEffect { get; private set; }
        public GameObject Title { get; private set; }

        protected override void InitMediator() {
            UI_Frm_UnitTestMediator mediator = new UI_Frm_UnitTestMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder() {
            LeftTop = FindObject("_LeftTop", transform);
            // GetComponent returns null when the object has no Image, so each *_Image property can
            // be null.
            LeftTop_Image = LeftTop.GetComponent<Image>();
            // Unlike the other anchors, RightTop sits under SafeArea; the mediator attaches the
            // progress bar here.
            RightTop = FindObject("SafeArea/_RightTop", transform);
            RightTop_Image = RightTop.GetComponent<Image>();
            LeftDown = FindObject("_LeftDown", transform);
            LeftDown_Image = LeftDown.GetComponent<Image>();
            RightDown = FindObject("_RightDown", transform);
            RightDown_Image = RightDown.GetComponent<Image>();
            TopCenter = FindObject("_TopCenter", transform);
            TopCenter_Image = TopCenter.GetComponent<Image>();
            Center = FindObject("_Center", transform);
            Center_Image = Center.GetComponent<Image>();
            SuccessEffect = FindObject("通用结算彩带01", transform);
            // Title is found inside _TopCenter, so hiding TopCenter also hides the title.
            Title = FindObject("_TopCenter/标题", transform);
        }
    }
}
