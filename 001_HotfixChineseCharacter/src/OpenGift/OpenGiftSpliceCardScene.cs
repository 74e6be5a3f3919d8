/*
 * Registers the splice-card gift-opening scene. It reports the BackgroundLeft tag and the name
 * "OpenGiftSpliceCard", and on init it builds its view, passing the scene itself in.
 */
using XPI;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftSpliceCardScene : OpenGiftBaseScene
    {
        public override Scene.Tag SceneTag => Scene.Tag.BackgroundLeft;

        protected override string SceneName()
        {
            return "OpenGiftSpliceCard";
        }

        protected override void OnInit()
        {
            new OpenGiftSpliceCardSceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
