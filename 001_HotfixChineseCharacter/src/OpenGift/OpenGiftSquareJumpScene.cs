/*
 * Entry for the square-jump gift-opening scene. It supplies the scene tag and name, and on init it
 * builds the scene view, whose constructor creates and registers the mediator.
 */
using ILRuntime.Redstone;
using static XPI.Scene;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftSquareJumpScene : OpenGiftBaseScene
    {
        public override Tag SceneTag => OpenGiftConstant.Scene_OpenGiftSquareJump;

        protected override string SceneName() => "OpenGiftSquareJump";

        protected override void OnInit() => new OpenGiftSquareJumpSceneView(this);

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
