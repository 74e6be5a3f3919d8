/*
 * Hotfix scene named UnitTestingSkewer with a null scene tag. On init it creates a
 * UnitTestingSkewerSceneView bound to itself, while awake and dispose do nothing.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingSkewerScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Null;
        protected override string SceneName()
        {
            return "UnitTestingSkewer";
        }

        protected override void OnInit()
        {
            new UnitTestingSkewerSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
