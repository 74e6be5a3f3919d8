/*
 * Window view for the tread-monster UI: it names its prefab asset, finds the safe-area anchors
 * relative to its own transform and creates its mediator. Progress sits under the top-right anchor
 * and is the object the mediator attaches its progress widget to.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class UI_Frm_OldWordReviewTreadMonsterView : WindowView
    {
        public const string AB = "oldwordreviewtreadmonster.seg/prefab/ui_frm_oldwordreviewtreadmonster.prefab";

        public GameObject SafeArea { get; private set; }

        public GameObject LeftTop { get; private set; }
        public GameObject RightTop { get; private set; }
        public GameObject Progress { get; private set; }

        public GameObject TopCenter { get; private set; }

        public GameObject LeftDown { get; private set; }
        public GameObject RightDown { get; private set; }

        public GameObject Center { get; private set; }

        protected override void InitMediator()
        {
            // Creates the mediator with this view and registers it through PureMVCUtil.
            var med = new UI_Frm_OldWordReviewTreadMonsterMediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }

        protected override void InitFinder()
        {
            // Every path is relative to this window's transform; the underscore-named objects are
            // children of SafeArea.
            SafeArea = FindObject("SafeArea", transform);
            LeftTop = FindObject("SafeArea/_LeftTop", transform);
            RightTop = FindObject("SafeArea/_RightTop", transform);
            Progress = FindObject("SafeArea/_RightTop/Progress", transform);
            TopCenter = FindObject("SafeArea/_TopCenter", transform);
            LeftDown = FindObject("SafeArea/_LeftDown", transform);
            RightDown = FindObject("SafeArea/_RightDown", transform);
            Center = FindObject("SafeArea/_Center", transform);
        }
    }
}
