/*
 * Scene entry for the zither training. SceneName supplies the name, and OnInit builds the view,
 * whose constructor creates and registers the mediator; the awake and dispose hooks do nothing.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 精灵训练馆“古筝”
    /// </summary>
    public sealed class SpriteTrainZitherScene : HotfixScene
    {
        public override Tag SceneTag => Tag.None;

        protected override string SceneName()
        {
            return "SpriteTrainZither";
        }

        protected override void OnInit()
        {
            new SpriteTrainZitherSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
