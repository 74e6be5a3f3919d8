/*
 * Shows a course entry button whose visibility and artwork come from a native global config, and
 * opens the course when it is clicked. ShowEntry reads the config through GetEntryConfig, then
 * CheckLoadVieo picks a player: TransparentVideoPlayer on Harmony or preinstall builds, AVPro
 * otherwise. A failed or missing video falls back to ShowServerTexture, and that falls back to
 * ShowDefault. A click passes a debounce and map checks, then either enters the course scene or
 * downloads missing segments first. During the download, SegmentDownloadWidget callbacks drive a
 * mask material's fill and finally enter the course. Initialize must run before ShowEntry because
 * the proxies are fetched there.
 */
using System;
using System.Collections.Generic;
using App.Main.TinyModule.Video;
using RenderHeads.Media.AVProVideo;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.StoryMap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using UnityEngine.Video;

namespace Hotfix.ChineseCharacter
{
    public class ConnectCourseWidget : BaseWidget
    {
        private ResourceUtilityProxy _resourceUtilityProxy;
        private SegmentProxy _segmentProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private GlobalEventProxy _globalEventProxy;
        private SharjahEventProxy _sharjahProxy;
        private NativeProtocolProxy _nativeProtocolProxy;
        private StoryMapProxy _mapProxy;
        
        /// <summary>
        /// Per-instance copy of the mask material, made in OnDownloadStart and destroyed in
        /// DownloadSuccess. While it is null, progress updates are dropped.
        /// </summary>
        private Material _downloadMaterial;
        /// <summary>
        /// realtimeSinceStartup of the last click that got past the _isShow gate; the debounce in
        /// OnClick measures against it.
        /// </summary>
        private float _clickTimer;
        /// <summary>
        /// Set in OnClickAction. DownloadCheck, ShowVerify and DownloadAsset all read it, so they
        /// rely on that call coming first.
        /// </summary>
        private List<string> _segments;
        /// <summary>
        /// When non-null, it replaces the default OnClickAction handling.
        /// </summary>
        private Action _onClickCallback;
        private Action _enterCallback;
        private string _textureServerUrl;
        /// <summary>
        /// Becomes true only once a default image, picture or video frame is actually visible.
        /// Until then OnClick ignores clicks.
        /// </summary>
        private bool _isShow;
        private bool _isPrepared;

        private SegmentDownloadWidget _downloadWidget;
        
        /// <summary>
        /// Prefab asset path for this widget.
        /// </summary>
        public const string AB = "_com/prefab/connectcourse.prefab";

        public Button Self_Button { get; private set; }
        public GameObject Default { get; private set; }
        public RawImage Default_RawImage { get; private set; }
        public GameObject View { get; private set; }
        public RawImage View_RawImage { get; private set; }
        public GameObject VideoView { get; private set; }
        public RawImage VideoView_RawImage { get; private set; }
        public TransparentVideoPlayer VideoView_TransparentVideoPlayer { get; private set; }
        public GameObject ViewAvPro { get; private set; }
        public DisplayUGUI ViewAvPro_DisplayUGUI { get; private set; }
        public MediaPlayer ViewAvPro_MediaPlayer { get; private set; }
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject Wait { get; private set; }
        public Image Wait_Image { get; private set; }

        public ConnectCourseWidget(Transform transform) : base(transform)
        {
        }

        protected ConnectCourseWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        /// <summary>
        /// Child lookups go by exact name, including the lowercase "wait". Each component getter
        /// assumes its child exists.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            Default = BaseView.FindObject("Default", transform);
            Default_RawImage = Default.GetComponent<RawImage>();
            View = BaseView.FindObject("View", transform);
            View_RawImage = View.GetComponent<RawImage>();
            VideoView = BaseView.FindObject("VideoView", transform);
            VideoView_RawImage = VideoView.GetComponent<RawImage>();
            VideoView_TransparentVideoPlayer = VideoView.GetComponent<TransparentVideoPlayer>();
            ViewAvPro = BaseView.FindObject("ViewAvPro", transform);
            ViewAvPro_DisplayUGUI = ViewAvPro.GetComponent<DisplayUGUI>();
            ViewAvPro_MediaPlayer = ViewAvPro.GetComponent<MediaPlayer>();
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            Wait = BaseView.FindObject("wait", transform);
            Wait_Image = Wait.GetComponent<Image>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(nameof(GlobalEventProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(nameof(StoryMapProxy));
            // The download widget is attached to this widget's own transform.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);

            Self_Button.onClick.AddListener(OnClick);
            
            // Converts the native top-left position (WelcomeActivityPos plus a 220,70 offset) into
            // an anchored position measured from the canvas centre, with y flipped. xy is zero, so
            // xFromLeft is half the width and yFromTop is half the height. For example, on a
            // 1920x1080 canvas a native position of (100,50) becomes (320,120), which gives an
            // anchored position of (-960+320, 540-120) = (-640, 420).
            var parentRect = AppCore.UI.UICanvas.GetComponent<RectTransform>();
            var xy = new Vector2(0, 0);
            var xFromLeft = xy.x + parentRect.rect.width / 2;
            var yFromTop =parentRect.rect.height / 2 - xy.y;
            Log.Info("xFromLeft"+xFromLeft +"yFromTop"+yFromTop,Color.cyan );
            var arEntryTopLeftPos = _nativeProtocolProxy.WelcomeActivityPos() + new Vector2(220, 70);
            var rectTransform = this.transform.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(-xFromLeft + arEntryTopLeftPos.x, yFromTop - arEntryTopLeftPos.y);
        }
        
        /// <summary>
        /// Removes the button and AVPro listeners that were added in Initialize and LoadVideoAvPro.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
            if (ViewAvPro_MediaPlayer != null && ViewAvPro_MediaPlayer.Events != null)
            {
                ViewAvPro_MediaPlayer.Events.RemoveAllListeners();
            }
        }

