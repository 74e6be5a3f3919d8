/*
 * Runs the AR word-card choose screen. It wires the buttons, shows a progress line toward a gift
 * tool, and after a scan session flies each scanned word into that line and, when a tool
 * completes, plays an animated reveal of it. OnShowed marks the view as showing, enables input and
 * starts the StartChoose coroutine, which may play an intro voice and then calls ShowAddProgress
 * when the shared card proxy reports a finished game. The learn and review buttons pass a
 * disk-space check and a camera-permission flow before opening the scan window, and permission
 * results come back through HandleNotices. A marketing slot plays a configured video, or shows a
 * server image when there is no video or the video fails, and every async sequence rechecks
 * Destroyed and _isShowing after each await so it stops once the view is hidden or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using App.Main;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using XPI;
using static XPI.Aud;
using static XPI.Cheat;
using static XPI.Res;
using static XPI.Sys;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardChooseMediator : ViewMediator
    {
        /// <summary>
        /// Registration name passed to the base mediator constructor.
        /// </summary>
        public const string NAME = nameof(UI_Wnd_ArCardChooseMediator);
        
        /// <summary>
        /// Set once in the constructor by an as-cast; every handler below dereferences it directly.
        /// </summary>
        private readonly UI_Wnd_ArCardChooseView _view;
        private ArCardCommonProxy _arCardCommonProxy;
        private PermissionProxy _permissionProxy;
        private NativeProtocolProxy _protocolProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private GameProxy _gameProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        
        /// <summary>
        /// Created in OnInitWidget; StartChoose, ShowAddProgress, ReSetTool and ShowLearnedWord all
        /// read or advance progress through it.
        /// </summary>
        private ChooseProgressLineWidget _progressWidget;
        
        /// <summary>
        /// True from OnShowed until HideView. Async sequences abort when it turns false, permission
        /// results are ignored while it is false, and NEED_REFRESH_SCENE is only recorded while it
        /// is true.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// Input lock written only by SetCanOperation; while true, the back, learn, review,
        /// introduce, recommend and progress-tip clicks all return at once.
        /// </summary>
        private bool _isShowEffect;
        /// <summary>
        /// Chosen by whichever of learn or review was clicked; EnterNextPanel uses it to pick the
        /// voice and the scan-window mode.
        /// </summary>
        private bool _isClickCharacterReview;
        /// <summary>
        /// One debounce timestamp shared by learn, review, introduce and recommend, so a click on
        /// any of them within 1 second of an accepted one is dropped: learn accepted at 10.2 s,
        /// then review at 10.9 s gives 0.7 &lt; 1.0 and is ignored.
        /// </summary>
        private float _lastOnClickTime;
        /// <summary>
        /// Loaded lazily the first time ShowLearnedWord has words to show, then reused.
        /// </summary>
        private GameObject _effectWordPrefab;
        /// <summary>
        /// Target for the tool fly-in and the boom effect. It starts as the icon's transform and is
        /// replaced when a BIND_SPRITE_UI notice delivers a Transform.
        /// </summary>
        private Transform _spriteTran;
        /// <summary>
        /// Handle of the StartChoose coroutine, kept so HideView and OnRemoved can remove it from
        /// the scene.
        /// </summary>
        private CoroutineID _coroutineID;

        /// <summary>
        /// When false, learn and review show a toast instead of starting a scan.
        /// </summary>
        private bool _isSupported;
        /// <summary>
        /// True when the device model string contains the listed model; RequestPermission then
        /// takes the unchecked permission path.
        /// </summary>
        private bool _isVivoSpecial;

        /// <summary>
        /// Null until the first OnShowed, and stays null when no config is found, in which case no
        /// marketing slot is loaded.
        /// </summary>
        private ArCardPublicizeResult _config;
        
        /// <summary>
        /// Separate debounce clock for the progress-tip voice, so it does not interfere with the
        /// button debounce.
        /// </summary>
        private float _lastTipTime;
        /// <summary>
        /// Kept so HideView can stop the tip voice if it is still playing.
        /// </summary>
        private IAudioPlaybackInfo _tipAudioInfo;
        private bool _isLoadRecommend; //是否已经加载推荐位图片、视频

        public UI_Wnd_ArCardChooseMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArCardChooseView;
        }

        /// <summary>
        /// Every notice listed here is dispatched by HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new()
            {
                AppCmd.REQUEST_PERMISSION_RESULT,
                ArCardCmds.OPEN_SYSTEM_SETTING_VIEW,
                ArCardCmds.BIND_SPRITE_UI,
                ArCardCmds.CHOOSE_ACTIVE_VERIFY,
                AppCmd.NEED_REFRESH_SCENE
            };
            return noticeList;
        }

        /// <summary>
        /// The first argument is cast directly, so REQUEST_PERMISSION_RESULT must carry a bool and
        /// BIND_SPRITE_UI a Transform, otherwise the cast throws.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.REQUEST_PERMISSION_RESULT:
                    RequestPermissionResult((bool)args[0]);
                    break;
                case ArCardCmds.OPEN_SYSTEM_SETTING_VIEW:
                    OpenRequestPermission();
                    break;
                // Arrives after a passed verification that OnClickRecommend asked for with this
                // command.
                case ArCardCmds.CHOOSE_ACTIVE_VERIFY:
                    ActiveVerifyEntry();
                    break;
                case ArCardCmds.BIND_SPRITE_UI:
                {
                    _spriteTran = (Transform)args[0];
                    break;
                }
                // Only recorded while showing; HideView consumes the flag when the view closes.
                case AppCmd.NEED_REFRESH_SCENE:
                    if (_isShowing)
                    {
                        _arCardCommonProxy.SetNeedRefresh(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Resolves every proxy the handlers use, so this must run before any click or notice is
        /// handled.
        /// </summary>
        public override void OnInitData()
        {
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            _permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME);
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            
            // Prepares the current gift tool; ReSetTool calls it again after a tool has been
            // awarded.
            _arCardCommonProxy.InitGiftTool();
            // Float render-texture support is the gate for the scanning feature.
            _isSupported = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBFloat);
            _isVivoSpecial = SystemInfo.deviceModel.Contains("vivo vivo Y67");
        }

        /// <summary>
        /// async void, so exceptions are not seen by the caller; Destroyed is rechecked after each
        /// await.
        /// </summary>
        public override async void OnInitWidget()
        {
            _spriteTran = _view.Icon.transform;
            
            _progressWidget = AddWidget<ChooseProgressLineWidget>(_view.ProgressParent.transform);
            _progressWidget.Init(_view);
            
            // Waits for the entry menu window and then 100 ms before sending the bridge command
            // with BIND_SPRITE_UI, 4 and 0. HandleNotices stores the Transform when a
            // BIND_SPRITE_UI notice arrives.
            await AppCore.UI.ShowAsync(UIs.FrmEntryMenu);
            if (Destroyed) {
                return;
            }
            
            await UniTask.Delay(100);
            if (Destroyed) {
                return;
            }
            
            SendNotification(EntryMenuCmd.BRIDGE_CMD_ENTRY_BUTTON, ArCardCmds.BIND_SPRITE_UI, 4, 0);
        }

        /// <summary>
        /// Hooks up the view's click handlers; debug builds also get a cheat group.
        /// </summary>
        protected override void OnRegistered()
        {
            _view.Back_Button.onClick.AddListener(OnClickBackBtn);
            _view.LearnCharacter_Button.onClick.AddListener(OnClickLearnCharacterBtn);
            _view.ReviewCharacter_Button.onClick.AddListener(OnClickReviewCharacterBtn);

            _view.Introduce_Button.onClick.AddListener(OnClickIntroduce);
            _view.Recommend_Button.onClick.AddListener(OnClickRecommend);
            _view.ProgressParent.gameObject.OnClick(OnClickProgressParent);
            
            // Release builds stop here, so the cheats below exist only in debug builds.
            if (!Info.IsDebugBuild)
            {
                return;
            }
            
            // OnRemoved removes the group by this same name, so both strings must stay identical.
            ICheatGroup group = Cheat.GetGroup("道具飞行测试");
            group.AddCheat(Entry.Button("展示", () =>
            {
                HlToolDes des = HlToolDes.卧室_家具_气球机_换皮;
                ShowNewTool(des);
            }));
            group.AddCheat(Entry.Button("相机", () =>
            {
                AppCore.UI.Show(UIs.WndArCardCameraChoice);
            }));
            // Replaces the scanned words with three entries and replays the fly-in, which also
            // adds 3 to the progress line without the gift-tool check in ShowAddProgress.
            group.AddCheat(Entry.Button("生成字卡", () =>
            {
                _arCardCommonProxy.ClearScanWords();
                _arCardCommonProxy.AddScanWords("一");
                _arCardCommonProxy.AddScanWords("二");
                _arCardCommonProxy.AddScanWords("三");
                ShowLearnedWord();
            }));
        }

        /// <summary>
        /// Undoes OnRegistered and OnShowed: listeners, the cheat group, the coroutine and the
        /// escape handler.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Back_Button.onClick.RemoveAllListeners();
            _view.LearnCharacter_Button.onClick.RemoveAllListeners();
            _view.ReviewCharacter_Button.onClick.RemoveAllListeners();
            
            _view.Introduce_Button.onClick.RemoveAllListeners();
            _view.Recommend_Button.onClick.RemoveAllListeners();
            
            if (Info.IsDebugBuild)
            {
                Cheat.RemoveGroup("道具飞行测试");
            }
            
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }

            // The handler was only registered under this condition, so it is only unregistered
            // under it too.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Hides both panels; OnShowed turns them back on later only when the view is not being
        /// returned to from the showing window.
        /// </summary>
        private void Reset()
        {
            _view.Introduce.SetActive(false);
            _view.Recommend.SetActive(false);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            
            Reset();

            // The config is fetched once per mediator and reused on later shows.
            if (_config == null)
            {
                _config = GetShowingConfig();
            }

            SendNotification(AppCmd.HIDE_GUIDE);
            _isShowing = true;
            
            // SetCanOperation(false) enables input; StartChoose may lock it again while the intro
            // voice plays.
            SetCanOperation(false);

            bool isPlayAudio = false;
            // The first view data item, when present, says whether to play the intro voice;
            // without it the voice is skipped.
            if (_view.data != null && _view.data.Length > 0)
            {
                isPlayAudio = (bool)_view.data[0];
            }
            // Runs on the current scene's coroutine runner; the ID is kept so hiding or removal
            // can stop it.
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartChoose(isPlayAudio));
            
            SendNotification(ArCardCmds.ENTER_ARCARD);
            SendNotification(StoryMapCmds.HIDE_MAP_ACTIVITY);
            SendNotification(EntryMenuCmd.MOVE_OUT);
            // Opens the background-music window the first time, otherwise only unpauses it.
            if (!AppCore.UI.IsShowing(UIs.WndArCardBgm))
            {
                AppCore.UI.Show(UIs.WndArCardBgm);
            }
            else
            {
                SendNotification(ArCardCmds.UNPAUSE_BGM);
            }
                
            // Sends the safe-area container that holds the back button so it is adapted to the
            // screen.
            SendNotification("screenadaptivecmds_adapt_ui", _view.Back.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
            
            // When returning to a showing view, Reset has already hidden the introduce panel and
            // the marketing slot, and they stay hidden.
            if (_arCardCommonProxy.GetIsBackShowingView())
            {
                return;
            }
            _view.Introduce.SetActive(true);
            
            // A null config or a config without a market position means no marketing slot.
            if (_config?.marketPosition == null)
            {
                return;
            }
            LoadVideoAvPro(_config.marketPosition.marketVideoUrl, _config.marketPosition.marketPicUrl);
        }

        /// <summary>
        /// Runs after each show: sets up the progress line, optionally plays the intro voice with
        /// input locked, then either clears state or replays newly scanned words.
        /// </summary>
        private IEnumerator StartChoose(bool isPlayAudio)
        {
            // 设置打开进度条
            bool hasTool = _progressWidget.InitProgress(true);

            // Input is locked while the intro voice plays and unlocked again after it.
            if (isPlayAudio)
            {
                SetCanOperation(true);
                IAudioPlaybackInfo info = Audio.Voice.Play("arcard.seg/audio/voice/vfx14001.ogg");
                if (Destroyed || !_isShowing)
                {
                    yield break;
                }
            
                // Waits the clip length, or 0.01 s when Play returns null.
                float length = info != null ? info.Length : 0.01f;
                yield return Coro.Wait(length);
                if (Destroyed || !_isShowing)
                {
                    yield break;
                }

                SetCanOperation(false);
            }
            
            // With no tool left to earn, the state is cleared and no progress is shown.
            if (!hasTool)
            {
                _arCardCommonProxy.ClearState(false);
                yield break;
            }

            // After a finished scan game, the scanned words are flown into the progress line.
            if (_arCardCommonProxy.IsFinishGame)
            {
                ShowAddProgress(_arCardCommonProxy.ScanWords.Count);
            }
        }

        /// <summary>
        /// Passing true locks input and passing false unlocks it. The learn and review animators
        /// and the introduce and recommend buttons are disabled while locked; the back button stays
        /// enabled but checks the flag.
        /// </summary>
        private void SetCanOperation(bool isNot)
        {
            _isShowEffect = isNot;
            _view.LearnCharacter_Animator.enabled = !isNot;
            _view.ReviewCharacter_Animator.enabled = !isNot;
            _view.Introduce_Button.enabled = !isNot;
            _view.Recommend_Button.enabled = !isNot;
        }
        
        // 获取配置信息
        private ArCardPublicizeResult GetShowingConfig()
        {
            BBJsonObject jsonObj;
            // The editor reads from the config-page proxy and falls back to a built-in result with
            // a video URL, parentVerify 0 and an empty market position. Devices read through the
            // native protocol, and a missing config gives null.
            if (Info.IsEditor)
            {
                ConfigPageDataProxy configPageDataProxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                jsonObj = configPageDataProxy.GetGlobalConfig("entityCardPublicizeConfig");
                if (jsonObj == null)
                {
                    return new ArCardPublicizeResult(null)
                    {
                        videoUrl = "https://cdn.example/AppConfig/File/20240905/3c97a85120dd473da21df996fdf3cce3.mp4",
                        parentVerify = 0,
                        marketPosition = new ArCardMarketResult(null)
                    };
                }
            }
            else
            {
                jsonObj = _protocolProxy.GetGlobalConfig("entityCardPublicizeConfig");
            }
            if (jsonObj != null)
            {
                return new ArCardPublicizeResult(jsonObj);
            }

            return null;
        }

        /// <summary>
        /// A count of 0 just clears state. Otherwise it locks input, lets the widget compute the
        /// new progress and whether a tool completes, stores the progress, flies the words, and on
        /// completion reveals the tool and re-initialises the next one. It waits 0.2 s and unlocks
        /// at the end.
        /// </summary>
        private async void ShowAddProgress(int count)
        {
            if (count == 0)
            {
                _arCardCommonProxy.ClearState(false);
                return;
            }
            
            SetCanOperation(true);
            
            bool isHasTool;
            // The out value tells whether this count completes the current tool; the returned
            // value is stored as the gift-tool progress.
            int result = _progressWidget.CheckProgress(count, out isHasTool);
            _arCardCommonProxy.SetGiftToolProgress(result);
            
            await ShowLearnedWord();
            if (Destroyed)
            {
                return;
            }

            if (isHasTool)
            {
                // The tool is read before ClearState(true) runs, and that value is what
                // ShowNewTool reveals.
                HlToolDes toolDes = _arCardCommonProxy.CurToolDes;
                _arCardCommonProxy.ClearState(true);
                
                await ShowNewTool(toolDes);
                if (Destroyed)
                {
                    return;
                }
                
                // True when a next tool exists; its voice then plays and the length is awaited, or
                // 0.1 s when no playback info is returned.
                if (ReSetTool())
                {
                    var info = await Audio.Voice.PlayAsync("arcard.seg/audio/voice/vfx14005.ogg", Token);
                    if (Destroyed)
                    {
                        return;
                    }
                    await UniTask.DelaySeconds(info != null ? info.Length : 0.1f);
                }
            }
            else
            {
                // No tool completed, so state is cleared with false instead of true.
                _arCardCommonProxy.ClearState(false);
            }
            
            await UniTask.DelaySeconds(0.2f);
            if (Destroyed)
            {
                return;
            }
            SetCanOperation(false);
        }

        /// <summary>
        /// Re-initialises the gift tool, then resets the progress line; the return value is the
        /// widget's answer on whether a tool is in progress.
        /// </summary>
        private bool ReSetTool()
        {
            _arCardCommonProxy.InitGiftTool();
            return _progressWidget.InitProgress(false);
        }

        /// <summary>
        /// Ignored while input is locked. Returning to the showing window only hides this view;
        /// otherwise it resumes the global music, reports the exit with the pending-refresh flag
        /// and the module finish, and closes.
        /// </summary>
        private void OnClickBackBtn()
        {
            if (_isShowEffect)
            {
                return;
            }
            
            SendNotification(ArCardCmds.PAUSE_BGM);
            
            bool isBackShowing = _arCardCommonProxy.GetIsBackShowingView();
            if (isBackShowing)
            {
                AppCore.UI.Show(UIs.WndArCardShowing, false);
            }
            else
            {
                SendNotification(AudioPlayManagerCmds.UNPAUSE_BGM);
                
                SendNotification(ArCardCmds.EXIT_ARCARD, _arCardCommonProxy.IsNeedRefreshScene);
                _arCardCommonProxy.sharjahEventProxy.SendFinishModule(SharjahEventProxy.ModuleType.AR字卡);
            }
            
            // Closes only on a real exit, so HideView runs its refresh or map-restore logic only
            // then.
            HideView(!isBackShowing);

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Returns true so the escape press counts as handled.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackBtn();
            return true;
        }

        private void OnClickProgressParent()
        {
            // 防止连点
            if (Time.realtimeSinceStartup - _lastTipTime < 1.0f || _isShowEffect)
            {
                return;
            }
            _lastTipTime = Time.realtimeSinceStartup;
            
            // Kept so HideView can stop this voice.
            _tipAudioInfo = Audio.Voice.Play("arcard.seg/audio/voice/vfx14004.ogg");
        }

        /// <summary>
        /// The checks run in this order: lock, device support, then debounce, so the unsupported
        /// toast is not debounced.
        /// </summary>
        private void OnClickLearnCharacterBtn()
        {
            if (_isShowEffect)
            {
                return;
            }
            
            if (!_isSupported)
            {
                SendNotification(AppCmd.SHOW_TOAST, "当前设备不支持此功能，请更换设备使用");
                return;
            }

            if (Time.realtimeSinceStartup - _lastOnClickTime < 1.0f)
            {
                return;
            }
            _lastOnClickTime = Time.realtimeSinceStartup;
            
            // Marks learn mode for EnterNextPanel.
            _isClickCharacterReview = false;
            RequestPermission();
        }

        private void OnClickReviewCharacterBtn()
        {
            if (_isShowEffect)
            {
                return;
            }
            
            if (!_isSupported)
            {
                SendNotification(AppCmd.SHOW_TOAST, "当前设备不支持此功能，请更换设备使用");
                return;
            }
            
            if (Time.realtimeSinceStartup - _lastOnClickTime < 1.0f)
            {
                return;
            }
            _lastOnClickTime = Time.realtimeSinceStartup;
            
            // Marks review mode for EnterNextPanel.
            _isClickCharacterReview = true;
            RequestPermission();
        }

        // 申请相机权限
        private void RequestPermission()
        {
            // At or below 50 free disk space, only a storage tip is shown.
            if (Info.FreeDiskSpace <= 50)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.设备空间不足);
                return;
            }

            // 部分vivo机型无法开启相机，需走单独的开启方式
            if (_isVivoSpecial)
            {
                // Requests the camera without the usual check and returns, so neither a direct
                // entry nor the settings prompt happens here.
                SendNotification(AppCmd.REQUEST_PERMISSION_UNCHECK, _permissionProxy.cameraPermission);
                return;
            }
            
            // If the permission is already granted, the scan opens immediately.
            if (_protocolProxy.HasPermission(_permissionProxy.cameraPermission))
            {
                EnterNextPanel();
                return;
            }

            // Otherwise a settings prompt is shown whose confirm command is
            // OPEN_SYSTEM_SETTING_VIEW, which HandleNotices routes to OpenRequestPermission.
            AppCore.UI.Show(Main.UIs.WndSettingView, "使用AR字卡，需要<color=#EF9714>照相机权限</color>哦。快去开启吧！", ArCardCmds.OPEN_SYSTEM_SETTING_VIEW, "", false, "开启", 50);
        }

        private void OpenRequestPermission()
        {
            // Sends the camera permission request with two true flags; a REQUEST_PERMISSION_RESULT
            // notice is handled by RequestPermissionResult.
            SendNotification(AppCmd.REQUEST_PERMISSION, _permissionProxy.cameraPermission, true, true);
        }

        /// <summary>
        /// Does nothing if the view was hidden in the meantime or the permission was denied.
        /// </summary>
        private void RequestPermissionResult(bool hasPermission)
        {
            if (!_isShowing)
            {
                return;
            }

            if (!hasPermission)
            {
                return;
            }
            EnterNextPanel();
        }

        /// <summary>
        /// Hides without closing, so on the big-map entrance the entry menu moves back in. It then
        /// plays the learn or review voice without awaiting it and opens the scan window in that
        /// mode.
        /// </summary>
        private void EnterNextPanel()
        {
            HideView(false);
            Audio.Voice.PlayAsync(_isClickCharacterReview ? "arcard.seg/audio/voice/vfx14003.ogg" : "arcard.seg/audio/voice/vfx14002.ogg", Token);
            AppCore.UI.Show(UIs.WndArCardScan, _isClickCharacterReview);
        }

        // 显示学过的字
        private async UniTask ShowLearnedWord()
        {
            //  显示学到的生字
            if (_arCardCommonProxy.ScanWords.Count > 0)
            {
                // If the prefab fails to load, it returns before any word is spawned and before
                // the progress line advances.
                if (_effectWordPrefab == null)
                {
                    var res = await AppCore.Res.LoadAsync<GameObject>("arcard.seg/prefab/effectword.prefab", Token);
                    if (Destroyed || !res.IsLoaded)
                    {
                        return;
                    }

                    _effectWordPrefab = res.Result;
                }
                
                int count = _arCardCommonProxy.ScanWords.Count;
                for (int i = 0; i < count; i++)
                {
                    // Each word is spawned under the learn or review parent and moved toward Pos.
                    // The second Move argument grows by 0.23 per word: 0, 0.23, 0.46 for three
                    // words.
                    GameObject obj = UnityEngine.Object.Instantiate(_effectWordPrefab, GetEffectParent());
                    EffectWordWidget widget = AddWidget<EffectWordWidget>(obj.transform);
                    widget.Init(_arCardCommonProxy.ScanWords[i]);
                    widget.Move(_view.Pos.transform.position, i * 0.23f, 0.5f);

                    // Yields about a millisecond between spawns and stops if the view was
                    // destroyed.
                    await UniTask.Delay(1);
                    if (Destroyed)
                    {
                        return;
                    }
                }

                // Waits 0.45 s, adds all words to the progress line at once, then waits count ×
                // 0.23 + 0.2 s, which is 0.89 s for 3 words.
                await UniTask.DelaySeconds(0.45f);
                if (Destroyed)
                {
                    return;
                }
                _progressWidget.AddProgress(count);
                float delayTime = count * 0.23f + 0.2f;
                if (delayTime <= 0)
                {
                    delayTime = 0.1f;
                }
                await UniTask.DelaySeconds(delayTime);
            }
        }
        
        // 获取字卡飘动父节点
        private Transform GetEffectParent()
        {
            // The parent follows whether the proxy is in review mode.
            if (_arCardCommonProxy.IsEnterReview)
            {
                return _view.ReviewEffectParent.transform;
            }
            
            return _view.LearnEffectParent.transform;
        }

        /// <summary>
        /// 显示新获取的道具
        /// </summary>
        /// <param name="tool">道具名称</param>
        private async UniTask ShowNewTool(HlToolDes tool)
        {
            // A tool with no mapped image has an empty path, so nothing is revealed.
            string giftPath = GetGiftPath(tool);
            if (string.IsNullOrEmpty(giftPath))
            {
                return;
            }
            // Cancellation is suppressed, so a cancelled load gives a null result instead of an
            // exception.
            var (_, result) = await AppCore.Res.LoadAsync<Sprite>(giftPath, Token).AsUniTask().SuppressCancellationThrow();
            // The holder is re-parented under the icon before the checks below, so this also
            // happens when the load fails.
            _view.Show_Holder.transform.parent = _view.Icon.transform;
            if (Destroyed || result is not {IsLoaded: true})
            {
                return;
            }

            // The icon starts at the gift position at 0.3 scale and is then revealed.
            _view.Icon_Image.sprite = result.Result;
            _view.Icon_Image.SetNativeSize();
            _view.Icon.transform.position = _view.Gift.transform.position;
            _view.Icon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            _view.Icon.SetActive(true);
            
            await Audio.Sound.PlayAsync("arcard.seg/audio/sound/sfxcgfx01100.ogg", Token);
            if (Destroyed || !_isShowing)
            {
                return;
            }
            
            _view.Tuowei_Holder.SetActive(true);
            _view.UnlockTool.SetActive(true);
            
            // Tweens to the local origin and 1.6 scale over 0.5 s. SetLink ties each tween to the
            // icon so it is killed if the icon is destroyed.
            _view.Icon.transform.DOLocalMove(Vector3.zero, 0.5f).SetLink(_view.Icon);
            _view.Icon.transform.DOScale(1.6f, 0.5f).SetLink(_view.Icon);
            
            // The reveal voice length is reused below after the 0.49 s tween wait.
            float lenth = Audio.Voice.Play("arcard.seg/audio/voice/vjld02002.ogg")?.Length ?? 0f;
            await UniTask.DelaySeconds(0.49f);
            if (Destroyed || !_isShowing)
            {
                return;
            }
            _view.Show_Holder.SetActive(true);
            
            // The wait is the voice length minus 0.5 s, with a floor of 0.5 s: a 2.3 s clip waits
            // 1.8 s and a 0.4 s clip waits 0.5 s.
            lenth -= 0.5f;
            if (lenth <= 0)
            {
                lenth = 0.5f;
            }
            await UniTask.DelaySeconds(lenth);
            if (Destroyed || !_isShowing)
            {
                return;
            }
            
            string voicePath = GetToolVoicePath(tool);
            // The per-tool voice length, or 0.5 s when there is no path or no playback, plus 0.5 s
            // is awaited.
            float voiceLenth = !string.IsNullOrEmpty(voicePath) ? Audio.Voice.Play(voicePath)?.Length ?? 0.5f : 0.5f;
            
            await UniTask.DelaySeconds(voiceLenth + 0.5f);
            if (Destroyed || !_isShowing)
            {
                return;
            }
            
            if (_babyInfoProxy.SpriteIslandState) // 狮岛道具动效不同
            {
                // Shows the entry menu, hides its right-down button and cycles it out, changed and
                // back in before flying the icon to the bound sprite.
                await AppCore.UI.ShowAsync(UIs.FrmEntryMenu);
                if (Destroyed || !_isShowing)
                {
                    return;
                }
                SendNotification(EntryMenuCmd.SET_RIGHT_DOWN_BUTTON, false);
                
                SendNotification(EntryMenuCmd.MOVE_OUT);
                SendNotification(EntryMenuCmd.CHANGE_WINDOWS);
                SendNotification(EntryMenuCmd.MOVE_IN);
                
                await UniTask.DelaySeconds(0.5f);
                if (Destroyed || !_isShowing)
                {
                    return;
                }
                
                // 移动icon
                CurveMover.Move(_view.Icon, _spriteTran.position + new Vector3(0,0,-80), Vector3.up, 0.9f, null, 0.5f, Ease.Linear);
                _view.Icon.transform.DOScale(0.3f, 0.9f).SetEase(Ease.OutQuint).SetLink(_view.Icon);
                
                await Audio.Sound.PlayAsync("arcard.seg/audio/sound/sfxcgfx01101.ogg", Token);
                if (Destroyed || !_isShowing)
                {
                    return;
                }

                await UniTask.DelaySeconds(0.88f);
                if (Destroyed || !_isShowing)
                {
                    return;
                }
                // The boom comes 0.88 s after the fly sound finishes; 0.02 s later the holders are
                // hidden.
                ShowBoomEffect();
                
                await UniTask.DelaySeconds(0.02f);
                if (Destroyed || !_isShowing)
                {
                    return;
                }
                _view.Show_Holder.SetActive(false);
                _view.UnlockTool.SetActive(false);
                
                await UniTask.DelaySeconds(1.3f);
                if (Destroyed || !_isShowing)
                {
                    return;
                }
                // 战场需要确定下载才有模型效果，所以移到这边处理
                SendNotification(EntryMenuCmd.MOVE_OUT);
                // The entry menu is restored to default and the right-down button shown again only
                // after the 1.3 s wait.
                SendNotification(EntryMenuCmd.CHANGE_DEFAULT);
                SendNotification(EntryMenuCmd.SET_RIGHT_DOWN_BUTTON, true);
            }
            else
            {
                // Without the island state, the icon simply shrinks to 0 over 0.3 s, and the
                // unlock panel is hidden after 0.28 s.
                _view.Show_Holder.SetActive(false);
                _view.Icon.transform.DOScale(0, 0.3f).SetEase(Ease.OutQuint).SetLink(_view.Icon);
            
                await UniTask.DelaySeconds(0.28f);
                if (Destroyed || !_isShowing)
                {
                    return;
                }
                _view.UnlockTool.SetActive(false);
            }
            
            // Then a 1 s pad before the caller continues.
            _progressWidget.HideToolEffect();
            
            await UniTask.DelaySeconds(1);
        }
        
        // 爆炸特效
        private void ShowBoomEffect()
        {
            // The holder is re-parented to the bound sprite at its local origin, then shown and
            // played by its name on that object; the sound is not awaited.
            _view.Boom_Holder.transform.SetParent(_spriteTran);
            _view.Boom_Holder.transform.localPosition = Vector3.zero;
            EffectManager.ShowHolders(_view.Boom_Holder.name, _spriteTran.gameObject);
            EffectManager.PlayHolders(_view.Boom_Holder.name, _spriteTran.gameObject);
            Audio.Sound.PlayAsync("arcard.seg/audio/sound/sfxcgfx01102.ogg", Token);
        }

        /// <summary>
        /// Tools not listed return an empty path, and ShowNewTool then waits a fixed 0.5 s.
        /// </summary>
        private string GetToolVoicePath(HlToolDes des)
        {
            switch (des)
            {
                case HlToolDes.厨房_家具_锅_换皮:
                    return "arcard.seg/audio/voice/vjld01020.ogg";
                case HlToolDes.客厅_家具_电视机_换皮:
                    return "arcard.seg/audio/voice/vjld01228.ogg";
                case HlToolDes.客厅_反馈道具_音乐机_换皮:
                    return "arcard.seg/audio/voice/vjld01024.ogg";
                case HlToolDes.厕所_家具_厕所_换皮:
                    return "arcard.seg/audio/voice/vjld01230.ogg";
                case HlToolDes.卧室_家具_气球机_换皮:
                    return "arcard.seg/audio/voice/vjld01178.ogg";
            }

            return "";
        }

        /// <summary>
        /// This table should cover the same tools as GetToolVoicePath; an unlisted tool returns an
        /// empty path and ShowNewTool returns immediately.
        /// </summary>
        private string GetGiftPath(HlToolDes des)
        {
            switch (des)
            {
                case HlToolDes.厨房_家具_锅_换皮:
                    return "arcard.seg/ui/chooseload/厨房_家具_锅_换皮.png";
                case HlToolDes.客厅_家具_电视机_换皮:
                    return "arcard.seg/ui/chooseload/客厅_家具_电视机_换皮.png";
                case HlToolDes.客厅_反馈道具_音乐机_换皮:
                    return "arcard.seg/ui/chooseload/客厅_反馈道具_音乐机_换皮.png";
                case HlToolDes.厕所_家具_厕所_换皮:
                    return "arcard.seg/ui/chooseload/厕所_家具_厕所_换皮.png";
                case HlToolDes.卧室_家具_气球机_换皮:
                    return "arcard.seg/ui/chooseload/卧室_家具_气球机_换皮.png";
            }

            return "";
        }

        /// <summary>
        /// Same lock and shared debounce as learn and review. It hides with isEnterIntroduce true,
        /// so HideView returns before any entry-menu or map handling.
        /// </summary>
        private void OnClickIntroduce()
        {
            if (_isShowEffect)
            {
                return;
            }
            
            if (Time.realtimeSinceStartup - _lastOnClickTime < 1.0f)
            {
                return;
            }
            _lastOnClickTime = Time.realtimeSinceStartup;
            
            SendNotification(ArCardCmds.PAUSE_BGM);
            AppCore.UI.Show(UIs.WndArCardShowing, false, true);
            HideView(false, true);
        }

        private void OnClickRecommend()
        {
            // Clicks do nothing until an image or the first video frame has loaded.
            if (_isShowEffect || !_isLoadRecommend)
            {
                return;
            }
            
            if (UnityEngine.Time.realtimeSinceStartup - _lastOnClickTime < 1.0f)
            {
                return;
            }
            _lastOnClickTime = UnityEngine.Time.realtimeSinceStartup;
            Log.Info("点击推荐位");
            // A marketVerify of 0 skips verification; any other value opens verification, which
            // reports back through CHOOSE_ACTIVE_VERIFY.
            if (_config.marketPosition.marketVerify == 0)
            {
                ActiveVerifyEntry();
            }
            else
            {
                SendNotification(AppCmd.OPEN_VERIFICATION, ArCardCmds.CHOOSE_ACTIVE_VERIFY);
            }
        }

        private void ActiveVerifyEntry()
        {
            // A popup picture takes priority, then a link, and only when both are empty does it go
            // to the member center.
            if (_config.marketPosition.marketPopupPic.IsNullOrEmpty())
            {
                if (_config.marketPosition.marketLink.IsNullOrEmpty())
                {
                    _gameProxy.ToMemberCenter("AR营销位", "VIP中心", null);
                }
                else
                {
                    _protocolProxy.OpenProtocol(_config.marketPosition.marketLink);
                }
            }
            else
            {
                AppCore.UI.Show(UIs.WndArConfigPop, _config.marketPosition.marketPopupPic);
            }
        }

        /// <summary>
        /// async void; an empty URL does nothing. On success it switches the slot from video to
        /// image and enables recommend clicks; an exception hides the whole slot.
        /// </summary>
        private async void ShowServerTexture(string serverUrl)
        {
            try
            {
                if (!serverUrl.IsNullOrEmpty())
                {
                    // Cancellation is suppressed, so only the hasError flag and a null texture
                    // block the switch.
                    var (hasError, result) = await _resourceUtilityProxy.LoadServerTexture(serverUrl, Token).SuppressCancellationThrow();
                    if (!Destroyed && !hasError)
                    {
                        if (result != null)
                        {
                            _view.ActiviteImg_RawImage.texture = result;
                            _view.ActiviteImg.SetActive(true);
                            _view.ActDisplay.SetActive(false);
                            _isLoadRecommend = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("右上角营销位入口加载图片出错");
                Log.Error(ex);
                _view.Recommend.SetActive(false);
            }
        }

        private async void LoadVideoAvPro(string videoUrl, string textureUrl)
        {
            NetworkStatusProxy networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            // In audit state or without a network connection, the slot stays hidden as set by
            // Reset.
            if (_protocolProxy.GetAuditState() || !networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }

            try
            {
                // 重置状态，防止从底图或其他界面返回之后视频停止不显示 20230914
                _isLoadRecommend = false;
                _view.Recommend.SetActive(true);
                if (!videoUrl.IsNullOrEmpty())
                {
                    // The video URL is resolved to a local path before the player opens it; a
                    // flagged error leaves the slot shown with nothing loaded.
                    var (hasError, localPath) = await _resourceUtilityProxy.GetServerFilePath(videoUrl).SuppressCancellationThrow();
                    if (!Destroyed && !hasError)
                    {
                        _view.ActDisplay.SetActive(true);
                        _view.ActiviteImg.SetActive(false);
                        // Opens the path with autoplay on; clicks stay disabled until
                        // MediaPlayerEvents sees the first frame.
                        _view.ActDisplay_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, localPath, true);
                        _view.ActDisplay_MediaPlayer.Events.AddListener(MediaPlayerEvents);
                    }
                }
                else
                {
                    ShowServerTexture(textureUrl);
                }
            }
            catch (Exception ex)
            {
                Log.Error("右上角营销位入口视频报错");
                Log.Error(ex);
                _view.ActDisplay.SetActive(false);
                ShowServerTexture(textureUrl);
            }
        }

        /// <summary>
        /// The first ready frame enables the video display and recommend clicks; an error hides the
        /// video and falls back to the configured picture.
        /// </summary>
        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (Destroyed)
            {
                return;
            }

            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                {
                    _view.ActDisplay_DisplayUGUI.enabled = true;
                    _isLoadRecommend = true;
                    break;
                }
                case MediaPlayerEvent.EventType.Error:
                {
                    Log.Info("会员中心视频播放出错：" + eventType + " - " + errorCode);
                    _view.ActDisplay.SetActive(false);
                    ShowServerTexture(_config.marketPosition.marketPicUrl);
                    break;
                }
            }
        }

        /// <summary>
        /// Stops the tip voice, clears the showing flag, hides the window and removes the
        /// coroutine. Introduce stops there; a non-closing hide only moves the entry menu in for
        /// the big-map entrance; a close either triggers a pending scene refresh or restores the
        /// big map.
        /// </summary>
        private void HideView(bool isClose, bool isEnterIntroduce = false)
        {
            _tipAudioInfo?.Stop();
            _isShowing = false;
            AppCore.UI.Hide(UIs.WndArCardChoose);
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }

            if (isEnterIntroduce)
            {
                return;
            }

            if (!isClose)
            {
                // Only the big-map entrance moves the entry menu back in on a non-closing hide.
                if (_arCardCommonProxy.ArEntranceType == ArEntryType.大地图)
                {
                    SendNotification(EntryMenuCmd.MOVE_IN, 0.01f);
                }

                return;
            }

            if (_arCardCommonProxy.IsNeedRefreshScene)//正常流程是需要进系统设置会漏掉了
            {
                // The flag is reset before notifying, so each pending refresh is sent once, and
                // the map restore below is skipped.
                _arCardCommonProxy.SetNeedRefresh(false);
                SendNotification(ArCardCmds.NEED_REFRESH_SCENE);               
                return;
            }
            
            //回到大地图
            if (_arCardCommonProxy.ArEntranceType == ArEntryType.大地图)
            {
                StoryMapProxy proxy = AppCore.Facade.GetProxy<StoryMapProxy>(StoryMapProxy.NAME);
                // An uninitialised map gets the checkpoint-init notice; otherwise the map activity
                // is shown again.
                if (proxy != null && proxy.isInitMap == false)
                {
                    SendNotification(StoryMapCmds.INIT_CHECKPOINT_FINISH);
                }
                else
                {
                    SendNotification(StoryMapCmds.SHOW_MAP_ACTIVITY);
                }
                
                SendNotification(EntryMenuCmd.MOVE_IN, 0.01f);
            }
        }
    }
}
