/*
 * Drives a unit-test quiz scene. On init it registers debug cheats, looks up its proxies and loads
 * the quiz windows in order, then hands control to subclasses through hooks such as UILoaded,
 * ShowUnitTest, EndQuestionCallback and ArScanResult. Back, settlement-end and AR notices go to
 * FinishGame, OnSettlementPanelEnd and a one-shot AR result gate. FinishGame branches on the
 * proxy's EntranceType: it either leaves for that entry point's scene, or builds a SettlementData,
 * stores results and opens the settlement window, sometimes through a draw-card window first.
 * _unitTestingProxy, assigned in BaseInit, is read by later steps. TV remote bindings and the
 * escape handler apply only on TV and are undone in OnRemoved.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.Scripts.Settlement.Args;
using PureMVC.Interfaces;
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.Assertions;
using Cysharp.Threading.Tasks.CompilerServices;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Subclasses supply the quiz itself by overriding the empty virtual hooks; this base handles
    /// scene entry, exit and settlement.
    /// </summary>
    public class UnitTestingBaseMediator : SceneMediator
    {
        protected readonly UnitTestingBaseView _viewBase;

        /// <summary>
        /// Fetched in OnInitData; used to return to the room scene and to compute flowerSum in
        /// ShowSettlement.
        /// </summary>
        private           TrainingProxy _trainingProxy;

        /// <summary>
        /// Holds the list built in RegisterProxies, which contains one new UnitTestingProxy.
        /// </summary>
        protected List<IProxy> _iProxy;

        /// <summary>
        /// Rebuilt on each ListenNotices call; its four notices are the ones HandleNotices switches
        /// on.
        /// </summary>
        protected List<string> _listenNotices;

        // 用于管理协程，在结束答题界面时停止所有协程，避免语音出现问题
        protected ISObject _refSObject;

        // 防止多次调用结算界面
        protected bool _isShowSettlement;
        
        /// <summary>
        /// Created only in debug or editor builds, and OnRemoved clears it under the same
        /// condition, so it stays unset in other builds.
        /// </summary>
        protected XPI.Cheat.ICheatGroup _iCheatGroup;

        /// <summary>
        /// Assigned in BaseInit from the facade; OnRegistered, FinishGame, ShowSettlement and
        /// IsDrawCard all read it.
        /// </summary>
        protected UnitTestingProxy       _unitTestingProxy;

        /// <summary>
        /// Taken from the view's MainCamera object; used for world-to-UI conversion and the
        /// settlement screenshot, and disabled once the settlement window is up.
        /// </summary>
        protected Camera        _mainCamera;

        /// <summary>
        /// Checked at the top of FinishGame; KillAll sets it, so once a path has run KillAll, later
        /// FinishGame calls return at once.
        /// </summary>
        protected bool _isFinishGame;

        /// <summary>
        /// Set from CheckIsAREnter; when true, ShowSettlement counts every question as right and
        /// also closes the AR question panel.
        /// </summary>
        protected bool _isAR;
        /// <summary>
        /// One-shot gate: OpenARScanResult arms it, and SetArScanResult consumes the first scan
        /// result that arrives while armed and drops any others.
        /// </summary>
        private   bool _isNeedARScanResult;

        // 测试有奖励物
        private readonly string _isTestAward = "测试有奖励物";

        /// <summary>
        /// True when storage holds no test data for the current lesson; read once in BaseInit and
        /// used to gate the draw-card path for EntranceType.大地图.
        /// </summary>
        private bool _isFirstEnterUnitTest;

        protected UnitTestingBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName,
            viewComponent)
        {
            // The view is cast with as, so _viewBase is null when no view, or a view of another
            // type, is passed; BaseInit then reads its MainCamera.
            _viewBase = viewComponent as UnitTestingBaseView;
        }

        public override void ManualBindUI()
        {
            
        }

        public override List<string> ListenNotices()
        {
            _listenNotices = new List<string>
            {
                AppCmd.BACK,
                SegmentSettlementCmds.ALL_SETTLEMENT_END,
                ArQuestionAdditionCmds.SEND_AR_SCAN_RESULT,
                ArQuestionAdditionCmds.AR_REQUEST_PERMISSION_FAIL
            };
            return _listenNotices;
        }

        /// <summary>
        /// args[0] is cast to string only for the AR scan notice; an AR permission failure is
        /// handled the same way as pressing back.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.BACK:
                    FinishGame(true);
                    break;
                case SegmentSettlementCmds.ALL_SETTLEMENT_END:
                    OnSettlementPanelEnd();
                    break;
                case ArQuestionAdditionCmds.SEND_AR_SCAN_RESULT:
                    SetArScanResult((string) args[0]);
                    break;
                case ArQuestionAdditionCmds.AR_REQUEST_PERMISSION_FAIL:
                    FinishGame(true);
                    break;
                default:
                    break;
            }
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// BaseInit later fetches a UnitTestingProxy through AppCore.Facade.GetProxy rather than
        /// reading this list.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            _iProxy = new List<IProxy>();
            _iProxy.Add(new UnitTestingProxy());
            return _iProxy;
        }

        /// <summary>
        /// Undoes what OnInitData and BaseInit set up: the TV listener and escape handler only on
        /// TV, the cheat group only in debug or editor builds, then the coroutine owner.
        /// </summary>
        protected override void OnRemoved()
        {
            TVButtonListenSwitch(false);
            if (ChineseCharacterUtility.IsTV())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            if (XPI.Sys.Info.IsDebugBuild || XPI.Sys.Info.IsEditor)
            {
                _iCheatGroup.Clear();
                XPI.Cheat.RemoveGroup(_iCheatGroup);
            }

            _refSObject?.Dispose();
        }

        public override void OnInitData()
        {
            if (XPI.Sys.Info.IsDebugBuild || XPI.Sys.Info.IsEditor)
            {
                // The cheat buttons let testers force FinishGame or flip the award switch that
                // IsDrawCard and IsUnitTesting read through AppCore.TempData.
                _iCheatGroup = XPI.Cheat.GetGroup("测试关卡", true);
                _iCheatGroup.AddCheats(new XPI.Cheat.Entry[]
                {
                    XPI.Cheat.Entry.Button("作弊结算", () =>
                    {
                        XPI.Log.Info($"作弊结算");
                        FinishGame();
                    }),
                    XPI.Cheat.Entry.Button("测试没有奖励物", () => { AppCore.TempData.SetBool(_isTestAward, false); }),
                    XPI.Cheat.Entry.Button("测试有奖励物", () => { AppCore.TempData.SetBool(_isTestAward, true); }),
                });
            }

            // Created before BaseInit runs; KillAll removes the current scene's coroutines
            // registered against this object.
            _refSObject = new SObjectInternal();
            _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);

            // BaseInit is async void: it assigns _unitTestingProxy, _isAR, _mainCamera and
            // _isFirstEnterUnitTest before its first await, and UI loading goes on after
            // OnInitData returns.
            BaseInit();
        }

        protected override void OnRegistered()
        {
            // Reads _unitTestingProxy, so OnInitData must already have run. Only 阶段复习 and AR字卡
            // report a review-module entry; the other listed cases do nothing here.
            switch (_unitTestingProxy.EntranceType)
            {
                case EntranceType.阶段复习:
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.阶段复习);
                    break;
                case EntranceType.AR字卡:
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.AR字卡);
                    break;
                case EntranceType.大地图:
                    break;
                case EntranceType.训练大厅:
                    break;
                case EntranceType.新字教学:
                    break;
                case EntranceType.新字教学_学环节:
                    break;
                case EntranceType.新字教学_剧情版:
                    break;
                case EntranceType.学习限制:
                    break;
                case EntranceType.精灵岛推送:
                    break;

            }
            // Shown without awaiting, so OnRegistered returns before the window is up.
            AppCore.UI.ShowAsync(UIs.WndContinuousLikes);
        }

        //------------------------------------------------------------------- 基础

        private async void BaseInit()
        {
            // The escape handler is registered only on TV, matching the TV-only unregistration in
            // OnRemoved.
            if (ChineseCharacterUtility.IsTV())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
            _unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>();
            // SharjahEnter is called right after the lookup, once per init.
            _unitTestingProxy.SharjahEnter();

            _isAR = _unitTestingProxy.CheckIsAREnter();
            _mainCamera = _viewBase.MainCamera.GetComponent<Camera>();
            // GetTestData returning null means no test result is stored yet for CurrentLessonId.
            _isFirstEnterUnitTest = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>().GetTestData(_unitTestingProxy.CurrentLessonId) == null;
            // SuppressCancellationThrow turns cancellation into a result instead of an exception;
            // the Destroyed check then stops work if the mediator was removed while loading.
            await LoadUI().SuppressCancellationThrow();
            if (Destroyed)
                return;
            // 加载答题界面的音效
            List<string> resList = new List<string>
            {
                "unittestingcommon.seg/audio/voice/vcs05007.ogg"
            };
            // Not awaited: LoadAllAudioClip is async void, so the voice clip preloads in the
            // background.
            LoadAllAudioClip(resList);
        }
        
        /// <summary>
        /// Always returns true; only registered with EscapeHandler on TV.
        /// </summary>
        private bool OnPressEscape()
        {
            return true;
        }

        // 加载UI 的实际逻辑
        protected async UniTask LoadUI()
        {
            // Windows open one after another, each awaited, with a Destroyed check after each
            // await, so a mediator removed mid-load stops opening windows and never reaches
            // UILoaded.
            await AppCore.UI.ShowAsync(UIs.FrmUnitTest);
            if (Destroyed)
                return;
            // The progress bar is sized with the total question count as soon as FrmUnitTest is
            // shown.
            SendNotification(SegmentUnitTestingCmds.INIT_PROGRESS_BAR, _unitTestingProxy.TestCount);
            await AppCore.UI.ShowAsync(UIs.WndGuide);
            if (Destroyed)
                return;
            await AppCore.UI.ShowAsync(UIs.WndPlayerInfo);
            if (Destroyed)
                return;
            // Arriving from a connected course chooses the back button through CConnectBack;
            // otherwise FrmBack receives IsDrawCard() as its last argument.
            if (AppCore.Facade.GetProxy<GameProxy>().isFromConnectCourse)
            {
                await CConnectBack();
            }
            else
            {
                await AppCore.UI.ShowAsync(UIs.FrmBack, true, false, IsDrawCard());
            }
            if (Destroyed)
                return;
            
            UILoaded();
        }

        private async UniTask CConnectBack()
        {
            // On a repeat play, the plain back button opens without awaiting and the catalog is
            // never loaded.
            if (AppCore.Facade.GetProxy<GameProxy>().RepeatPlay())
            {
                AppCore.UI.ShowAsync(UIs.FrmBack, true, false);
                return;
            }
            // A cancelled catalog load returns without opening any back button; a failed load
            // falls back to FrmBack.
            var (isCanceled, loadSuccess) = await AppCore.Facade.GetProxy<AssetUtilityProxy>()
                .LoadSegmentCatalog("connectingcourses", ProjectID.Main).SuppressCancellationThrow();
            if (isCanceled)
                return;
            if (loadSuccess)
            {
                await AppCore.UI.ShowAsync(UIs.FrmConnectingCoursesBack, true);
            }
            else
            {
                AppCore.UI.ShowAsync(UIs.FrmBack, true, false);
            }
        }

        // UI加载完成
        protected virtual void UILoaded()
        {
        }

        // 加载答题面板
        protected async void LoadAnsPanel()
        {
            // The answer panel is awaited before INIT_ANSWER_PANEL is sent, so the panel exists
            // when it receives EndQuestionCallback as its per-question result callback.
            await AppCore.UI.ShowAsync(UIs.WndAnswerPanel);
            SendNotification(SegmentUnitTestingCmds.INIT_ANSWER_PANEL, (Action<bool>) EndQuestionCallback);
        }

        // 展示答题界面
        protected virtual void ShowUnitTest()
        {
            AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME, 0.6f, 0.5f);
            SendNotification(SegmentUnitTestingCmds.SHOW_ANSWER_PANEL);
        }

        // 关闭答题界面
        protected virtual void HideUnitTest()
        {
            SendNotification(SegmentUnitTestingCmds.HIDE_ANSWER_PANEL);
        }

        // 答题结果回调
        protected virtual void EndQuestionCallback(bool isSuccess)
        {
            // The base behaviour only advances the progress bar, which LoadUI sized with
            // TestCount; overrides that drop this call leave the bar unchanged.
            SendNotification(SegmentUnitTestingCmds.UPDATE_PROGRESS_BAR, isSuccess);
        }

        protected virtual void ClickReturnButton()
        {
        }

        // ----------------------------------------- 逻辑

        // 加载所有的AudioClip，参数是AudioClip的路径，每批同时加载3个
        protected async void LoadAllAudioClip(List<string> allClips)
        {
            // 分批次加载资源
            var allAudioReq = new List<UniTask<XPI.Res.IRes<AudioClip>>>();
            // count indexes allClips across batches. The inner loop adds up to three loads and
            // breaks once the list is used up, so seven paths load as batches of 3, 3 and 1, and
            // an empty list loads nothing.
            int count = 0;
            while (count < allClips.Count)
            {
                // 清空分批数据
                allAudioReq.Clear();
                // 分批次
                for (int i = 0; i < 3; i++)
                {
                    // Each request is given the mediator's Token; the returned resource handles
                    // are not kept here.
                    allAudioReq.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[count], Token).AsUniTask());
                    count++;
                    if (count >= allClips.Count)
                        break;
                }

                // 进行等待
                await UniTask.WhenAll(allAudioReq).SuppressCancellationThrow();
                
                // Each batch finishes before the next begins; once Destroyed is true, no further
                // batches start.
                if (Destroyed)
                    break;
            }
        }

        // 游戏结束
        protected virtual void FinishGame(bool isClickBack = false, bool isHpOut = false)
        {
            // Makes FinishGame a no-op after KillAll has run, for example a back press arriving
            // after an AR or map settlement has started.
            if(_isFinishGame)
                return;

            // TV config removal, SharjahFinish with the back flag, and AutoAddWrongWord run on
            // every path before the entrance-specific branch.
            RemoveTVConfig();
            _unitTestingProxy.SharjahFinish(isClickBack);
            _unitTestingProxy.AutoAddWrongWord();
            // Each entrance either leaves, on back or AR permission failure, or shows the
            // settlement. Every settlement path calls StopGame, directly or through KillAll,
            // except 幼小衔接.
            switch (_unitTestingProxy.EntranceType)
            {
                case EntranceType.训练大厅:
                case EntranceType.阶段复习:
                    if (isClickBack)
                    {
                        _trainingProxy.EnterRoomScene();
                    }
                    else
                    {
                        StopGame();
                        ShowSettlement();
                    }
                    break;
                
                case EntranceType.AR字卡:
                    // KillAll runs before either branch, so tweens, audio and coroutines stop and
                    // _isFinishGame is set whether the player leaves or settles.
                    KillAll();
                    if (isClickBack)
                    {
                        // Passes whether ShowSettlement has already run, whereas
                        // OnSettlementPanelEnd always passes true.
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
                        AppCore.Facade.SendNotification(AppCmd.OPEN_MAP);
                    }
                    else
                    {
                        StopGame();
                        ShowSettlement();
                    }
                    break;
                    
                case EntranceType.精灵岛推送:
                    if (isClickBack)
                    {
                        AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadScene("homelandmainland.seg/homelandmainland.unity", AppCore.Facade.GetProxy<SegmentProxy>().GetEnterMainlandSegment(), ProjectID.Main);
                    }
                    else
                    {
                        StopGame();
                        ShowSettlement();
                    }
                    break;
                case EntranceType.幼小衔接:
                    if (isClickBack)
                    {
                        AppCore.Facade.GetProxy<SharjahEventProxy>().SendSchoolLevelOver(AppCore.Facade.GetProxy<GameProxy>().curEntryCourseId, SchoolLevelModule.测试, SharjahEventProxy.FinishInfo.退出);
                        AppCore.Facade.GetProxy<GameProxy>().LoadConnectingCourseScene();
                    }
                    else
                    {
                        ShowSettlement();
                    }
                    break;
                case EntranceType.大地图:
                default:
                    KillAll();
                    if (isClickBack)
                    {
                        var gameProxy = AppCore.Facade.GetProxy<GameProxy>();
                        var data = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>();
                        // Leaving early still records the lesson when CurrentLessonId is within
                        // GetFreeMaxCheckpointNum. With a free maximum of 10, lesson 5 posts
                        // completion and stores the unit test with 0 flowers, while lesson 11 only
                        // opens the map.
                        if (_unitTestingProxy.CurrentLessonId <= gameProxy.GetFreeMaxCheckpointNum())
                        {
                            //排行榜 完成关卡
                            _unitTestingProxy.CompleteGameAndPostData(true);
                            var isLearning =
                                gameProxy.GetMapLearnState(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(_unitTestingProxy.CurrentLessonId)) ==
                                MapState.学习中;
                            data.FinishUnitTest(isLearning, _unitTestingProxy.CurrentLessonId, 0);
                        }
                        AppCore.Facade.SendNotification(AppCmd.OPEN_MAP);
                    }
                    else
                    {
                        ShowSettlement();
                    }
                    break;
            }
        }
        // 暂停当前游戏（触发自动退出查看是否需要暂停）
        protected virtual void PauseGame()
        {
            
        }

        // 停止当前游戏
        protected virtual void StopGame()
        {
            
        }

        /// <summary>
        /// Runs on ALL_SETTLEMENT_END and routes to the scene matching the entry point; any
        /// entrance not listed opens the map.
        /// </summary>
        private void OnSettlementPanelEnd()
        {
            switch (_unitTestingProxy.EntranceType)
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
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendSchoolLevelOver(AppCore.Facade.GetProxy<GameProxy>().curEntryCourseId, SchoolLevelModule.测试, SharjahEventProxy.FinishInfo.完成);
                    AppCore.Facade.GetProxy<GameProxy>().LoadConnectingCourseScene();
                    break;
                case EntranceType.大地图:
                case EntranceType.新字教学:
                case EntranceType.新字教学_剧情版:
                case EntranceType.学习限制:
                case EntranceType.精灵岛推送:
                case EntranceType.精灵之家:
                case EntranceType.精灵之家_衣柜:
                case EntranceType.挑战塔:
                default:
                    AppCore.Facade.SendNotification(AppCmd.OPEN_MAP);
                    break;
            }
        }

        /// <summary>
        /// Ignores results unless OpenARScanResult armed the gate, and disarms it before calling
        /// the hook, so a result arriving during ArScanResult is dropped.
        /// </summary>
        private void SetArScanResult(string word)
        {
            if (!_isNeedARScanResult)
                return;
            _isNeedARScanResult = false;
            ArScanResult(word);
        }
        
        protected virtual void ArScanResult(string word)
        {
            
        }

        protected void OpenARScanResult()
        {
            _isNeedARScanResult = true;
        }

        protected void CloseARScanResult()
        {
            _isNeedARScanResult = false;
        }

        //--------------------------------------------------------- 单元测试和结算界面
        // 结算界面
        private async void ShowSettlement()
        {
            // The flag is set first; the quiz-side windows are then closed so that only the
            // settlement flow remains on screen.
            _isShowSettlement = true;
            // 关闭单元测试界面
            AppCore.UI.Close(UIs.FrmUnitTest);
            // 关闭"返回"
            AppCore.UI.Close(UIs.FrmBack);
            AppCore.UI.Close(UIs.FrmConnectingCoursesBack);
            // 断开“答题按钮”
            AppCore.UI.Close(UIs.WndAnswerPanel);
            AppCore.UI.Close(UIs.WndGuide);
            AppCore.UI.Close(UIs.WndContinuousLikes);
            if (_isAR)
            {
                AppCore.UI.Close(UIs.WndQuestionPanelAR);
            }
            SettlementData data = new SettlementData();
            // 精灵岛推送 leaves shareType at SettlementData's default; 学习限制 shares the 阶段复习 type.
            switch (_unitTestingProxy.EntranceType)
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
                case EntranceType.大地图:
                default:
                    data.shareType = ShareType.新字测试;
                    break;
            }

            // In AR mode rightCount equals TestCount; otherwise the proxy's counted right answers
            // are used, while sum is always TestCount.
            data.rightCount = _isAR ? _unitTestingProxy.TestCount : _unitTestingProxy.GetRightCount();
            data.sum = _unitTestingProxy.TestCount;
            // Removes duplicates from RightWords and keeps first-occurrence order, so
            // ["a","b","a"] becomes ["a","b"].
            List<string> temp = new List<string>();
            for (int i = 0; i < _unitTestingProxy.RightWords.Length; i++)
            {
                if (!temp.Contains(_unitTestingProxy.RightWords[i]))
                    temp.Add(_unitTestingProxy.RightWords[i]);
            }

            data.words = temp.ToArray();
            data.isRights = new bool[temp.Count];
            // A word is marked wrong only if it appears in _answerWrongWords; in AR mode every
            // word is marked right.
            for (int i = 0; i < temp.Count; i++)
            {
                if (_isAR)
                {
                    data.isRights[i] = true;
                }
                else
                {
                    if (_unitTestingProxy._answerWrongWords.Contains(temp[i]))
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
            // award.
            data.oriFlowers = storageGameDataProxy.SpriteBall;
            // GetFlowers derives the award from rightCount and sum; storage is changed only when
            // the award is positive.
            data.flowerSum = _trainingProxy.GetFlowers(data.rightCount, data.sum); // 本次获得的精灵球数
            if (data.flowerSum > 0)
            {
                storageGameDataProxy.AddSpriteBall(data.flowerSum);
            }

            // Stores results per entrance: review entrances update train data through
            // ReviewFinish, 幼小衔接 stores course exam data, and the map default records the lesson
            // task with the flowers just awarded.
            switch (_unitTestingProxy.EntranceType)
            {
                case EntranceType.训练大厅:
                case EntranceType.阶段复习:
                case EntranceType.学习限制:
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>().AddReviewTimes();
                    ReviewFinish(data.rightCount);
                    break;
                case EntranceType.旧字复习:
                case EntranceType.AR字卡:
                    //将测试的结果存储起来
                    ReviewFinish(data.rightCount);
                    break;
                case EntranceType.精灵岛推送:
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>().AddReviewTimes();
                    break;
                case EntranceType.幼小衔接:
                    //将测试的结果存储起来
                    XPI.Log.Info("储存幼小衔接测试数据--------------",Color.green);
                    var courseId =  AppCore.Facade.GetProxy<GameProxy>().curEntryCourseId;
                    var ccoursesData =  AppCore.Facade.GetProxy<StorageCCoursesDataProxy>();
                    ccoursesData.FinishLesson(courseId);

                    // Each EWordInfo gets 0 for a word in _answerWrongWords and 1 otherwise.
                    List<EWordInfo> exam = new List<EWordInfo>();
                    for (int i = 0; i < temp.Count; i++)
                    {
                        EWordInfo word = new EWordInfo(temp[i],_unitTestingProxy._answerWrongWords.Contains(temp[i]) ? 0 : 1);
                        exam.Add(word);
                    }
                    ccoursesData.SetCourseExamData(new CourseExam(courseId,exam));
                    break;
                case EntranceType.大地图:
                default:
                    // 存储关卡任务
                    _unitTestingProxy.CompleteGameAndPostData();
                    var storage = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>();
                    bool isLearning =
                        AppCore.Facade.GetProxy<GameProxy>().GetMapLearnState(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(_unitTestingProxy.CurrentLessonId)) ==
                        MapState.学习中;
                    storage.FinishUnitTest(isLearning, _unitTestingProxy.CurrentLessonId, data.flowerSum);
                    break;
            }
            

            // 结算界面
            if (IsUnitTesting())
            {
                // 打开抽卡界面（抽卡界面打开结算界面）
                Action drawFinish = () =>
                {
                    // The lambda captures data, so the settlement built above is shown once the
                    // draw-card window reports it is finished.
                    ShowSettlement(data, DrawCardType.新字测试);
                };
                // Show is not awaited; the settlement opens later through drawFinishAction.
                AppCore.UI.Show(UIs.WndDrawCards, new ShowDrawCardArgs
                {
                    drawType = DrawCardType.新字测试,
                    drawFinishAction = drawFinish,
                    rightNum = data.rightCount
                });
            }
            else if (_unitTestingProxy.EntranceType == EntranceType.精灵岛推送)
            {
                Action drawFinish = () => { 
                        ShowSettlement(data, DrawCardType.精灵岛推送); 
                };
                // Cards are drawn only when the right ratio is at least 0.5: 3 of 6 gives 0.5 and
                // draws, 2 of 5 gives 0.4 and goes straight to the settlement. With 0 of 0 the
                // float division gives NaN, the comparison is false, and no cards are drawn.
                if (data.rightCount / (float)data.sum >= 0.5f)
                {
                    AppCore.UI.Show(UIs.WndDrawCards, new ShowDrawCardArgs
                    {
                        drawType = DrawCardType.精灵岛推送,
                        drawFinishAction = drawFinish,
                        rightNum = data.rightCount
                    });
                }
                else
                {
                    ShowSettlement(data);
                }
            }
            else
            {
                ShowSettlement(data);
            }
        }
        private async void ShowSettlement(SettlementData data, DrawCardType drawCardType = DrawCardType.Null)
        {
            // The waiting UI goes up first, and the screenshot is taken from _mainCamera before
            // the settlement window opens.
            SendNotification(AppCmd.OPEN_WAITING_UI);
            // 截图
            Sprite screenShotResult = ChineseCharacterUtility.TakeScenePhoto(_mainCamera, "测试");
            await AppCore.UI.ShowAsync(UIs.WndAllSettlement, data, screenShotResult).SuppressCancellationThrow();
            if (drawCardType != DrawCardType.Null) // 当抽到卡牌后再show且关闭遮罩
            {
                // 关闭遮罩
                SendNotification(SettlementCmds.HIDE_BACKMASK);
            }

            // 最后show的 UI要等结算界面show完毕后再关闭
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            // Runs after the awaited show even if it was cancelled, because the cancellation is
            // suppressed rather than thrown.
            _mainCamera.enabled = false;
        }

        /// <summary>
        /// Returns true as soon as one needed wardrobe tool is missing from the unlocked list; an
        /// empty needed list returns false.
        /// </summary>
        public bool IsHlWardrobeLockTools()
        {
            // 显示抽卡界面，必须要只有未解锁的衣柜道具上还有未解锁的道具
            var wardrobeNeedTools = AppCore.Facade.GetProxy<TableDataProxy>().GetHlNeedDrawWardrobeTool();
            var unlockedTools = AppCore.Facade.GetProxy<GameProxy>().HlGetUnlockTools(HlToolType.衣柜道具, true);
            for (int i = 0; i < wardrobeNeedTools.Count; i++)
            {
                if (!unlockedTools.Contains(wardrobeNeedTools[i]))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Same rule as IsUnitTesting, plus 精灵岛推送, which always counts; LoadUI passes the result to
        /// FrmBack.
        /// </summary>
        public bool IsDrawCard()
        {
            // GetBool defaults to true, so the check passes unless the cheat turned awards off. It
            // applies only to debug builds, even though the cheat buttons also exist in the
            // editor.
            if (XPI.Sys.Info.IsDebugBuild && !AppCore.TempData.GetBool(_isTestAward, true))
            {
                return false;
            }

            if ((_unitTestingProxy.EntranceType == EntranceType.大地图 && IsHlWardrobeLockTools() && _isFirstEnterUnitTest)
                || (_unitTestingProxy.EntranceType == EntranceType.精灵岛推送))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides whether ShowSettlement opens the 新字测试 draw-card window; 精灵岛推送 is handled in its
        /// own branch with a score threshold.
        /// </summary>
        private bool IsUnitTesting()
        {
            if (XPI.Sys.Info.IsDebugBuild && !AppCore.TempData.GetBool(_isTestAward, true))
            {
                return false;
            }
            if (_unitTestingProxy.EntranceType == EntranceType.大地图 && IsHlWardrobeLockTools() && _isFirstEnterUnitTest)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes wrong words, stores stage accuracy only for 阶段复习 using MinCheckpoint, and then
        /// asks for game data to be sent.
        /// </summary>
        private void ReviewFinish(int rightCount)
        {
            StorageTrainDataProxy stdata = AppCore.Facade.GetProxy<StorageTrainDataProxy>();
            _unitTestingProxy.RemoveWrongWord();
            if (_unitTestingProxy.EntranceType == EntranceType.阶段复习)
            {
                stdata.SetStageAccuracys(_unitTestingProxy.MinCheckpoint, rightCount, true);
            }
            SendNotification(NativeLoginManagerCmds.CHECK_SEND_GAME_DATA);
        }

        // 隐藏场景对象
        protected virtual void HideSceneObj()
        {

        }

        // 类似退出方法
        private void KillAll()
        {
            // Sets the finish flag first, so FinishGame calls made from StopGame or audio
            // callbacks return early. DOTween.KillAll stops every tween, not just this scene's.
            _isFinishGame = true;
            DOTween.KillAll();
            ILRSTunnel.CurrentScene?.Coroutine.RemoveAll(_refSObject);
            Audio.Sound.StopAll(false, true);
            Audio.Bgm.StopAll(false, true);
            Audio.Voice.StopAll(false, true);
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            StopGame();
        }

        /// <summary>
        /// Projects a world position to the screen with the main camera, then back into world space
        /// with the UI camera. Setting z to 1 puts the result one unit in front of the UI camera.
        /// </summary>
        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            wordPos = _mainCamera.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        /// <summary>
        /// On TV only, adds a RemoteControlItemConfig to bindMainObj with one entry per button, all
        /// using the given camera, and registers it under the default manifest.
        /// </summary>
        protected virtual void AddBindTVConfig(GameObject bindMainObj, GameObject[] buttonObjs, Camera camera)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                List<GameObject> objs = new List<GameObject>();
            
                var config = bindMainObj.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < buttonObjs.Length; i++)
                {
                    var configInfo = new RemoteControlItemConfigInfo();
                    objs.Add(buttonObjs[i].gameObject);
                    // objs[i] is buttonObjs[i].gameObject, because exactly one object is added per
                    // iteration.
                    configInfo.item = objs[i];
                    configInfo.camera = camera;
                    config.configs.Add(configInfo);
                }
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName,config);
            }
        }
        /// <summary>
        /// Called from FinishGame before any exit or settlement; it also hides the remote-control
        /// cursor.
        /// </summary>
        protected virtual void RemoveTVConfig()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Does nothing off TV or for a null button. A default item also shows the cursor and sets
        /// arrow navigation with wrap-around on the default manifest.
        /// </summary>
        protected virtual void BindTVButton(GameObject buttonObj, bool isDefaultItem)
        {
            if (!ChineseCharacterUtility.IsTV() || buttonObj == null)
                return;

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
            if(isDefaultItem)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, buttonObj);
                RemoteControlManager.IsShowCursor = true;
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Arrow);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, TVRemoteProxy.DefaultManifestName, 0, true);
            }
           
        }

        protected virtual void UnbindTVButton(GameObject[] buttonObjs)
        {
            // Returns when the array is null or its first object is gone; otherwise all buttons
            // are removed in one notification.
            if (buttonObjs == null || buttonObjs[0].gameObject==null)
                return;
                
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, buttonObjs);
        }
        protected virtual void UnbindTVButton(GameObject buttonObj)
        {
            if (buttonObj == null)
                return;
                
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
        }
        protected virtual void OnPressTVButton(object buttonObject) { }

        /// <summary>
        /// Adds or removes OnPressTVButton as the remote press handler on TV; in this class only
        /// OnRemoved calls it, passing false.
        /// </summary>
        protected virtual void TVButtonListenSwitch(bool enable)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (enable)
                {
                    RemoteControlManager.Caster.Add(RemoteControlManager.HandlePress, OnPressTVButton);
                }
                else 
                {
                    RemoteControlManager.Caster.Remove(RemoteControlManager.HandlePress, OnPressTVButton);
                }
            }
        }
    }
}
