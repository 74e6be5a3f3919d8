/*
 * Hotfix scene for the lantern-lighting training. It reports the main tag and its scene name, and
 * on init builds its view, whose constructor finds the scene objects and registers the mediator.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainLightLanternScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Main;
        
        protected override string SceneName()
        {
            return "SpriteTrainLightLantern";
        }

        protected override void OnInit()
        {
            var view = new SpriteTrainLightLanternSceneView(this);
        }

        protected override void OnAwake()
        {

        }

        protected override void OnDispose()
        {

        }
    }
}
