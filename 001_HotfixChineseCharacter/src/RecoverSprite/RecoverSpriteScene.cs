/*
 * Defines the "RecoverSprite" scene with the Battle tag; OnInit builds the view, and the view's
 * constructor creates and registers the scene mediator.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public sealed class RecoverSpriteScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Battle;

        protected override string SceneName()
        {
            return "RecoverSprite";
        }

        protected override void OnInit()
        {
            new RecoverSpriteSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
