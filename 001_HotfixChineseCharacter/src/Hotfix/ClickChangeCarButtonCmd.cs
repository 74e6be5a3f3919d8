/*
 * Shows the car selection window, then notifies that the gold bar should hide and that the window
 * is shown.
 */
using PureMVC.Interfaces;

namespace Hotfix.VehicleWorld
{
    public class ClickChangeCarButtonCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            AppCore.UI.Show(UIs.WndChoseCar);
            SendNotification("appcmd_hide_gold_bar");
            SendNotification("mapcmds_chose_car_wnd_show");
        }
    }
}
