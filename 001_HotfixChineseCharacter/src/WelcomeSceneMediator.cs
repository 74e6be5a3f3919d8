/*
 * Runs the welcome screen: it reads startup flags, plays a timed intro of animation, sounds, music
 * and popups, then loads the last map either when the start button is tapped or, on the very first
 * run, by itself. OnInitData fetches shared proxies and sets the first-start and back-from-AR
 * flags. OnRegistered binds input and may jump to the AR card picker. OnFinalCall chooses one of
 * two async intro runners. Each step after an await checks Destroyed, so a sequence stops once the
 * scene is torn down. TV builds add remote-control navigation, a cursor and an escape handler on
 * top of the same flow.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.Download;
using App.Main;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Main.Systems;
using UnityEngine;
using static XPI.Aud;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 欢迎界面
    /// </summary>
    public class WelcomeSceneMediator : SceneMediator
    {
        public const string NAME = "WelcomeSceneMediator";

        /// <summary>
        /// Null when the constructor's view component is not a WelcomeSceneView; every later use of
        /// the view would then throw.
        /// </summary>
        private readonly WelcomeSceneView _view;

        private readonly ILRuntime.Redstone.SScene _sscene;

        /// <summary>
        /// Gates OnClickStart. It is set at the end of StartRun, cleared when EnterNextScene starts
        /// loading, and set again when EnterNextScene is blocked so the button can be tapped once
        /// more.
        /// </summary>
        private bool _isReady;

        private NativeProtocolProxy _protocolProxy;

        private StorageCommonDataProxy _commonDataProxy;

        private StroageKeyProxy _stroageKey;

        private SharjahEventProxy _sharjahEvent;

        private GameProxy _gameProxy;

        private AssetUtilityProxy _assetUtilityProxy;

        /// <summary>
        /// Copied from the storage key in OnInitData. When true, OnRegistered opens the AR card
        /// picker, and StartRun skips UI manager registration and the intro voice and sounds.
        /// </summary>
        private bool _isARBackWelcome;

        /// <summary>
        /// True only for the run that first finds the temp flag unset. It drives debug blocks, the
        /// insert popup, global config init and the start analytics in StartRun.
        /// </summary>
        private bool _isFirstStart;

        public WelcomeSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME,
            viewComponent)
        {
            _view = viewComponent as WelcomeSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        /// <summary>
        /// 注册数据和业务，取代OnInitData
        /// </summary>
        /// <returns></returns>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// 注册command
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// 监听通知
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _stroageKey = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            _sharjahEvent = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");

            _isARBackWelcome = _stroageKey.hasEnterWelcome;
            // The first call sets the temp flag, marks this as a first start and returns. Any
            // later call sees the flag already set and clears _isFirstStart.
            if (!XPI.TempData.GetBool("isFirstStartApp"))
            {
                XPI.TempData.SetBool("isFirstStartApp", true);
                _isFirstStart = true;
                return;
            }

            _isFirstStart = false;
        }

        public override void OnInitWidget()
        {
            // Opens the stats overlay only on debug device builds, not inside the editor.
            if (XPI.Sys.Info.IsDebugBuild && !Application.isEditor)
            {
                SystemStat.Open();
            }
        }

        protected override void OnRegistered()
        {
            // Cheat and download test blocks are added only on debug builds during a first start.
            if (XPI.Sys.Info.IsDebugBuild && _isFirstStart)
            {
                RegisterBlock<ChinesecharacterCheatBlock>();
                RegisterBlock<TestDownLoadBlock>();
            }

            _view.FreeStartBtn.OnClick(OnClickStart);
            BindTVButton();
            BindEcsape();
            // A normal welcome stops here. A return from AR registers the UI manager now, because
            // StartRun will skip that step for this case.
            if (!_isARBackWelcome)
            {
                return;
            }

            AppCore.RegisterUIManger(AppCore.Facade.sceneName);
            EnterArCard();
        }

        /// <summary>
        /// Loads the arcard segment catalog. If the load fails, it still sends WelcomeScene.Ready.
        /// Only a successful load opens the AR card picker before Ready is sent. Nothing is sent
        /// when the scene was destroyed during the load.
        /// </summary>
        private async void EnterArCard()
        {
            var res = await _assetUtilityProxy.LoadSegmentCatalog("arcard", ProjectID.Main);
            if (Destroyed)
            {
                return;
            }

            if (!res)
            {
                AppCore.Caster.Send("WelcomeScene.Ready");
                return;
            }

            AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy").BackArCardChoose();
            AppCore.Caster.Send("WelcomeScene.Ready");
        }

        /// <summary>
        /// Starts polling for the insert popup, then picks a runner. FirstStartRun runs while the
        /// saved video-complete flag is false, and StartRun runs after that. If LoadCursor or the
        /// flag lookup throws, the start button is shown and the next scene is loaded straight
        /// away.
        /// </summary>
        public override void OnFinalCall()
        {
            base.OnFinalCall();
            WaitShowInsert();
            try
            {
                if (ChineseCharacterUtility.IsTV())
                {
                    LoadCursor();
                }

                if (!AppCore.DataSave.BoolValue[_stroageKey.hasVideoPlayComplete])
                {
                    FirstStartRun();
                }
                else
                {
                    StartRun();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                _view.FreeStartBtn.SetActive(true);
                EnterNextScene();
            }
        }

        public override void OnPrepareDispose()
        {
            // Reverses the TV remote bindings before the view goes away, then tells the welcome
            // commands the scene is being destroyed.
            UnBindTVButton();
            SendNotification("welcomecmds_on_destory_scene");
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Only on a first start. While a scene session is active, it waits 100 ms and calls itself
        /// again, so the insert is shown once the session ends. It keeps polling for as long as the
        /// session lasts.
        /// </summary>
        private async void WaitShowInsert()
        {
            if (!_isFirstStart)
            {
                return;
            }

            if (XPI.Scene.HasSession)
            {
                await UniTask.Delay(100).SuppressCancellationThrow();
                WaitShowInsert();
            }
            else
            {
                _protocolProxy.ShowWelcomeInsert();
            }
        }

        private void OnClickStart()
        {
            if (!_isReady)
            {
                return;
            }

            EnterNextScene();
        }

        private void LoadCursor()
        {
            // Result waits synchronously on the load. The prefab is kept loaded and the instance
            // survives scene changes, so the cursor stays across maps.
            var cursorGo = Object.Instantiate(
                AppCore.Res.Load<GameObject>("_com/prefab/cursorcanvas.prefab", XPI.Res.ReleasePolicy.NotDestroy)
                    .Result);
            Object.DontDestroyOnLoad(cursorGo);
            // Uses the root Canvas and the first child's RectTransform as the cursor, then hands
            // the object to the app through a notification.
            RemoteControlManager.SetCursor(cursorGo.GetComponent<Canvas>(),
                cursorGo.transform.GetChild(0).GetComponent<RectTransform>());
            AppCore.Facade.SendNotification("appcmd_set_television_cursor", cursorGo);
        }

        /// <summary>
        /// Intro for later launches. It shows FrmWelcome, then works through fixed delays of 0.01,
        /// 0.2, 0.3, 0.5, 1, 0.8 and 0.6 seconds, about 3.41 s in total, plus the awaited music,
        /// tip popup and sounds. First-start-only steps are placed between these delays: init UI,
        /// start game, global config, start analytics and video cache. When it finishes, the button
        /// becomes tappable.
        /// </summary>
        private async void StartRun()
        {
            SendNotification("screenadaptivecmds_adapt_scene_camera", _view.MainCamera_Camera);
            if (!_isARBackWelcome)
            {
                AppCore.RegisterUIManger(AppCore.Facade.sceneName);
            }

            await AppCore.UI.ShowAsync(UIs.FrmWelcome);
            if (Destroyed)
            {
                return;
            }

            _view.StartView_Animator.Play("开始界面_出现");
            await UniTask.DelaySeconds(0.01f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (!_isARBackWelcome)
            {
                await PlayAppearSound();
            }

            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            if (_isFirstStart)
            {
                SendNotification("welcomecmds_init_ui");
            }

            await UniTask.DelaySeconds(0.3f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (_isFirstStart)
            {
                _gameProxy.isStartGame = true;
                SendNotification("nativeloginmanagercmds_start_game");
                // Re-choosing a baby is handled once: the flag is cleared before the cached
                // auto-login is requested.
                if (_gameProxy.isNeedReChooseBaby)
                {
                    _gameProxy.isNeedReChooseBaby = false;
                    SendNotification("appcmd_auto_login_cache");
                }
            }

            await PlayBgm();
            if (Destroyed)
            {
                return;
            }

            await AppCore.UI.ShowAsync(UIs.WndWelcomeTip);
            if (Destroyed)
            {
                return;
            }

            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (_isFirstStart)
            {
                InitGlobalConfig();
            }

            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (!_isARBackWelcome)
            {
                await Audio.Sound.PlayAsync("welcome/audio/sfxcgty01031.ogg", Token);
                if (Destroyed)
                {
                    return;
                }
            }

            SendNotification("welcomecmds_start_show");
            await UniTask.DelaySeconds(0.8f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (_isFirstStart)
            {
                SendStart(true);
            }

            await UniTask.DelaySeconds(0.6f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (_isFirstStart)
            {
                _gameProxy.CacheVideo();
            }

            BindTvConfig();
            _isReady = true;
            // Only the editor, and only on a first start, also initialises the config page data.
            if (XPI.Sys.Info.IsEditor && _isFirstStart)
            {
                AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy").InitConfig();
            }
        }

        private async UniTask PlayBgm()
        {
            // When the common addition segment still needs an update, the built-in welcome track
            // plays instead. Otherwise the segment catalog is loaded and its track plays. If that
            // load fails, no music is started.
            if (AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy")
                .CheckNeedUpdateSegment("commonsegaddition", false))
            {
                SendNotification("audioplaymanagercmds_play_bgm",
                    "welcome/audio/bgmcgty01001.ogg", BgmAudioType.NotControl, _isARBackWelcome);
                return;
            }

            var res = await _assetUtilityProxy.LoadSegmentCatalog("commonsegaddition", ProjectID.Main);
            if (res && !Destroyed)
            {
                SendNotification("audioplaymanagercmds_play_bgm", "commonsegaddition.seg/audio/bgm/bgmcgty01002.ogg",
                    BgmAudioType.NotControl, _isARBackWelcome);
            }
        }

        private async UniTask PlayAppearSound()
        {
            // Requests the storage data check, then plays the voice clip and then the sound. Each
            // clip is awaited, so they play one after the other.
            SendNotification("nativeloginmanagercmds_check_storage_data");
            await Audio.Voice.PlayAsync("_com/audio/voice/vhzty00010.ogg", Token);
            if (Destroyed)
            {
                return;
            }

            await Audio.Sound.PlayAsync("welcome/audio/sfxcgty01030.ogg", Token);
        }

        private void EnterNextScene()
        {
            // Entry is blocked when free disk space is zero or less and the lesson id is at most
            // 1. The button is shown again, _isReady stays true so the user can retry, and the
            // parent tip opens.
            if (XPI.Sys.Info.FreeDiskSpace <= 0 && _commonDataProxy.CurrentLessonId <= 1)
            {
                _view.FreeStartBtn.SetActive(true);
                _isReady = true;
                AppCore.UI.Show(UIs.WndParentTip);
                return;
            }

            // Cleared before loading so that repeated taps cannot send a second load_map.
            _isReady = false;

            if (XPI.Sys.Info.IsIOSPlatform)
            {
                var proxy = AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy");
                if (proxy != null)
                {
                    // On iOS only, and only if the permission proxy exists, the microphone
                    // permission is requested before the map loads.
                    SendNotification("appcmd_application_request_permission", proxy.microphonePermission, false);
                }
            }

            AppCore.UI.Close(UIs.FrmWelcome);
            // Passes whether free disk space is under 50 to GetLastMap, which picks the map id to
            // load.
            var lastId = _gameProxy.GetLastMap(XPI.Sys.Info.FreeDiskSpace < 50);
            SendNotification("appcmd_load_map", lastId, true);
        }

        /// <summary>
        /// Starts offline resource download and the rest-time, traffic, eye-protection and config
        /// setup. Open-market verification is turned on only when the stored value equals 1. It
        /// runs once per first start, from either runner.
        /// </summary>
        private void InitGlobalConfig()
        {
            _protocolProxy.DownloadOffLineResource();
            _gameProxy.InitRestTime(true);
            _gameProxy.SetNeedTrafficVerify();
            _gameProxy.InitEyeProtection();
            _gameProxy.InitConfig();
            _protocolProxy.SetVerifyForOpenMarket(_gameProxy.KeyProxy.GetVerifyForOpenMarket() == 1);
        }

        //电视端需要锁定箭头是否显示的模式
        private void BindTvConfig()
        {
            // Runs once the intro is done. It drops the escape handler, switches navigation to
            // unlock the cursor and makes the start button the default focus.
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            UnBindEcsape();
            SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                TVRemoteProxy.DefaultManifestName,
                CursorLockConfig.CursorUnlockWhenNavigation);
            SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                _view.FreeStartBtn);
            SendNotification("welcomecmds_bind_tv_button");
        }

        private void BindTVButton()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            // Hides the cursor, locks it during navigation and ignores mouse mode, then adds the
            // start button to group 1 with up-to-down navigation.
            RemoteControlManager.IsShowCursor = false;
            SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                TVRemoteProxy.DefaultManifestName,
                CursorLockConfig.CursorLockWhenNavigation);
            RemoteControlManager.IsIgnoreMouseMode = true;
            SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName,
                1,
                _view.FreeStartBtn);
            SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName,
                1,
                RemoteControlNavigation.Mode.UpToDown);

            var config = _view.FreeStartBtn.AddComponent<RemoteControlItemConfig>();
            var configInfo = new RemoteControlItemConfigInfo();
            configInfo.item = _view.FreeStartBtn;

            // The anchor is the root bone of the button's SkinnedMeshRenderer, so the button must
            // carry that renderer with a root bone set, or this line throws.
            configInfo.anchor = _view.FreeStartBtn.GetComponent<SkinnedMeshRenderer>().rootBone.gameObject;
            config.configs.Add(configInfo);
            SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName,
                config);
        }

        private void UnBindTVButton()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            // Removes what BindTVButton added and restores mouse mode and cursor unlock. The
            // cursor stays hidden.
            SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName,
                1,
                _view.FreeStartBtn);
            SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            RemoteControlManager.IsShowCursor = false;
            RemoteControlManager.IsIgnoreMouseMode = false;
            SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                TVRemoteProxy.DefaultManifestName,
                CursorLockConfig.CursorUnlockWhenNavigation);
        }

        //过期重播到 游戏内自动进入回放模式
        private void CheckIsReplay()
        {
            // Replay is switched on only when a baby is logged in, replay is not already active,
            // and the native side reports that an expired account can still play.
            if (!_gameProxy.IsLoginBaby())
            {
                return;
            }

            if (_commonDataProxy.IsReplay)
            {
                return;
            }

            if (_protocolProxy.ExpiryCanPlay())
            {
                _commonDataProxy.SetReplayGame();
            }
        }

        private void SendStart(bool hasPlayVideo)
        {
            // Runs in order: replay check, enter-game analytics, then the daily silent download.
            CheckIsReplay();
            SendEnterGameData(hasPlayVideo);
            SendNotification("silencedownloadcmds_start_daily_download");
        }

        private void SendEnterGameData(bool hasPlayVideo)
        {
            var homelandBuildDatas = _gameProxy.HlGetAllUnlockBuildingData();
            // Sorts ascending by the integer value of each type, then joins them with commas and
            // no trailing comma. Two types A and B give "A,B", one type gives just that type, and
            // an empty list gives "".
            homelandBuildDatas.Sort((l1, l2) => { return (int) l1.type - (int) l2.type; });
            var buildString = "";
            for (int i = 0; i < homelandBuildDatas.Count; i++)
            {
                if (i == homelandBuildDatas.Count - 1)
                {
                    buildString += homelandBuildDatas[i].type.ToString();
                }
                else
                {
                    buildString += homelandBuildDatas[i].type + ",";
                }
            }


            var storageGameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            // The first argument is the inverse of hasPlayVideo: FirstStartRun passes false, so
            // true is sent, and StartRun passes true, so false is sent. The last argument is one
            // of two labels chosen by HasStoryLearn.
            _sharjahEvent.SendEnterGame(!hasPlayVideo, buildString, storageGameDataProxy.HasStoryLearn ? "开" : "关");
        }

        private void BindEcsape()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            // Registered from OnRegistered on TV. It is removed by BindTvConfig or near the end of
            // FirstStartRun.
            EscapeHandler.RegisterHandler(OnPressEscape);
        }

        private void UnBindEcsape()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            EscapeHandler.UnRegisterHandler(OnPressEscape);
        }

        private bool OnPressEscape()
        {
            // Does nothing except return true. It is active on TV only while the intro is running.
            return true;
        }


        /// <summary>
        /// Intro for the launch where the saved video flag is still false. The flag is set to true
        /// first, so every later OnFinalCall goes to StartRun. The button stays hidden unless the
        /// current lesson id is above 1. There is roughly 2.7 s of fixed delay, or 2.9 s with the
        /// button path, and the run ends by loading the next scene itself without waiting for a
        /// tap.
        /// </summary>
        private async void FirstStartRun()
        {
            AppCore.DataSave.BoolValue[_stroageKey.hasVideoPlayComplete] = true;
            SendNotification("screenadaptivecmds_adapt_scene_camera", _view.MainCamera_Camera);
            _view.FreeStartBtn.SetActive(false);
            AppCore.RegisterUIManger(AppCore.Facade.sceneName);
            _view.StartView_Animator.Play("开始界面_出现");
            await UniTask.DelaySeconds(0.01f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            await PlayAppearSound();

            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            SendNotification("welcomecmds_init_ui");

            await UniTask.DelaySeconds(0.3f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            _gameProxy.isStartGame = true;
            SendNotification("nativeloginmanagercmds_start_game");

            await AppCore.UI.ShowAsync(UIs.WndWelcomeTip);
            if (Destroyed)
            {
                return;
            }

            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            InitGlobalConfig();
            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            // Only a returning learner, with a lesson id above 1, sees the start button and
            // FrmWelcome before the automatic scene change.
            if (_commonDataProxy.CurrentLessonId > 1)
            {
                _view.FreeStartBtn.SetActive(true);
                await AppCore.UI.ShowAsync(UIs.FrmWelcome);
                if (Destroyed)
                {
                    return;
                }

                await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            }

            SendNotification("welcomecmds_start_show");
            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            SendStart(false);
            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            _gameProxy.CacheVideo();
            UnBindEcsape();
            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            EnterNextScene();
        }
    }
}
