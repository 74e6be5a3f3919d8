/*
 * Opens the waiting overlay and awaits showing the parent center window with the given arguments,
 * leaving the overlay for others to close.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenParentCenterCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification(AppCmd.OPEN_WAITING_UI);
            await AppCore.UI.ShowAsync(UIs.WndParentCenter, args);
        }
    }
}
