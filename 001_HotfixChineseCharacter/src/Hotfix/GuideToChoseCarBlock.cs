/*
 * Guides the player to the change-car button. On registration it blocks all operation, sends the
 * car-move-limit notice with false and starts a coroutine in MapArea. The coroutine masks and
 * points at MapProxy.choseCarUIPos, then lifts the block and replays a voice prompt. When the
 * change-car click notice arrives, the handler hides both guides, sends the move-limit notice with
 * true, stops the coroutine and records in save data that changing car has been learned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using Sirenix.Utilities;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 点击回家时，引导到换车按钮上
    /// </summary>
    public class GuideToChoseCarBlock : BlockMediator
    {
        public const string NAME = "GuideToChoseCarBlock";
        CoroutineID _guideCor;

        public GuideToChoseCarBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var args = new List<string>();

            args.Add("mapcmds_click_change_car_button");

            return args;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "mapcmds_click_change_car_button")
            {
                SendNotification("appcmd_hide_guide");
                SendNotification("appcmd_hide_mask_guide");
                SendNotification("vehicleworldcmds_car_move_limit", true);
                // The null check and reset make a repeated click notice skip the coroutine
                // removal.
                if (_guideCor != null)
                {
                    SGlobal.CurrentScene.GetArea("MapArea").Coroutine.Remove(_guideCor);
                    _guideCor = null;
                }
                SaveDataProxy.IsLearnedToChangeCar = true;
            }
        }

        protected override void OnRegistered()
        {
            Start();
        }

        protected override void OnRemoved()
        {

        }

        #region 逻辑处理

        private void Start()
        {
            SendNotification("appcmd_shielding_all_operation");
            SendNotification("vehicleworldcmds_car_move_limit", false);
            SArea area = SGlobal.CurrentScene.GetArea("MapArea");

            _guideCor = area.Coroutine.Add(area, PlayGuide());
        }

        IEnumerator PlayGuide()
        {
            MapProxy mapProxy = AppCore.Facade.GetProxy<MapProxy>("MapProxy");

            var pos = mapProxy.choseCarUIPos;
            SendNotification("appcmd_show_mask_guide", pos, 3.5f, 0.3f);
            // Waits 0.35 s after showing the mask before adding the click hint and lifting the
            // operation block.
            yield return Coro.Wait(0.35f);
            SendNotification("appcmd_show_click_guide_on_left", pos);
            SendNotification("appcmd_cancel_shielding_all_operation");
            while (true)
            {
                // Repeats until the click handler removes it; each wait is the clip length plus 5
                // s, so a 4 s clip restarts every 9 s.
                yield return Coro.Wait(Audio.Voice.Play("$voice/vs6901048.ogg", false).Length + 5f);
            };
        }

        #endregion
    }
}
