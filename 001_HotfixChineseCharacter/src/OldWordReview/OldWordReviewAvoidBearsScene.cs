/*
 * Defines the OldWordReviewAvoidBears scene with Tag.None. Its only startup step is building the
 * scene view, and the view's constructor creates and registers the mediator that runs the game.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public sealed class OldWordReviewAvoidBearsScene : HotfixScene
    {
        public override Tag SceneTag => Tag.None;

        protected override string SceneName()
        {
            return "OldWordReviewAvoidBears";
        }

        protected override void OnInit()
        {
            //只是为了初始化 View 的同时顺便 new Mediator,本身不需要做其他任何事情!
            new OldWordReviewAvoidBearsSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
