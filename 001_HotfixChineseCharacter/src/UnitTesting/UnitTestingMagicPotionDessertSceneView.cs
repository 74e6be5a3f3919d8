/*
 * Scene view for the dessert level. The constructor runs the lookups first, then creates and
 * registers a mediator bound to this view and the given scene. This order means the mediator gets
 * a view whose objects are already found.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionDessertSceneView : UnitTestingMagicPotionBaseView
    {
        public const string AB = "unittestingmagicpotiondessert.seg/unittestingmagicpotiondessert.unity";

        public UnitTestingMagicPotionDessertSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            UnitTestingMagicPotionDessertSceneMediator mediator = new UnitTestingMagicPotionDessertSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // This adds no lookups of its own; every found object comes from the base view.
            base.InitFinder();
        }
    }
}
