/*
 * Registers the scene under the name "OldWordReviewJumpSandpit" as a main scene, and on init
 * creates its view, passing itself to the view.
 */
using Cysharp.Threading.Tasks;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OldWordReview
{    
    public sealed class OldWordReviewJumpSandpitScene : HotfixScene
    {
        protected override string SceneName()
        {
            return "OldWordReviewJumpSandpit";
        }

        protected override void OnInit()
        {
            new OldWordReviewJumpSandpitSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        public override Tag SceneTag => Tag.MainScene;
    }
}
