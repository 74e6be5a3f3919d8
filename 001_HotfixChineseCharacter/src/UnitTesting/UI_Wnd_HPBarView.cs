/*
 * Window view for the HP bar prefab named in AB. InitFinder finds the bar, its moving fill, the
 * broken-heart template and the hit effect by hierarchy path, and caches their components.
 * InitMediator creates UI_Wnd_HPBarMediator with this view and hands it to PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_HPBarView : WindowView
    {
        public const string AB = "unittestingmagicpotionbase.seg/prefab/ui_wnd_hpbar.prefab";

        public GameObject ProgressObj { get; private set; }
        public Slider ProgressObj_Slider { get; private set; }
        public GameObject ProgressMove { get; private set; }
        public Image ProgressMove_Image { get; private set; }
        public RectTransform ProgressMove_RectTransform { get; private set; }
        public GameObject HeartBrokenEffect { get; private set; }
        public GameObject HitEffect { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_HPBarMediator mediator = new UI_Wnd_HPBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// The mediator's Init reads ProgressObj, ProgressMove_RectTransform, HeartBrokenEffect and
        /// HitEffect, so these must be set before the mediator initializes its data.
        /// </summary>
        protected override void InitFinder()
        {
            ProgressObj = BaseView.FindObject("血条", this.transform );
            ProgressObj_Slider = ProgressObj.GetComponent<Slider> ();
            // Nested under ProgressObj's path; the mediator slides this RectTransform's anchored X
            // to show HP.
            ProgressMove = BaseView.FindObject("血条/遮罩/进度条", this.transform );
            ProgressMove_Image = ProgressMove.GetComponent<Image> ();
            ProgressMove_RectTransform = ProgressMove.GetComponent<RectTransform> ();
            // This template is kept hidden and cloned once per broken-heart effect.
            HeartBrokenEffect = BaseView.FindObject("血条/爱心进度条/爱心消耗", this.transform );
            HitEffect = BaseView.FindObject("答错特效", this.transform );
        }
    }
}
