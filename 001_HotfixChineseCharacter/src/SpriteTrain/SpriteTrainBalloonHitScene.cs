
/*
 * Entry point of the balloon-hit training scene. OnInit only constructs the view without keeping a
 * reference, and the awake and dispose hooks do nothing.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainBalloonHitScene : HotfixScene 
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.Unallowable;


        protected override string SceneName() => "SpriteTrainBalloonHit";

        protected override void OnInit()
        {
            new SpriteTrainBalloonHitSceneView(this);
        }

        protected override void OnAwake() { }

        protected override void OnDispose() { }
    }
}
