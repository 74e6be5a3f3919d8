/*
 * Drives a homeland push bubble that suggests the next lesson, boss or test to enter. InitData
 * builds the clickable child and runs CheckPushData. CheckPushData picks the push kind, decides
 * whether segments need downloading or the bubble should hide, and starts an async sprite load.
 * Once the image is set, LoopPlayVoice plays a voice clip and then starts an idle check. ShowPop
 * scales the bubble in and then enables clicks and the pulse loop. OnClickCallback, reached by a
 * tap or after a stretch with no input, stops the animations and routes to the map or the chosen
 * scene.
 */
using System;
using System.Linq;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.StoryMap;
using XPI;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlNightPushPopWidget : BaseWidget
    {
        /// <summary>
        /// Set true on every path of CheckPushData that hides the bubble because there is nothing
        /// to push or the test content is not downloaded; owners read it through IsHidePushPop.
        /// </summary>
        private bool _isHidePushPop;
        public bool IsHidePushPop => _isHidePushPop;


        private HlNormalClickBaseWidget _changeToPush;
        /// <summary>
        /// Decides which branch OnClickCallback and LoadNormalPushImage take; stays 普通关卡 unless
        /// CheckPushData picks the boss or test route.
        /// </summary>
        private StoryMapProxy.CheckpointType _pushCheckpointType = StoryMapProxy.CheckpointType.普通关卡;
        /// <summary>
        /// Lesson ids whose words feed the special test entered from the homeland; filled only on
        /// the VIP special-test path of CheckPushData.
        /// </summary>
        private int[] _specialPushLesson;
        private SceneType _specialSceneType = SceneType.Null;
        private int _lessonId;
        private int _latestMapId;
        /// <summary>
        /// Latched on the first click so later taps or the idle timer cannot route twice; nothing
        /// in this class resets it.
        /// </summary>
        private bool _isClickSuccess;
        /// <summary>
        /// Starts true, so a click that arrives before CheckPushData has decided sends the player
        /// to the map instead of into a scene.
        /// </summary>
        private bool _isNeedDownload = true;
        /// <summary>
        /// Voice clip chosen by the image loaders and played by LoopPlayVoice; its tween only times
        /// the clip length.
        /// </summary>
        private string _voiceKey;
        private Tweener _voiceTween;
        /// <summary>
        /// Set to 测试特殊推送 only by the VIP special-test path; OnClickCallback compares against it to
        /// pick UnitTestingCommonProxy over EnterUnitTest.
        /// </summary>
        private string _enterType = "";

        protected HlNightPushPopWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Tears down the reference object, the voice timing tween and the idle update handler
            // so none of them outlives the widget.
            _refObj?.Dispose();
            StopLoopVoice();
            RemoveCheck();
        }


        /// <summary>
        /// Must run before ShowPop, since ShowPop's completion uses _changeToPush; clicks stay
        /// disabled until the pop-in tween ends.
        /// </summary>
        public void InitData()
        {
            _changeToPush = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("浮想框", transform).transform);
            _changeToPush.SetClickCallback(OnClickCallback);
            _changeToPush.SetIsCanClick(false);
            _changeToPush.SetIsIgnoreTimeCheck(true);

            // Runs the push decision right away, which may deactivate this GameObject and starts
            // the async image load.
            CheckPushData();
        }

        /// <summary>
        /// Scales in from zero: waits 0.45s, grows to full size in 0.25s, then enables clicks,
        /// starts the pulse and calls the caller's action. SetUpdate(true) runs it on unscaled time
        /// so a zero timeScale does not stall it, and SetLink kills it with the GameObject.
        /// </summary>
        public void ShowPop(Action action)
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.25f)
                .SetDelay(0.45f)
                .SetLink(gameObject)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    _changeToPush.SetIsCanClick(true);
                    LoopTipPop();
                    action?.Invoke();
                });
        }

        /// <summary>
        /// Endless pulse: grow to 1.1 over 1s, wait 0.1s, shrink to 1 over 1s, then call itself
        /// again, so one cycle takes 2.1s. It ends only when tweens on the transform are killed, as
        /// StopLoop and EnterSettingState do, or when the linked GameObject goes away.
        /// </summary>
        private void LoopTipPop()
        {
            transform.DOScale(1.1f, 1)
                .SetLink(gameObject)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    transform.DOScale(1, 1)
                        .SetDelay(0.1f)
                        .SetLink(gameObject)
                        .SetUpdate(true)
                        .OnComplete(LoopTipPop);
                });
        }

        /// <summary>
        /// Kills every tween on the transform, including the pulse and any unfinished pop-in, then
        /// eases back to scale 1 over 0.125s so the bubble is not left mid-pulse.
        /// </summary>
        private void StopLoop()
        {
            transform.DOKill();
            transform.DOScale(1, 0.125f)
                .SetLink(gameObject)
                .SetUpdate(true);
        }

        /// <summary>
        /// Routes the player once, whether triggered by a tap or by CheckGuide's idle timeout; the
        /// flag below makes any repeat call return at once.
        /// </summary>
        public void OnClickCallback()
        {
            if (_isClickSuccess)
            {
                return;
            }

            _isClickSuccess = true;
            StopLoop();
            StopLoopVoice();
            // Clears the pulse, the voice timer and the idle update handler before navigating, so
            // none of them fires again during the scene change.
            RemoveCheck();

            var gameProxy = AppCore.Facade.GetProxy<GameProxy>();

            // Before choosing a destination, it reports the finished module and the click through
            // SharjahEventProxy, sends the homeland exit notification and resets the
            // interactive-scene flag.
            AppCore.Facade.GetProxy<SharjahEventProxy>().SendFinishModule(SharjahEventProxy.ModuleType.精灵岛);
            AppCore.Facade.SendNotification("homelandcmds_exit_night_from_click_push");
            AppCore.Facade.GetProxy<HomelandProxy>().SetTempIsFormInteractiveScene(0);
            AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushClick("直接跳转推送", _isNeedDownload ? "推送未下载" : "推送已下载");
            
            // When segments still need downloading, the player is sent to the latest story map
            // rather than into a scene.
            if (_isNeedDownload)
            {
                Log.Info($"需要下载 跳转回大地图咯:{_latestMapId}", Color.yellow);
                AppCore.Facade.SendNotification("appcmd_load_map", new object[]
                {
                    _latestMapId
                });
                return;
            }

            Log.Info($"不需要下载 直接进入互动 判断 {_pushCheckpointType}", Color.yellow);
            switch (_pushCheckpointType)
            {
                case StoryMapProxy.CheckpointType.普通关卡:
                    // Non-VIP players cannot enter a lesson past the free limit; for example, with
                    // a free maximum of 10, lesson 12 goes to the map instead.
                    if (!gameProxy.IsVip() && gameProxy.GetFreeMaxCheckpointNum() < _lessonId)
                    {
                        Log.Info("当前非vip 不能直接进入vip内容 跳转到大地图 ", Color.yellow);
                        AppCore.Facade.SendNotification("appcmd_load_map", new object[]
                        {
                            _latestMapId
                        });
                        return;
                    }

                    gameProxy.SetCurrentCheckpointId(_lessonId);
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendClickLevel(_lessonId, SharjahEventProxy.LevelType.课程, false, SharjahEventProxy.LevelState.已解锁已下载);
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendEnterLevel(_lessonId, SharjahEventProxy.LevelType.课程, false);
                    LessonUIInfo lessonInfo = new LessonUIInfo();
                    lessonInfo.SetBaseInfo(_lessonId);
                    // If the lesson's words are done, CheckIsEnterCharacterUsing picks between the
                    // character-using scene and exercise learning. LoadNormalPushImage used the
                    // same test to choose the image, so the picture matches the destination.
                    if (lessonInfo.IsFinishWord)
                    {
                        bool isEnterCharacterUsing =
                            CheckIsEnterCharacterUsing(gameProxy, lessonInfo);
                        
                        Log.Info($"普通关卡 新字学习结束 是否直接跳转词句运用{isEnterCharacterUsing}/新字巩固 ", Color.yellow);
                        if (isEnterCharacterUsing)
                        {
                            gameProxy.EnterCharacterUsing(_lessonId, null,LoadSceneFail);
                        }
                        else
                        {
                            gameProxy.EnterExerciseLearning(_lessonId, null,LoadSceneFail);
                        }
                    }
                    else
                    {
                        Log.Info("普通关卡 新字没有结束 跳转新字学习 ", Color.yellow);
                        StorageLessonTaskDataProxy taskDataProxy =
                            AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>();
                        StorageCommonDataProxy commonDataProxy =
                            AppCore.Facade.GetProxy<StorageCommonDataProxy>();
                        // Picks the first course word that has no stored word data and is not
                        // marked skipped; for words A, B, C with A stored and B skipped, C is
                        // entered.
                        for (int i = 0; i < lessonInfo.CourseWords.Count; i++)
                        {
                            if (taskDataProxy.GetWordData(lessonInfo.CourseWords[i]) == null &&
                                !commonDataProxy.IsSkipWord(lessonInfo.CourseWords[i]))
                            {
                                Log.Info(
                                    $"普通关卡  跳转新字学习 目标课程：{_lessonId} 目标字：{lessonInfo.CourseWords[i]} ",
                                    Color.yellow);
                                gameProxy.EnterCharacterLearning(_lessonId, lessonInfo.CourseWords[i], null,LoadSceneFail);
                               
                                return;
                            }
                        }

                        Log.Info("找了一圈还是没有可进入新字的字 那就去新字巩固吧", Color.red);
                        // Every word is stored or skipped even though IsFinishWord was false, so
                        // exercise learning is the fallback.
                        gameProxy.EnterExerciseLearning(_lessonId, null,LoadSceneFail);
                    }

                    break;
                case StoryMapProxy.CheckpointType.Boss关卡:
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendClickLevel(_lessonId, SharjahEventProxy.LevelType.boss, false, SharjahEventProxy.LevelState.已解锁已下载);
                    // Loads the unit exam scene with the final-fight segments under the main
                    // project id.
                    AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadScene(
                        "unitexam.seg/unitexam.unity",
                        AppCore.Facade.GetProxy<SegmentProxy>().GetFinalFightSegment().ToArray(),
                        ProjectID.Main);
                    break;
                case StoryMapProxy.CheckpointType.测试关卡:
                    // Same free-limit gate as the 普通关卡 case.
                    if (!gameProxy.IsVip() && gameProxy.GetFreeMaxCheckpointNum() < _lessonId)
                    {
                        Log.Info("当前非vip 不能直接进入vip内容 跳转到大地图 ", Color.yellow);
                        AppCore.Facade.SendNotification("appcmd_load_map", new object[]
                        {
                            _latestMapId
                        });
                        return;
                    }
                    // The special push enters a test built from the words of _specialPushLesson in
                    // the scene type chosen at random by CheckPushData.
                    if (_enterType == "测试特殊推送")
                    {
                        Log.Info($"测试特殊推送：{_lessonId} 测试关卡", Color.yellow);
                        AppCore.Facade.GetProxy<UnitTestingCommonProxy>().EnterFromHomeland(
                            _specialSceneType,
                            AppCore.Facade.GetProxy<TableDataProxy>().GetLessonWords(_specialPushLesson), LoadSceneFail);

                    }
                    else
                    {
                        AppCore.Facade.GetProxy<SharjahEventProxy>().SendClickLevel(_lessonId, SharjahEventProxy.LevelType.测试, false, SharjahEventProxy.LevelState.已解锁已下载);
                        Log.Info($"跳转到课程编号：{_lessonId} 测试关卡", Color.yellow);
                        // The normal test is indexed by _lessonId - 1, matching the testing
                        // segment lookup in CheckPushData.
                        gameProxy.EnterUnitTest(_lessonId - 1, null,LoadSceneFail);
                    }

                    break;
            }
        }

        /// <summary>
        /// True only when the lesson's checkpoint config has a PremiumLessonID above 0, the course
        /// is not skipped, its character-using task is not marked finished (isFinished != 1), and
        /// the lesson's game is not finished. If any one check fails, the caller uses exercise
        /// learning instead.
        /// </summary>
        private static bool CheckIsEnterCharacterUsing(GameProxy gameProxy, LessonUIInfo info)
        {
            var isPremiumLesson = gameProxy.Config.GetCheckpointGame(info.CourseIndex).PremiumLessonID > 0 ? 1 : 0;
            var isSkipCourse = AppCore.Facade.GetProxy<StorageCommonDataProxy>().IsSkipCourse(info.CourseIndex);
            var isFinishedCourseUsing =
                AppCore.Facade.GetProxy<StroageKeyProxy>().CharacterUsingInfo
                    .GetCharacterUsingTaskInfo(info.CourseIndex).isFinished == 1;
            return isPremiumLesson == 1 && !isSkipCourse && !isFinishedCourseUsing && !info.IsFinishGame;
        }

        /// <summary>
        /// Passed as the failure callback to every scene entry; it sends appcmd_open_map, without
        /// the latest map id that the other map routes pass.
        /// </summary>
        private void LoadSceneFail()
        {
            Log.Info("场景加载失败 直接跳回大地图",Color.yellow);
            AppCore.Facade.SendNotification("appcmd_open_map");
        }
        
        /// <summary>
        /// Chooses the push in priority order. An account that has finished all learning gets
        /// nothing. A VIP player with at least three new lessons, or at the lesson limit, gets a
        /// random special test. Otherwise the push is the boss, lesson or test that follows from
        /// the current lesson id. Each hide path sets _isHidePushPop, deactivates the GameObject
        /// and reports that there is no content.
        /// </summary>
        private void CheckPushData()
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            StorageCommonDataProxy storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
            SegmentDownloadProxy downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            
            _lessonId = storageCommonDataProxy.CurrentLessonId;
            _latestMapId = gameProxy.GetLastStoryMapID();
            string[] segments;
            int maxLessonId = gameProxy.Config.GetChapterMaxCheckpoint(_latestMapId);
            Log.Info($"读取当前配置 当前课程id：{_lessonId} 最新地图id：{_latestMapId} 当前地图最大课程数：{maxLessonId}", Color.green);

            if (gameProxy.IsAllFinishLearn())
            {
                Log.Info($"全解锁帐号 不推送了 隐藏掉", Color.green);
                _isHidePushPop = true;
                // Only this hide path stops the pulse tween before deactivating.
                StopLoop();
                gameObject.SetActive(false);
                AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("没内容推送");
                return;
            }
            var extensionData = AppCore.Facade.GetProxy<StorageExtensionDataProxy>();
            // The special route needs VIP plus either three or more entries in tNewLessons or the
            // lesson limit reached.
            if (gameProxy.IsVip() && (extensionData.ExData.tNewLessons.lessons.Count >= 3 ||
                                      gameProxy.IsReachLessonLimit()))
            {
                Log.Info(
                    $"新学课大于等于3：{extensionData.ExData.tNewLessons.lessons.Count >= 3}  是否达到课程限制：{gameProxy.IsReachLessonLimit()} 直接推送测试 去重随机",
                    Color.green);

                // GetRandomPushUnitTest returns -1 when no test scene is downloaded. Values 1 to 3
                // map to the three rabbit scenes, which share one image; 4 maps to fishing; 5 or
                // any other value maps to Skewers.
                int pathResult = AppCore.Facade.GetProxy<HomelandDayNightProxy>().GetRandomPushUnitTest();
                string path;
                switch (pathResult)
                {
                    case -1:
                        Log.Info("测试场景没有下载的 推送浮想框不开了 直接隐藏掉", Color.green);
                        _isHidePushPop = true;
                        gameObject.SetActive(false);
                        AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("没内容推送");
                        return;
                    case 1:
                        _specialSceneType = SceneType.FindRabbit_dessert;
                        path = "homeland.seg/ui/推送图/测试_找兔子.png";
                        break;
                    case 2:
                        _specialSceneType = SceneType.FindRabbit_park;
                        path = "homeland.seg/ui/推送图/测试_找兔子.png";
                        break;
                    case 3:
                        _specialSceneType = SceneType.FindRabbit_toy;
                        path = "homeland.seg/ui/推送图/测试_找兔子.png";
                        break;
                    case 4:
                        _specialSceneType = SceneType.CatchFish;
                        path = "homeland.seg/ui/推送图/测试_钓鱼.png";
                        break;
                    case 5:
                    default:
                        _specialSceneType = SceneType.Skewers;
                        path = "homeland.seg/ui/推送图/测试_烤串.png";
                        break;
                }

                _specialPushLesson = new int[extensionData.ExData.tNewLessons.lessons.Count()];
                // With no new lessons, the list is rebuilt from the current lesson: temp starts at
                // _lessonId - 1 and becomes maxLesson when the lesson reaches or passes maxLesson.
                if (_specialPushLesson.Length == 0)
                {
                    int temp = _lessonId - 1;
                    if (_lessonId>= AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson)
                    {
                        temp = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
                    }
                    // Takes at most five lessons. Lesson 4 gives temp 3 and the list {1, 2, 3};
                    // lesson 10 gives temp 9 and the five newest lessons {9, 8, 7, 6, 5}.
                    if(temp<=5)
                    {
                        _specialPushLesson = new int[temp];
                        for (int i = 1; i <=temp; i++)
                        {
                            _specialPushLesson[i-1] = i;
                        }
                    }
                    else
                    {
                        _specialPushLesson = new int[5];
                        for (int i = 0; i < _specialPushLesson.Length; i++)
                        {
                            _specialPushLesson[i] = temp;
                            temp--;
                        }
                    }
                    
                    Log.Info($"没有新学字，转为获取当前课程:{temp}及前四课，获取数量：{_specialPushLesson.Length}", Color.yellow);
                }
                else
                {
                    // Otherwise the new lessons are copied in their stored order.
                    for (int i = 0; i < _specialPushLesson.Length; i++)
                    {
                        _specialPushLesson[i] = extensionData.ExData.tNewLessons.lessons[i];
                    }

                    Log.Info($"新学字，获取数量：{_specialPushLesson.Length}", Color.yellow);
                }

                segments = segmentProxy.GetStoryMapTestingSegment(_specialPushLesson, _specialSceneType);
                // A special test that needs downloading hides the bubble entirely. On the normal
                // route, a needed download still shows the bubble and a click goes to the map.
                _isNeedDownload = downloadProxy.CheckNeedUpdateSegmentAll(segments.ToList(), false);
                if (_isNeedDownload)
                {
                    Log.Info("测试推送需要下载 推送浮想框不开了 直接隐藏掉", Color.green);
                    _isHidePushPop = true;
                    gameObject.SetActive(false);
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("没内容推送");
                    return;
                }

                _pushCheckpointType = StoryMapProxy.CheckpointType.测试关卡;
                _enterType = "测试特殊推送";
                // The special path loads its own image and returns, skipping the normal push logic
                // below.
                LoadUnitTestPushImage(_specialSceneType,path);
                AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("特殊的测试");
                return;
            }

            // A lesson finished up to its test moves on to what comes next. If it is one past the
            // map's last checkpoint (for example lesson 21 when the maximum is 20), the boss
            // segments of the next map are checked; otherwise that lesson's checkpoint segments
            // are checked.
            if (gameProxy.CheckIsFinishedBeforeTesting(_lessonId))
            {
                if (_lessonId == maxLessonId + 1)
                {
                    segments = segmentProxy.GetFinalFightSegment(_latestMapId + 1, true);
                    _pushCheckpointType = StoryMapProxy.CheckpointType.Boss关卡;
                }
                else
                {
                    segments = segmentProxy.GetStoryMapCheckpointSegment(_lessonId, true, true);
                    _pushCheckpointType = StoryMapProxy.CheckpointType.普通关卡;
                }
            }
            else
            {
                // Otherwise the test for the previous lesson is pushed, using index _lessonId - 1
                // just as OnClickCallback does.
                segments = segmentProxy.GetStoryMapTestingSegment(_lessonId - 1, true);
                _pushCheckpointType = StoryMapProxy.CheckpointType.测试关卡;
            }

            // On this route the download answer only decides where a click goes; the image is
            // loaded either way.
            _isNeedDownload = downloadProxy.CheckNeedUpdateSegmentAll(segments.ToList(), false);
            Log.Info(
                $"当前课程id：{_lessonId}   当前推送关卡：{_pushCheckpointType}   是否需要下载：{_isNeedDownload}",
                Color.green);

            LoadNormalPushImage(_lessonId);
        }


        /// <summary>
        /// Begins the idle watch after the voice ends by hooking CheckGuide to the GameObject's
        /// update event; _isInCheck tells RemoveCheck whether there is a handler to remove.
        /// </summary>
        private void StartCheck()
        {
            _isInCheck = true;
            gameObject.HandleUpdateEvent(CheckGuide);
        }

        /// <summary>
        /// Resets the counter on any touch or held left mouse button and adds 0.02 per call
        /// otherwise. Once the counter passes 3, after about 150 untouched calls in a row, it fires
        /// OnClickCallback, which removes this handler.
        /// </summary>
        private void CheckGuide()
        {
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                _checkTime = 0;
            }
            else
            {
                _checkTime += 0.02f;
            }

            if (_checkTime > 3)
            {
                OnClickCallback();
            }
        }

        /// <summary>
        /// Does nothing unless a check is active, so dispose, click and the setting state can each
        /// call it in any order.
        /// </summary>
        private void RemoveCheck()
        {
            if (_isInCheck)
            {
                _isInCheck = false;
                gameObject.UnHandleUpdateEvent(CheckGuide);
                if (_guideFinger != null)
                {
                    _guideFinger.SetActive(false);
                }
            }
        }

        private ISObject _refObj;
        private bool _isInCheck;
        private float _checkTime;
        private GameObject _guideFinger;

        
        /// <summary>
        /// Selects the sprite and voice clip for the current push type, reports which push was
        /// shown, and waits for the sprite. It then shows the image's parent node and starts the
        /// voice. If the widget was disposed during the load or the sprite failed to load, it
        /// returns before touching the UI or playing any voice.
        /// </summary>
        private async void LoadNormalPushImage(int lesson)
        {
            string path = "";
            _voiceKey = "";
            switch (_pushCheckpointType)
            {
                case StoryMapProxy.CheckpointType.普通关卡:
                    CheckpointGameType gameType =
                        AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetCheckpointGameType(lesson);
                    LessonUIInfo lessonInfo = new LessonUIInfo();
                    lessonInfo.SetBaseInfo(lesson);
                    // Each group of game types below uses its 新字学习 image when the lesson's words
                    // are unfinished or CheckIsEnterCharacterUsing is true, and its plain image
                    // otherwise; the voice clip depends only on the group.
                    switch (gameType)
                    {
                        case CheckpointGameType.开礼物1:
                        case CheckpointGameType.开礼物2:
                        case CheckpointGameType.开礼物3:
                        case CheckpointGameType.开礼物4:
                        case CheckpointGameType.开礼物5:
                        case CheckpointGameType.开礼物6:
                        case CheckpointGameType.开礼物9:
                            if (lessonInfo.IsFinishWord)
                            {
                                if (CheckIsEnterCharacterUsing(AppCore.Facade.GetProxy<GameProxy>(), lessonInfo))
                                {
                                    path = "homeland.seg/ui/推送图/普通关卡_礼物盒_新字学习.png";
                                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线识字课程");
                                }
                                else
                                {
                                    path = "homeland.seg/ui/推送图/普通关卡_礼物盒.png";
                                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线打吞吞怪");
                                }
                            }
                            else
                            {
                                path = "homeland.seg/ui/推送图/普通关卡_礼物盒_新字学习.png";
                                AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线识字课程");
                            }

                            _voiceKey = "homeland.seg/audio/voice/vjld02046.ogg";
                            break;
                        case CheckpointGameType.打精灵_草原:
                        case CheckpointGameType.打精灵_沙漠:
                        case CheckpointGameType.打精灵_雪地:
                            if (lessonInfo.IsFinishWord)
                            {
                                if (CheckIsEnterCharacterUsing(AppCore.Facade.GetProxy<GameProxy>(), lessonInfo))
                                {
                                    path = "homeland.seg/ui/推送图/普通关卡_救精灵_新字学习.png";
                                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线识字课程");
                                }
                                else
                                {
                                    path = "homeland.seg/ui/推送图/普通关卡_救精灵.png";
                                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线救精灵");
                                }
                            }
                            else
                            {
                                path = "homeland.seg/ui/推送图/普通关卡_救精灵_新字学习.png";
                                AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线识字课程");
                            }

                            _voiceKey = "homeland.seg/audio/voice/vjld02045.ogg";
                            break;
                        case CheckpointGameType.粘纸片精灵:
                            if (lessonInfo.IsFinishWord)
                            {
                                if (CheckIsEnterCharacterUsing(AppCore.Facade.GetProxy<GameProxy>(), lessonInfo))
                                {
                                    path = "homeland.seg/ui/推送图/普通关卡_粘贴精灵_新字学习.png";
                                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线识字课程");
                                }
                                else
                                {
                                    path = "homeland.seg/ui/推送图/普通关卡_粘贴精灵.png";
                                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线纸片精灵");
                                }
                            }
                            else
                            {
                                path = "homeland.seg/ui/推送图/普通关卡_粘贴精灵_新字学习.png";
                                AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线识字课程");
                            }

                            _voiceKey = "homeland.seg/audio/voice/vjld02045.ogg";
                            break;
                    }

                    var spriteRes = await AppCore.Res.LoadAsync<Sprite>(path, Token);
                    // The disposal check matters because the widget may have been torn down while
                    // the await was pending.
                    if (!IsDisposed && spriteRes.IsLoaded)
                    {
                        var image = BaseView.FindObject("浮想框/普通关卡/推送图", transform).GetComponent<Image>();
                        image.sprite = spriteRes.Result;
                        image.SetNativeSize();
                        image.transform.parent.gameObject.SetActive(true);
                        Log.Info($"当前普通关卡推送类型：{gameType}   path:{path}", Color.green);
                    }
                    else
                    {
                        return;
                    }

                    break;
                case StoryMapProxy.CheckpointType.Boss关卡:
                    // Maps below 16 show one boss image and maps 16 and above show the other.
                    if (_latestMapId < 16)
                    {
                        path = "homeland.seg/ui/推送图/单元考_boss熊.png";
                    }
                    else
                    {
                        path = "homeland.seg/ui/推送图/单元考_boss龟.png";
                    }

                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线单元考");
                    _voiceKey = "homeland.seg/audio/voice/vjld02047.ogg";
                    var bossRes = await AppCore.Res.LoadAsync<Sprite>(path, Token);
                    if (!IsDisposed && bossRes.IsLoaded)
                    {
                        var image = BaseView.FindObject("浮想框/单元考/推送图", transform).GetComponent<Image>();
                        image.sprite = bossRes.Result;
                        image.SetNativeSize();
                        image.transform.parent.gameObject.SetActive(true);
                        Log.Info("加载单元考推送  path:" + path, Color.green);
                    }
                    else
                    {
                        return;
                    }

                    break;
                case StoryMapProxy.CheckpointType.测试关卡:
                    // The test scene is looked up for lesson - 1, the same offset used for test
                    // segments and EnterUnitTest.
                    var sceneType = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetUnitTestScene(lesson - 1);
                    switch (sceneType)
                    {
                        case SceneType.MagicPotion_ocean:
                        case SceneType.MagicPotion_grass:
                        case SceneType.MagicPotion_dessert:
                            // Scene types with no configured image only log an error here.
                            Log.Error("没有配置打怪推送图 检查配置");
                            break;
                        case SceneType.FindRabbit_toy:
                        case SceneType.FindRabbit_dessert:
                        case SceneType.FindRabbit_park:
                            path = "homeland.seg/ui/推送图/测试_找兔子.png";
                            break;
                        case SceneType.DrivingCar_small:
                        case SceneType.DrivingCar_firework:
                        case SceneType.DrivingCar_dessert:
                            path = "homeland.seg/ui/推送图/测试_开车.png";
                            break;
                        case SceneType.CatchFish:
                            path = "homeland.seg/ui/推送图/测试_钓鱼.png";
                            break;
                        case SceneType.Skewers:
                            path = "homeland.seg/ui/推送图/测试_烤串.png";
                            break;
                        case SceneType.IceCreamMechine:
                            path = "homeland.seg/ui/推送图/测试_冰激凌.png";
                            break;
                        case SceneType.UnderSeaFish:
                            path = "homeland.seg/ui/推送图/测试_海底抓鱼.png";
                            break;
                        case SceneType.CatchGoblin:
                            Log.Error("没有配置大地精推送图 检查配置");
                            break;
                    }
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendNightPushEnter("主线测试");
                    _voiceKey = "homeland.seg/audio/voice/vjld02048.ogg";
                    var testingRes = await AppCore.Res.LoadAsync<Sprite>(path, Token);
                    if (!IsDisposed && testingRes.IsLoaded)
                    {
                        var image = BaseView.FindObject("浮想框/测试/推送图", transform).GetComponent<Image>();
                        image.sprite = testingRes.Result;
                        image.SetNativeSize();
                        image.transform.parent.gameObject.SetActive(true);
                        Log.Info($"加载测试推送：{sceneType}    path:{path}", Color.green);
                    }
                    else
                    {
                        return;
                    }


                    break;
            }

            // Reached only after a successful load in one of the three cases.
            LoopPlayVoice();
        }

        /// <summary>
        /// Image loader for the VIP special test: the path and scene type come from CheckPushData's
        /// random pick and the voice clip is fixed. It applies the same disposal and load checks as
        /// LoadNormalPushImage before starting the voice.
        /// </summary>
        private async void LoadUnitTestPushImage(SceneType sceneType,string path)
        {
            _voiceKey = "homeland.seg/audio/voice/vjld02048.ogg";
            var testingRes = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            if (!IsDisposed && testingRes.IsLoaded)
            {
                var image = BaseView.FindObject("浮想框/测试/推送图", transform).GetComponent<Image>();
                image.sprite = testingRes.Result;
                image.SetNativeSize();
                image.transform.parent.gameObject.SetActive(true);
                Log.Info($"单独的测试推送 加载测试推送：{sceneType}    path:{path}", Color.green);
            }
            else
            {
                return;
            }

            LoopPlayVoice();
        }
        
        /// <summary>
        /// Shows the guide finger, which is found once and cached, then plays _voiceKey once. An
        /// empty tween lasting the clip's Length serves only as a timer; when it ends, and only if
        /// no click has happened, the idle check starts.
        /// </summary>
        private void LoopPlayVoice()
        {
            if (_guideFinger == null)
            {
                _guideFinger = BaseView.FindObject("ClickGuideFinger", transform);
            }
            
            _guideFinger.SetActive(true);
            
            _voiceTween =
                DOTween.To(() => { return 0; }, _ => { }, 1, Audio.Voice.Play(_voiceKey)
                        .Length)
                    .OnComplete(() =>
                    {
                        if (!_isClickSuccess)
                        {
                            StartCheck();
                        }
                    })
                    .SetLink(gameObject)
                    .SetUpdate(true);
        }
        
        /// <summary>
        /// Kills only the timer tween, which keeps the idle check from starting; EnterSettingState
        /// stops the audio itself separately.
        /// </summary>
        private void StopLoopVoice()
        {
            if (_voiceTween != null)
            {
                _voiceTween.Kill();
                _voiceTween = null;
            }
        }

        /// <summary>
        /// Freezes the bubble while settings are open: the voice timer and all voices stop, the
        /// pulse is killed with the scale reset to 1, and the idle check is removed.
        /// </summary>
        public void EnterSettingState()
        {
            StopLoopVoice();
            Audio.Voice.StopAll(false, true);
            transform.DOKill();
            transform.localScale = Vector3.one;
            
            RemoveCheck();
        }

        /// <summary>
        /// Returns early when HomelandDuration is 0. Otherwise, if the bubble is still active, it
        /// restarts the pulse and voice. After a click, _isClickSuccess keeps the replayed voice
        /// from restarting the idle check.
        /// </summary>
        public void ExitSettingState()
        {
            var storage = AppCore.Facade.GetProxy<StorageBabyInfoProxy>();
            if (storage.HomelandDuration == 0)
            {
                return;
            }

            if (gameObject.activeSelf)
            {
                LoopTipPop();
                LoopPlayVoice();
            }
        }
    }
}
