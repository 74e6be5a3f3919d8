/*
 * Handles a back request according to the state held in GameProxy, and ignores it while a load is
 * running. In Map it closes the sub app only when isMapBackToPlay is set. In Garage it returns to
 * the map. In DIY it either leaves the sub app during the first guide or, if DIYWorkshopProxy
 * allows it, restores the previous state.
 */
using Babybus.Evo.SubAppSys;

namespace Hotfix.VehicleWorld {
    public class BackCmd : BaseCommand {
        public override void OnExecute(string name, object[] args) {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // A back press during loading is dropped, not queued, so presses made during a
            // transition have no effect.
            if (gameProxy.isLoading)
            {
                return;
            }
            
            // States other than Map, Garage and DIY match no case, so the press does nothing.
            switch (gameProxy.gameState)
            {
                case GameProxy.GameSate.Map:
                    if (gameProxy.isMapBackToPlay)
                    {
                        SendNotification("appcmd_shielding_all_operation");
                        AppCore.Caster.Send(MessageNames.Back); // 关闭当前sub app
                    }
                    break;
                case GameProxy.GameSate.Garage:
                    gameProxy.SetGameState(GameProxy.GameSate.Map);
                    break;
                case GameProxy.GameSate.DIY:
                    if (gameProxy.isInGuideFirst)
                    {
                        // A first-car playback that is still pending is cancelled before leaving,
                        // but only once the first car is owned.
                        if (gameProxy.isGetTheFirstCar && gameProxy.isNeedPlayGetFirstCar)
                        {
                            gameProxy.isNeedPlayGetFirstCar = false;
                        }
                        
                        SendNotification("appcmd_shielding_all_operation");
                        AppCore.Caster.Send(MessageNames.Back); // 关闭当前sub app
                    }
                    else
                    {
                        var proxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>(DIYWorkshopProxy.NAME);
                        // If the DIY proxy does not allow going back, the press is ignored and the
                        // state stays DIY.
                        if (proxy.isBackToLastScene) 
                        {
                            SendNotification(DIYWorkshopCmds.DIY_BACK);
						
                            SendNotification(DIYWorkshopCmds.UPDATE_CURRENT_VEHICLE);
						
                            // The DIY back and vehicle update notices are sent before the state
                            // changes back to whatever preceded DIY.
                            gameProxy.SetGameState(gameProxy.lastGameState);
                        }
                    }
                    break;
            }
           
        }
    }
}
