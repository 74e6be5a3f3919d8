/*
 * Plays one media item in a video player inside the album view. It gets a playable URL from cached
 * media info or a network request, prepares the VideoPlayer and polls until it is ready. It then
 * plays, sends progress to a handle widget, and switches between windowed and full-view layouts.
 * ShowPlayVideo starts an item and StopPlay ends it. The flags _isStop, _isPrepare,
 * _isShowProgress and _isManualPause are shared by the click, update, app-pause and
 * player-callback paths and gate most actions. Init must run before ShowPlayVideo or ReState,
 * because it wires the child widgets, player events and view clicks that those calls use.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.InformationSave;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using XPI;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class PlayVideoWidget : BaseWidget
    {
        /// <summary>
        /// CheckPlayVideo polls every 100 ms and stops after the count passes this value, so a
        /// video that never prepares fails after about 50 seconds.
        /// </summary>
        private const int WAITTIMES = 500;

        /// <summary>
        /// Set by the prepareCompleted handler (or OnSeekCompleted) and cleared by ShowPlayVideo,
        /// StopPlay and ReState; seeking, the play button and OnUpdate do nothing until it is true.
        /// </summary>
        private bool _isPrepare;

        private VideoPlayer _videoPlayer;

        private RawImage _videoView;

        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private AgeReadingProxy _ageReadingProxy;

        private AgeReadingCommonProxy _ageReadingCommonProxy;

        private GameProxy _gameProxy;

        private AlbumMediaData _albumData;

        private MediaInfoData _mediaInfo;

        private string _albumId;
        private string _albumName;

        /// <summary>
        /// True after StopPlay until the next ShowPlayVideo; late prepare, error and finish
        /// callbacks check it and return, so a stopped item cannot restart or report.
        /// </summary>
        private bool _isStop;

        /// <summary>
        /// Length in seconds, set once in ShowProgress as frameCount / frameRate; for example, 4500
        /// frames at 25 fps gives 180.
        /// </summary>
        private float _videoLength;

        /// <summary>
        /// Set when the user pauses with the play button; it blocks resuming from app focus and
        /// from OnShowDownloadView, and makes a windowed tap resume playback instead of entering
        /// full view.
        /// </summary>
        private bool _isManualPause;
        /// <summary>
        /// Becomes true on the first ShowProgress of an item; until then taps, seeking and the
        /// full-view button are refused.
        /// </summary>
        private bool _isShowProgress;

        /// <summary>
        /// Desired play state, kept in step with the handle's play button by SetPlayBtnState.
        /// </summary>
        private bool _isPlayState;

        /// <summary>
        /// While true, PlayVideo returns without playing and the idle timer in OnUpdate does not
        /// advance.
        /// </summary>
        private bool _isShowDownloadView;

        private UI_Wnd_VideoPlayViewView _view;

        private VideoHandleWidget _handleWidget;

        private UnlockFullViewWidget _unlockFullViewWidget;

        private LoadingAndNetWidget _loadingAndNetWidget;

        public LoadingAndNetWidget LoadingAndNetWidget => _loadingAndNetWidget;

        private bool _isFullView;

        /// <summary>
        /// Captured in Init so ChangeWindowView can restore the windowed size and mask position
        /// after full view.
        /// </summary>
        private Vector2 _originSize;
        private Vector2 _originMaskPos;

        /// <summary>
        /// Frame last sent to the handle; OnUpdate pushes progress only when the player's frame
        /// differs from it.
        /// </summary>
        private long _lastFrame;

        private Action _finishCallback;

        /// <summary>
        /// True only for full view entered through OnClickLockFullView; while set, taps show the
        /// unlock prompt instead of leaving full view.
        /// </summary>
        private bool _isLock;

        /// <summary>
        /// Taken from RenderTexture.GetTemporary and handed back through ClearRenderTexture, both
        /// on re-setup and on dispose.
        /// </summary>
        private RenderTexture _renderTexture;

        /// <summary>
        /// Seconds of playback without interaction in windowed mode; reset by StopAutoFullView.
        /// </summary>
        private float _noTouchTimer;

        private bool _isDownMenu;

        /// <summary>
        /// Cancels an in-flight media request; GetMediaUrl replaces it, while ShowPlayVideo and
        /// StopPlay cancel and dispose it.
        /// </summary>
        private CancellationTokenSource _selfToken;

        public bool IsFullView => _isFullView;

        /// <summary>
        /// Looks up the proxies and subscribes to app-pause and per-frame update events; OnDispose
        /// unsubscribes the same two handlers.
        /// </summary>
        protected override void Initialize()
        {
            this._networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            this._networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            this._ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            this._ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            this._gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

            base.gameObject.HandleApplicationPauseEvent(this.OnApplicationPause);
            base.gameObject.HandleUpdateEvent(this.OnUpdate);
        }

        protected override void OnDispose()
        {
            base.gameObject.UnHandleApplicationPauseEvent(this.OnApplicationPause);
            base.gameObject.UnHandleUpdateEvent(this.OnUpdate);
            this.ClearRenderTexture();
        }

        private void ClearRenderTexture()
        {
            if (this._renderTexture == null)
            {
                return;
            }

            RenderTexture.ReleaseTemporary(this._renderTexture);
            this._renderTexture = null;
        }

        /// <summary>
        /// Only resets the idle count, so automatic full view can still fire after another five
        /// idle seconds.
        /// </summary>
        public void StopAutoFullView()
        {
            this._noTouchTimer = 0;
        }

        /// <summary>
        /// 是否需要VIP
        /// true - 需要 false - 不需要
        /// </summary>
        /// <returns></returns>
        public bool CheckIsNeedVip()
        {
            if (this._albumData == null)
            {
                return false;
            }
            // Playback is gated only when all three hold: the user is not a member, the album
            // flags VIP, and the album-level check on _albumId agrees; PlayVideo repeats this same
            // test.
            return !this._gameProxy.IsVip() && _albumData.CheckIsNeedVip() && this._ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(this._albumId);
        }

        public void Init(UI_Wnd_VideoPlayViewView view, Action finishAction)
        {
            this._finishCallback = finishAction;

            this._view = view;
            
            // The video image and the full-screen mask both route taps to OnClickView, so one tap
            // handler covers both layouts.
            this._view.View.OnClick(this.OnClickView);
            
            this._view.FullMask.OnClick(this.OnClickView);

            this._handleWidget = this.AddWidget<VideoHandleWidget>(this._view.Slider_Slider.handleRect);
            this._handleWidget.Init(this._view, this.OnSetProgress, this.StopAutoFullView);
            
            this._unlockFullViewWidget = this.AddWidget<UnlockFullViewWidget>(this._view.UnLock.transform);
            this._unlockFullViewWidget.Init(this._view.UnLock_Image,this.UnlockFullView);

            this._loadingAndNetWidget = this.AddWidget<LoadingAndNetWidget>(this._view.Loading.transform);
            this._loadingAndNetWidget.Init(this._view);
            
            this._videoView = this._view.View_RawImage;
            this._videoView.color = Color.white;
            // Read before any layout change so the windowed values are the ones saved.
            this._originSize = this._videoView.rectTransform.sizeDelta;
            this._originMaskPos = this._view.Mask_Image.rectTransform.anchoredPosition;
            
            this._videoPlayer = _view.Video_VideoPlayer;
            // These handlers drive the flow: prepareCompleted sets _isPrepare for CheckPlayVideo,
            // while loopPointReached and errorReceived end the item.
            this._videoPlayer.loopPointReached += this.VideoPlayFinish;
            this._videoPlayer.prepareCompleted += this.OnPrepareVideo;
            this._videoPlayer.errorReceived += this.PlayError;
            
            // Holding the play menu freezes and resets the idle timer so full view does not open
            // while the menu is used.
            this._view.PlayMenu.OnDown(this.OnDownMenu);
            this._view.PlayMenu.OnUp(this.OnUpMenu);
        }

        public void OnDownMenu()
        {
            this._isDownMenu = true;
            this.StopAutoFullView();
        }

        public void OnUpMenu()
        {
            this._isDownMenu = false;
        }


        /// <summary>
        /// Enters locked full view; before progress is shown it refuses with a toast that depends
        /// on whether the loading widget is in its failed state, and it also refuses while manually
        /// paused. Passing true to ChangeFullView sets _isLock, and the unlock prompt is shown at
        /// once.
        /// </summary>
        public void OnClickLockFullView()
        {
            if (!this._isShowProgress)
            {
                if (this._loadingAndNetWidget.IsFailState())
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "加载失败了，请重试...");
                }
                else
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在加载数据请稍候...");
                }

                return;
            }

            if (this._isManualPause)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "请先开启播放");
                return;
            }

            this.StopAutoFullView();
            this._isFullView = true;
            this.ChangeFullView(true);
            this._unlockFullViewWidget.ShowUnlock();
        }
        
        /// <summary>
        /// Used on errors, network loss and the VIP gate; it clears the lock as well, so the next
        /// full view starts unlocked.
        /// </summary>
        private void ForceExitFullView()
        {
            if (!this._isFullView)
            {
                return;
            }

            this._isFullView = false;
            this._isLock = false;
            this.ChangeWindowView();
            this._handleWidget.HideHandle();
        }

        /// <summary>
        /// Called by UnlockFullViewWidget after a completed hold; clearing _isLock first lets
        /// OnClickView toggle back to windowed mode.
        /// </summary>
        private void UnlockFullView()
        {
            this._isLock = false;
            this.OnClickView();
        }

        /// <summary>
        /// Checks run in order: ignore before progress, resume if paused in window mode, show the
        /// unlock prompt if locked, otherwise toggle the layout. The idle timer in OnUpdate also
        /// comes through here and so enters an unlocked full view.
        /// </summary>
        private void OnClickView()
        {
            if (!this._isShowProgress)
            {
                return;
            }

            if (this._isManualPause && !this._isFullView)
            {
                this.OnClickViewUnPause();
                return;
            }

            this.StopAutoFullView();
            if (this._isLock)
            {
                this._unlockFullViewWidget.ShowUnlock();
                return;
            }
            this._isFullView = !this._isFullView;
            if (this._isFullView)
            {
                this.ChangeFullView(false);
            }
            else
            {
                this.ChangeWindowView();
            }
        }

        private void OnClickViewUnPause()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            this.OnClickPlayBtn();
        }

        /// <summary>
        /// Fits a 16:9 rect inside the canvas. A 2400×1080 canvas has aspect 2.22, which is above
        /// 1.78, so height fills and the size is 1920×1080. A 1024×768 canvas has aspect 1.33, so
        /// width fills and the size is 1024×576.
        /// </summary>
        private void ChangeFullView(bool isLock)
        {
            this._isLock = isLock;
            Vector2 rect = AppCore.UI.UICanvas.GetRectTransform().sizeDelta;
            float ratio = 1920 / 1080f;
            if (rect.x / rect.y > ratio)
            {
                this._videoView.rectTransform.sizeDelta = new Vector2(rect.y * ratio, rect.y);
            }
            else
            {
                this._videoView.rectTransform.sizeDelta = new Vector2(rect.x, rect.x / ratio);
            }

            this._view.FullMask.SetActive(true);
            // The clip mask is disabled and its image moved to the origin so the enlarged video is
            // not cut to the windowed frame.
            this._view.Mask_Mask.enabled = false;
            this._view.Mask_Image.rectTransform.anchoredPosition = Vector2.zero;
            
            this._view.PlayMenu.SetActive(false);
            this._handleWidget?.HideHandle();
        }
        
        /// <summary>
        /// Reverses ChangeFullView using the values saved in Init, and also hides the unlock prompt
        /// object.
        /// </summary>
        private void ChangeWindowView()
        {
            this._view.UnLock.SetActive(false);
            this._view.FullMask.SetActive(false);
            this._view.Mask_Mask.enabled = true;
            this._view.Mask_Image.rectTransform.anchoredPosition = this._originMaskPos;

            this._view.PlayMenu.SetActive(true);
            this._handleWidget?.ShowHandle();
            this._videoView.rectTransform.sizeDelta = this._originSize;
        }

        /// <summary>
        /// The value is the handle's fraction from 0 to 1; with a 180 s video, 0.5 seeks to 90 s.
        /// The frame is recorded so OnUpdate reports again only after the frame moves.
        /// </summary>
        private void OnSetProgress(float value)
        {
            if (!this._isPrepare || this._isStop || !this._isShowProgress)
            {
                return;
            }

            this._handleWidget?.UpdateCurrentTime((int)(value * this._videoLength));
            this._videoPlayer.time = value * this._videoLength;
            this._lastFrame = this._videoPlayer.frame;
            // A seek restarts a stopped player unless the user paused it on purpose.
            if (!this._videoPlayer.isPlaying && !this._isManualPause)
            {
                this._videoPlayer.Play();
            }
           
            // Dragging to the end counts as finishing and goes through VideoPlayFinish with a null
            // source.
            if (value >= 1)
            {
                this.VideoPlayFinish(null);
            }
        }

        /// <summary>
        /// The handle is updated even while paused, but progress and the idle timer only run while
        /// the player is playing. The fraction is frame / frameCount; frame 1500 of 4500 gives
        /// 0.333.
        /// </summary>
        private void OnUpdate()
        {
            if (this._isStop || !this._isPrepare)
            {
                return;
            }
            
            this._handleWidget?.OnUpdate();
            
            if (!this._videoPlayer.isPlaying)
            {
                return;
            }

            if (this._lastFrame != this._videoPlayer.frame)
            {
                this._handleWidget?.UpdateProgress((int) this._videoPlayer.time,this._videoPlayer.frame / (float) this._videoPlayer.frameCount);
                this._lastFrame = this._videoPlayer.frame;
            }
            
            // In these states the idle timer is frozen, not reset, so it continues from its value
            // once the state clears.
            if (this._isFullView || this._isShowDownloadView || this._isDownMenu || (this._handleWidget != null && this._handleWidget.IsPointerDown))
            {
                return;
            }

            // An open VIP or offline window also freezes the timer.
            if (AppCore.UI.IsShowing(UIs.WndVipWindow) || AppCore.UI.IsShowing(UIs.WndOfflineTip))
            {
                return;
            }
            
            this._noTouchTimer += Time.deltaTime;
            // OnClickView resets the timer through StopAutoFullView when it switches to full view.
            if (this._noTouchTimer > 5)
            {
                this.OnClickView();
            }
        }

        /// <summary>
        /// Releases any previous texture, then picks the resolution from the overall performance
        /// level and clears it to white, so no old frame shows before the new video draws.
        /// </summary>
        private void SetupTexture()
        {
            this.ClearRenderTexture();
            switch (Sys.Perf.Overall)
            {
                case Sys.PerfLevel.Low:
                    this._renderTexture = RenderTexture.GetTemporary(640, 360);
                    break;
                case Sys.PerfLevel.Mid:
                    this._renderTexture = RenderTexture.GetTemporary(960, 540);
                    break;
                default:
                    this._renderTexture = RenderTexture.GetTemporary(1920, 1080);
                    break;
            }
			
            Graphics.SetRenderTarget(this._renderTexture);
            GL.PushMatrix(); GL.Clear(true,true,Color.white); GL.PopMatrix();
			
            this._videoPlayer.targetTexture = this._renderTexture;
            this._videoView.texture = this._renderTexture;
        }

        // ReSharper disable once InconsistentNaming
        public void ReState()
        {   
            this.SetupTexture();
            this.SetPlayBtnState(true);
            this._handleWidget?.ReState();
            this._loadingAndNetWidget.ShowLoading();
            this._isPrepare = false;
            this._noTouchTimer = 0;
        }

        /// <summary>
        /// The button toggles _isPlayState, and manual pause is its inverse, so pausing here blocks
        /// the automatic resumes elsewhere.
        /// </summary>
        public void OnClickPlayBtn()
        {
            if (!this._isShowProgress || this._isStop || !this._isPrepare)
            {
                return;
            }
            
            this.SetPlayBtnState(!this._isPlayState);
            
            this._isManualPause = !this._isPlayState;
            
            this.PlayOrPause(this._isPlayState);
            this.StopAutoFullView();
        }
        
        /// <summary>
        /// Pauses playback while the download view is open and resumes it on close, unless the user
        /// paused or the video is not prepared.
        /// </summary>
        public void OnShowDownloadView(bool isShow)
        {
            this._isShowDownloadView = isShow;
            if (this._isManualPause || !this._isPrepare)
            {
                return;
            }
            
            this.SetPlayBtnState(!isShow);
            
            this.PlayOrPause(this._isPlayState);

            if (!isShow && !this._isShowProgress)
            {
                if (this._isPrepare)
                {
                    this.PlayVideo();
                }
            }
        }

        private void SetPlayBtnState(bool isPlay)
        {
            this._isPlayState = isPlay;
            this._handleWidget?.SetPlayBtnState(isPlay);
        }

        private void PlayOrPause(bool isPlay)
        {
            if (isPlay)
            {
                this.PlayVideo();
                return;
            }
            this._videoPlayer.Pause();
        }

        public void ShowNoNetwork(string msg = null)
        {
            this._handleWidget.HideHandle();
            this._loadingAndNetWidget.ShowNoNetwork(msg);
        }

        /// <summary>
        /// Resets the per-item flags and cancels any pending request. Cached media info for the
        /// mediaID goes to StartCheckVideo(true); otherwise the info is requested from the network.
        /// </summary>
        public void ShowPlayVideo(AlbumMediaData data,string albumId,string albumName)
        {
            this._isManualPause = false;
            this._isStop = false;
            this._isPrepare = false;
            this._isShowProgress = false;
            this._albumId = albumId;
            this._albumName = albumName;
            if (this._selfToken != null && !this._selfToken.IsCancellationRequested)
            {
                this._selfToken.Cancel();
            }
            this._selfToken?.Dispose();
            this._albumData = data;
            MediaInfoData mediaInfoData = this._ageReadingCommonProxy.GetMediaInfoData(this._albumData.mediaID);
            if(mediaInfoData != null)
            {
                this._mediaInfo = mediaInfoData;
                this.StartCheckVideo(true);
            }
            else
            {
                this.GetMediaUrl(this._albumData.mediaID);
            }
        }

        /// <summary>
        /// Clearing the URL and setting _isStop makes late player callbacks do nothing; cancelling
        /// the token stops a pending media request.
        /// </summary>
        public void StopPlay()
        {
            if(this._videoPlayer.isPlaying)
            {
                this._videoPlayer.Stop();
            }

            this._videoPlayer.url = null;
            this._isStop = true;
            this._isPrepare = false;
            this.StopAutoFullView();
            
            this._handleWidget.HideHandle();
            
            if (this._selfToken != null && !this._selfToken.IsCancellationRequested)
            {
                this._selfToken.Cancel();
            }
            this._selfToken?.Dispose();
        }

        public void ReleaseVideo()
        {
            this.StopPlay();
        }

        /// <summary>
        /// On the fast path, cached info without URLs is dropped and requested again instead of
        /// failing. The later offline check allows play only when a cached server video exists for
        /// the first URL and its MD5. The player is then pointed at the address from
        /// GetServerVideo, prepared and polled.
        /// </summary>
        private void StartCheckVideo(bool isFast)
        {
            if (isFast)
            {
                if (this._mediaInfo?.urlList == null || this._mediaInfo.urlList.Length == 0)
                {
                    this._mediaInfo = null;
                    this.GetMediaUrl(this._albumData.mediaID);
                    return;
                }
            }
            try
            {
                if (this._mediaInfo?.urlList == null || this._mediaInfo.urlList.Length == 0)
                {
                    this.PlayFail("未获取到视频地址");
                    return;
                }
                if (!this._networkStatusProxy.CheckNetworkConnected() && !this._ageReadingProxy.CheckServerVideoCache(this._mediaInfo.urlList[0],this._mediaInfo.fileMD5))
                {
                    this.ForceExitFullView();
                    this._ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    this.ShowNoNetwork();
                    return;
                }
                
                this._videoPlayer.url = this._ageReadingProxy.GetServerVideo(this._mediaInfo.urlList[0],this._mediaInfo.fileMD5);
                this._videoPlayer.Prepare();
                this.CheckPlayVideo();
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                this.PlayFail("视频播放失败，请再试试吧");
            }
        }

        /// <summary>
        /// async void polling loop. Delay cancellation through this.Token is suppressed, so a
        /// cancelled delay just returns to the IsDisposed check.
        /// </summary>
        private async void CheckPlayVideo()
        {
            int times = 0;
            while (!this._isPrepare)
            {
                times++;
                if (this.IsDisposed)
                {
                    return;
                }
                await UniTask.Delay(100, false, PlayerLoopTiming.Update, this.Token).SuppressCancellationThrow();
                if (times > WAITTIMES)
                {
                    break;
                }
            }
            // If the item was stopped while it prepared, nothing plays and no failure is shown.
            if (this._isPrepare)
            {
                if (!this._isStop)
                {
                    this.PlayVideo();
                }
            }
            else
            {
                this.PlayFail("视频获取超时，请检测网络");
            }
        }
        
        /// <summary>
        /// isPause is true only when resuming from app focus, which keeps the VIP window from
        /// reopening. When the VIP window is already open, the button is left paused, but
        /// ShowProgress still runs.
        /// </summary>
        private void PlayVideo(bool isPause = false)
        {
            if (!this._gameProxy.IsVip() && this._albumData.CheckIsNeedVip() && this._ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(this._albumId))
            {
                this.ForceExitFullView();
                this.SetPlayBtnState(false);
                if (!isPause)
                {
                    AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                }
                return;
            }

            if (this._isShowDownloadView)
            {
                return;
            }
            
            bool isHaveVip = AppCore.UI.IsShowing(UIs.WndVipWindow);
            
            this.SetPlayBtnState(!isHaveVip);
            if (!isHaveVip)
            {
                this._videoPlayer.Play();
            }
            
            this.ShowProgress();
        }

        /// <summary>
        /// Runs once per item. It shows the total as mm:ss, so 185 s becomes 03:05. The handle
        /// starts only after loading hides, and it shows its controls only in window mode. The item
        /// is added to history here.
        /// </summary>
        private void ShowProgress()
        {
            if (this._isShowProgress)
            {
                return;
            }

            this._isShowProgress = true;
            
            this._videoLength = this._videoPlayer.frameCount / this._videoPlayer.frameRate;
            this._handleWidget.UpdateCurrentTime(0);
            this._view.AllTime_TextMeshProUGUI.text = $"{Mathf.FloorToInt(this._videoLength / 60):00}:{Mathf.FloorToInt(this._videoLength % 60):00}";
            
            this._loadingAndNetWidget?.HideLoading(() =>
            {
                this._handleWidget?.StartPlay(!this._isFullView);
            });
            
            this.AddHistoryData();
        }

        private void AddHistoryData()
        {
            // The VIP flag stored in history uses the album checks without the membership test.
            this._ageReadingProxy.AddReadHistoryData(new ReadHistoryData(AgeReadingProxy.PlayModuleType.视频, this._albumData.name, this._albumId, this._albumName, this._albumData.mediaID, this._albumData.coverUrl, this._albumData.CheckIsNeedVip() && this._ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(this._albumId)), true, true);
            this._ageReadingProxy.sharjahEvent.SendAgeReadPlay(this._albumId, this._albumName, this._albumData.mediaID, this._albumData.name,"成功", "");
        }

        private void PlayError(VideoPlayer source,string msg)
        {
            Log.Error("视频无法播放: "+msg);
            this.PlayFail("视频错误，无法播放");
        }

        /// <summary>
        /// Ignored after StopPlay. If no handle exists or it is being dragged, the player is just
        /// stopped; otherwise the handle is released and the failure is reported, using placeholder
        /// names when album data is missing.
        /// </summary>
        private void PlayFail(string msg)
        {
            if (this._isStop)
            {
                return;
            }
            this._ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
            this.ForceExitFullView();
            this.ShowNoNetwork(msg);
            if (this._handleWidget == null || this._handleWidget.IsPointerDown)
            {
                this._videoPlayer.Stop();
            }
            else
            {
                this._handleWidget.ReleaseHandle();
                string name = "未获取到";
                string mediaID = "未获取到";
                if (this._albumData != null)
                {
                    mediaID = this._albumData.mediaID;
                    name = this._albumData.name;
                }
                this._ageReadingProxy.sharjahEvent.SendAgeReadPlay(this._albumId, this._albumName,mediaID, name,"失败",msg);
            }
        }

        /// <summary>
        /// Same branching as PlayFail: the finish report and callback run only when the handle
        /// exists and is not being dragged.
        /// </summary>
        private void VideoPlayFinish(VideoPlayer source)
        {
            if (this._isStop)
            {
                return;
            }
            if (this._handleWidget == null || this._handleWidget.IsPointerDown)
            {
                this._videoPlayer.Stop();
            }
            else
            {
                this._handleWidget.ReleaseHandle();
                this._ageReadingProxy.sharjahEvent.SendAgeReadOver(this._albumId, this._albumName, this._albumData.mediaID, this._albumData.name, "播完");
                this._finishCallback?.Invoke();
            }
        }
        
        private void OnPrepareVideo(VideoPlayer source)
        {
            if (this._isStop)
            {
                return;
            }
            this._isPrepare = true;
        }
        
        /// <summary>
        /// Unsubscribes itself, so it runs once per subscription, and leaves the player paused but
        /// marked prepared.
        /// </summary>
        private void OnSeekCompleted(VideoPlayer source)
        {
            if (this._isStop)
            {
                return;
            }
            this._videoPlayer.seekCompleted -= this.OnSeekCompleted;
            this._videoPlayer.Pause();
            this._isPrepare = true;
        }

        /// <summary>
        /// The argument is the pause flag. Manual pause, stop and an unprepared player are left
        /// alone; resuming uses PlayVideo(true) so the VIP window is not reopened.
        /// </summary>
        private void OnApplicationPause(object o)
        {
            if (this._isStop || this._isManualPause)
            {
                return;
            }
            bool isPause = (bool)o;
            if (this._videoPlayer == null)
            {
                return;
            }

            if (!this._videoPlayer.isPrepared)
            {
                return;
            }
            if (isPause)
            {
                if (this._videoPlayer.isPlaying)
                {
                    this._videoPlayer.Pause();
                }
            }
            else
            {
                this.PlayVideo(true);
            }
        }
        
        ///////////////////////////////以下是网络镜像资源获取/////////////////////////////

        protected PlayVideoWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// When offline, the no-network view is shown without sending. Otherwise the token is
        /// replaced before sending, so only the newest request can be cancelled by StopPlay or
        /// ShowPlayVideo.
        /// </summary>
        private void GetMediaUrl(string mediaID)
        {
            if (!this._networkStatusProxy.CheckNetworkConnected())
            {
                this.ForceExitFullView();
                this._ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                this.ShowNoNetwork();
                return;
            }
            
            if (this._selfToken != null && !this._selfToken.IsCancellationRequested)
            {
                this._selfToken.Cancel();
            }
            this._selfToken?.Dispose();
            this._selfToken = AppCore.CreateTokenSource();
            MediaRequest request = new MediaRequest();
            request.mediaID = mediaID;
            request.retry = "1";
            request.level = "0";
            request.standardTypes = "0";
            this._networkMessageProxy.SendMediaMessage(request, this.GetMediaInfoSuccess,GetMediaInfoFail,this._selfToken.Token);
        }

        private void GetMediaInfoFail(string code,string msg)
        {
            if (this.IsDisposed)
            {
                return;
            }
            Log.Error("获取视频报错："+code+" "+msg);
            // The code and message are joined with a dash and shown in the failure view.
            this.PlayFail(code+"-"+msg);
        }

        private void GetMediaInfoSuccess(Babybus.Uno.BBJsonObject data)
        {
            if (this.IsDisposed)
            {
                return;
            }
            // The info is cached under the mediaID even when it has no URLs;
            // StartCheckVideo(false) skips the fast path, so an empty result fails instead of
            // requesting again.
            this._mediaInfo = new MediaInfoData(data);
            this._ageReadingCommonProxy.SetMediaInfo(this._albumData.mediaID,this._mediaInfo);
            if (this._mediaInfo.urlList == null || this._mediaInfo.urlList.Length == 0)
            {
                this.PlayFail("获取视频地址出错");
                return;
            }
            this.StartCheckVideo(false);
        }
        
    }
}
