/*
 * Declares the desert driving scene: OnInit builds its view, and OnAwake clears _autoReady so the
 * scene stays unready until SceneReady is called. The mediator calls it after the terrain material
 * loads, or when a resource load fails.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingDrivingDesertScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.UI;

        protected override string SceneName()
        {
            return "UnitTestingDriving#Desert";
        }

        protected override void OnInit()
        {
            new UnitTestingDrivingDesertSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;
        }

        public void SceneReady()
        {
            Ready();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
