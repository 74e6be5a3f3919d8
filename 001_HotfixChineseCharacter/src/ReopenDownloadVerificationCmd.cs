/*
 * Shows the download verification window between the open and close waiting-UI notifications, then
 * waits two frames after it appears before closing the waiting UI.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class ReopenDownloadVerificationCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification("appcmd_open_waiting_ui");
            await AppCore.UI.ShowAsync(UIs.WndDownloadVc, args).SuppressCancellationThrow();
            await UniTask.DelayFrame(2).SuppressCancellationThrow();
            SendNotification("appcmd_close_waiting_ui");
        }
    }
}
