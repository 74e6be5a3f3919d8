/*
 * Scene entry for the wall-repair round, tagged as a training scene; creating its view in OnInit
 * builds the rest, while awake and dispose do nothing.
 */
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainRepairWallScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Train;

        protected override string SceneName()
        {
            return "SpriteTrainRepairWall";
        }

        protected override void OnInit()
        {
            new SpriteTrainRepairWallSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
