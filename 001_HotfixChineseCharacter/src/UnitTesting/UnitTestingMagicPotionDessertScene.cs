/*
 * Declares a UI-tagged scene named UnitTestingMagicPotionDessert. Its init creates the scene view,
 * and awake and dispose do nothing.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingMagicPotionDessertScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.UIScene;
        protected override string SceneName() => "UnitTestingMagicPotionDessert";
        protected override void OnInit() => new UnitTestingMagicPotionDessertSceneView(this);
        protected override void OnAwake() { }
        protected override void OnDispose() { }
    }
}
