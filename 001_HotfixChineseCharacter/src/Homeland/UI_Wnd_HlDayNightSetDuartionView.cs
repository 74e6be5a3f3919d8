/*
 * Binds the day/night duration window prefab to its mediator and finds the three RectTransforms
 * the mediator moves, shows or reads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Wnd_HlDayNightSetDuartionView : WindowView
    {
        /// <summary>
        /// Bundle path of the window prefab.
        /// </summary>
        public const string AB = "homelandmainland.seg/prefab/ui_wnd_hldaynightsetduartion.prefab";

        public RectTransform MovePoint_RectTransform { get; private set; }

        public RectTransform SettingBtn_RectTransform { get; private set; }

        public RectTransform AD_AREA_RectTransform { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_HlDayNightSetDuartionMediator(this);

            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to the window root; MovePoint's parent, SafeArea, carries the
        /// container the mediator sends for screen adaptation, and AD_AREA's object must contain a
        /// Mask child for the slogan scroll to run.
        /// </summary>
        protected override void InitFinder()
        {
            MovePoint_RectTransform = BaseView.FindObject("SafeArea/MovePoint", transform).GetComponent<RectTransform>();
            SettingBtn_RectTransform = BaseView.FindObject("SafeArea/MovePoint/按钮/设置时长按钮", transform).GetComponent<RectTransform>();
            AD_AREA_RectTransform = BaseView.FindObject("SafeArea/MovePoint/宣传文案区", transform).GetComponent<RectTransform>();
        }
    }
}
