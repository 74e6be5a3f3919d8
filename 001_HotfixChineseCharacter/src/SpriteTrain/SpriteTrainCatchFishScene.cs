/*
 * Defines the catch-fish scene under the First tag with the name SpriteTrainCatchFish; its setup
 * only creates SpriteTrainCatchFishSceneView, and awake and dispose do nothing.
 */
using DG.Tweening;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainCatchFishScene : HotfixScene
    {
        public override Tag SceneTag => Tag.First;

        protected override string SceneName()
        {
            return "SpriteTrainCatchFish";
        }

        protected override void OnInit()
        {

            new SpriteTrainCatchFishSceneView(this);
        }

        protected override void OnAwake() { }

        protected override void OnDispose() { }
    }
}
