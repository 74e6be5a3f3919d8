/*
 * Stops the scene from becoming ready by itself; Ready runs only when the
 * "opengiftcommoncmds_ready_enter_scene" command arrives, and dispose removes that listener.
 */
using XPI;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public abstract class OpenGiftBaseScene : HotfixScene
    {
        protected override void OnAwake()
        {
            _autoReady = false;

            Log.Info("添加ready监听: opengiftcommoncmds_ready_enter_scene");
            AppCore.Caster.Add("opengiftcommoncmds_ready_enter_scene", Ready);
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove("opengiftcommoncmds_ready_enter_scene");
        }
    }
}
