/*
 * Command that asks CarProxy to refresh the current car's info; it reads no arguments.
 */
namespace Hotfix.VehicleWorld {
    public class UpdateCurrrentCarInfoCmd : BaseCommand {
        public override void OnExecute(string name, object[] args) {
            AppCore.Facade.GetProxy<CarProxy>(CarProxy.NAME).UpdateCurrentCarInfo();
        }
    }
}
