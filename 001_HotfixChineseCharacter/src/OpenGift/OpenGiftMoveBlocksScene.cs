/*
 * Declares the scene named "OpenGiftMoveBlocks" with the Single tag. On init it builds an
 * OpenGiftMoveBlocksSceneView bound to itself and keeps no reference to it. Awake and dispose only
 * call the base class.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftMoveBlocksScene : OpenGiftBaseScene
    {
        public override Tag SceneTag => Tag.Single;
        protected override string SceneName() => "OpenGiftMoveBlocks";
        protected override void OnInit()
        {
            var _ = new OpenGiftMoveBlocksSceneView(this);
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
