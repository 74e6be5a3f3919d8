/*
 * Scene view for the ocean level. The constructor runs the lookups first, then creates and
 * registers an ocean mediator tied to this view and scene. As a result, the mediator starts with a
 * view whose objects are already found.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionOceanSceneView : UnitTestingMagicPotionBaseView
    {
        public const string AB = "unittestingmagicpotionocean.seg/unittestingmagicpotionocean.unity";

        public UnitTestingMagicPotionOceanSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            UnitTestingMagicPotionOceanSceneMediator mediator = new UnitTestingMagicPotionOceanSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // This adds no lookups of its own beyond those in the base view.
            base.InitFinder();
        }
    }
}
