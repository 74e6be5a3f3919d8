/*
 * Decides which story-map checkpoint to open next from the stored current lesson id and the map's
 * learning state, then starts it. It gets its proxies from the facade. It returns early in three
 * cases: past the last configured chapter and lesson, offline beyond the free lessons, or out of
 * free lessons without VIP. Otherwise it classifies the target as a normal lesson, the chapter
 * boss or the test for the previous lesson. A non-empty segment list leads to a voice line and
 * then a click or map-load notification. A null or empty list opens the lesson info, boss scene,
 * test report or word test directly and reports the level click.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.WordTable;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class AutoTriggerCheckpointCmd :BaseCommand
    {
        /// <summary>
        /// Declared async void, so the sender gets nothing to await, and the rest of the method
        /// runs on its own after each await.
        /// </summary>
        public override async void OnExecute(string name, params object[] args)
        {
            StoryMapProxy mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            StoryMapPathProxy pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            StorageCommonDataProxy storageCommon = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            NetworkStatusProxy networkProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            SharjahEventProxy dravedexProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            // Every later branch is keyed on this id: lesson nextLessonID for a normal checkpoint,
            // the test of lesson nextLessonID - 1, or the boss when it is one past the chapter's
            // last checkpoint.
            int nextLessonID = storageCommon.CurrentLessonId;
            int mapId = mapProxy.mapId;
            // Outside the 学习中 state the map shown may not be the one being studied, so the id is
            // taken from the game's last story map instead.
            if (mapProxy.MapLearnState != MapState.学习中)
            {
                mapId = gameProxy.GetLastStoryMapID();
            }
            
            // All three conditions must hold. For example, with maxChapter 10 and maxLesson 200,
            // mapId 10 and nextLessonID 201 while learning ends here with no notification.
            if (mapId >= gameProxy.Config.maxChapter && nextLessonID > gameProxy.Config.maxLesson && mapProxy.MapLearnState == MapState.学习中)
            {
                return;
            }
            
            // Used only to detect the boss case: with a chapter maximum of 24, nextLessonID 25
            // selects the boss branch.
            int maxCheckpoint = gameProxy.Config.GetChapterMaxCheckpoint(mapId);
            // Lessons up to the free count can start offline; a later lesson with no connection
            // shows the no-network tip and stops.
            if (nextLessonID > gameProxy.GetFreeMaxCheckpointNum() && !networkProxy.CheckNetworkConnected())
            {
                SendNotification("appcmd_show_simple_tip",SimpleTipType.无网络提示);
                return;
            }
            
            // With free lessons used up and no VIP, an expired VIP gets the renew popup. Anyone
            // else gets the waiting UI and the super-VIP window, opened with OPEN_MEMBER_CENTER as
            // its argument. Both paths return before any checkpoint is picked.
            if (gameProxy.IsFinishFreeCheckpoint() && !gameProxy.IsVip())
            {
                if (gameProxy.IsVipExpiry())
                {
                    SendNotification("storymappopupcmds_open_renew_ui");
                    return;
                }
                SendNotification("appcmd_open_waiting_ui");
                SendNotification("appcmd_count_waiting_ui","展示首充弹窗");
                await AppCore.UI.ShowAsync(UIs.WndSuperVip, StoryMapCmds.OPEN_MEMBER_CENTER);
                return;
            }

            string[] segments;
            StoryMapProxy.CheckpointType type;
            StoryMapCheckpointWidget checkpoint;
            if (gameProxy.CheckIsFinishedBeforeTesting(nextLessonID)) // 已完成测试后
            {
                if (nextLessonID == maxCheckpoint + 1) // 课程结束后通过下一个地图第一关来点击boss
                {
                    // The boss segments are looked up for mapId + 1, while the widget comes from
                    // the path proxy's boss entry of the current path.
                    segments = segmentProxy.GetFinalFightSegment(mapId + 1, true);
                    type = StoryMapProxy.CheckpointType.Boss关卡;
                    checkpoint = pathProxy.GetBossCheckpoint();
                }
                else
                {
                    segments = segmentProxy.GetStoryMapCheckpointSegment(nextLessonID, true, true);
                    type = StoryMapProxy.CheckpointType.普通关卡;
                    checkpoint = pathProxy.GetCheckpoint(nextLessonID, StoryMapProxy.CheckpointType.普通关卡);
                }
            }
            else   
            {
                // The test belongs to the previous lesson: nextLessonID 6 looks up segments and
                // the widget for lesson 5's test.
                segments = segmentProxy.GetStoryMapTestingSegment(nextLessonID - 1, true);
                type = StoryMapProxy.CheckpointType.测试关卡;
                checkpoint = pathProxy.GetCheckpoint(nextLessonID - 1,StoryMapProxy.CheckpointType.测试关卡);
            }

            // A null array and a zero-length array both take the direct-open path in the else
            // branch.
            if (segments != null && segments.Length > 0)
            {
                // The voice is awaited before any notification is sent. Its token source is built
                // from a default token, so nothing in this method cancels it.
                await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00013.ogg", AppCore.CreateTokenSource(default(CancellationToken)).Token, false);
                // Without a widget for the chosen checkpoint, the map for mapId is loaded instead
                // of simulating a click.
                if (checkpoint != null)
                {
                    if (type == StoryMapProxy.CheckpointType.Boss关卡)
                    {
                        // The boss is clicked on the path only while learning; in any other state
                        // the map for mapId is loaded.
                        if (mapProxy.MapLearnState == MapState.学习中)
                        {
                            SendNotification("storymappathcmds_click_boss");
                        }
                        else
                        {
                            SendNotification("appcmd_load_map",mapId);
                        }
                    }
                    else
                    {
                        SendNotification("storymappathcmds_click_checkpoint",checkpoint);
                    }
                }
                else
                {
                    SendNotification("appcmd_load_map",mapId);
                }
            }
            else
            {
                gameProxy.SetMapId(mapId); // 确保已完成测试的时候选中的是前一个地图（解决课程结束后，测试角色在新地图location1导致回不来的问题）
                if (type == StoryMapProxy.CheckpointType.普通关卡)
                {
                    // Opens the lesson info for nextLessonID, then reports that lesson as a
                    // course-level click.
                    SendNotification(StoryMapCmds.OPEN_LESSON_INFO, nextLessonID);
                    dravedexProxy.SendClickLevel(nextLessonID, SharjahEventProxy.LevelType.课程, false, SharjahEventProxy.LevelState.已解锁已下载);
                }
                else if(type == StoryMapProxy.CheckpointType.Boss关卡)
                {
                    // Uses the parameterless GetFinalFightSegment overload, whose sequence
                    // System.Linq's ToArray turns into the array LoadScene takes. The boss click
                    // is reported with the map id, not a lesson id.
                    AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene(
                            "unitexam.seg/unitexam.unity",
                            segmentProxy.GetFinalFightSegment().ToArray(),
                            ProjectID.Main
                        );
                    dravedexProxy.SendClickLevel(mapId, SharjahEventProxy.LevelType.boss, false, SharjahEventProxy.LevelState.已解锁已下载);
                }
                else
                {
                    // Hides the map activity layer and counts the waiting UI before the test
                    // report or word test is opened.
                    SendNotification(StoryMapCmds.HIDE_MAP_ACTIVITY);
                    SendNotification("appcmd_open_waiting_ui");
                    SendNotification("appcmd_count_waiting_ui","展示测试报告");
                    // Saved test data for lesson nextLessonID - 1 decides the screen: if data
                    // exists the report window opens for that lesson, otherwise the word test
                    // starts for it.
                    var testReport = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy").GetTestData(nextLessonID - 1);
                    if (testReport != null)
                    {
                        AppCore.UI.Show(UIs.WndTestingReport, nextLessonID - 1);
                    }
                    else
                    {
                        SendNotification(StoryMapCmds.OPEN_WORD_TESTING, nextLessonID - 1);
                    }
                    // The test click is reported with nextLessonID, while the report and the word
                    // test above use nextLessonID - 1.
                    dravedexProxy.SendClickLevel(nextLessonID, SharjahEventProxy.LevelType.测试, false, SharjahEventProxy.LevelState.已解锁已下载);
                }
            }
        }
    }
}
