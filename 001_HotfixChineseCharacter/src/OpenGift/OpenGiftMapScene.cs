/*
 * Declares the scene named OpenGiftMap with the Normal tag. Its init builds an
 * OpenGiftMapSceneView bound to this scene, and awake and dispose only defer to the base scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftMapScene: OpenGiftBaseScene
    {
        public override Tag SceneTag => Tag.Normal;

        protected override string SceneName()
        {
            return "OpenGiftMap";
        }

        protected override void OnInit()
        {
            new OpenGiftMapSceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
