/*
 * Plays one video of an album through an AVPro MediaPlayer inside a player window and drives its
 * controls, loading view, full-screen modes and error display. ShowPlayVideo starts each video: it
 * uses media info cached on the common proxy or requests it over the network, then StartCheckVideo
 * checks disk space and network or the local cache, and OpenMedia opens the file and starts the
 * CheckPlayVideo coroutine. That coroutine waits for the player's FirstFrameReady event, which
 * sets _isPrepare, and then calls PlayVideo, which applies the VIP gate, starts playback and shows
 * the progress bar. OnUpdate runs every frame to advance the progress bar, report a stalled stream
 * and switch to full view after a few idle seconds. Shared flags such as _isStop, _isPrepare,
 * _isShowProgress and _isManualPause gate nearly every method, and Init must run before any
 * playback call.
 */
using System;
using System.Collections;
using System.Threading;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.Product;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using Babybus.Uno;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class PlayAVProWidget : BaseWidget
    {
        /// <summary>
        /// Upper bound on CheckPlayVideo's 0.1 second waits for the first frame; 500 passes give up
        /// after roughly 50 seconds.
        /// </summary>
        const int WAITTIMES = 500;

        /// <summary>
        /// Set by the FirstFrameReady event and cleared on each new video, ReState and StopPlay;
        /// seeking, progress updates and play toggles all require it.
        /// </summary>
        private bool _isPrepare;
        private MediaPlayer _curMediaPlayer;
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
        /// Set by StopPlay and cleared by ShowPlayVideo; while set, player events, OnUpdate,
        /// PlayFail and VideoPlayFinish do nothing.
        /// </summary>
        private bool _isStop;
        private float _videoLength;
        private bool _isManualPause;
        /// <summary>
        /// Becomes true once per video in ShowProgress, after the duration is known; clicks on the
        /// view and the play button are ignored until then.
        /// </summary>
        private bool _isShowProgress;
        private bool _isPlayState;
        private bool _isShowDownloadView;
        private UI_Wnd_VideoPlayViewView _view;
        private VideoHandleWidget _handleWidget;

        private UnlockFullViewWidget _unlockFullViewWidget;
        private LoadingAndNetWidget _loadingAndNetWidget;
        public LoadingAndNetWidget LoadingAndNetWidget => _loadingAndNetWidget;
        private bool _isFullView;
        public bool IsFullView => _isFullView;
        private Vector2 _originSize;
        private Vector2 _originMaskPos;
        /// <summary>
        /// Last frame index seen by OnUpdate; comparing it with the current frame tells progress
        /// from a stall.
        /// </summary>
        private long _lastFrame;
        private long _curTempFrame;
        private Action _finishCallback;

        private bool _isLock;
        /// <summary>
        /// Seconds without user input while playing in window mode; after 5 seconds OnUpdate calls
        /// OnClickView to enter full view.
        /// </summary>
        private float _noTouchTimer;
        /// <summary>
        /// Seconds the frame index has stayed unchanged while the player reports playing; 20
        /// seconds of this shows the timeout error.
        /// </summary>
        private float _timeOut;
        private bool _isDownMenu;
        private bool _isShowLogin;
        /// <summary>
        /// Cancels the pending media info request; each new request or StopPlay cancels and
        /// disposes the old source first.
        /// </summary>
        private CancellationTokenSource _selfToken;
        /// <summary>
        /// Handle of the CheckPlayVideo coroutine, removed before a new one is added and on
        /// StopPlay and dispose so two never poll at once.
        /// </summary>
        private ILRSCoroutine.CoroutineID _coroutineID;
        protected override void Initialize()
        {
            // The proxies are looked up once here and used without null checks by the rest of the
            // widget.
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>(nameof(NetworkMessageProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>(nameof(AgeReadingProxy));
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(nameof(AgeReadingCommonProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            
            gameObject.HandleUpdateEvent(OnUpdate);
            // The native login flow reports its steps here; while it is showing, OnUpdate does not
            // switch to full view.
            NativeCallbackInterface.RegisterHandler("LoginCallback", LoginCallback);
        }

        protected override void OnDispose()
        {
            NativeCallbackInterface.UnRegisterHandler("LoginCallback", LoginCallback);

            gameObject.UnHandleUpdateEvent(OnUpdate);
            ClearRenderTexture();
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }
        }

        private void LoginCallback(BBJsonObject obj)
        {
            // Any login step resets the idle timer; onStart marks the login as showing and the
            // other three steps clear the mark, while other values change only the timer.
            StopAutoFullView();
            var action = obj.AsString();
            switch (action)
            {
                case "onStart":
                    _isShowLogin = true;
                    break;
                case "success":
                    _isShowLogin = false;
                    break;
                case "cancel":
                    _isShowLogin = false;
                    break;
                case "onEnd":
                    _isShowLogin = false;
                    break;
            }
        }

       private void ClearRenderTexture()
        {
        }

        /// <summary>
        /// Resets the idle counter rather than stopping a timer, so every call postpones the
        /// automatic switch to full view by another 5 seconds.
        /// </summary>
        public void StopAutoFullView()
        { 
            _noTouchTimer = 0;
        }

        /// <summary>
        /// Same VIP condition that PlayVideo checks: no VIP membership, the album item needs VIP,
        /// and the proxy does not list the album as free. With no album data it returns false.
        /// </summary>
        public bool CheckIsNeedVip()
        {
            if (_albumData == null)
                return false;
            return !_gameProxy.IsVip() && _albumData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumId);
        }

        /// <summary>
        /// Must be called before playback: it wires the slider handle, unlock button and loading
        /// widgets and records the window-mode video size and mask position that ChangeWindowView
        /// restores later.
        /// </summary>
        public void Init(UI_Wnd_VideoPlayViewView view, Action finishAction)
        {
            _finishCallback = finishAction;
            _view = view;
            _view.View.OnClick(OnClickView);
            _view.FullMask.OnClick(OnClickView);
            _handleWidget = AddWidget<VideoHandleWidget>(_view.Slider_Slider.handleRect);
            _handleWidget.Init(_view, OnSetProgress, StopAutoFullView);

            _unlockFullViewWidget = AddWidget<UnlockFullViewWidget>(_view.UnLock.transform);
            _unlockFullViewWidget.Init(_view.UnLock_Image, UnlockFullView);

            _loadingAndNetWidget = AddWidget<LoadingAndNetWidget>(_view.Loading.transform);
            _loadingAndNetWidget.Init(_view);

            _videoView = _view.View_RawImage;
            _videoView.color = Color.white;
            _originSize = _videoView.rectTransform.sizeDelta;
            _originMaskPos = _view.Mask_Image.rectTransform.anchoredPosition;

            _view.PlayMenu.OnDown(OnDownMenu);
            _view.PlayMenu.OnUp(OnUpMenu);
        }

        /// <summary>
        /// Listener added in OpenMedia; events that arrive after StopPlay are dropped.
        /// </summary>
        private void MediaPlayerEvents(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType,
            ErrorCode errorCode)
        {
            if (_isStop)
                return;
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    // The CheckPlayVideo coroutine polls this flag to learn that the video can
                    // start.
                    _isPrepare = true;
                    break;
                case MediaPlayerEvent.EventType.Error:
                    PlayError(errorCode.ToString());
                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:
                    VideoPlayFinish();
                    break;
            }
        }

        /// <summary>
        /// While the menu is held down OnUpdate does not count idle time, and pressing it also
        /// resets the counter.
        /// </summary>
        public void OnDownMenu()
        {
            _isDownMenu = true;
            StopAutoFullView();
        }

        public void OnUpMenu()
        {
            _isDownMenu = false;
        }

        /// <summary>
        /// Enters locked full view, in which a tap shows the unlock prompt instead of leaving.
        /// Before the progress bar exists it only shows a toast, whose text depends on whether the
        /// loading widget is in its failed state; a manual pause also blocks it.
        /// </summary>
        public void OnClickLockFullView()
        {
            if (!_isShowProgress)
            {
                if (_loadingAndNetWidget.IsFailState())
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "加载失败了，请重试...");
                }
                else
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在加载数据请稍候...");
                }
                return;
            }

            if (_isManualPause)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "请先开启播放");
                return;
            }

            StopAutoFullView();
            _isFullView = true;
            ChangeFullView(true);
            _unlockFullViewWidget.ShowUnlock();
        }

        /// <summary>
        /// Leaves full view of either kind, used before showing errors or the VIP window; it does
        /// nothing in window mode.
        /// </summary>
        private void ForceExitFullView()
        {
            if (!_isFullView)
                return;
            _isFullView = false;
            _isLock = false;
            ChangeWindowView();
            _handleWidget.HideHandle();
        }

        /// <summary>
        /// Called by the unlock widget; clearing the lock first lets OnClickView take its toggle
        /// branch and return to window mode.
        /// </summary>
        private void UnlockFullView()
        {
            _isLock = false;
            OnClickView();
        }

        /// <summary>
        /// Tap handling: ignored before the progress bar exists; a manual pause in window mode is
        /// resumed instead; in locked full view only the unlock prompt appears; otherwise the view
        /// toggles between unlocked full view and window mode.
        /// </summary>
        public void OnClickView()
        {
            if (!_isShowProgress)
                return;
            if (_isManualPause && !_isFullView)
            {
                OnClickViewUnPause();
                return;
            }

            StopAutoFullView();
            if (_isLock)
            {
                _unlockFullViewWidget.ShowUnlock();
            }
            else
            {
                _isFullView = !_isFullView;
                if (_isFullView)
                {
                    ChangeFullView(false);
                }
                else
                {
                    ChangeWindowView();
                }
            }
        }

        private void OnClickViewUnPause()
        {
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            OnClickPlayBtn();
        }

        /// <summary>
        /// Fits the video to the canvas at 16:9. A 2400x1080 canvas is wider than 1.78, so height
        /// limits the size: 1920x1080. A 1920x1440 canvas is narrower, so width limits it:
        /// 1920x1080.
        /// </summary>
        private void ChangeFullView(bool isLock)
        {
            _isLock = isLock;
            var rectSize = AppCore.UI.UICanvas.GetRectTransform().sizeDelta;
            const float proportion = 1920 / 1080f;
            if (rectSize.x / rectSize.y > proportion)
            {
                var newSize = new Vector2(rectSize.y * proportion, rectSize.y);
                _videoView.rectTransform.sizeDelta = newSize;
            }
            else
            {
                var newSize = new Vector2(rectSize.x, rectSize.x / proportion);
                _videoView.rectTransform.sizeDelta = newSize;
            }

            // The full mask takes taps in full view, and the clipping mask is turned off and
            // re-centred so the enlarged video is not cut to the window frame.
            _view.FullMask.SetActive(true);
            _view.Mask_Mask.enabled = false;
            _view.Mask_Image.rectTransform.anchoredPosition = Vector2.zero;
            _view.PlayMenu.SetActive(false);
            _handleWidget?.HideHandle();
        }

        /// <summary>
        /// Reverses ChangeFullView with the size and mask position saved in Init.
        /// </summary>
        private void ChangeWindowView()
        {
            _view.UnLock.SetActive(false);
            _view.FullMask.SetActive(false);
            _view.Mask_Mask.enabled = true;
            _view.Mask_Image.rectTransform.anchoredPosition = _originMaskPos;
            _view.PlayMenu.SetActive(true);
            _handleWidget?.ShowHandle();
            _videoView.rectTransform.sizeDelta = _originSize;
        }

        /// <summary>
        /// Slider callback with value as a fraction of the video. For value 0.5 and a 120 second
        /// video it seeks to 60 s and shows 60 as the current time.
        /// </summary>
        private void OnSetProgress(float value)
        {
            if (!_isPrepare || _isStop || !_isShowProgress || _curMediaPlayer == null)
                return;
            _handleWidget?.UpdateCurrentTime((int)(value * _videoLength));
            _curMediaPlayer.Control.Seek(value * _videoLength);
            // Recording the frame after the seek keeps the jump from being taken as a change by
            // OnUpdate's stall check.
            _lastFrame = _curMediaPlayer.Control.GetCurrentTimeFrames();
            if (!_curMediaPlayer.Control.IsPlaying() && !_isManualPause)
            {
                _curMediaPlayer.Play();
            }

            // Dragging to the end finishes the video at once instead of waiting for the player's
            // FinishedPlaying event.
            if (value >= 1)
            {
                VideoPlayFinish();
            }
        }

        private void OnUpdate()
        {
            if (_isStop || !_isPrepare || _curMediaPlayer == null)
                return;
            // The handle widget is updated even while the player is paused; the rest of the method
            // only runs during playback.
            _handleWidget?.OnUpdate();
            if (!_curMediaPlayer.Control.IsPlaying())
                return;

            _curTempFrame = _curMediaPlayer.Control.GetCurrentTimeFrames();
            if (_lastFrame != _curTempFrame)
            {
                _timeOut = 0;
                // Converts frames to whole seconds and a fraction. Frame 900 of 3600 at 30 fps
                // gives 30 seconds and 0.25.
                _handleWidget?.UpdateProgress((int)(_curTempFrame / _curMediaPlayer.Info.GetVideoFrameRate()),
                    (float)_curTempFrame / _curMediaPlayer.Info.GetDurationFrames());
                _lastFrame = _curTempFrame;
            }
            else
            {
                _timeOut += Time.deltaTime;
                // While the player reports playing, 20 seconds without a new frame counts as a
                // stalled stream: full view ends and the error view appears.
                if (_timeOut >= 20.0f)
                {
                    _timeOut = 0;
                    _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ForceExitFullView();
                    ShowNoNetwork("播放加载超时");
                }
            }

            // Idle time is not counted while login, full view, the download view, a held menu, a
            // held slider handle or the VIP and offline windows are showing.
            if (_isShowLogin || _isFullView || _isShowDownloadView || _isDownMenu ||
                (_handleWidget != null && _handleWidget.IsPointerDown))
                return;
            if (AppCore.UI.IsShowing(UIs.WndVipWindow) || AppCore.UI.IsShowing(UIs.WndOfflineTip))
                return;
            _noTouchTimer += Time.deltaTime;
            if (_noTouchTimer > 5.0f)
            {
                OnClickView();
            }
        }

        /// <summary>
        /// Puts the widget back into its loading state for the next video; the play button shows
        /// playing and _isPrepare is cleared so the controls wait for the next first frame.
        /// </summary>
        public void ReState()
        {
            SetPlayBtnState(true);
            _handleWidget?.ReState();
            _loadingAndNetWidget.ShowLoading();
            _isPrepare = false;
            _noTouchTimer = 0;
        }

        /// <summary>
        /// Toggles between play and pause. After the toggle, a paused state means the user paused,
        /// which is what _isManualPause records; OnClickView and OnShowDownloadView read it.
        /// </summary>
        public void OnClickPlayBtn()
        {
            if (!_isShowProgress || _isStop || !_isPrepare)
                return;
            SetPlayBtnState(!_isPlayState);
            _isManualPause = !_isPlayState;
            PlayOrPause(_isPlayState);
            StopAutoFullView();
        }

        /// <summary>
        /// Pauses while the download view is open and resumes when it closes, unless the user
        /// paused or the video is not ready yet. If the view closes before the progress bar was
        /// ever shown, PlayVideo also runs to show it.
        /// </summary>
        public void OnShowDownloadView(bool isShow)
        {
            _isShowDownloadView = isShow;
            if (_isManualPause || !_isPrepare)
                return;
            SetPlayBtnState(!isShow);
            PlayOrPause(_isPlayState);

            if(!isShow && !_isShowProgress && _isPrepare)
                PlayVideo();
        }

        /// <summary>
        /// Keeps the local play state and the handle widget's button in step.
        /// </summary>
        private void SetPlayBtnState(bool isPlay)
        {
            _isPlayState = isPlay;
            _handleWidget?.SetPlayBtnState(isPlay);
        }

        private void PlayOrPause(bool isPlay)
        {
            if (isPlay)
            {
                PlayVideo();
            }
            else
            {
                if (_curMediaPlayer != null)
                {
                    _curMediaPlayer.Pause();
                }
            }
        }

        /// <summary>
        /// Dereferences _handleWidget directly, so it needs Init to have run.
        /// </summary>
        public void ShowNoNetwork(string msg = null)
        {
            _handleWidget.HideHandle();
            _loadingAndNetWidget.ShowNoNetwork(msg);
        }
        
        /// <summary>
        /// Starts a new video: resets the per-video flags, cancels any request still pending for
        /// the previous one, and takes the fast path when the common proxy already holds media info
        /// for this media ID.
        /// </summary>
        public void ShowPlayVideo(AlbumMediaData data,string albumId,string albumName)
        {
            _isManualPause = false;
            _isStop = false;
            _isPrepare = false;
            _isShowProgress = false;
            _albumId = albumId;
            _albumName = albumName;
            //取消上一个视频的请求
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();
            }
            _selfToken?.Dispose();
            _albumData = data;
            //检测视频数据
            var mediaInfo = _ageReadingCommonProxy.GetMediaInfoData(_albumData.mediaID);
            if (mediaInfo != null)
            {
                _mediaInfo = mediaInfo;
                StartCheckVideo(true);
            }
            else
            {
                GetMediaUrl(_albumData.mediaID);
            }
        }

        /// <summary>
        /// Stops playback and marks the widget stopped, so later player events and pending
        /// callbacks are ignored, then cancels the pending request and removes the polling
        /// coroutine.
        /// </summary>
        public void StopPlay()
        {
            if (_curMediaPlayer != null && _curMediaPlayer.Control.IsPlaying())
            {
                _curMediaPlayer.Stop();
            }

            _isStop = true;
            _isPrepare = false;
            StopAutoFullView();
            _handleWidget.HideHandle();
            //取消请求
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();
            }
            _selfToken?.Dispose();
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }
        }

        /// <summary>
        /// Destroys the MediaPlayer component and clears the field, so the next OpenMedia creates a
        /// new player.
        /// </summary>
        public void ReleaseVideo()
        {
            StopPlay();
            
            if (_curMediaPlayer == null)
                return;
            Object.Destroy(_curMediaPlayer);
            _curMediaPlayer = null;
        }

        /// <summary>
        /// With isFast, cached media info that has no URLs is dropped and fetched again rather than
        /// reported as a failure. The checks run in order: URLs, free disk space, then network or a
        /// cached copy of the first URL; exceptions from them or from OpenMedia become a failure
        /// message.
        /// </summary>
        private async void StartCheckVideo(bool isFast)
        {
            if (isFast)
            {
                if (_mediaInfo?.urlList == null || _mediaInfo.urlList.Length == 0)
                {
                    _mediaInfo = null;
                    GetMediaUrl(_albumData.mediaID);
                    return;
                }
            }
            try
            {
                if (_mediaInfo?.urlList == null || _mediaInfo.urlList.Length == 0)
                {
                    PlayFail("未获取到视频地址");
                    return;
                }

                if (!Sys.Info.HasFreeDiskSpace)
                {
                    ForceExitFullView();
                    _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork("设备存储空间不足");
                    AppCore.UI.Show(UIs.WndParentTip);
                    return;
                }

                // Without a network connection the video can still play if the proxy reports the
                // first URL's file, checked against its MD5, as cached.
                if(!_networkStatusProxy.CheckNetworkConnected() && !_ageReadingProxy.CheckServerVideoCache(_mediaInfo.urlList[0], _mediaInfo.fileMD5))
                {
                    ForceExitFullView();
                    _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork();
                    return;
                }

                OpenMedia();
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                PlayFail("视频播放失败，请再试试吧");
            }
        }

        /// <summary>
        /// Only the first URL in the list is used; the proxy turns it and the MD5 into the path to
        /// open. The player is created on first use and bound to the UGUI display, and later videos
        /// reuse it.
        /// </summary>
        private void OpenMedia()
        {
            string path = _ageReadingProxy.GetServerVideo(_mediaInfo.urlList[0], _mediaInfo.fileMD5);
            if (_curMediaPlayer == null)
            {
                var displayUGUI = _view.DisplayUGUI.GetComponent<DisplayUGUI>();
                _curMediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
                displayUGUI.Player = _curMediaPlayer;
                _curMediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, path);
            }
            else
            {
                _curMediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, path);
            }

            // Autostart stays off so playback begins only through PlayVideo, after the VIP gate
            // has been checked.
            _curMediaPlayer.AutoOpen = false;
            _curMediaPlayer.AutoStart = false;
            // The listener is removed before it is added, so a reused player receives each event
            // once.
            _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
            _curMediaPlayer.Events.AddListener(MediaPlayerEvents);
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }

            // Each OpenMedia restarts the first-frame polling for the new media.
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CheckPlayVideo());
        }

        /// <summary>
        /// Polls every 0.1 seconds for the first frame and stops quietly if the widget is disposed.
        /// It plays only if the video became ready and has not been stopped; if it was still not
        /// ready after the wait limit it reports a timeout.
        /// </summary>
        private IEnumerator CheckPlayVideo()
        {
            int index = 0;
            while (!_isPrepare)
            {
                index++;
                if (IsDisposed)
                    yield break;
                yield return Coro.Wait(0.1f);
                if (index > WAITTIMES)
                    break;
            }

            if (_isPrepare)
            {
                if (!_isStop)
                    PlayVideo();
            }
            else
            {
                PlayFail("视频获取超时，请检测网络");
            }
        }

        /// <summary>
        /// VIP gate first: when it applies, the album is marked as in the VIP panel, full view
        /// ends, the button shows paused and, unless isPause is set, the VIP window is opened with
        /// its success and close notification names.
        /// </summary>
        private void PlayVideo(bool isPause = false)
        {
            if (!_gameProxy.IsVip() && _albumData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumId))
            {
                _ageReadingProxy._isInVipPanel = true;
                ForceExitFullView();
                SetPlayBtnState(false);
                if (!isPause)
                {
                    AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                }
                return;
            }

            if (_isShowDownloadView)
                return;

            // While the VIP window is showing, the button shows paused and the player is not
            // started, though the progress bar still appears.
            bool isShowSub = AppCore.UI.IsShowing(UIs.WndVipWindow);
            SetPlayBtnState(!isShowSub);
            if(!isShowSub && _curMediaPlayer != null)
            {
                _curMediaPlayer.Play();
            }
            ShowProgress();
            // If the proxy still marks the VIP panel as open while the state is playing,
            // OnClickPlayBtn runs, which switches the state back to paused when its own checks
            // pass.
            if (true == _ageReadingProxy._isInVipPanel && _isPlayState)
            {
                OnClickPlayBtn();
            }
        }

        /// <summary>
        /// Runs once per video. Duration is frames over frame rate: 5430 frames at 30 fps gives 181
        /// seconds, shown as 03:01.
        /// </summary>
        private void ShowProgress()
        {
            if (_isShowProgress || _curMediaPlayer == null)
                return;
            _isShowProgress = true;
            _handleWidget.UpdateCurrentTime(0);
            _videoLength =
                _curMediaPlayer.Info.GetDurationFrames() / _curMediaPlayer.Info.GetVideoFrameRate();
            _view.AllTime_TextMeshProUGUI.text =
                $"{Mathf.FloorToInt(_videoLength / 60):00}:{Mathf.FloorToInt(_videoLength % 60):00}";
            // The handle starts only after the loading view has finished hiding; the flag passed
            // reflects whether the widget is in window mode at that time.
            _loadingAndNetWidget?.HideLoading(() =>
            {
                _handleWidget?.StartPlay(!_isFullView);
            });
            AddHistoryData();
        }

        /// <summary>
        /// Records the video in the reading history with a VIP flag that excludes membership, and
        /// sends a success play event.
        /// </summary>
        private void AddHistoryData()
        {
            _ageReadingProxy.AddReadHistoryData(new ReadHistoryData(AgeReadingProxy.PlayModuleType.视频, _albumData.name, _albumId, _albumName, _albumData.mediaID, _albumData.coverUrl , _albumData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumId)), true, true);
            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_albumId, _albumName, _albumData.mediaID, _albumData.name, "成功", "");
        }

        private void PlayError(string msg)
        {
            Log.Error("视频无法播放: " + msg);
            PlayFail("视频错误，无法播放: " + msg);
        }

        /// <summary>
        /// Shows the error in the loading view after leaving full view. When there is no handle
        /// widget or its pointer is held, it only stops the player and sends no event; otherwise
        /// the handle is released and a failure event is sent, using placeholder text when there is
        /// no album data.
        /// </summary>
        private void PlayFail(string msg)
        {
            if (_isStop)
                return;
            _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
            ForceExitFullView();
            ShowNoNetwork(msg);
            if (_handleWidget == null || _handleWidget.IsPointerDown)
            {
                if (_curMediaPlayer != null)
                {
                    _curMediaPlayer.Stop();
                }

                return;
            }

            _handleWidget.ReleaseHandle();
            string audioName = "未获取到";
            string mediaID = "未获取到";
            if (_albumData != null)
            {
                audioName = _albumData.name;
                mediaID = _albumData.mediaID;
            }

            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_albumId, _albumName, mediaID, audioName, "失败", msg);
        }

        /// <summary>
        /// End of playback. A held slider handle or missing handle widget only stops the player.
        /// Otherwise the listener is removed so no later event repeats this, and the video either
        /// counts as failed, if it never became ready, or sends a finished event and calls the
        /// finish callback.
        /// </summary>
        private void VideoPlayFinish()
        {
            if (_isStop)
                return;
            if (_handleWidget == null || _handleWidget.IsPointerDown)
            {
                if (_curMediaPlayer != null)
                {
                    _curMediaPlayer.Stop();
                }

                return;
            }

            _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
            _handleWidget.ReleaseHandle();
            if (!_isPrepare)
            {
                ForceExitFullView();
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                // A null message lets the loading widget show its default message when there is no
                // network.
                ShowNoNetwork(_networkStatusProxy.CheckNetworkConnected() ? "播放失败，请刷新重试" : null);
            }
            else
            {
                _ageReadingProxy.sharjahEvent.SendAgeReadOver(_albumId, _albumName, _albumData.mediaID, _albumData.name, "播完");
                _finishCallback?.Invoke();
            }
        }
        
        /// <summary>
        /// Runs only on iOS and only while a video is ready, not stopped and not paused by the
        /// user, so a manual pause survives leaving and returning to the app.
        /// </summary>
        public void OnApplicationPause(bool isPause)
        {
            if (!Sys.Info.IsIOSPlatform) //只针对苹果设备平台
            {
                return;
            }
                
            if (_isStop || _curMediaPlayer == null || !_isPrepare || _isManualPause)
                return;
            Log.Info("视频播放是否暂停：" + isPause, Color.green);
            if (isPause)
            {
                _curMediaPlayer.Pause(); //暂停视频，确保可以继续播放
            }
            else
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _curMediaPlayer.Play();
                }, Time.deltaTime, true); //下一帧设置继续播放
            }
        }
        protected PlayAVProWidget(Transform trans) : base(trans)
        {
        }
        
        #region 请求视频相关

            /// <summary>
            ///     请求媒体地址
            /// </summary>
            /// <param name="mediaID"></param>
            private void GetMediaUrl(string mediaID)
            {
                // Same disk and network checks as StartCheckVideo, but here no cache can help, so
                // any lost connection ends the attempt.
                if (!Sys.Info.HasFreeDiskSpace) //存储空间不足
                {
                    ForceExitFullView();
                    _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork("设备存储空间不足");
                    AppCore.UI.Show(UIs.WndParentTip);
                    return;
                }

                if (!_networkStatusProxy.CheckNetworkConnected())
                {
                    ForceExitFullView();
                    _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork();
                    return;
                }

                if (_selfToken != null && !_selfToken.IsCancellationRequested)
                {
                    _selfToken.Cancel();
                }
                _selfToken?.Dispose();
                // A fresh source per request; StopPlay and ShowPlayVideo cancel it, so a late
                // response for an older video is abandoned.
                _selfToken = AppCore.CreateTokenSource();
                var request = new MediaRequest
                {
                    mediaID = mediaID,
                    retry = "1",
                    level = "0",
                    standardTypes = "0"
                };
                _networkMessageProxy.SendMediaMessage(request, GetMediaInfoSuccess, GetMediaInfoFail, _selfToken.Token);
            }

            /// <summary>
            /// Errors whose message contains "999" or is longer than 50 characters are replaced by
            /// a fixed text after the code; otherwise the code and message are joined, as code
            /// "404" with "not found" giving "404-not found", or the message stands alone when the
            /// code is empty.
            /// </summary>
            private void GetMediaInfoFail(string code, string msg)
            {
                if (IsDisposed)
                    return;
                Log.Error("获取视频报错：" + code + " " + msg);
                string errorStr;
                if (msg.Contains("999") || msg.Length > 50)
                {
                    //超时
                    errorStr = code + " 视频信息获取失败";
                }
                else
                {
                    errorStr = string.IsNullOrEmpty(code) ? msg : (code + "-" + msg);
                }

                PlayFail(errorStr);
            }

            /// <summary>
            /// Caches the info under the album's media ID, so the next ShowPlayVideo for that media
            /// can take the fast path, then checks the URL list before continuing.
            /// </summary>
            private void GetMediaInfoSuccess(BBJsonObject data)
            {
                if (IsDisposed)
                    return;
                _mediaInfo = new MediaInfoData(data);
                _ageReadingCommonProxy.SetMediaInfo(_albumData.mediaID, _mediaInfo);
                if (_mediaInfo.urlList == null || _mediaInfo.urlList.Length == 0)
                {
                    PlayFail("获取视频地址出错");
                    return;
                }

                // isFast is false because the info has just been fetched; an empty URL list at
                // this point is a failure, not a reason to fetch again.
                StartCheckVideo(false);
            }
  

        #endregion
    }
}
