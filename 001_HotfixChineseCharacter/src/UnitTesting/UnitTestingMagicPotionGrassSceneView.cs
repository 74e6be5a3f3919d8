/*
 * Scene view for the grass level. The constructor finds objects first, then creates and registers
 * a grass mediator over this view and scene. Because of this order, the mediator starts with the
 * lookups already done.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionGrassSceneView : UnitTestingMagicPotionBaseView
    {
        public const string AB = "unittestingmagicpotiongrass.seg/unittestingmagicpotiongrass.unity";

        public UnitTestingMagicPotionGrassSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            UnitTestingMagicPotionGrassSceneMediator mediator = new UnitTestingMagicPotionGrassSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // This adds no lookups beyond those in the base view.
            base.InitFinder();
        }
    }
}
