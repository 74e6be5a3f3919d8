/*
 * Defines the SpriteTrainOpenGit scene, tagged as a game scene; its init step only constructs a
 * SpriteTrainOpenGitSceneView for this scene, and awake and dispose are empty.
 */
using Babybus.Evo.Paint;
using ILRuntime.Redstone;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainOpenGitScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Game;

        protected override string SceneName()
        {
            return "SpriteTrainOpenGit"; 
        }

        protected override void OnInit()
        {
            new SpriteTrainOpenGitSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