        public void OnClick()
        {
            Log.Info("点击进入幼小衔接：" + _isShow);
            if (!_isShow)
            {
                return;
            }

            // A 0.25 s debounce. A click at 10.0 followed by one at 10.2 is ignored, and the timer
            // stays at 10.0. The timer is updated before the map checks, so a click that the map
            // blocks still starts a new window.
            if (Time.realtimeSinceStartup - _clickTimer < 0.25f)
            {
                return;
            }
            _clickTimer = Time.realtimeSinceStartup;
            if(!_mapProxy.CheckCanClick() || _mapProxy.IsOpenAnyUI())
            {
                return;
            }

            if (_onClickCallback != null)
            {
                _onClickCallback?.Invoke();
            }
            else
            {
                OnClickAction();
            }
        }

        private void OnClickAction()
        {
            // Mask is active only between DownloadAsset and OnDownloadDown, so clicks during a
            // download do nothing.
            if (Mask.activeSelf)
            {
                return;
            }

            _segments = _segmentProxy.GetEntryCourseSegment();
            // True if any entry segment needs updating. The analytics click event reports this
            // state before branching.
            var require = _segmentDownloadProxy.CheckNeedUpdateSegmentAll(_segments);
            _sharjahProxy.SendOnClickModule(SharjahEventProxy.ModuleType.活动幼小, require ? SharjahEventProxy.ClickState.需要下载 : SharjahEventProxy.ClickState.无需下载);
            if (require)
            {
                DownloadCheck();
            }
            else
            {
                EnterCourse();
            }
        }

        /// <summary>
        /// isDownloadEnter does not change the behaviour; both paths go to the same scene load.
        /// </summary>
        private void EnterCourse(bool isDownloadEnter = false)
        {
            EnterArCardAction();
        }
        
        private void EnterArCardAction()
        {
            _sharjahProxy.SendEnterModule(SharjahEventProxy.ModuleType.活动幼小);
            AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).LoadConnectingCourseScene();
        }

        /// <summary>
        /// Hides the entry when the config is missing or switched off. Otherwise GetEntryConfig has
        /// already started loading, and the entry becomes visible asynchronously.
        /// </summary>
        public void ShowEntry()
        {
            if (!GetEntryConfig())
            {
                HideEntry();
            }
        }
        
        private void HideEntry()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Final fallback: hides every other view, shows the built-in default image and makes the
        /// entry clickable.
        /// </summary>
        private void ShowDefault()
        {
            View.SetActive(false);
            VideoView.SetActive(false);
            ViewAvPro.SetActive(false);
            Default.SetActive(true);
            gameObject.SetActive(true);
            _isShow = true;
        }

