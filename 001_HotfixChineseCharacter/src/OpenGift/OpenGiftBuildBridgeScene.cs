/*
 * Registers the bridge-building gift scene under the common Chinese-character tag as
 * "OpenGiftBuildBridge" and creates its view on init.
 */
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public sealed class OpenGiftBuildBridgeScene : OpenGiftBaseScene
    {
        #region 基类函数

        public override Tag SceneTag => Tag.CommonChineseCharacter;
        protected override string SceneName() => "OpenGiftBuildBridge";

        protected override void OnInit()
        {
            new OpenGiftBuildBridgeSceneView(this);
        }

        #endregion
    }
}
