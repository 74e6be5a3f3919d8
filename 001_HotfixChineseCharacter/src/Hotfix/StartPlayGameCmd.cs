/*
 * Starts play after the welcome screen: it sends this sub app's GameReady message and shows the
 * guide window. It then either enters the map or starts the first-car guide, and shows the common
 * frame with the gold bar hidden in the guide case.
 */
using Babybus.Evo.Product;

namespace Hotfix.VehicleWorld {
    public class StartPlayGameCmd : BaseCommand {
        public override void OnExecute(string name, object[] args) {
            Welcome.Leave();

            AppCore.Caster.Send(AppCore.SubAppID + "GameReady");
            
            AppCore.UI.Show(UIs.WndGuide);
            
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (gameProxy.isGetTheFirstCar) {
                gameProxy.SetGameState(GameProxy.GameSate.Map);
                LoadCommonUIFrm(true);
            } else {
                SendNotification(GuideFirstCmds.START_GUIDE_FIRST);
                
                LoadCommonUIFrm(false);
            }
        }

        /// <summary>
        /// Async void, so the caller does not wait; the gold bar is hidden only after the common
        /// frame has finished showing.
        /// </summary>
        private async void LoadCommonUIFrm(bool isShow) {
            await AppCore.UI.ShowAsync(UIs.FrmCommon);
            
            if (!isShow) {
            // 隐藏金币
                SendNotification(AppCmd.HIDE_GOLD_BAR_IMMEDIATELY);
            } 
        }
    }
}
