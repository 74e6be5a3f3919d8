/*
 * Defines the SpriteTrainOpenDoor game scene; its init step only builds
 * SpriteTrainOpenDoorSceneView, whose constructor creates and registers the mediator, while awake
 * and dispose do nothing.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainOpenDoorScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.Game;
		
		protected override string SceneName()
        {
            return "SpriteTrainOpenDoor";
        }

        protected override void OnInit()
        {
            new SpriteTrainOpenDoorSceneView(this);
        }
        
        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
