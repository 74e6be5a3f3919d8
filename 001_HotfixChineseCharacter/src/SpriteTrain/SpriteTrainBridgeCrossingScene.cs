/*
 * Persistent hotfix scene named "SpriteTrainBridgeCrossing" whose init builds the bridge-crossing
 * scene view, passing itself in; its awake and dispose hooks do nothing.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainBridgeCrossingScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Persistent;
        protected override string SceneName()
        {
            return "SpriteTrainBridgeCrossing";
        }

        protected override void OnInit()
        {
            new SpriteTrainBridgeCrossingSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