        /// <summary>
        /// Loads the picture stored by CheckLoadVieo. Going offline, having an empty URL,
        /// cancellation, a null texture or an exception all lead to ShowDefault.
        /// </summary>
        private async void ShowServerTexture()
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                ShowDefault();
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(_textureServerUrl))
                {
                    ShowDefault();
                    return;
                }
                var (cancelled, texture) = await _resourceUtilityProxy.LoadServerTexture(_textureServerUrl, Token)
                    .SuppressCancellationThrow();
                // The widget may have been disposed while awaiting; touching its views then is
                // skipped.
                if (IsDisposed)
                {
                    return;
                }
                if (texture == null || cancelled)
                {
                    ShowDefault();
                    return;
                }
                View_RawImage.texture = texture;
                View.SetActive(true);
                gameObject.SetActive(true);
                _isShow = true;
            }
            catch (Exception e)
            {
                Log.Error("ar入口加载图片出错");
                Log.Error(e);
                ShowDefault();
            }
        }

        /// <summary>
        /// The config may arrive as a dictionary or as a JSON string, and a string is parsed first.
        /// It returns true only when functionSwitch is 1. A missing key, any other value, a
        /// non-dictionary result or an exception gives false. For example,
        /// {"functionSwitch":1,"videoUrl":"","picUrl":"p"} returns true and, with an empty video
        /// URL, ends up on the picture path.
        /// </summary>
        private bool GetEntryConfig()
        {
            var globalConfig = _nativeProtocolProxy.GetGlobalConfig("preschoolConfig");
            if (globalConfig == null)
            {
                return false;
            }
            
            if (!globalConfig.IsDictionary)
            {
                if (string.IsNullOrEmpty(globalConfig.AsString()))
                {
                    return false;
                }

                globalConfig =  BBJson.Deserialize(globalConfig.AsString());
            }
            
            if (globalConfig.IsDictionary)
            {
                try
                {
                    var data = globalConfig.AsDictionary();
                    string picUrl = "";
                    string videoUrl = "";
                    if (data.ContainsKey("picUrl"))
                    {
                        picUrl = data["picUrl"].AsString();
                    }

                    if (data.ContainsKey("videoUrl"))
                    {
                        videoUrl = data["videoUrl"].AsString();
                    }
                    
                    // Loading starts only after functionSwitch has turned the entry on.
                    if (data.ContainsKey("functionSwitch"))
                    {
                        if (data["functionSwitch"].AsInt() == 1)
                        {
                            CheckLoadVieo(videoUrl, picUrl);
                            return true;
                        }
                        return false;
                    }
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// picUrl is stored before any branch, so every later fallback to ShowServerTexture has it.
        /// When offline, the default image is shown without trying video or picture.
        /// </summary>
        private void CheckLoadVieo(string videoUrl, string picUrl)
        {
            _textureServerUrl = picUrl;
            
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                ShowDefault();
                return;
            }

            if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall())
            {
                LoadVideo(videoUrl);
            }
            else
            {
                LoadVideoAvPro(videoUrl);
            }
        }
        
        /// <summary>
        /// The prepared and texture handlers are subscribed before Initialize, so the player's
        /// events reach them. The game object is activated right away, but _isShow stays false
        /// until OnSetupTexture.
        /// </summary>
        private async void LoadVideo(string videoUrl)
        {
            try
            {
                gameObject.SetActive(true);
                VideoView.SetActive(true);
                
                if (!string.IsNullOrEmpty(videoUrl))
                {
                    VideoView_TransparentVideoPlayer.Player.isLooping = true;
                    VideoView_TransparentVideoPlayer.Player.audioOutputMode = VideoAudioOutputMode.None;
                    VideoView_TransparentVideoPlayer.OnPrepared += OnPrepared;
                    VideoView_TransparentVideoPlayer.OnSetupTexture += OnSetupTexture;
                    var (cancel, filePath) = await _resourceUtilityProxy
                        .GetServerFilePath(videoUrl)
                        .SuppressCancellationThrow();
                    if (!IsDisposed && !cancel)
                    {
                        // An empty local path means the video file could not be obtained, so the
                        // default image is used instead of the picture.
                        if (string.IsNullOrEmpty(filePath))
                        {
                            ShowDefault();
                        }
                        else
                        {
                            VideoView_TransparentVideoPlayer.Initialize(filePath);
                        }
                    }
                }
                else
                {
                    ShowServerTexture();
                }
            }
            catch (Exception e)
            {
                Log.Error("幼小衔接入口加载视频报错");
                Log.Error(e);
                gameObject.SetActive(false);
                ShowServerTexture();
            }
        }

        /// <summary>
        /// Playback starts only once the player reports it is prepared.
        /// </summary>
        private void OnPrepared()
        {
            if (IsDisposed)
            {
                return;
            }

            _isPrepared = true;
            VideoView_TransparentVideoPlayer.Play();
        }
        
        /// <summary>
        /// In the Harmony and preinstall path, this is the point where the entry becomes visible
        /// and clickable.
        /// </summary>
        private void OnSetupTexture(Texture texture)
        {
            VideoView_RawImage.texture = texture;
            VideoView_RawImage.enabled = true;
            gameObject.SetActive(true);
            _isShow = true;
        }
        
        /// <summary>
        /// The AVPro path. The view is activated when media opens, but _isShow is set only on
        /// FirstFrameReady in MediaPlayerEvents.
        /// </summary>
        private async void LoadVideoAvPro(string videoUrl)
        {
            try
            {
                gameObject.SetActive(true);
                if (!string.IsNullOrEmpty(videoUrl))
                {
                    var (cancel, filePath) = await _resourceUtilityProxy
                        .GetServerFilePath(videoUrl)
                        .SuppressCancellationThrow();
                    if (!IsDisposed && !cancel)
                    {
                        if (string.IsNullOrEmpty(filePath))
                        {
                            ShowDefault();
                        }
                        else
                        {
                            ViewAvPro.SetActive(true);
                            ViewAvPro_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, filePath);
                            ViewAvPro_MediaPlayer.Events.AddListener(MediaPlayerEvents);
                        }
                    }
                }
                else
                {
                    ShowServerTexture();
                }
            }
            catch (Exception e)
            {
                Log.Error("幼小衔接入口加载视频报错");
                Log.Error(e);
                gameObject.SetActive(false);
                ShowServerTexture();
            }
        }
        
        /// <summary>
        /// Only FirstFrameReady and Error are handled; other AVPro events are ignored.
        /// </summary>
        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    ViewAvPro.SetActive(true);
                    gameObject.SetActive(true);
                    ViewAvPro_DisplayUGUI.enabled = true;
                    _isShow = true;
                    break;
                // A playback error hides the entry and retries with the picture, which in turn can
                // fall back to the default image.
                case MediaPlayerEvent.EventType.Error:
                    Log.Info("幼小衔接入口视频播放出错：" + eventType + " - " + errorCode);
                    gameObject.SetActive(false);
                    ShowServerTexture();
                    break;
            }
        }

        /// <summary>
        /// If the network check returns false, this method stops here. ShowVerify is handed over as
        /// the callback that asks the user to confirm the download size and then calls
        /// DownloadAsset.
        /// </summary>
        private void DownloadCheck()
        {
            if (!_networkStatusProxy.DownloadNetworkCheck(_segments.ToArray(), ShowVerify))
            {
                return;
            }
            DownloadAsset();
        }

        private void ShowVerify()
        {
            // Total size of the pending segments, shown in the confirmation before the download
            // starts.
            var totalSize = _segmentDownloadProxy.GetSegmentSize(_segments.ToArray());
            _globalEventProxy.ShowNetflowVerify(totalSize, DownloadAsset);
        }

        /// <summary>
        /// The download widget is given its callbacks before the download notification is sent. The
        /// Mask stays active until OnDownloadDown and blocks repeated clicks.
        /// </summary>
        private void DownloadAsset()
        {
            Mask.SetActive(true);
            Wait.SetActive(true);
            _downloadWidget.Init(_segments.ToArray(), OnDownloadStart, OnDownloadProgress, OnDownloadDown, OnFinishAutoAction);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments.ToArray());
        }
        
        /// <summary>
        /// The loaded material is copied so that setting _FillAmount does not change the shared
        /// asset. Progress reported before this load finishes is dropped.
        /// </summary>
        private async void OnDownloadStart()
        {
            Wait.SetActive(false);
            var result = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/下载遮罩.mat", Token);
            if (!IsDisposed && result.IsLoaded)
            {
                _downloadMaterial = new Material(result.Result);
                Mask_Image.material = _downloadMaterial;
            }
        }

        private void OnDownloadProgress(float progress)
        {
            if (_downloadMaterial == null)
            {
                return;
            }
            // The fill shrinks as progress grows: progress 0 gives 1.2, 0.5 gives 0.6 and 1 gives
            // 0.
            _downloadMaterial.SetFloat("_FillAmount", (1 - progress) * 1.2f);
        }
        
        /// <summary>
        /// A null exception means success, and any other value means failure. Both outcomes hide
        /// the mask and the wait indicator first.
        /// </summary>
        private void OnDownloadDown(Exception exception)
        {
            if (IsDisposed)
            {
                return;
            }
            Mask.SetActive(false);
            Wait.SetActive(false);
            if (exception == null)
            {
                DownloadSuccess();
                return;
            }
            DownloadFail(exception);
        }

        /// <summary>
        /// Called by the download widget once it finishes, and enters the course.
        /// </summary>
        private void OnFinishAutoAction()
        {
            EnterCourse(true);
        }
        
        /// <summary>
        /// Detaches the per-instance material before destroying it, so the Image does not keep a
        /// destroyed material.
        /// </summary>
        private void DownloadSuccess()
        {
            Mask_Image.material = null;
            UnityEngine.Object.Destroy(_downloadMaterial);
            _downloadMaterial = null;
        }

        /// <summary>
        /// Stops the tip audio and shows a toast built from the exception. The mask fill is then
        /// reset to full (1.2) if the material copy exists.
        /// </summary>
        private void DownloadFail(Exception exception)
        {
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            if (IsDisposed || _downloadMaterial == null)
            {
                return;
            }
            _downloadMaterial.SetFloat("_FillAmount", 1.2f);
        }
    }
}
