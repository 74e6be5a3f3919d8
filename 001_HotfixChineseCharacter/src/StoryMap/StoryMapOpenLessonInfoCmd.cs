/*
 * Handles a request to open one course's lesson panel. It builds a LessonUIInfo for the course
 * index in args[0] and then picks one of three outcomes. A course that is neither finished nor
 * earlier than CurrentLessonId is locked when a logged-in VIP user has reached the limit, and this
 * shows the learned-limit window. Otherwise, if the course still has a word to learn, character
 * learning starts on the first such word; if no word is left, the lesson info window opens.
 */
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 收到进入课程界面的命令
    /// </summary>
    public class StoryMapOpenLessonInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            // args[0] must be a boxed int; any other value throws before anything is shown.
            int courseIndex = (int)args[0];
            bool isLock = false;
            LessonUIInfo data = new LessonUIInfo();
            data.SetBaseInfo(courseIndex);

            GameProxy gameProxy = Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Only the limit check depends on this test. With CurrentLessonId 5, an unfinished
            // course 3 is never locked, while course 5 or 7 can be.
            if (!(data.IsFinish || data.CourseIndex < Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId))
            {
                // isLock stays false unless the user is both logged in and VIP.
                if (gameProxy.IsLoginBaby() && gameProxy.IsVip()) isLock = gameProxy.IsReachLimit();
            }

            if (isLock)
            {
                if (ChineseCharacterUtility.IsTV()) RemoteControlManager.IsShowCursor = false;
                SendNotification(AppCmd.OPEN_WAITING_UI);
                AppCore.UI.Show(UIs.WndLearnedLimit, new object[] { courseIndex });
                // No lesson is entered on this path, so the last entered checkpoint is cleared.
                gameProxy.SetLastEnterCheckpoint(null);
            }
            else
            {
                // The title voice plays only while CourseExerciseCheckpoint is 0.
                if (gameProxy.CourseExerciseCheckpoint == 0)
                {
                    SendNotification("storymapcmds_play_lesson_tile_voice", courseIndex);
                }
                
                if (!data.IsFinishWord && !data.IsFinish)
                {
                    Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).SetFirstCoursePanelCheckpoint(data.CourseIndex);
                    StorageCommonDataProxy storageCommonDataProxy = Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
                    List<string> finishWords = new List<string>();
                    // The words in WordDatas count as finished and are filtered out of CourseWords
                    // below.
                    for (int i = 0; i < data.WordDatas.Count; i++) finishWords.Add(data.WordDatas[i].word);
                    for (int i = 0; i < data.CourseWords.Count; i++)
                    {
                        //过滤跳过的字
                        if (storageCommonDataProxy.IsSkipWord(data.CourseWords[i])) continue;
                        //过滤已完成的字
                        if (finishWords.Contains(data.CourseWords[i])) continue;
                        //记录进入学习前状态
                        gameProxy.RecordBeforeEnterLearning(data.CourseIndex);
                        //开始学习
                        gameProxy.EnterCharacterLearning(data.CourseIndex,data.CourseWords[i], 
                            () => {
                                // The enter-level event is sent from the callback given to
                                // EnterCharacterLearning, not at this point.
                                Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendEnterLevel(data.CourseIndex, SharjahEventProxy.LevelType.课程, data.IsFinish);
                            }, null);
                        // Only the first remaining word is entered, and the lesson info window is
                        // skipped. If every word is skipped or finished, the loop ends and the
                        // window below opens.
                        return;
                    }
                }
                
                if (ChineseCharacterUtility.IsTV()) RemoteControlManager.IsShowCursor = false;
                SendNotification(AppCmd.OPEN_WAITING_UI);
                AppCore.UI.Show(UIs.WndLessonInfo, data);
            }
        }
    }
}
