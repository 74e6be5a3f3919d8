/*
 * Creates the magic park scene view. The constructor runs InitFinder, then builds a
 * UnitTestingFindRabbitMagicParkSceneMediator with this view and the scene and registers it
 * through PureMVCUtil.
 */
using XPI;
using ILRuntime.Redstone;
using App.Main;
using App.Common;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingFindRabbitMagicParkSceneView : UnitTestingFindRabbitBaseView
    {
        public const string AB = R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.unittestingfindrabbitmagicpark_unity;

        public UnitTestingFindRabbitMagicParkSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new UnitTestingFindRabbitMagicParkSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder() => base.InitFinder();
    }
}
