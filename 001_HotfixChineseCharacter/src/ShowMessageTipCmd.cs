/*
 * Awaits the message tip window with the command arguments, then closes the waiting UI even if
 * showing the window was cancelled.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class ShowMessageTipCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            await AppCore.UI.ShowAsync(UIs.WndMessageTip, args).SuppressCancellationThrow();
            SendNotification("appcmd_close_waiting_ui");
        }
    }
}
