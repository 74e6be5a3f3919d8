/*
 * Declares the OpenGiftShootingPolo game scene; on init it builds an
 * OpenGiftShootingPoloSceneView, passing itself, and keeps no reference to it.
 */
using App.Main;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftShootingPoloScene : OpenGiftBaseScene
    {
        public override Tag SceneTag => Tag.Game;

        protected override string SceneName()
        {
            return "OpenGiftShootingPolo";
        }

        protected override void OnInit()
        {
            new OpenGiftShootingPoloSceneView(this);
        }
    }
}
