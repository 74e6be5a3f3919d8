/*
 * Scene view for the rescue game, which looks up the scene objects the mediator works on and then
 * creates that mediator. The constructor runs the lookups first, so the objects are set before the
 * mediator can use them.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewRescueSceneView : OldWordReviewBaseView
    {
        public const string AB = "oldwordreviewrescue.seg/oldwordreviewrescue.unity";
        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject Yi_dong_chang_jing { get; private set; }
        public GameObject Tai_yi { get; private set; }
        public GameObject Duo_bao { get; private set; }
        public GameObject Dao_ju { get; private set; }
        public GameObject DragObj { get; private set; }

        public OldWordReviewRescueSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            // Builds the mediator with this view and the scene, then registers it through
            // PureMVCUtil.
            var med = new OldWordReviewRescueSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, med);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The screen mask is found by its full UI path, while the other objects are found by
            // their scene names.
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            Yi_dong_chang_jing = FindObject("移动场景");
            Tai_yi = FindObject("太一");
            Duo_bao = FindObject("多宝");
            Dao_ju = FindObject("道具");
            DragObj = FindObject("DragObj");
        }
    }
}
