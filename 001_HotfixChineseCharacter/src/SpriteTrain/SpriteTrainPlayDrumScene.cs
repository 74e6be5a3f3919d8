/*
 * Declares the landscape-tagged drum-playing scene; OnInit only constructs its view, and awake and
 * dispose do nothing.
 */
using Babybus.Evo.RemoteControl;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainPlayDrumScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Landscape;
        
        protected override string SceneName()
        {
            return "SpriteTrainPlayDrum";
        }

        protected override void OnInit()
        {
            new SpriteTrainPlayDrumSceneView(this);
        }

        protected override void OnAwake()
        {}

        protected override void OnDispose()
        {}
    }
}
