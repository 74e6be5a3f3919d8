/*
 * Handles a click on a guide change-car option. It asks GuideChangeCarProxy to check the option's
 * index and acts on the sign of the result. A negative result shakes and hides the option and
 * sends a false selection. Otherwise it deducts a positive result as coins and sends a true
 * selection with the option's id and widget.
 */
using PureMVC.Patterns.Command;

namespace Hotfix.VehicleWorld
{
    public class ClickGuideChangeCarOptionCmd : BaseCommand
    {
        public override void OnExecute(string name, params object[] args)
        {
            GuideChangeCarProxy guideChangeCarProxy = AppCore.Facade.GetProxy<GuideChangeCarProxy>(GuideChangeCarProxy.NAME);

            GuideChangeCarOptionWidget option = args[0] as GuideChangeCarOptionWidget;
            int state = guideChangeCarProxy.CheckOption(option.index);
            //0不扣费
            if (state < 0)
            {
                option.Unenable();
                option.ShakeAndHide();
                SendNotification(GuideChangeCarCmds.SELECT_CAR_OPTION, false);
            }
            else
            {
                if(state > 0)
                {
                    //扣费
                    SendNotification("appcmd_minus_coin", state);
                }
                SendNotification(GuideChangeCarCmds.SELECT_CAR_OPTION, true, guideChangeCarProxy.GetID(option.index), option);
                // 拖拽声音
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902050.ogg");
            }
            // Runs on both branches, so the option is left disabled whichever result the check
            // gave.
            option.Unenable();
        }
    }
}
