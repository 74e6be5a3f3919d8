/*
 * Scene view for the balloon-hit round: its constructor finds the scene objects by path first,
 * then creates and registers the mediator, so every property is filled before the mediator is
 * wired in.
 */
using ILRuntime.Redstone;
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainBalloonHitSceneView : SpriteTrainBaseSceneView
    {
        /// <summary>
        /// Scene asset path for this round.
        /// </summary>
        public const string AB = "spritetrainballoonhit.seg/spritetrainballoonhit.unity";

        public GameObject UI_Frm_BalloonHit { get; private set; }
        public Transform BalloonStartPoint { get; private set; }
        public Transform BalloonParent { get; private set; }

        public GameObject Panel { get; private set; }

        public GameObject WordAppearEffect { get; private set; }

        public SpriteTrainBalloonHitSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainBalloonHitSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_BalloonHit = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_BalloonHit");
            BalloonParent = BaseView.FindObject("BalloonParent").transform;
            BalloonStartPoint = BaseView.FindObject("BalloonParent/StartPoint").transform;
            Panel = BaseView.FindObject("场景/汉字-精灵训练场景2-画板");

            // Searched under Panel, so Panel has to be found first.
            WordAppearEffect = BaseView.FindObject("写字板刷新特效", Panel.transform);
        }
    }
}
