/*
 * Shows the change-verify-password window behind a waiting overlay: it loads the "parentcenter"
 * segment catalog, then awaits the window, and closes the overlay two frames later.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class OpenChangeVerifyPasswordCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            SendNotification(AppCmd.OPEN_WAITING_UI);
            
            try
            {
                await AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadSegmentCatalog("parentcenter");
                await AppCore.UI.ShowAsync(UIs.WndChangeVerifyPassword, args);
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
            }

            // The exception is logged, not rethrown, so the delay and overlay close still run when
            // loading or showing fails.
            await UniTask.DelayFrame(2);
            SendNotification(AppCmd.CLOSE_WAITING_UI);
        }
    }
}
