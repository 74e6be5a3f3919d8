/*
 * Defines a hotfix scene tagged Sync with scene name "UnitTestingUnderSeaFishing"; initialization
 * builds its view from the scene itself, awake does nothing and disposal only runs the base
 * cleanup.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    sealed public class UnitTestingUnderSeaFishingScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.Sync;

        override protected string SceneName() => "UnitTestingUnderSeaFishing";

        protected override void OnInit()
        {
            var view = new UnitTestingUnderSeaFishingSceneView(this);
        }
        protected override void OnAwake()
        {

        }
        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
