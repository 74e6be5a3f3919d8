/*
 * Scene class for kick-the-ball, tagged Misc. Initialisation only constructs its scene view and
 * passes itself in, and the awake and dispose hooks do nothing.
 */
using ILRuntime.Redstone;
using static XPI.Scene;
using Tag = XPI.Scene.Tag;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainKickTheBallScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Misc;

        protected override string SceneName()
        {
            return "SpriteTrainKickTheBall";
        }

        protected override void OnInit()
        {
            new SpriteTrainKickTheBallSceneView(this);
        }

        protected override void OnAwake()
        {
            
        }

        protected override void OnDispose()
        {
        }
    }
}
