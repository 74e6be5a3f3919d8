/*
 * Window view for this round's screen. During setup it creates its mediator with itself and
 * registers it through PureMVCUtil. It also caches the SafeArea node and its anchor children as
 * properties that only this class sets.
 */
using UnityEngine;
using Babybus.CodingTools;
using static Hotfix.Audio;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class UI_Frm_OldWordReviewAvoidBearsView : WindowView
    {
        //ui的ab路径
        public const string AB = "oldwordreviewavoidbears.seg/prefab/ui_frm_oldwordreviewavoidbears.prefab";

        public GameObject SafeArea { get; private set; }
        public GameObject LeftTop { get; private set; }
        public GameObject RightTop { get; private set; }
        public GameObject TopCenter { get; private set; }
        public GameObject LeftDown { get; private set; }
        public GameObject RightDown { get; private set; }
        public GameObject Center { get; private set; }
        public GameObject Progress { get; private set; }

        protected override void InitMediator()
        {
            // The mediator receives this view in its constructor before it is registered.
            UI_Frm_OldWordReviewAvoidBearsMediator mediator = new UI_Frm_OldWordReviewAvoidBearsMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // All paths are relative to the view's root; the anchors sit directly under SafeArea,
            // except Progress, which is found under _RightTop.
            SafeArea = FindObject("SafeArea", transform);
            LeftTop = FindObject("SafeArea/_LeftTop", transform);
            RightTop = FindObject("SafeArea/_RightTop", transform);
            TopCenter = FindObject("SafeArea/_TopCenter", transform);
            LeftDown = FindObject("SafeArea/_LeftDown", transform);
            RightDown = FindObject("SafeArea/_RightDown", transform);
            Center = FindObject("SafeArea/_Center", transform);
            Progress = FindObject("SafeArea/_RightTop/Progress", transform);
        }
    }
}
