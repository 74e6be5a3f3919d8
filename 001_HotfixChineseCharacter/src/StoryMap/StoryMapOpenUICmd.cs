/*
 * Opens the UI given as a UIProfile in args[0], with the waiting UI opened at the start and closed
 * at the end. Only WndCheckpointLocked gets more work. On preinstall builds, the
 * "storymapuiaddition" segment must be up to date and its catalog loaded before the normal goto
 * path runs. If it needs an update, or loading is canceled or fails, a guide window and a message
 * tip are shown instead. The normal path shows the learned-limit window when the current lesson is
 * finished before testing and the lesson limit is reached, and the checkpoint-locked window
 * otherwise.
 */
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 收到打开界面的命令
    /// </summary>
    public class StoryMapOpenUICmd : BaseCommand
    {
        /// <summary>
        /// Because the method is async void, the caller does not wait. The waiting UI stays open
        /// until the awaited branch finishes.
        /// </summary>
        public override async void OnExecute(string name, object[] args)
        {

            //初始化准备工作
            SendNotification(AppCmd.OPEN_WAITING_UI);

            // args[0] must be a UIProfile; with any other value, `as` yields null and the
            // assetName access on the next line throws.
            UIProfile profile = args[0] as UIProfile;
            SendNotification(AppCmd.COUNT_WAITING_UI, "展示" + profile.assetName);

            // Any other profile only opens, counts and closes the waiting UI.
            if (profile == UIs.WndCheckpointLocked)
            {
                await OpenLockedUi();
            }
            
            //初始化完毕，关闭等待条
            SendNotification(AppCmd.CLOSE_WAITING_UI);
        }

        /// <summary>
        /// 打开锁屏通知界面
        /// </summary>
        private async UniTask OpenLockedUi()
        {
            if (ChineseCharacterUtility.IsPreinstall())
            {
                //先保存需要进入的关卡状态
                await CheckCheckpointLocked().SuppressCancellationThrow();
            }
            else
            {
                //用户当前关卡没有锁则打开goto页
                await ShowNormalGoto();
            }
        }

        private async UniTask CheckCheckpointLocked()
        {
            SegmentDownloadProxy downloadProxy = Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            // A segment that needs an update is not loaded at all, and the flow goes straight to
            // the fallback.
            if (downloadProxy.CheckNeedUpdateSegment("storymapuiaddition", false))
            {
                await ShowDefaultGoto().SuppressCancellationThrow();
                return;
            }

            var (isCanceled, isLoaded) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("storymapuiaddition", ProjectID.Main).SuppressCancellationThrow();
            // A canceled load and a failed load both end in the default goto.
            if (!isCanceled && isLoaded)
            {
                await ShowNormalGoto();
            }
            else
            {
                await ShowDefaultGoto().SuppressCancellationThrow();
            }
        }

        private async UniTask ShowNormalGoto()
        {
            int courseIndex = Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId;
            GameProxy gameProxy = Facade.GetProxy<GameProxy>(GameProxy.NAME);
            bool reachLimit = gameProxy.IsReachLessonLimit();
            var isTest = gameProxy.CheckIsFinishedBeforeTesting(courseIndex);

            // The learned-limit window needs both conditions; either one alone leads to the
            // checkpoint-locked window.
            if (isTest && reachLimit)
            {
                if (ChineseCharacterUtility.IsTV()) RemoteControlManager.IsShowCursor = false;
                SendNotification(AppCmd.OPEN_WAITING_UI);
                await AppCore.UI.ShowAsync(UIs.WndLearnedLimit, new object[] { courseIndex });
                gameProxy.SetLastEnterCheckpoint(null);
            }
            else
            {
                await AppCore.UI.ShowAsync(UIs.WndCheckpointLocked).SuppressCancellationThrow();
            }
        }

        private async UniTask ShowDefaultGoto()
        {
            // Map activity is hidden before the guide window opens, and SHOW_MAP_ACTIVITY is
            // handed to the tip.
            SendNotification(StoryMapCmds.HIDE_MAP_ACTIVITY);
            await AppCore.UI.ShowAsync(UIs.WndGuide);

            SendNotification(AppCmd.SHOW_MESSAGE_TIP, StoryMapUICmd.ON_CLICK_GOTO_LEARNING, "前面的关卡还没完成哦", StoryMapCmds.SHOW_MAP_ACTIVITY, true,
                                        "去学习", 52f, true);
            // The voice is not awaited, so the method returns while it plays.
            Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00002.ogg", AppCore.Token, false);
            await UniTask.CompletedTask;
        }
    }
}
