/*
 * Sets up a scene named OpenGiftRememberCard with no scene tag; its initialization step builds a
 * view from this scene instance.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftRememberCardScene : OpenGiftBaseScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.None;

        protected override string SceneName() => "OpenGiftRememberCard";

        protected override void OnInit()
        {
            var view = new OpenGiftRememberCardSceneView(this);
        }
    }
}
