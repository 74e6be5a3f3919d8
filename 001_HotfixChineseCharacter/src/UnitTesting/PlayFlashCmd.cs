/*
 * Shows the flash window only when it does not already exist, then forwards the same PlayFlashArgs
 * on a private notice that runs the flash.
 */
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class PlayFlashCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var arg = (PlayFlashArgs)args[0];

            if (!AppCore.UI.Exists(UIs.WndFlash))
            {
                AppCore.UI.Show(UIs.WndFlash);
            }
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.PLAY_FLASH_PRIVATE, arg);
        }
    }
}
