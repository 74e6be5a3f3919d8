/*
 * Declares the dessert world find-rabbit scene, tagged MultiGame and named
 * UnitTestingFindRabbitDessertWorld. Its init creates the view with the scene passed in, and awake
 * and dispose do nothing.
 */
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingFindRabbitDessertWorldScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.MultiGame;

        protected override string SceneName()
        {
            return "UnitTestingFindRabbitDessertWorld";
        }

        protected override void OnInit()
        {
            new UnitTestingFindRabbitDessertWorldSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
