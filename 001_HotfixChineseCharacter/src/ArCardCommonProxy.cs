/*
 * Holds the state of an AR card session: the scanned words, which mini game follows the scan, how
 * the session was entered, the reward tool being earned, and device-dependent settings for scan
 * pacing, detection backend and camera. OnRegistered reads the performance tier and hardware once
 * to set these settings. Learning enters through EnterLearnStep, then FinishLearnStep opens the
 * review game chosen by GetArCardGameSegments or ends the session; review enters through
 * EnterCharacterReview, and FinishArGame routes back by the stored entry type. Camera, scan and
 * progress flags persist in AppCore.DataSave under short keys, and tool progress persists through
 * StorageHomelandDataProxy.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using XPI;
using Unity.Sentis;

namespace Hotfix.ChineseCharacter
{
    public class ArCardCommonProxy : BaseProxy
    {
        /// <summary>
        /// Hides the base NAME so the proxy registers under its class name, which matches the
        /// nameof lookups used with GetProxy.
        /// </summary>
        public new const string NAME = nameof(ArCardCommonProxy);

        // 场景扫描的汉字
        private List<string> _scanWords;

        /// <summary>
        /// Cached copy of the persisted ar_scan flag, so repeated successful adds skip the save
        /// write.
        /// </summary>
        private bool _isSetScanSuccess;
        private bool _isShowingViewEnter;
        /// <summary>
        /// Set by FinishArGame and CheatFinishGame and cleared by ClearState; while it is true,
        /// InitGiftTool picks no new tool.
        /// </summary>
        private bool _isFinishGame;
        /// <summary>
        /// Set only when InitGiftTool finds every tool in _toolList already owned, and reset only
        /// by ResetArCardData.
        /// </summary>
        private bool _isGetALlTool;

        // 进入类型
        private ArEntryType _arEntryType;
        /// <summary>
        /// True for review entry and false for learn entry; FinishArGame uses it to choose the
        /// label of the game-over event.
        /// </summary>
        private bool _isEnterReview;
        /// <summary>
        /// Chosen by GetArCardGameSegments and read by OpenReivewScene, so the loaded segments and
        /// the launched game match.
        /// </summary>
        private ArInteractionType _interactionType;
        /// <summary>
        /// Shuffled order of game types 0 to 3, built by InitGameType and walked by
        /// _currentGameIndex.
        /// </summary>
        private int[] _gameIndexArray;
        private int _currentGameIndex;
        /// <summary>
        /// Both this and _scanRestTime are set from the performance tier in OnRegistered and stay
        /// zero if the tier matches none of the three cases.
        /// </summary>
        private int _nthLayer;
        private float _scanRestTime;
        private BackendType _backendType;
        private bool _isOpenAr;
        public SharjahEventProxy sharjahEventProxy;
        private bool _isNeedRefreshScene;
        /// <summary>
        /// Set only by CheckIsOneCameraCanUse during registration.
        /// </summary>
        private bool _isOneCameraCanUse;

        public const float SCORELEVEL = 0.85f;

        // 开启单目摄像头全功能机型
        private readonly List<string> _forceOneCameraDevices = new List<string> { "ARM64 FP ASIMD AES" };
        /// <summary>
        /// Reward order: InitGiftTool takes the first tool not yet owned, and GetProcessCount gives
        /// each later tool a larger target, from 6 up to 30.
        /// </summary>
        private readonly List<HlToolDes> _toolList = new List<HlToolDes>
        {
            HlToolDes.厨房_家具_锅_换皮,
            HlToolDes.客厅_家具_电视机_换皮,
            HlToolDes.客厅_反馈道具_音乐机_换皮,
            HlToolDes.厕所_家具_厕所_换皮,
            HlToolDes.卧室_家具_气球机_换皮
        };

        /// <summary>
        /// 空位 means no tool is being earned, and InitGiftTool assigns a tool only while this field
        /// holds 空位.
        /// </summary>
        private HlToolDes _curToolDes = HlToolDes.空位;

        // 不支持AR的设备
        private readonly List<string> _unSupportDevices = new List<string> { "Adreno (TM) 308" };

        public List<string> ScanWords => _scanWords;

        public bool IsFinishGame => _isFinishGame;

        // 进入类型
        public ArEntryType ArEntranceType => _arEntryType;

        // 是否是进入巩固
        public bool IsEnterReview => _isEnterReview;

        public bool IsOpenAr => _isOpenAr;

        // 标记是否重新刷新场景
        public bool IsNeedRefreshScene => _isNeedRefreshScene;
        public bool IsOneCameraCanUse => _isOneCameraCanUse;

        public ArCardCommonProxy() : base(NAME)
        {
            // Created here so ScanWords and every method that reads the list never see null.
            _scanWords = new List<string>();
        }

        /// <summary>
        /// Runs once when the proxy is registered with the facade. For example, a Middle-tier
        /// Android device gets layer 1 and a scan rest of 0.3, while an iOS device of the same tier
        /// gets 0.5.
        /// </summary>
        protected override void OnRegistered()
        {
            CheckIsOneCameraCanUse();
            sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            switch (XPI.Sys.Perf.Overall)
            {
                case XPI.Sys.PerfLevel.Low:
                    _nthLayer = 1;
                    _scanRestTime = XPI.Sys.Info.IsAndroidPlatform ? 0.5f : 0.8f;
                    break;
                case XPI.Sys.PerfLevel.Middle:
                    _nthLayer = 1;
                    _scanRestTime = XPI.Sys.Info.IsAndroidPlatform ? 0.3f : 0.5f;
                    break;
                case XPI.Sys.PerfLevel.High:
                    _nthLayer = 10;
                    _scanRestTime = XPI.Sys.Info.IsAndroidPlatform ? 0.1f : 0.3f;
                    break;
            }

            CheckBackendType();


            // Non-tablets return here and leave ac_camera untouched.
            if (ChineseCharacterUtility.IsTablet() == false)
            {
                return;
            }

            // 重新校准默认镜头
            if (AppCore.DataSave.Has("ac_camera"))
            {
                return;
            }

            // Runs only on the first registration on a tablet; after that the key exists, so a
            // choice later saved by SetCameraState is kept.
            AppCore.DataSave.IntValue["ac_camera"] = 1;
        }

        private void CheckIsOneCameraCanUse()
        {
            // The flag stays false except on Android devices below the High tier whose model name
            // contains "vivo" and whose processor type is listed in _forceOneCameraDevices.
            if (!Sys.Info.IsAndroidPlatform || Sys.Perf.Overall == Sys.PerfLevel.High)
            {
                return;
            }

            if (!SystemInfo.deviceModel.Contains("vivo"))
            {
                return;
            }

            _isOneCameraCanUse = _forceOneCameraDevices.Contains(SystemInfo.processorType);
        }

        protected override void OnRemoved()
        {
        }

        public void ClearOpenState()
        {
            _isOpenAr = false;
        }

        public void SetNeedRefresh(bool isNeedFresh)
        {
            _isNeedRefreshScene = isNeedFresh;
        }

        public void SetArEntryType(ArEntryType type)
        {
            _arEntryType = type;
        }

        /// <summary>
        /// Replaces the scanned words with five fixed characters, or six when isSix is true, and
        /// marks the game finished.
        /// </summary>
        public void CheatFinishGame(bool isSix)
        {
            _isFinishGame = true;
            _scanWords.Clear();
            _scanWords.Add("一");
            _scanWords.Add("二");
            _scanWords.Add("三");
            _scanWords.Add("四");
            _scanWords.Add("五");
            if (isSix)
            {
                _scanWords.Add("六");
            }
        }

        /// <summary>
        /// Overrides the tier-based value set in OnRegistered.
        /// </summary>
        public void SetNthLayer(int nthLayer)
        {
            _nthLayer = nthLayer;
        }

        public void CheatSetBackendType(BackendType backendType)
        {
            _backendType = backendType;
        }

        public int GetNthLayer()
        {
            return _nthLayer;
        }

        public float GetScanRestTime()
        {
            return _scanRestTime;
        }

        public BackendType GetBackendType()
        {
            return _backendType;
        }

        /// <summary>
        /// Always clears the finished flag; passing isReset also drops the current tool so
        /// InitGiftTool can pick again.
        /// </summary>
        public void ClearState(bool isReset)
        {
            _isFinishGame = false;
            if (isReset)
            {
                _curToolDes = HlToolDes.空位;
            }
        }

        /// <summary>
        /// The order matters: the flags are cleared first so that InitGiftTool's guard passes and
        /// it chooses the next unowned tool.
        /// </summary>
        public void ResetArCardData()
        {
            // 重置拿取工具数据
            _isGetALlTool = false;
            // 重置道具数据
            ClearState(true);

            // 获取下一个道具
            InitGiftTool();
        }

        /// <summary>
        /// Ends a session by sending the outcome event, resetting the open and refresh flags, and
        /// returning to the place named by _arEntryType. An entry type outside the three cases
        /// changes no scene.
        /// </summary>
        public void FinishArGame(bool isFinish)
        {
            sharjahEventProxy.SendArGameOver(_isEnterReview ? "复习汉字" : "学汉字", isFinish ? "完成" : "退出");

            // 退出则清除目标汉字
            if (isFinish == false)
            {
                // Exiting drops the words, while a completed run keeps them for later readers of
                // ScanWords.
                _scanWords.Clear();
            }

            _isFinishGame = true;
            _isOpenAr = false;
            _isNeedRefreshScene = false;
            switch (_arEntryType)
            {
                case ArEntryType.欢迎界面:
                    BackToWelcome();
                    break;
                case ArEntryType.汉字复习:
                    BackToReview();
                    break;
                case ArEntryType.大地图:
                    BackToMap();
                    break;
            }
        }

        private void BackToWelcome()
        {
            AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy)).LoadDefaultScene("welcome/welcome.unity");
        }

        private void BackToReview()
        {
            AppCore.Facade.GetProxy<TrainingProxy>(nameof(TrainingProxy)).EnterRoomScene(null, null);
        }

        private void BackToMap()
        {
            SendNotification("appcmd_open_map");
        }

        public List<string> GetEntrySegments()
        {
            var list = new List<string>
            {
                "dynamicfont",
                "arcard",
                "comaddition",
                "pronunciation"
            };
            return list;
        }

        /// <summary>
        /// Advances to the next game in the shuffled order and returns its assets, and for learning
        /// appends the teaching assets. Enum.Parse maps the game's member name to the
        /// ArInteractionType member of the same name and throws if no such member exists.
        /// </summary>
        public List<string> GetArCardGameSegments(bool isReview)
        {
            var list = new List<string>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            UpdateGameType();
            switch (GetGameType())
            {
                // Types 0 and 1 are SceneType games loaded through GetUnitTestingCatalogPath;
                // types 2 and 3 are OldWordGameType games loaded through GetOldReviewSeg.
                case 0:
                    _interactionType = (ArInteractionType)Enum.Parse(typeof(ArInteractionType), SceneType.Skewers.ToString());
                    list.AddRange(segmentProxy.GetUnitTestingCatalogPath(SceneType.Skewers, true));
                    break;
                case 1:
                    _interactionType = (ArInteractionType)Enum.Parse(typeof(ArInteractionType), SceneType.CatchFish.ToString());
                    list.AddRange(segmentProxy.GetUnitTestingCatalogPath(SceneType.CatchFish, true));
                    break;
                case 2:
                    _interactionType = (ArInteractionType)Enum.Parse(typeof(ArInteractionType), OldWordGameType.救小滴答.ToString());
                    list.AddRange(segmentProxy.GetOldReviewSeg(OldWordGameType.救小滴答, true));
                    break;
                default:
                    _interactionType = (ArInteractionType)Enum.Parse(typeof(ArInteractionType), OldWordGameType.爬梯踩怪.ToString());
                    list.AddRange(segmentProxy.GetOldReviewSeg(OldWordGameType.爬梯踩怪, true));
                    break;
            }

            // 如果是学汉字，进入点击复习
            if (isReview == false)
            {
                list.AddRange(GetArCardLearnSegments());
            }

            return list;
        }

        /// <summary>
        /// Builds the order only once per proxy, because a non-null array returns early, so the
        /// order carries over between sessions. For a player who has not been guided yet, type 2 is
        /// swapped into slot 0; for example, a shuffled {3,0,2,1} becomes {2,0,3,1}.
        /// </summary>
        public void InitGameType()
        {
            if (_gameIndexArray != null)
            {
                return;
            }

            _gameIndexArray = new[] { 0, 1, 2, 3 };
            App.Main.ListExtension.OutOfOrder(_gameIndexArray);
            // Starts at -1 so that the first UpdateGameType step lands on index 0.
            _currentGameIndex = -1;
            // 进行新手第一次游戏引导
            var storageGuideData = AppCore.Facade.GetProxy<StorageGuideDataProxy>(nameof(StorageGuideDataProxy));
            if (storageGuideData.IsHasArCardGameGuided == false)
            {
                for (int i = 0; i < _gameIndexArray.Length; i++)
                {
                    if (_gameIndexArray[i].Equals(2))
                    {
                        _gameIndexArray[i] = _gameIndexArray[0];
                        _gameIndexArray[0] = 2;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Requires InitGameType to have run so that the array exists.
        /// </summary>
        private void UpdateGameType()
        {
            // 进入无引导的小游戏不更新类型
            var storageGuideData = AppCore.Facade.GetProxy<StorageGuideDataProxy>(nameof(StorageGuideDataProxy));
            if (storageGuideData.IsHasArCardGameGuided == false)
            {
                _currentGameIndex = 0;
            }
            else
            {
                // Steps the index and wraps it: from 3 with a length of 4 it becomes 4, fails the
                // bound and resets to 0.
                _currentGameIndex = ++_currentGameIndex >= _gameIndexArray.Length ? _currentGameIndex = 0 : _currentGameIndex;
            }
        }

        /// <summary>
        /// Requires InitGameType and then UpdateGameType to have run, so the array exists and the
        /// index is at least 0.
        /// </summary>
        private int GetGameType()
        {
            return _gameIndexArray[_currentGameIndex];
        }

        // 获取扫识汉字后，进行汉字教学的素材
        public List<string> GetArCardLearnSegments()
        {
            // Fixed transition and progress assets come first, followed by the per-word learning
            // assets for the scanned words in scan order.
            var list = new List<string>();
            // 带返回动画的进入动效
            list.Add("transit");
            list.Add("throwflowers");
            list.Add("arcard");
            list.Add("wordstepprogressbar");
            list.AddRange(AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy)).GetWordsLearnSegments(_scanWords.ToArray(), true));
            return list;
        }

        public List<string> GetWordSegments()
        {
            // Unlike the learning assets, this call passes false as the second argument to the
            // segment proxy.
            return AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy)).GetWordSegmentName(_scanWords.ToArray(), false);
        }

        public void SetIsShowingViewEnter(bool isShowing)
        {
            _isShowingViewEnter = isShowing;
        }

        /// <summary>
        /// Clears the flag that GetIsBackShowingView reports and shows the card choice window.
        /// </summary>
        public void BackArCardChoose()
        {
            _isShowingViewEnter = false;
            AppCore.UI.Show(UIs.WndArCardChoose, false);
        }

        public bool GetIsBackShowingView()
        {
            return _isShowingViewEnter;
        }

        /// <summary>
        /// Marks a learn session with AR open, then loads the transit scene with the learning
        /// assets followed by the word assets; failAction is handed to EnterScene.
        /// </summary>
        public void EnterLearnStep(Action failAction)
        {
            _isEnterReview = false;
            _isOpenAr = true;
            var segments = GetArCardLearnSegments();
            segments.AddRange(GetWordSegments());
            AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).EnterScene(EntranceType.新字教学_学环节, "transit.seg/transit.unity",
                                                            segments.ToArray(), ProjectID.CharacterLearning,
                                                            null, failAction);
            sharjahEventProxy.SendArGameEnter("学汉字");
        }

        /// <summary>
        /// With camera permission, the review game picked earlier by GetArCardGameSegments opens
        /// with a null failure callback; without it, the session ends as an exit, which clears the
        /// scanned words.
        /// </summary>
        public void FinishLearnStep()
        {
            var proxy = AppCore.Facade.GetProxy<PermissionProxy>(nameof(PermissionProxy));
            if (AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).HasPermission(proxy.cameraPermission))
            {
                OpenReivewScene(null);
            }
            else
            {
                FinishArGame(false);
            }
        }

        /// <summary>
        /// Uses the _interactionType left by the most recent GetArCardGameSegments call.
        /// </summary>
        public void EnterCharacterReview(Action failAction)
        {
            _isEnterReview = true;
            OpenReivewScene(failAction);
            sharjahEventProxy.SendArGameEnter("复习汉字");
        }

        /// <summary>
        /// Any unmatched interaction type falls through to 爬梯踩怪, and each branch passes a new array
        /// copy of the scanned words.
        /// </summary>
        private void OpenReivewScene(Action failAction)
        {
            _isOpenAr = true;
            switch (_interactionType)
            {
                case ArInteractionType.Skewers:
                    AppCore.Facade.GetProxy<UnitTestingCommonProxy>(nameof(UnitTestingCommonProxy)).EnterFromAR(SceneType.Skewers, _scanWords.ToArray(), failAction);
                    break;
                case ArInteractionType.CatchFish:
                    AppCore.Facade.GetProxy<UnitTestingCommonProxy>(nameof(UnitTestingCommonProxy)).EnterFromAR(SceneType.CatchFish, _scanWords.ToArray(), failAction);
                    break;
                case ArInteractionType.救小滴答:
                    AppCore.Facade.GetProxy<OldWordReviewCommonProxy>(nameof(OldWordReviewCommonProxy)).EnterFromAR(OldWordGameType.救小滴答, _scanWords.ToArray(), failAction);
                    break;
                case ArInteractionType.爬梯踩怪:
                default:
                    AppCore.Facade.GetProxy<OldWordReviewCommonProxy>(nameof(OldWordReviewCommonProxy)).EnterFromAR(OldWordGameType.爬梯踩怪, _scanWords.ToArray(), failAction);
                    break;
            }

            Log.Info("进入汉字复习");
        }

        public void ClearScanWords()
        {
            _scanWords.Clear();
        }

        public bool CheckHasScanWord(string word)
        {
            return _scanWords.Contains(word);
        }

        /// <summary>
        /// 添加扫描到的汉字
        /// </summary>
        /// <param name="word"></param>
        public void AddScanWords(string word)
        {
            // Null, empty and duplicate words are ignored, so only a newly accepted word reaches
            // SetScanSuccess.
            if (string.IsNullOrEmpty(word) || _scanWords.Contains(word))
            {
                return;
            }

            _scanWords.Add(word);
            SetScanSuccess();
        }

        /// <summary>
        /// 删除扫描到的汉字
        /// </summary>
        /// <param name="word"></param>
        public void DeleteScanWords(string word)
        {
            if (_scanWords.Contains(word))
            {
                _scanWords.Remove(word);
            }
        }

        /// <summary>
        /// Reloads the persisted flag into the cache, so SetScanSuccess compares against the saved
        /// state.
        /// </summary>
        public bool CheckHasScan()
        {
            _isSetScanSuccess = AppCore.DataSave.BoolValue["ar_scan"];
            return _isSetScanSuccess;
        }

        private void SetScanSuccess()
        {
            // Once the flag is true, the save is not written again.
            if (_isSetScanSuccess)
            {
                return;
            }

            _isSetScanSuccess = true;
            AppCore.DataSave.BoolValue["ar_scan"] = true;
        }

        public int GetCameraState()
        {
            // RotateCamera keeps this value at 0 or 1, but SetCameraState stores any integer it is
            // given.
            return AppCore.DataSave.IntValue["ac_camera"];
        }

        public void SetCameraState(int index)
        {
            AppCore.DataSave.IntValue["ac_camera"] = index;
        }

        public int GetCameraIndex()
        {
            // -1 means no camera index has been saved; GetBackCameraIndex treats it as "use the
            // first back-facing device".
            if (AppCore.DataSave.Has("camera_index") == false)
            {
                return -1;
            }

            return AppCore.DataSave.IntValue["camera_index"];
        }

        public void SetCameraIndex(int index)
        {
            AppCore.DataSave.IntValue["camera_index"] = index;
        }

        public bool GetIOSInitState()
        {
            // Any nonzero stored value counts as initialized.
            return AppCore.DataSave.IntValue["ac_ios_init"] != 0;
        }

        public void SetIOSInit(int index)
        {
            AppCore.DataSave.IntValue["ac_ios_init"] = index;
        }

        public void RotateCamera()
        {
            // 获取当前镜头
            var state = GetCameraState();
            // 切换
            state = state != 0 ? 0 : 1;
            // 保存
            SetCameraState(state);
        }


        // AR第一次添加道具
        public bool GetIsFirstAddProgress()
        {
            // 只有第一个道具添加才有效
            if (_curToolDes != HlToolDes.厨房_家具_锅_换皮)
            {
                return false;
            }

            // True only while the pot tool is current and ac_progress is still 0; SetAddProgress
            // sets the value to 1, and nothing here sets it back.
            return AppCore.DataSave.IntValue["ac_progress"] == 0;
        }

        public void SetAddProgress()
        {
            AppCore.DataSave.IntValue["ac_progress"] = 1;
        }

        // 进入扫描界面
        public bool GetHasEnterScan()
        {
            // Returns true while ac_scan is still 0, meaning SetEnterScan has not stored 1 yet.
            return AppCore.DataSave.IntValue["ac_scan"] == 0;
        }

        public void SetEnterScan()
        {
            AppCore.DataSave.IntValue["ac_scan"] = 1;
        }

        public int GetFrontCameraIndex(WebCamDevice[] devices)
        {
            // Returns the index of the first front-facing device, or -1 for an empty array or one
            // with no front-facing device.
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].isFrontFacing)
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetBackCameraIndex(WebCamDevice[] devices)
        {
            var index = GetCameraIndex();
            // A saved index at or beyond the array length is discarded.
            if (index >= devices.Length)
            {
                index = -1;
            }

            // When any back-facing device exists, a saved non-negative index wins, otherwise the
            // first back-facing index is used, and with none -1 is returned. For devices [front,
            // back], a saved 0 returns 0 and a saved 5 returns 1.
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].isFrontFacing == false)
                {
                    return index >= 0 ? index : i;
                }
            }

            return -1;
        }

        public int GetProcessCount()
        {
            // The target grows by 6 for each later tool in _toolList; 空位 and any other value give
            // 6.
            switch (_curToolDes)
            {
                case HlToolDes.厨房_家具_锅_换皮:
                    return 6;
                case HlToolDes.客厅_家具_电视机_换皮:
                    return 12;
                case HlToolDes.客厅_反馈道具_音乐机_换皮:
                    return 18;
                case HlToolDes.厕所_家具_厕所_换皮:
                    return 24;
                case HlToolDes.卧室_家具_气球机_换皮:
                    return 30;
                case HlToolDes.空位:
                    return 6;
            }

            return 6;
        }

        public HlToolDes CurToolDes => _curToolDes;

        public void InitGiftTool()
        {
            // Skips when all tools are owned, the game is finished, or a tool is already chosen.
            if (_isGetALlTool || _isFinishGame || _curToolDes != HlToolDes.空位)
            {
                return;
            }

            var storageCommonData = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy));
            for (int i = 0; i < _toolList.Count; i++)
            {
                if (storageCommonData.CheckIsGotTool(_toolList[i]) == false)
                {
                    _curToolDes = _toolList[i];
                    break;
                }
            }

            // No unowned tool was found, so the latch makes later calls return at once.
            if (_curToolDes == HlToolDes.空位)
            {
                _isGetALlTool = true;
            }
        }

        public int GetGiftToolProgress()
        {
            return AppCore.Facade.GetProxy<StorageHomelandDataProxy>(nameof(StorageHomelandDataProxy)).HomelandData.arToolProgress;
        }

        /// <summary>
        /// Writes the progress and saves it at once.
        /// </summary>
        public void SetGiftToolProgress(int progress)
        {
            var proxy = AppCore.Facade.GetProxy<StorageHomelandDataProxy>(nameof(StorageHomelandDataProxy));
            proxy.HomelandData.arToolProgress = progress;
            proxy.Save();
        }

        public void AddUnlockTool()
        {
            // Does nothing without a current tool; otherwise it registers the current tool by its
            // enum name with GameProxy.
            if (_curToolDes == HlToolDes.空位)
            {
                return;
            }

            AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy))
                   .AddUnlockToolData(_curToolDes.ToString(), HlToolType.精灵之家道具_换皮, true, true, false);
        }

        /// <summary>
        /// Picks GPUCompute when compute shaders are supported, GPUPixel when a graphics device
        /// exists, and CPU otherwise. The log lines report these inputs and the recommendation.
        /// </summary>
        private void CheckBackendType()
        {
            // AR互动模式选择
            // 查询是否支持计算着色器
            bool isSupport = SystemInfo.supportsComputeShaders;
            // 不支持计算着色器，但支持图形API
            bool isGraphicApi = !(SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Null);
            // CPU线程数
            int cpuCount = SystemInfo.processorCount;
            Log.Info($"AR互动 支持计算着色器: {isSupport}", Color.yellow);
            Log.Info($"AR互动 不支持计算着色器，但支持图形API: {isGraphicApi}", Color.yellow);
            Log.Info($"AR互动 CPU线程数 {cpuCount}", Color.yellow);

            // 根据条件推荐运行模式
            BackendType tempBack;
            if (isSupport)
            {
                tempBack = BackendType.GPUCompute;
            }
            else if (isGraphicApi)
            {
                tempBack = BackendType.GPUPixel;
            }
            else
            {
                tempBack = BackendType.CPU;
            }

            Log.Info($"AR互动  推荐运行模式: {tempBack}", Color.yellow);

            // 暂时只有iOS使用检测模式
            if (XPI.Sys.Info.IsIOSPlatform)
            {
                _backendType = tempBack;
            }
            else
            {
                // Every non-iOS platform uses CPU whatever was recommended; CheatSetBackendType
                // can override this later.
                _backendType = BackendType.CPU;
            }
        }

        /// <summary>
        /// Maps a zero-based class id to a table row: ids 0 to 79 give rows 1 to 80, ids 80 to 159
        /// fold onto the same rows, and anything else gives null. For example, classId 85 becomes
        /// 86, then 6.
        /// </summary>
        public string GetDetectWord(int classId)
        {
            classId++;
            if (classId <= 0 || classId > 160)
            {
                return null;
            }

            if (classId > 80)
            {
                classId -= 80;
            }

            return Finder.Get<ArcardWord>(classId).Word;
        }

        /// <summary>
        /// 新设备暂时不支持AR
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool CheckDeviceUnSupport(string model)
        {
            // An exact, case-sensitive match against the listed model strings.
            return _unSupportDevices.Contains(model);
        }
    }
}
