/*
 * Hotfix module scene for the roast-chicken game: on init it builds its view and passes itself in,
 * while awake and dispose do no work.
 */
using static XPI.Scene;
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainRoastChickenScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Module;

        protected override string SceneName()
        {
            return "SpriteTrainRoastChicken";
        }

        protected override void OnInit()
        {
            new SpriteTrainRoastChickenSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
