/*
 * Drives the entry button for the AR card feature: it reads a remote entry config, shows a preview
 * on the button and, when tapped, downloads any missing content segments before opening the AR
 * card windows. ShowEntry must run after Initialize; it picks the config, hides the button if its
 * switch is off, and otherwise tries a server video, then a server picture, then the built-in
 * default image. Taps are ignored until one of these becomes visible and sets _isShow. A tap
 * checks device support, starts a segment download with a progress mask if needed, and enters the
 * AR windows once the download widget reports it finished.
 */
using System;
using App.Main;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class AREntranceWidget : BaseWidget
    {
        /// <summary>
        /// Proxies below are looked up by name in Initialize and used without null checks almost
        /// everywhere, so they must be registered before this widget initializes.
        /// </summary>
        private ResourceUtilityProxy _resourceUtilityProxy;

        private ArCardCommonProxy _arCardCommonProxy;

        private SegmentDownloadProxy _segmentDownloadProxy;

        private NetworkStatusProxy _networkStatusProxy;

        private GlobalEventProxy _globalEventProxy;

        private SharjahEventProxy _sharjahProxy;

        private AssetUtilityProxy _assetUtilityProxy;

        private NativeProtocolProxy _nativeProtocolProxy;

        /// <summary>
        /// Private copy of the mask material made in OnDownloadStart; its _FillAmount shows
        /// progress, and while it is null progress updates are dropped.
        /// </summary>
        private Material _downloadMaterial;

        /// <summary>
        /// Real time of the last accepted tap, used to drop taps that come within 0.25 s of it.
        /// </summary>
        private float _clickTimer;

        /// <summary>
        /// Segment names the AR feature needs, fetched once in Initialize and passed as arrays to
        /// every download and size check.
        /// </summary>
        private System.Collections.Generic.List<string> _segments;
            
        /// <summary>
        /// Download start time from ConvertDateTimeInt, subtracted at the end to report the
        /// download duration.
        /// </summary>
        private int _downloadTime;

        /// <summary>
        /// Null when no config was found, which makes CheckSwitchClose close every entry type.
        /// </summary>
        private ArCardEntryResult _config;
        
        /// <summary>
        /// When set, a tap runs only this callback and skips the device check, download and entry
        /// flow.
        /// </summary>
        private Action _onClickCallback;
        
        /// <summary>
        /// Used only when entry follows a finished download; it then replaces EnterArCardAction.
        /// </summary>
        private Action _enterCallback;

        /// <summary>
        /// Kept so the video failure paths can still fall back to the configured picture later.
        /// </summary>
        private string _textureServerUrl;
        
        private bool _isShow;

        /// <summary>
        /// System memory in GB: SystemInfo reports MB, so 3072 MB becomes 3.0.
        /// </summary>
        private float _memorySize;

        /// <summary>
        /// Host screen of this entry; selects the config switch and which analytics events are
        /// sent.
        /// </summary>
        private ArEntryType _entryType;

        private SegmentDownloadWidget _downloadWidget;
            
        
        public const string AB = "_com/prefab/arentrance.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            // Child widget on the same transform that reports download start, progress, result and
            // completion back through the callbacks set in DownloadAsset.
            _downloadWidget =  AddWidget<SegmentDownloadWidget>(transform);
            Self_Button.onClick.AddListener(OnClick);
            _segments = _arCardCommonProxy.GetEntrySegments();
            _memorySize = SystemInfo.systemMemorySize * 1f / 1024f;
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the tap listener and the MediaPlayerEvents handler added in LoadVideoAvPro;
            // the null checks cover a player that never got events.
            Self_Button.onClick.RemoveAllListeners();
            if (ViewAvPro_MediaPlayer != null && ViewAvPro_MediaPlayer.Events != null)
            {
                ViewAvPro_MediaPlayer.Events.RemoveAllListeners();
            }
        }

        private void OnClick()
        {
            Log.Info("点击进入ar页面：" + _isShow);
            // Taps before any preview is visible are ignored.
            if (!_isShow)
            {
                return;
            }
            // Example: a tap at 10.0 s is accepted, one at 10.2 s is dropped and does not move the
            // timer, one at 10.3 s is accepted.
            if (Time.realtimeSinceStartup - _clickTimer < 0.25f)
            {
                return;
            }
            _clickTimer = Time.realtimeSinceStartup;
            // The host's callback takes over completely; OnClickAction is not run here.
            if (_onClickCallback != null)
            {
                _onClickCallback?.Invoke();
                return;
            }
            OnClickAction();
        }

        public void OnClickAction()
        {
            // Unsupported devices get a toast and an analytics event with GPU name and memory, and
            // nothing else happens.
            if (CheckIsUnSupportDevices())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast","当前设备不支持此功能，请更换设备使用");
                _arCardCommonProxy.sharjahEventProxy.SendArClick("否",SystemInfo.graphicsDeviceName + "|" + _memorySize);
                return;
            }

            // An active mask means a download started by DownloadAsset has not ended yet, so the
            // tap only reports the busy state on the map entry.
            if (Mask.activeSelf)
            {
                if (_entryType == ArEntryType.大地图)
                {
                    _sharjahProxy.SendOnClickModule(SharjahEventProxy.ModuleType.AR字卡 , SharjahEventProxy.ClickState.正在下载);
                }
                return;
            }
            _arCardCommonProxy.sharjahEventProxy.SendArClick("是",SystemInfo.graphicsDeviceName);
            bool needDownload = _segmentDownloadProxy.CheckNeedUpdateSegmentAll(_segments, true);
            if (_entryType == ArEntryType.大地图)
            {
                // Casts the bool into ClickState, relying on its numeric values 1 and 0 standing
                // for the download-needed and ready cases.
                _sharjahProxy.SendOnClickModule(SharjahEventProxy.ModuleType.AR字卡 , (SharjahEventProxy.ClickState)(needDownload?1:0));
            }
            if (needDownload)
            {
                DownloadCheck();
                return;
            }
            EnterArCard(false);
        }

        private void EnterArCard(bool isDownloadEnter)
        {
            // isDownloadEnter is true only from OnFinishAutoAction; direct entries always run
            // EnterArCardAction.
            if (isDownloadEnter && _enterCallback != null)
            {
                _enterCallback?.Invoke();
                return;
            }
            EnterArCardAction();
        }
        
        
        /// <summary>
        /// 跳转ArCard页面
        /// </summary>
        public async void EnterArCardAction()
        {
            // Pauses the background music and loads the font before the catalog so the AR windows
            // open with both ready.
            AppCore.Facade.SendNotification("audioplaymanagercmds_pause_bgm");
            _assetUtilityProxy.CheckLoadKaiFont();
            bool loadResult = await _assetUtilityProxy.LoadSegmentCatalog("arcard", ProjectID.Main);
            // The widget can be disposed during the await; nothing below may touch it then.
            if (IsDisposed)
            {
                return;
            }
            if (!loadResult)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "暂不可使用，先去学习新字吧");
                return;
            }
            // Users who have never scanned see the showing window; others go straight to the
            // choose window.
            bool isShowingEnter = !_arCardCommonProxy.CheckHasScan();
            _arCardCommonProxy.SetIsShowingViewEnter(isShowingEnter);
            AppCore.UI.Show(isShowingEnter
                ? Main.UIs.WndArCardShowing
                : Main.UIs.WndArCardChoose, true);
            _arCardCommonProxy.sharjahEventProxy.SendArEnter();
            // Extra analytics only for the map and review entries; the welcome entry sends just
            // SendArEnter.
            if (_entryType == ArEntryType.大地图)
            {
                _sharjahProxy.SendEnterModule(SharjahEventProxy.ModuleType.AR字卡);
            }
            
            else if (_entryType == ArEntryType.汉字复习)
            {
                _sharjahProxy.SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.AR字卡);
            }
        }
        
        public void ShowEntry(Action clickAction, Action enterAction, ArEntryType type)
        {
            // Type and callbacks are stored before the switch check, so a hidden entry still keeps
            // them.
            _entryType = type;
            _onClickCallback = clickAction ;
            _enterCallback = enterAction;
            _config = GetEntryConfig();
            // Needs _config from the line above; a closed switch only deactivates the object and
            // leaves _isShow unchanged.
            if (CheckSwitchClose(type))
            {
                HideEntry();
                return;
            }
            _arCardCommonProxy.SetArEntryType(type);
            // Starts the async preview load and returns at once; visibility is decided later by
            // the load and player callbacks.
            LoadVideoAvPro(_config.videoUrl,_config.picUrl);
            // Low-end device models from the config set the AR layer value to 1.
            if (_config.CheckLowDevice(SystemInfo.deviceModel))
            {
                _arCardCommonProxy.SetNthLayer(1);
            }
        }
        
        public bool IsHideArEntry(ArEntryType type)
        {
            // Uses the _config of the last ShowEntry call; before any call it is null, so every
            // type reports hidden.
            return CheckSwitchClose(type);
        }

        private bool CheckSwitchClose(ArEntryType type)
        {
            // A missing config or a foreign channel closes every entry type; otherwise a switch
            // value of 0 closes it and unlisted types are always closed.
            if (_config == null || ChineseCharacterUtility.IsForeignChannel())
            {
                return true;
            }
            switch (type)
            {
                case ArEntryType.欢迎界面:
                    return _config.indexSwitch == 0;
                case ArEntryType.汉字复习:
                    return _config.reviewSwitch == 0;
                case ArEntryType.大地图:
                    return _config.mapSwitch == 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// 获取AR字卡入口配置
        /// </summary>
        /// <returns></returns>
        private ArCardEntryResult GetEntryConfig()
        {
            BBJsonObject panelConfig;
            // In the editor the config comes from ConfigPageDataProxy, and when absent a default
            // with welcome and review switches open is built so the entry can be tested.
            if (Sys.Info.IsEditor)
            {
                var proxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy");
                panelConfig = proxy.GetGlobalConfig("entityCardEntryConfig");
                if (panelConfig == null)
                {
                    return new ArCardEntryResult(null)
                    {
                        indexSwitch = 1, 
                        reviewSwitch = 1, 
                        picUrl = "https://picfile.example/AppConfig/ConfigFile/20240905/28fc5bcc34ac402a890b5067d31603e7.png"
                    };
                }
            }
            else
            {
                panelConfig = _nativeProtocolProxy.GetGlobalConfig("entityCardEntryConfig");
            }
            if (panelConfig != null)
            {
                return new ArCardEntryResult(panelConfig);
            }
            // Null here makes the entry hidden for every type.
            return null;
        }

        private bool CheckIsUnSupportDevices()
        {
            // Checks run in order and the first failure wins: half-float render textures, the
            // proxy's GPU block list, the config's GPU list, then memory.
            if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf))
            {
                return true;
            }
            
            if (_arCardCommonProxy.CheckDeviceUnSupport(SystemInfo.graphicsDeviceName))
            {
                return true;
            }

            if (_config != null && _config.CheckUnSupportDevice(SystemInfo.graphicsDeviceName))
            {
                return true;
            }

            // Memory limits per platform: an Android device with 2048 MB gives 2.0 and is
            // rejected, 3072 MB passes; iOS is rejected only at 1 GB or less.
            if ((Sys.Info.IsAndroidPlatform && _memorySize <= 2f)
                || (Sys.Info.IsIOSPlatform && _memorySize <= 1f))
            {
                return true;
            }
            return false;
        }

        private void HideEntry()
        {
            gameObject.SetActive(false);
        }

        private void ShowDefault()
        {
            // Both preview layers are hidden so the default image is the only one shown.
            View.SetActive(false);
            ViewAvPro.SetActive(false);
            Default.SetActive(true);
            gameObject.SetActive(true);
            _isShow = true;
        }
        
        private async void ShowServerTexture()
        {
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                try
                {
                    // Without a picture URL the default image is the final fallback.
                    if (_textureServerUrl.IsNullOrEmpty())
                    {
                        ShowDefault();
                        return;
                    }
                    (bool isCanceled, Texture2D texture) = await _resourceUtilityProxy.LoadServerTexture(_textureServerUrl, Token).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        return;
                    }
                    if (texture == null || isCanceled)
                    {
                        ShowDefault();
                        return;
                    }
                    // The loaded picture replaces the preview and the button becomes tappable.
                    View_RawImage.texture = texture;

                    View.SetActive(true);
                    gameObject.SetActive(true);
                    _isShow = true;
                }
                catch (Exception e)
                {
                    // Any load error falls back to the default image so the button still shows
                    // something.
                    Log.Error("ar入口加载图片出错");
                    Log.Error(e);
                    ShowDefault();
                }
            }
            else
            {
                ShowDefault();
            }
        }

        private async void LoadVideoAvPro(string videoUrl, string textureUrl)
        {
            // Stored first so ShowServerTexture can use it from both this method and the player
            // error event.
            _textureServerUrl = textureUrl;
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                try
                {
                    // The object is activated before the video result is known; FirstFrameReady or
                    // the fallbacks settle what is shown.
                    gameObject.SetActive(true);
                    if (videoUrl.IsNullOrEmpty())
                    {
                        ShowServerTexture();
                    }
                    else
                    {
                        (bool isFail, string path) = await _resourceUtilityProxy.GetServerFilePath(videoUrl).SuppressCancellationThrow();
                        // A failed or canceled path lookup returns here without any fallback,
                        // leaving the preview layers as they were.
                        if (IsDisposed || isFail)
                        {
                            return;
                        }
                        ViewAvPro.SetActive(true);
                        // Opens the local path or URL with autoplay on; the handler added next
                        // reacts to the first frame or an error.
                        ViewAvPro_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, path, true);
                        ViewAvPro_MediaPlayer.Events.AddListener(MediaPlayerEvents);
                    }
                }
                catch (Exception e)
                {
                    Log.Error("ar入口加载视频报错");
                    Log.Error(e);
                    // On an exception the button is hidden and the picture path is tried instead.
                    gameObject.SetActive(false);
                    ShowServerTexture();
                }

            }
            else
            {
                ShowDefault();
            }
        }

        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (eventType)
            {
                // The first decoded frame is the point where the video preview becomes visible and
                // tappable.
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    ViewAvPro.SetActive(true);
                    gameObject.SetActive(true);
                    ViewAvPro_DisplayUGUI.enabled = true;
                    _isShow = true;
                    break;
                case MediaPlayerEvent.EventType.Error:
                    Log.Info("会员中心视频播放出错：" + eventType + " - " + errorCode);
                    // A playback error hides the button and falls back to the picture, which may
                    // in turn fall back to the default.
                    gameObject.SetActive(false);
                    ShowServerTexture();
                    break;
                default:
                    break;
            }
        }

        private void DownloadCheck()
        {
            // A true result starts the download at once; ShowVerify is handed to the network check
            // as its callback and starts the download only through ShowNetflowVerify.
            bool needNetworkVerify = _networkStatusProxy.DownloadNetworkCheck(_segments.ToArray(), ShowVerify);
            if (needNetworkVerify)
            {
                DownloadAsset();
            }
        }

        private void ShowVerify()
        {
            // Total size of all required segments, shown in the data-use prompt whose confirm
            // action is DownloadAsset.
            long memorySize = _segmentDownloadProxy.GetSegmentSize(_segments.ToArray());
            _globalEventProxy.ShowNetflowVerify(memorySize, DownloadAsset);
        }

        private void DownloadAsset()
        {
            // The mask marks the download as running, which OnClickAction checks to ignore further
            // taps.
            Mask.SetActive(true);
            Wait.SetActive(true);
            // Callbacks are registered on the download widget before the download notification is
            // sent.
            _downloadWidget.Init(_segments.ToArray(),OnDownloadStart,OnDownloadProgress,OnDownloadDown,OnFinishAutoAction);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments.ToArray());
            // Start time for the duration reported in DownloadSuccess and DownloadFail.
            _downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
            _sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.AR字卡, SharjahEventProxy.DownloadTimingType.手动下载);

        }

        private async void OnDownloadStart()
        {
            Wait.SetActive(false);
            // The mask material loads asynchronously; progress reported before it arrives is
            // dropped.
            IRes<Material> result = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/下载遮罩.mat",Token);
            if (IsDisposed || !result.IsLoaded)
            {
                return;
            }

            // A new Material copies the loaded one, so changing _FillAmount never alters the
            // shared asset.
            _downloadMaterial = new Material(result.Result);
            Mask_Image.material = _downloadMaterial;
        }

        private void OnDownloadProgress(float progress)
        {
            if (_downloadMaterial == null)
            {
                return;
            }
            // The value runs from 1.2 at progress 0 down to 0 at progress 1; at 0.25 it is 0.9.
            _downloadMaterial.SetFloat("_FillAmount", (1f - progress) * 1.2f);
        }

        private void OnDownloadDown(Exception exception)
        {
            if (IsDisposed)
            {
                return;
            }
        
            Mask.SetActive(false);
            Wait.SetActive(false);
            // A null exception means success; any exception is a failure.
            if (exception == null)
            {
                DownloadSuccess();
                return;
            }
            DownloadFail(exception);
        }

        private void OnFinishAutoAction()
        {
            // Called by the download widget when it finishes, so the host's enter callback can
            // take over.
            EnterArCard(true);
        }

        private void DownloadSuccess()
        {
            // The image stops using the material before it is destroyed.
            Mask_Image.material = null;
            UnityEngine.Object.Destroy(_downloadMaterial);
            _downloadMaterial = null;
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.AR字卡, SharjahEventProxy.DownloadTimingType.手动下载,SharjahEventProxy.DownloadResult.成功,ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime())-_downloadTime, null);
        }

        private void DownloadFail(Exception exception)
        {
            // The tip audio stop and toast always happen, even if the widget was disposed.
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            if (IsDisposed || _downloadMaterial == null)
            {
                return;
            }
            // 1.2 is the fully covered value of the progress formula; failure analytics are sent
            // only after the mask material has loaded.
            _downloadMaterial.SetFloat("_FillAmount", 1.2f);
            _sharjahProxy?.SendFinishDownload(SharjahEventProxy.DownloadModule.AR字卡, SharjahEventProxy.DownloadTimingType.手动下载,SharjahEventProxy.DownloadResult.失败,ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime())-_downloadTime,exception.Message);
        }

        /// <summary>
        /// Child references below are filled in InitFinder by object name.
        /// </summary>
        public Button Self_Button { get; private set; }
        public GameObject Default { get; private set; }
        public RawImage Default_RawImage { get; private set; }
        public GameObject View { get; private set; }
        public RawImage View_RawImage { get; private set; }
        public GameObject ViewAvPro { get; private set; }
        public DisplayUGUI ViewAvPro_DisplayUGUI { get; private set; }
        public MediaPlayer ViewAvPro_MediaPlayer { get; private set; }
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject Wait { get; private set; }
        public Image Wait_Image { get; private set; }
    
        protected AREntranceWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            Default = BaseView.FindObject("Default", transform);
            Default_RawImage = Default.GetComponent<RawImage>();
            View = BaseView.FindObject("View", transform);
            View_RawImage = View.GetComponent<RawImage>();
            ViewAvPro = BaseView.FindObject("ViewAvPro", transform);
            ViewAvPro_DisplayUGUI = ViewAvPro.GetComponent<DisplayUGUI>();
            ViewAvPro_MediaPlayer = ViewAvPro.GetComponent<MediaPlayer>();
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            // The child object is looked up by the lowercase name "wait".
            Wait = BaseView.FindObject("wait", transform);
            Wait_Image = Wait.GetComponent<Image>();
        }
    }
}
