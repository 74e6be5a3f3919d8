/*
 * Scene entry for the grass level, tagged Common. Init builds the scene view, which registers its
 * own mediator. Awake and dispose do nothing.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingMagicPotionGrassScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Common;

        protected override string SceneName()
        {
            return "UnitTestingMagicPotionGrass";
        }

        protected override void OnInit()
        {
            // The view is not stored here; its constructor does all the setup.
            new UnitTestingMagicPotionGrassSceneView(this);
        }

        protected override void OnAwake() { }

        protected override void OnDispose() { }
    }
}
