/*
 * Scene view for the roast-chicken exercise. The constructor first resolves the UI frame, the
 * chicken parent and three effect objects by name in the loaded scene, then builds and registers
 * the mediator. That order matters because the mediator reads these properties during its own
 * setup. AB holds the scene bundle path.
 */
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainRoastChickenSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainroastchicken.seg/spritetrainroastchicken.unity";
        public GameObject UI_Frm_RoastChicken { get; private set; }

        public Transform ChickenParent_Transform { get; private set; }
        public GameObject BallTailEffect { get; private set; }

        public GameObject BallTailEndEffect { get; private set; }

        public GameObject EatEffect { get; private set; }

        public SpriteTrainRoastChickenSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainRoastChickenSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_RoastChicken = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_RoastChicken");
            ChickenParent_Transform = (BaseView.FindObject("ChickenParent")).transform;
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
            EatEffect = BaseView.FindObject("通用精灵吃东西");
        }
    }
}
