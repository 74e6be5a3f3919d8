/*
 * Scene view for the archery training. The constructor runs InitFinder before InitMediator, so the
 * UI frame, the target parent and both ball effects are already found when the mediator is created
 * and registered.
 */
using UnityEngine;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainArcherySceneView : SpriteTrainBaseSceneView
    {
        /// <summary>
        /// Bundle path of the archery scene, hiding the base AB.
        /// </summary>
        public new const string AB = "spritetrainarchery.seg/spritetrainarchery.unity";

        public GameObject UI_Frm_Archery { get; private set; }
        public Transform ArcheryParent_Transform { get; private set; }

        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }

        public SpriteTrainArcherySceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainArcherySceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_Archery = FindObject("UI_Root/Container/FullLayer/UI_Frm_Archery");
            ArcheryParent_Transform = FindObject("ArcheryParent").transform;
            // The ball tail and its hit effect are found by these object names; the mediator moves
            // and replays them on every attack.
            BallTailEffect = FindObject("通用场景光球拖尾01");
            BallTailEndEffect = FindObject("通用场景光球拖尾反馈01");
        }
    }
}
