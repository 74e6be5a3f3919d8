/*
 * Loads the "comaddition" segment catalog and shows the VIP window behind a waiting overlay; a
 * failure in either step is logged, and the overlay closes in both cases without a frame delay.
 */
using System;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenVipWindowCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification(AppCmd.OPEN_WAITING_UI);
            try
            {
                await AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadSegmentCatalog("comaddition");
                await AppCore.UI.ShowAsync(UIs.WndVipWindow, args);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
            SendNotification(AppCmd.CLOSE_WAITING_UI);
        }
    }
}
