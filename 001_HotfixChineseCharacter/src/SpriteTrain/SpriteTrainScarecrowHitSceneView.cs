/*
 * Finds the scarecrow-hit scene's objects by path or name and then creates and binds its mediator.
 * The constructor runs InitFinder before InitMediator, so every property is set before the
 * mediator exists; the mediator reads the frame root, ScarecrowParent and the two ball-tail
 * effects.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainScarecrowHitSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainscarecrowhit.seg/spritetrainscarecrowhit.unity";

        public GameObject UI_Frm_ScarecrowHit { get; private set; }
        public Transform ScarecrowParent_Transform { get; private set; }
        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }

        public SpriteTrainScarecrowHitSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainScarecrowHitSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_ScarecrowHit = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_ScarecrowHit");
            ScarecrowParent_Transform = BaseView.FindObject("ScarecrowParent").transform;
            // Both effect objects are found by their scene object names, which must match the
            // names in the loaded scene.
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
        }
    }
}
