/*
 * Defines a hotfix scene that reports the Matching tag and a fixed name, and builds its view when
 * initialized.
 */
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public sealed class OldWordReviewTreadMonsterScene : HotfixScene    {
        public override Tag SceneTag => Tag.Matching;

        protected override string SceneName()
        {
            return "OldWordReviewTreadMonster";
        }

        protected override void OnInit()
        {
            // The view receives this scene as its argument, and the scene does not keep the
            // created object in a field.
            new OldWordReviewTreadMonsterSceneView(this);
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
