/*
 * Shows the download verification window while a waiting overlay is up, closing the overlay two
 * frames after the show completes, with no catch around the show.
 */
using System;
using Babybus.Evo.AssetToolkit;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class OpenDownloadVerificationCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification(AppCmd.OPEN_WAITING_UI);
            await AppCore.UI.ShowAsync(UIs.WndDownloadVc, args);
            await UniTask.DelayFrame(2);
            SendNotification(AppCmd.CLOSE_WAITING_UI);
        }
    }
}
