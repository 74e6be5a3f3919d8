/*
 * Scene view whose constructor runs InitFinder before InitMediator, so lookups are done before the
 * mediator, which later reads InteractiveParent, is created and registered.
 */
using ILRuntime.Redstone;
using UnityEngine;
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingFindRabbitToyCitySceneView : UnitTestingFindRabbitBaseView
    {
        /// <summary>
        /// Asset path of the scene this view belongs to.
        /// </summary>
        public const string AB = "unittestingfindrabbittoycity.seg/unittestingfindrabbittoycity.unity";

        public UnitTestingFindRabbitToyCitySceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new UnitTestingFindRabbitToyCitySceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
