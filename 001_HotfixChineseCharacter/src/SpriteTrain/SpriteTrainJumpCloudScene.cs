/*
 * Scene entry for the jump-cloud round: OnInit creates the scene view, whose constructor sets up
 * the rest, and the awake and dispose hooks do nothing.
 */
using ILRuntime.Redstone;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainJumpCloudScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.INITIAL;
        protected override string SceneName()
        {
            return "SpriteTrainJumpCloud";
        }

        protected override void OnInit()
        {
            var view = new SpriteTrainJumpCloudSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
