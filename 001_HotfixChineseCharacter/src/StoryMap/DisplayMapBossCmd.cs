/*
 * Starts the map boss presentation by first pointing the story map camera at the second-to-last
 * path point. It then checks whether the boss and addition segments still need downloading. If
 * they do, it skips the boss window, reports the display as finished and, half a second later,
 * sends the boss click with true. Otherwise it awaits the boss display window.
 */
using PureMVC.Patterns.Command;
using Hotfix.ChineseCharacter.Main;
using Cysharp.Threading.Tasks;
using System;
using Hotfix.ChineseCharacter.Download;
using DG.Tweening;
using System.Collections.Generic;
using PureMVC.Interfaces;


namespace Hotfix.ChineseCharacter.StoryMap
{
    public class DisplayMapBossCmd : BaseCommand
    {
        /// <summary>
        /// Notification names for the boss display steps; OnExecute below sends none of them and
        /// uses literal names instead.
        /// </summary>
        public const string DISPLAY_FIRST_ENTER_MAP = "display_first_enter_map";
        public const string BEG_MAP_BOSS_UI_POS = "beg_map_boss_ui_pos";
        public const string SET_MAP_BOSS_UI_TAIL_END_POS = "set_map_boss_ui_tail_end_pos";
        public const string SHOW_VIP_DISPLAY_BOSS_FINISH = "show_vip_display_boss_finish";
        public const string BEGIN_MOVE_CHARACTER_TO_VIP_BOSS = "begin_move_character_to_vip_boss";

        public override async void OnExecute(string name, object[] args)
        {
            var path = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
            // PathPoints needs at least two entries, since with fewer, Length - 2 is negative and
            // the index throws; with five points the camera targets index 3.
            SendNotification("storymapcmds_camera_look_to_target",
                path.PathPoints[path.PathPoints.Length - 2]);
            var proxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            var updateList = new List<string>();
            updateList.Add("storymapboss");
            updateList.Add("storymapaddition");
            if (proxy.CheckNeedUpdateSegmentAll(updateList))
            {
                //未下载小关卡Boss资源 直接跳过
                SendNotification("storymapcmds_display_map_boss_finish");
                // SuppressCancellationThrow turns a cancelled delay into a normal return, so the
                // click notification still goes out.
                await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                SendNotification("storymappathcmds_click_boss", true);
                return;
            }

            await AppCore.UI.ShowAsync(UIs.WndStoryMapDisplayBoss).SuppressCancellationThrow();
        }
    }

}
