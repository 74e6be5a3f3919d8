/*
 * Handles a car option click by storing the chosen vehicle name (args[0]) and texture (args[1]) in
 * GameProxy, then switching the game state to DIY.
 */
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class ClickCarOptionBtnCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            gameProxy.SetSelectVehicle(args[0] as string);
            gameProxy.selectTex = args[1] as Texture;
            gameProxy.SetGameState(GameProxy.GameSate.DIY);
        }
    }
}
