/*
 * Scene entry for the ocean level, tagged Common. Init builds the scene view, which wires up its
 * own mediator. Awake and dispose do nothing.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingMagicPotionOceanScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Common;

        protected override string SceneName()
        {
            return "UnitTestingMagicPotionOcean";
        }

        protected override void OnInit()
        {
            // The view is not kept here; its constructor does all the setup.
            new UnitTestingMagicPotionOceanSceneView(this);
        }

        protected override void OnAwake() { }

        protected override void OnDispose() { }
    }
}
