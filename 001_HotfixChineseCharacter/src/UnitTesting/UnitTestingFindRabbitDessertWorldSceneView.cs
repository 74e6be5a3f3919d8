/*
 * Creates the dessert world scene view and its mediator. The constructor runs InitFinder first,
 * then builds the mediator with this view and the scene and registers it through PureMVCUtil.
 */
using XPI;
using ILRuntime.Redstone;
using App.Main;
using App.Common;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingFindRabbitDessertWorldSceneView : UnitTestingFindRabbitBaseView
    {
        public const string AB = R.Main.UnitTesting.unittestingfindrabbitdessertworld_seg.unittestingfindrabbitdessertworld_unity;

        public UnitTestingFindRabbitDessertWorldSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new UnitTestingFindRabbitDessertWorldSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder() => base.InitFinder();
    }
}
