/*
 * Opens the waiting UI, sends appcmd_show_verification, awaits the verification window with the
 * command arguments, and closes the waiting UI two frames later; a cancelled await does not skip
 * these steps.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class ReopenVerificationCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification("appcmd_open_waiting_ui");
            SendNotification("appcmd_show_verification");
            await AppCore.UI.ShowAsync(UIs.WndVerification, args).SuppressCancellationThrow();
            await UniTask.DelayFrame(2).SuppressCancellationThrow();
            SendNotification("appcmd_close_waiting_ui");
        }
    }
}
