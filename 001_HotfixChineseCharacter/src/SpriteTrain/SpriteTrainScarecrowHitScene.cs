/*
 * Hotfix scene entry for the scarecrow-hit exercise, tagged as a main scene. Initialisation only
 * constructs the scene view, and awake and dispose do nothing.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainScarecrowHitScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Main;

        protected override string SceneName()
        {
            return "SpriteTrainScarecrowHit";
        }

        protected override void OnInit()
        {
            new SpriteTrainScarecrowHitSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
