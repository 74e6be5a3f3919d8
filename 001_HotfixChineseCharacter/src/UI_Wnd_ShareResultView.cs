/*
 * Holds the share result window's prefab path and caches its parts for UI_Wnd_ShareResultMediator,
 * which InitMediator creates and binds. The cached parts are the three reward panels, their text
 * and image children, and the close and go buttons. Every child is found by its path under the
 * window's transform, so these paths must match the prefab's hierarchy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ShareResultView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab.
        /// </summary>
        public const string AB = "shareinformation.seg/prefab/ui_wnd_shareresult.prefab";
        public GameObject Coupon { get; private set; }
        public Image Coupon_Image { get; private set; }
        public GameObject CouponText { get; private set; }
        public TextMeshProUGUI CouponText_TextMeshProUGUI { get; private set; }
        public GameObject VipDate { get; private set; }
        public Image VipDate_Image { get; private set; }
        public GameObject DateText { get; private set; }
        public TextMeshProUGUI DateText_TextMeshProUGUI { get; private set; }
        public GameObject Integral { get; private set; }
        public Image Integral_Image { get; private set; }
        public GameObject TargetImg { get; private set; }
        public Image TargetImg_Image { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject GoButton { get; private set; }
        public Button GoButton_Button { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_ShareResultMediator mediator = new UI_Wnd_ShareResultMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Coupon = BaseView.FindObject("coupon", transform);
            Coupon_Image = Coupon.GetComponent<Image>();
            // Text children are looked up through their panel's path, so each one is found under
            // its own panel.
            CouponText = BaseView.FindObject("coupon/couponText", transform);
            CouponText_TextMeshProUGUI = CouponText.GetComponent<TextMeshProUGUI>();
            VipDate = BaseView.FindObject("vipDate", transform);
            VipDate_Image = VipDate.GetComponent<Image>();
            DateText = BaseView.FindObject("vipDate/dateText", transform);
            DateText_TextMeshProUGUI = DateText.GetComponent<TextMeshProUGUI>();
            Integral = BaseView.FindObject("integral", transform);
            Integral_Image = Integral.GetComponent<Image>();
            // The reward image sits under a mask child of the integral panel. The mediator
            // replaces its sprite and resizes it to native size.
            TargetImg = BaseView.FindObject("integral/mask/targetImg", transform);
            TargetImg_Image = TargetImg.GetComponent<Image>();
            Close = BaseView.FindObject("close", transform);
            Close_Button = Close.GetComponent<Button>();
            // In the mediator, only the coupon branch activates the go button and gives it a click
            // handler.
            GoButton = BaseView.FindObject("goButton", transform);
            GoButton_Button = GoButton.GetComponent<Button>();
        }
    }
}
