/*
 * Switches the game state to Garage, but only when the current state is Map; in any other state
 * the command does nothing.
 */
using UnityEngine;
using Animancer;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using ILRuntime.Redstone;


namespace Hotfix.VehicleWorld
{
    public class ClickGotoDIYButtonCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (gameProxy.gameState == GameProxy.GameSate.Map)
            {
                gameProxy.SetGameState(GameProxy.GameSate.Garage);
            }
        }
    }
}
