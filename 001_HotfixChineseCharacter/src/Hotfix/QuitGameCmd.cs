/*
 * Two commands that hand saving to GameProxy: one stores the coin count, the other stores the
 * VehicleData in args[0] with the bool flag in args[1].
 */
namespace Hotfix.VehicleWorld {
    public class QuitGameCmd : BaseCommand {
        public override void OnExecute(string name, object[] args) {
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).SaveCoinNum();
        }
    }
	
    public class SaveVehicleDataCmd : BaseCommand {
        public override void OnExecute(string name, object[] args) {
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).SaveVehicleData(args[0] as GameProxy.VehicleData, (bool) args[1]);
        }
    }
}
