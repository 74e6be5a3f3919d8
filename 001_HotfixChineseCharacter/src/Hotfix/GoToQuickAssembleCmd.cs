/*
 * Enters the DIY state in quick-assemble mode with no vehicle selected.
 */
using UnityEngine;
using Animancer;
using DG.Tweening;
using PureMVC.Interfaces;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 去快速组装界面
    /// </summary>
    public class GoToQuickAssembleCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // These fields are set before SetGameState, so they are already in place when the
            // state change runs.
            gameProxy.SelectVehicleID = null;
            gameProxy.isQuickAssemble = true;       //要去快捷组装
            gameProxy.SetGameState(GameProxy.GameSate.DIY);
        }
    }
}
