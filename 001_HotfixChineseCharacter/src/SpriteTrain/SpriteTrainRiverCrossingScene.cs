/*
 * Defines the hotfix scene for river crossing. Initialising it only builds the scene view, which
 * wires up its own mediator; awake and dispose do nothing.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainRiverCrossingScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Hotfix; //热更场景
        protected override string SceneName()
        {
            return "SpriteTrainRiverCrossing";
        }

        protected override void OnInit()
        {
            // The view is not stored because its constructor registers itself with the mediator.
            new SpriteTrainRiverCrossingSceneView(this);
        }

        protected override void OnAwake()
        {

        }

        protected override void OnDispose()
        {
        }
    }
}
