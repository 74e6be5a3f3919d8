/*
 * Runs one unit-test session as a block mediator. On registration it sets up both test proxies,
 * debug cheats, the main camera and the test windows, then responds to notifications for the
 * answer panel, audio loading, voice playback and AR scan results. A session ends through
 * FinishGame, which branches on the proxy's EntranceType: a back press leaves at once, and any
 * other end goes to ShowSettlement. ShowSettlement scores the run, stores progress, may route
 * through a card draw, and then opens the settlement window, after which OnSettlementPanelEnd
 * picks where to go. Camera, AR flag, coroutine owner and word audio live on UnitTestingBaseProxy,
 * while entrance, lesson, counts and words come from UnitTestingProxy.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using Hotfix.Scripts.Settlement.Args;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using UnityEngine;
using UnityEngine.SceneManagement;
using IToken = System.Threading.CancellationToken;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingBaseBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base constant and is passed to the base constructor as this block's
        /// registration name.
        /// </summary>
        public new const string NAME = "UnitTestingBaseBlock";

        public UnitTestingBaseBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Set once ShowSettlement starts, and passed to FinishArGame on an AR back press so that
        /// flow knows whether a settlement was already shown.
        /// </summary>
        private bool _isShowSettlement = false;
        private XPI.Cheat.ICheatGroup _iCheatGroup;
        private UnitTestingProxy _proxy;
        private UnitTestingBaseProxy _unitTestingBaseProxy;
        /// <summary>
        /// Only KillAll sets this; once it is true, every later FinishGame call does nothing.
        /// </summary>
        private bool _isFinishGame = false;
        /// <summary>
        /// One-shot gate for AR scan results: OpenARScanResult arms it, and SetArScanResult
        /// forwards one result and disarms it.
        /// </summary>
        private bool _isNeedARScanResult = false;
        private TrainingProxy _trainingProxy;

        /// <summary>
        /// OnRegistered and BaseInit fetch both proxies from the facade by NAME, so they must be
        /// registered here before those run.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new UnitTestingProxy());
            list.Add(new UnitTestingBaseProxy());
            return list;
        }

        /// <summary>
        /// Maps each notification name to the command class the framework runs when that
        /// notification is sent.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> dictionary = new Dictionary<string, Type>();
            dictionary.Add("unittestingbasecmds_load_term_voice_info", typeof(LoadTermVoiceInfoCmd));
            dictionary.Add("unittestingbasecmds_load_character_voice_info", typeof(LoadCharacterVoiceInfoCmd));
            dictionary.Add("unittestingbasecmds_load_character_image_info", typeof(LoadCharacterImageInfoCmd));
            dictionary.Add("unittestingbasecmds_load_term_image_info", typeof(LoadTermImageInfoCmd));
            dictionary.Add("unittestingbasecmds_load_character_voice_judge_info", typeof(LoadCharacterVoiceJudgeInfoCmd));
            dictionary.Add("unittestingbasecmds_load_sentence_voice_info", typeof(LoadSentenceVoiceInfoCmd));
            return dictionary;
        }

        /// <summary>
        /// Only names listed here reach HandleNotices, so a new case in the switch also needs its
        /// name added to this list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("appcmd_back");
            list.Add("_segmentsettlementcmds_all_settlement_end");
            list.Add("arquestionadditioncmds_send_ar_scan_result");
            list.Add("arquestionadditioncmds_ar_request_permission_fail");
            list.Add("unittestingbasecmds_load_ans_panel");
            list.Add("unittestingbasecmds_show_unit_test");
            list.Add("unittestingbasecmds_hide_unit_test");
            list.Add("unittestingbasecmds_load_all_audio_clip");
            list.Add("unittestingbasecmds_finish_game");
            list.Add("unittestingbasecmds_open_ar_scan_result");
            list.Add("unittestingbasecmds_play_error_voice");
            list.Add("unittestingbasecmds_play_correct_voice");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                    // A back press ends the session as a click-back with isHpOut false, which
                    // skips settlement in every branch of FinishGame.
                    FinishGame(true, false);
                    break;
                case "_segmentsettlementcmds_all_settlement_end":
                    OnSettlementPanelEnd();
                    break;
                case "arquestionadditioncmds_send_ar_scan_result":
                {
                    SetArScanResult((string)args[0]);
                    break;
                }
                // A denied AR permission ends the session the same way as pressing back.
                case "arquestionadditioncmds_ar_request_permission_fail":
                    FinishGame(true);
                    break;
                case "unittestingbasecmds_load_ans_panel":
                    LoadAnsPanel();
                    break;
                case "unittestingbasecmds_show_unit_test":
                    // The before and after notifications let other listeners act on either side of
                    // the answer panel appearing.
                    SendNotification("unittestingbasecmds_before_show_unit_test");
                    SendNotification("segmentunittestingcmds_show_answer_panel");
                    SendNotification("unittestingbasecmds_after_show_unit_test");
                    break;
                case "unittestingbasecmds_hide_unit_test":
                    SendNotification("segmentunittestingcmds_hide_answer_panel");
                    break;
                case "unittestingbasecmds_load_all_audio_clip":
                    LoadAllAudioClip((List<string>)args[0]);
                    break;
                case "unittestingbasecmds_finish_game":
                {
                    FinishGameArgs finishGameArgs = (FinishGameArgs)args[0];
                    FinishGame(finishGameArgs.isClickBack, finishGameArgs.isHpOut);
                    break;
                }
                case "unittestingbasecmds_open_ar_scan_result":
                    OpenARScanResult();
                    break;
                case "unittestingbasecmds_play_error_voice":
                    PlayErrorVoiceArgs errorVoiceArgs = (PlayErrorVoiceArgs)args[0];
                    // The task is stored on the args object so the sender can await playback after
                    // SendNotification returns; the args object acts as the return channel, and
                    // its token cancels the waits.
                    errorVoiceArgs.resTask = PlayErrorVoice(errorVoiceArgs.token);
                    break;
                case "unittestingbasecmds_play_correct_voice":
                    PlayCorrectVoiceArgs correctVoiceArgs = (PlayCorrectVoiceArgs)args[0];
                    // Same return channel as the error voice: the sender reads resTask to know
                    // when the word audio has finished.
                    correctVoiceArgs.resTask = PlayCorrectVoice(correctVoiceArgs.token);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Order matters here: the base proxy is fetched and initialised before OnInitData,
            // because the cheat closures and BaseInit write to it, and BaseInit assigns _proxy
            // before its first await, so the switch below already sees it.
            this.RegisterBlock<UnitTestingTVBlockBlock>();
            _unitTestingBaseProxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME);
            _unitTestingBaseProxy.Init();
            OnInitData();
            // Only the 阶段复习 and AR字卡 entrances report a review-module entry; every other entrance
            // sends nothing.
            switch (_proxy.EntranceType)
            {
                case EntranceType.阶段复习:
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.阶段复习);
                    break;
                case EntranceType.AR字卡:
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.AR字卡);
                    break;
                default:
                    break;
            }
            // Not awaited, so registration carries on while this window loads.
            AppCore.UI.ShowAsync(Main.UIs.WndContinuousLikes);
        }

        private void OnInitData()
        {
            // Cheats are added only in debug builds or the editor, and OnRemoved tears the group
            // down under the same condition.
            if (XPI.Sys.Info.IsDebugBuild || XPI.Sys.Info.IsEditor)
            {
                _iCheatGroup = XPI.Cheat.GetGroup("测试关卡");
                _iCheatGroup.AddCheats(
                    XPI.Cheat.Entry.Button("作弊结算", () =>
                    {
                        XPI.Log.Info("作弊结算");
                        // Uses the default arguments, so the cheat takes the settlement path of
                        // the entrance rather than the back path.
                        FinishGame();
                    }),
                    XPI.Cheat.Entry.Button("测试没有奖励物", () =>
                    {
                        // Both award cheats only write a TempData flag under the key the base
                        // proxy exposes; whatever reads that key decides what it means.
                        AppCore.TempData.SetBool(_unitTestingBaseProxy.isTestAwardKey, false);
                    }),
                    XPI.Cheat.Entry.Button("测试有奖励物", () =>
                    {
                        AppCore.TempData.SetBool(_unitTestingBaseProxy.isTestAwardKey, true);
                    }));
            }

            // A fresh owner object for coroutines; KillAll later removes every coroutine
            // registered against it in the current scene.
            _unitTestingBaseProxy.refSObject = new SObjectInternal();
            _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            BaseInit();
        }

        /// <summary>
        /// Async void: everything before the first await runs synchronously inside OnRegistered,
        /// which is why _proxy is ready when OnRegistered continues.
        /// </summary>
        private async void BaseInit()
        {
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
            _proxy.SharjahEnter();
            // isAR later changes scoring in ShowSettlement, where every question counts as right
            // and AR windows get closed.
            _unitTestingBaseProxy.isAR = _proxy.CheckIsAREnter();
            GameObject mainCameraGO = FindObject("MainCamera");
            if (mainCameraGO != null)
            {
                _unitTestingBaseProxy.mainCamera = mainCameraGO.GetComponent<Camera>();
            }
            else
            {
                XPI.Log.Error("场景中不存在MainCamera，需要手动赋值UnitTestingBaseProxy.mainCamera");
            }
            // True when storage has no test data for the current lesson, meaning this is the first
            // attempt at its unit test.
            _unitTestingBaseProxy.isFirstEnterUnitTest 
                = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME).GetTestData(_proxy.CurrentLessonId) == null;
            await LoadUI();
            // Stops here if the block was removed while the windows were loading.
            if (Destroyed) return;
            List<string> list = new List<string>()
            {
                "unittestingcommon.seg/audio/voice/vcs05007.ogg"
            };
            // Preloads the clip that PlayErrorVoice uses for every question type except 听音辫字判断.
            LoadAllAudioClip(list);
        }

        private async void LoadAnsPanel()
        {
            await AppCore.UI.ShowAsync(Main.UIs.WndAnswerPanel);
            // The callback lets the answer panel report each finished question back through
            // EndQuestionCallback.
            SendNotification("segmentunittestingcmds_init_answer_panel", new Action<bool>(EndQuestionCallback));
        }

        private void EndQuestionCallback(bool isSuccess)
        {
            var args = new EndQuestionCallbackArgs()
            {
                isSuccess = isSuccess,
            };
            // The facade sends synchronously, so a listener can set updateProgressBarCustom on the
            // args to take over progress handling itself; if none does, the default progress step
            // is sent with the result.
            AppCore.Facade.SendNotification("unittestingbasecmds_end_question_callback", args);
            if (!args.updateProgressBarCustom)
            {
                SendNotification("segmentunittestingcmds_update_progress_bar", isSuccess);
            }
        }

        /// <summary>
        /// Loads clips in batches of three and waits for each batch before starting the next. With
        /// 7 paths the batches are indices 0–2, 3–5 and then 6. An empty list starts no loads.
        /// </summary>
        private async void LoadAllAudioClip(List<string> allClips)
        {
            List<UniTask<XPI.Res.IRes<AudioClip>>> list = new List<UniTask<XPI.Res.IRes<AudioClip>>>();
            for (int i = 0; i < allClips.Count;)
            {
                list.Clear();
                for (int j = 0; j < 3; j++)
                {
                    list.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[i], Token).AsUniTask());
                    // Incrementing here lets a short final batch end early: at index 6 of 7, i
                    // becomes 7 and both loops stop.
                    if (++i >= allClips.Count) break;
                }
                await UniTask.WhenAll(list);
                // Skips the remaining batches if the block was removed while a batch was loading.
                if (Destroyed) return;
            }
        }

        private async UniTask LoadUI()
        {
            // The progress bar is initialised with the total TestCount only after FrmUnitTest is
            // on screen.
            await AppCore.UI.ShowAsync(Main.UIs.FrmUnitTest);
            if (Destroyed) return;
            SendNotification("segmentunittestingcmds_init_progress_bar", _proxy.TestCount);
            await AppCore.UI.ShowAsync(Main.UIs.WndGuide);
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(Main.UIs.WndPlayerInfo);
            if (Destroyed) return;
            // A session entered from a connecting course picks its back button through
            // CConnectBack; otherwise the plain FrmBack is shown, with the draw-card flag passed
            // from the base proxy.
            if (AppCore.Facade.GetProxy<GameProxy>().isFromConnectCourse)
            {
                await CConnectBack();
            }
            else
            {
                await AppCore.UI.ShowAsync(Main.UIs.FrmBack, true, false, _unitTestingBaseProxy.IsDrawCard());
            }
            if (Destroyed) return;
            // Announces that every window in the sequence is in place; it is skipped if the block
            // was removed along the way.
            AppCore.Facade.SendNotification("unittestingbasecmds_on_ui_loaded");
        }
        
        private async UniTask CConnectBack()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            // A repeat play skips the catalog load and shows the plain back button.
            bool isRepeat = gameProxy.RepeatPlay();
            if (!isRepeat)
            {
                var un = await AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadSegmentCatalog(
                    "connectingcourses", ProjectID.Main).SuppressCancellationThrow();
                bool isCancelled = un.Item1;
                bool isCatalogLoadSuccess = un.Item2;
                if (isCancelled)
                {
                    // On cancellation no back button is shown at all.
                    return;
                }
                if (isCatalogLoadSuccess)
                {
                    await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true);
                    return;
                }
                // 加载失败，使用普通回退
                AppCore.UI.ShowAsync(Main.UIs.FrmBack, true, false);
                return;
            }
            AppCore.UI.ShowAsync(Main.UIs.FrmBack, true, false);
        }

        private GameObject FindObject(string path, Transform root = null)
        {
            // With a root, path is resolved relative to that transform. Without one, it is an
            // absolute path from a scene root. Both branches log an error and return null when
            // nothing matches.
            if (root != null)
            {
                Transform gObject = root.Find(path);
                if (gObject != null && gObject.gameObject != null)
                {
                    return gObject.gameObject;
                }
                else
                {
                    XPI.Log.Error("can't not find: " + path);
                    return null;
                }
            }
            else
            {
                // The leading slash anchors the path at a scene root; GameObject.Find only returns
                // active objects, so inactive ones fall through to FindInactive.
                GameObject go = GameObject.Find("/" + path);
                if (go is null)
                {
                    var found = FindInactive(path);
                    go = found?.gameObject;
                }
                if (go != null)
                {
                    return go.gameObject;
                }
                else
                {
                    XPI.Log.Error("can't not find: " + path);
                    return null;
                }
            }
        }
        
        // 查找包括未激活状态的 GameObject
        private Transform FindInactive(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            // For a path like "Env/Cam", the parts are ["Env","Cam"]: the first root object named
            // Env is found, then Cam is looked up under it. A one-part path returns the root
            // itself.
            string[] parts = path.Split('/');
            GameObject[] rootGOs = SceneManager.GetActiveScene().GetRootGameObjects();
            Transform current = null;

            // 找根节点
            foreach (GameObject go in rootGOs)
            {
                // If several roots share a name, the first one in the scene's root order wins.
                if (go.name == parts[0])
                {
                    current = go.transform;
                    break;
                }
            }

            if (current == null)
                return null;

            // 按层级查找子节点（注意：这里要用 current 作为父节点）
            Transform parent = current;
            for (int i = 1; i < parts.Length; i++)
            {
                Transform next = parent.Find(parts[i]);
                if (next == null)
                    return null;
                parent = next;
            }

            return parent;
        }

        private void FinishGame(bool isClickBack = false, bool isHpOut = false)
        {
            if (_isFinishGame == false)
            {
                // These three steps run for every entrance before the branch: the TV config is
                // removed, the finish is reported with the back flag, and wrong words are added.
                AppCore.Facade.SendNotification("unittestingtvblockcmds_remove_tv_config");
                _proxy.SharjahFinish(isClickBack);
                _proxy.AutoAddWrongWord();
                switch (_proxy.EntranceType)
                {
                    case EntranceType.训练大厅:
                    case EntranceType.阶段复习:
                        // On a back press the player goes straight to the room scene with no
                        // settlement; otherwise the game is stopped and ShowSettlement runs.
                        if (isClickBack)
                        {
                            _trainingProxy.EnterRoomScene();
                        }
                        else
                        {
                            SendNotification("unittestingbasecmds_stop_game");
                            ShowSettlement();
                        }
                        break;
                    case EntranceType.AR字卡:
                        // Only the AR字卡 and default branches call KillAll, which stops tweens,
                        // coroutines and audio and also sets the guard flag.
                        KillAll();
                        if (isClickBack)
                        {
                            AppCore.Facade.GetProxy<ArCardCommonProxy>().FinishArGame(_isShowSettlement);
                        }
                        else
                        {
                            ShowSettlement();
                        }
                        break;
                    case EntranceType.学习限制:
                        if (isClickBack)
                        {
                            AppCore.Facade.SendNotification("appcmd_open_map");
                        }
                        else
                        {
                            SendNotification("unittestingbasecmds_stop_game");
                            ShowSettlement();
                        }
                        break;
                    case EntranceType.精灵岛推送:
                        if (isClickBack)
                        {
                            // Back from 精灵岛推送 loads the mainland scene at the segment the
                            // SegmentProxy reports.
                            AppCore.Facade.GetProxy<AssetUtilityProxy>()
                                .LoadScene("homelandmainland.seg/homelandmainland.unity", AppCore.Facade.GetProxy<SegmentProxy>()
                            .GetEnterMainlandSegment(), ProjectID.Main);
                        }
                        else
                        {
                            SendNotification("unittestingbasecmds_stop_game");
                            ShowSettlement();
                        }
                        break;
                    case EntranceType.幼小衔接:
                        if (isClickBack)
                        {
                            // Reports the 测试 module as exited before reloading the
                            // connecting-course scene.
                            AppCore.Facade.GetProxy<SharjahEventProxy>()
                                .SendSchoolLevelOver(AppCore.Facade.GetProxy<GameProxy>().curEntryCourseId,
                                    SchoolLevelModule.测试, SharjahEventProxy.FinishInfo.退出);
                            AppCore.Facade.GetProxy<GameProxy>().LoadConnectingCourseScene();
                        }
                        else
                        {
                            ShowSettlement();
                        }
                        break;
                    default:
                        KillAll();
                        if (isClickBack)
                        {
                            var gameProxy = AppCore.Facade.GetProxy<GameProxy>();
                            // On exit, a lesson within the free checkpoint limit is still posted
                            // and recorded as a finished unit test with zero flowers. A lesson
                            // past that limit just returns to the map.
                            if (_proxy.CurrentLessonId <= gameProxy.GetFreeMaxCheckpointNum())
                            {
                                _proxy.CompleteGameAndPostData(true);
                                var lessonDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>();
                                var isChapterLearnStart = gameProxy.GetMapLearnState(
                                    AppCore.Facade.GetProxy<ConfigProxy>()
                                        .ConvertToChapter(_proxy.CurrentLessonId)) is MapState.学习中;
                                lessonDataProxy.FinishUnitTest(isChapterLearnStart, _proxy.CurrentLessonId,
                                    0);
                            }
                            AppCore.Facade.SendNotification("appcmd_open_map");
                        }
                        else
                        {
                            ShowSettlement();
                        }
                        break;
                }
            }
        }

        private void PauseGame()
        {

        }

        private void OnSettlementPanelEnd()
        {
            // Chooses where to go once the settlement panel ends; the 旧字复习 entrance returns to the
            // room, just like 训练大厅 and 阶段复习.
            switch (_proxy.EntranceType)
            {
                case EntranceType.训练大厅:
                case EntranceType.阶段复习:
                case EntranceType.旧字复习:
                    _trainingProxy.EnterRoomScene();
                    break;
                case EntranceType.AR字卡:
                    AppCore.Facade.GetProxy<ArCardCommonProxy>().FinishArGame(true);
                    break;
                case EntranceType.幼小衔接:
                    // Unlike the back path, which sends 退出, this reports the 测试 module as finished
                    // with 完成.
                    AppCore.Facade.GetProxy<SharjahEventProxy>()
                        .SendSchoolLevelOver(AppCore.Facade.GetProxy<GameProxy>().curEntryCourseId, 
                            SchoolLevelModule.测试, SharjahEventProxy.FinishInfo.完成);
                    AppCore.Facade.GetProxy<GameProxy>().LoadConnectingCourseScene();
                    break;
                default:
                    AppCore.Facade.SendNotification("appcmd_open_map");
                    break;
            }
        }

        private void SetArScanResult(string word)
        {
            // Results that arrive while the gate is closed are dropped, and only the first result
            // after OpenARScanResult is forwarded.
            if (!_isNeedARScanResult)
            {
                return;
            }
            _isNeedARScanResult = false;
            SendNotification("unittestingbasecmds_ar_scan_result" ,word);
            
        }

        private void OpenARScanResult()
        {
            _isNeedARScanResult = true;
        }

        private void CloseARScanResult()
        {
            _isNeedARScanResult = false;
        }

        /// <summary>
        /// The last step of settlement, reached directly or through a card draw's finish action.
        /// </summary>
        private async void ShowSettlement(SettlementData data, DrawCardType drawCardType = DrawCardType.Null)
        {
            SendNotification("appcmd_open_waiting_ui");
            // The scene photo is taken before the settlement window opens, so it captures the game
            // view.
            Sprite endGamePhotoSprte = ChineseCharacterUtility.TakeScenePhoto(_unitTestingBaseProxy.mainCamera, "测试");
            await AppCore.UI.ShowAsync(Main.UIs.WndAllSettlement, data, endGamePhotoSprte);
            // Any type other than Null means a card draw ran first, so its back mask is hidden.
            if (drawCardType != DrawCardType.Null)
            {
                SendNotification("settlementcmds_hide_backmask");
            }
            SendNotification("appcmd_close_waiting_ui");
            // The main camera is switched off only after the settlement window has been shown.
            _unitTestingBaseProxy.mainCamera.enabled = false;
        }

        private async void ShowSettlement()
        {
            _isShowSettlement = true;
            // Every game window is closed before settlement, and WndQuestionPanelAR is also closed
            // for AR sessions.
            AppCore.UI.Close(Main.UIs.FrmUnitTest);
            AppCore.UI.Close(Main.UIs.FrmBack);
            AppCore.UI.Close(Main.UIs.FrmConnectingCoursesBack);
            AppCore.UI.Close(Main.UIs.WndAnswerPanel);
            AppCore.UI.Close(Main.UIs.WndGuide);
            AppCore.UI.Close(Main.UIs.WndContinuousLikes);
            if (_unitTestingBaseProxy.isAR)
            {
                AppCore.UI.Close(Main.UIs.WndQuestionPanelAR);
            }
            SettlementData data = new SettlementData();
            // The share type follows the entrance; 精灵岛推送 leaves shareType at its default.
            switch (_proxy.EntranceType)
            {
                case EntranceType.训练大厅:
                    data.shareType = ShareType.专项练习;
                    break;
                case EntranceType.阶段复习:
                case EntranceType.学习限制:
                    data.shareType = ShareType.阶段复习;
                    break;
                case EntranceType.旧字复习:
                    data.shareType = ShareType.旧字复习;
                    break;
                case EntranceType.AR字卡:
                    data.shareType = ShareType.AR字卡;
                    break;
                case EntranceType.幼小衔接:
                    data.shareType = ShareType.无;
                    break;
                case EntranceType.精灵岛推送:
                    break;
                default:
                    data.shareType = ShareType.新字测试;
                    break;
            }
            // AR sessions count every question as right: with a TestCount of 8, rightCount is 8
            // whatever the answers were.
            data.rightCount = _unitTestingBaseProxy.isAR ? _proxy.TestCount : _proxy.GetRightCount();
            data.sum = _proxy.TestCount;
            List<string> wordsList = new List<string>();
            // Words are de-duplicated in order: RightWords ["a","b","a"] becomes ["a","b"], and
            // isRights holds one entry per unique word.
            for (int i = 0; i < _proxy.RightWords.Length; i++)
            {
                if (!wordsList.Contains(_proxy.RightWords[i]))
                {
                    wordsList.Add(_proxy.RightWords[i]);
                }
            }
            data.words = wordsList.ToArray();
            data.isRights = new bool[wordsList.Count];
            for (var i = 0; i < wordsList.Count; i++)
            {
                
                // Outside AR, a word is marked wrong only if it appears in _answerWrongWords.
                if (_unitTestingBaseProxy.isAR)
                {
                    data.isRights[i] = true;
                }
                else
                {
                    if (_proxy._answerWrongWords.Contains(wordsList[i]))
                    {
                        data.isRights[i] = false;
                    }
                    else
                    {
                        data.isRights[i] = true;
                    }
                }
            }
            var storageGameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>();
            // oriFlowers is read before AddSpriteBall, so it holds the balance from before this
            // reward.
            data.oriFlowers = storageGameDataProxy.SpriteBall;
            // The flower reward comes from the training proxy, based on right answers out of the
            // total, and is added to storage only when it is positive.
            data.flowerSum = _trainingProxy.GetFlowers(data.rightCount, data.sum);
            if (data.flowerSum > 0)
            {
                storageGameDataProxy.AddSpriteBall(data.flowerSum);
            }
            // What gets stored depends on the entrance: review entrances record a review finish,
            // 精灵岛推送 only counts a review, 幼小衔接 saves per-word exam data, and the default branch
            // posts data and finishes the unit test.
            switch (_proxy.EntranceType)
            {
                case EntranceType.训练大厅:
                case EntranceType.阶段复习:
                case EntranceType.学习限制:
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>().AddReviewTimes();
                    ReviewFinish(data.rightCount);
                    break;
                case EntranceType.旧字复习:
                case EntranceType.AR字卡:
                    ReviewFinish(data.rightCount);
                    break;
                case EntranceType.精灵岛推送:
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>().AddReviewTimes();
                    break;
                case EntranceType.幼小衔接:
                    XPI.Log.Info("储存幼小衔接测试数据--------------", Color.green);
                    int lessonId = AppCore.Facade.GetProxy<GameProxy>().curEntryCourseId;
                    var proxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>();
                    proxy.FinishLesson(lessonId, true);
                    List<EWordInfo> wordInfos = new List<EWordInfo>();
                    for (int i = 0; i < wordsList.Count; i++)
                    {
                        // Each word is scored 0 if it was answered wrong and 1 otherwise.
                        EWordInfo info = new EWordInfo(wordsList[i], _proxy._answerWrongWords.Contains(wordsList[i])?0:1);
                        wordInfos.Add(info);
                    }
                    proxy.SetCourseExamData(new CourseExam(lessonId, wordInfos));
                    break;
                default:
                    _proxy.CompleteGameAndPostData();
                    var userProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>();
                    var isChapterLearnStart = AppCore.Facade.GetProxy<GameProxy>().GetMapLearnState(
                        AppCore.Facade.GetProxy<ConfigProxy>().ConvertToChapter(_proxy.CurrentLessonId)) == MapState.学习中;
                    // Unlike the back-press path, which records zero, this records the flowers
                    // just earned.
                    userProxy.FinishUnitTest(isChapterLearnStart, _proxy.CurrentLessonId, data.flowerSum);
                    break;
            }
            // In a unit test a card draw always comes first, and its finish action then runs the
            // settlement overload with the matching draw type.
            if (_unitTestingBaseProxy.IsUnitTesting())
            {
                var drawCardShowArgs = new ShowDrawCardArgs();
                var drawFinishAction = new Action(
                    () => { ShowSettlement(data, DrawCardType.新字测试); });
                drawCardShowArgs.drawType = DrawCardType.新字测试;
                drawCardShowArgs.drawFinishAction = drawFinishAction;
                drawCardShowArgs.rightNum = data.rightCount;
                AppCore.UI.Show(Main.UIs.WndDrawCards, drawCardShowArgs);
            }
            else if (_proxy.EntranceType == EntranceType.精灵岛推送)
            {
                var drawCardShowArgs = new ShowDrawCardArgs();
                var drawFinishAction = new Action(
                    () => { ShowSettlement(data, DrawCardType.精灵岛推送); });
                drawCardShowArgs.drawType = DrawCardType.精灵岛推送;
                drawCardShowArgs.drawFinishAction = drawFinishAction;
                drawCardShowArgs.rightNum = data.rightCount;
                // 精灵岛推送 draws cards only at a rate of at least half: 3 of 6 gives 0.5 and draws,
                // while 2 of 6 goes straight to settlement. With sum 0, 0/0 is NaN, the comparison
                // is false, and settlement is shown directly.
                if ((float)data.rightCount / (float)data.sum >= 0.5f)
                {
                    AppCore.UI.Show(Main.UIs.WndDrawCards, drawCardShowArgs);
                }
                else
                {
                    ShowSettlement(data, DrawCardType.Null);
                }
            }
            else
            {
                ShowSettlement(data, DrawCardType.Null);
            }
        }

        private void KillAll()
        {
            // Setting the flag first makes any FinishGame call made after this a no-op.
            _isFinishGame = true;
            DOTween.KillAll();
            // The null-conditional skips coroutine removal when there is no current scene.
            ILRSTunnel.CurrentScene?.Coroutine.RemoveAll(_unitTestingBaseProxy.refSObject);
            Audio.Sound.StopAll(false, true);
            Audio.Bgm.StopAll(false, true);
            Audio.Voice.StopAll(false, true);
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            SendNotification("unittestingbasecmds_stop_game");
        }
        /// <summary>
        /// 阶段复习测试结束
        /// </summary>
        private void ReviewFinish(int rightCount)
        {
            var stageProxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>();
            // Wrong words are removed for every entrance that calls this, but stage accuracy is
            // saved only for 阶段复习, keyed by MinCheckpoint.
            _proxy.RemoveWrongWord();
            if (_proxy.EntranceType == EntranceType.阶段复习)
            {
                stageProxy.SetStageAccuracys(_proxy.MinCheckpoint, rightCount, true);
            }
            //复习模式活动接口
            SendNotification("nativeloginmanagercmds_check_send_game_data");
        }

        private async UniTask PlayErrorVoice(IToken token)
        {
            // 听音辫字判断 questions use their own error clip; every other question type uses the clip
            // preloaded in BaseInit.
            string audioPath = _proxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断
                    ? "unittestingcommon.seg/audio/voice/vcs04006.ogg"
                    : "unittestingcommon.seg/audio/voice/vcs05007.ogg";
            var player = Audio.Voice.Play(audioPath, false);
            // Waits for the clip's length; if the token is cancelled, the delay throws, and the
            // word audio after it never plays.
            await UniTask.DelaySeconds(player.Length, cancellationToken: token);
            
            AudioClip clip = AppCore.Facade.GetProxy<UnitTestingBaseProxy>().wordAudioClip;
            // The word's own audio is replayed after the error clip, under an exclusive play
            // policy.
            player = Audio.CharacterVoice.Play(clip.name, clip, new XPI.Aud.PlayOptions
            {
                PlayPolicy = XPI.Aud.PlayPolicy.Slient_Coexist_Exclusive,
            });
            await UniTask.DelaySeconds(player.Length, cancellationToken: token);
        }

        private async UniTask PlayCorrectVoice(IToken token)
        {
            AudioClip clip = AppCore.Facade.GetProxy<UnitTestingBaseProxy>().wordAudioClip;
            // The correct-answer path plays only the word audio, with the Coexist policy, and
            // finishes when that clip's length has passed.
            var player = Audio.CharacterVoice.Play(clip.name, clip, new XPI.Aud.PlayOptions
            {
                PlayPolicy = XPI.Aud.PlayPolicy.Coexist,
            });
            await UniTask.DelaySeconds(player.Length, cancellationToken: token);
        }
        protected override void OnRemoved()
        {
            // Mirrors the condition in OnInitData, so the cheat group is cleared and removed only
            // when it was created.
            if (XPI.Sys.Info.IsDebugBuild || XPI.Sys.Info.IsEditor)
            {
                _iCheatGroup.Clear();
                XPI.Cheat.RemoveGroup(_iCheatGroup);
            }
        }
    }
}
