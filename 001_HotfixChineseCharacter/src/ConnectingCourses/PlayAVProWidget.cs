/*
 * Plays one album video in the course window with an AVPro MediaPlayer, keeping the progress
 * handle, loading overlay and full-screen layout in step with it. ShowPlayVideo starts a run. It
 * uses cached media info or requests it through NetworkMessageProxy, checks disk space and
 * network, opens the first URL, and starts the CheckPlayVideo coroutine. That coroutine polls
 * until the FirstFrameReady event sets _isPrepare and then plays. OnUpdate, hooked to the game
 * object's update event, pushes progress to VideoHandleWidget and reports a stall after 20 seconds
 * without a new frame. The _isStop, _isPrepare and _isShowProgress flags gate the input handlers,
 * and failures route through ForceExitFullView and the loading widget.
 */
using App.Main;
using Babybus.Uno;
using ILRuntime.Redstone;
using RenderHeads.Media.AVProVideo;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class PlayAVProWidget : BaseWidget
    {
        /// <summary>
        /// Maximum poll count for CheckPlayVideo. At 0.1 s per wait this allows about 50 seconds.
        /// </summary>
        private const int WAITTIMES = 500;
        /// <summary>
        /// Set by the FirstFrameReady event. Cleared by ReState, StopPlay and ShowPlayVideo.
        /// </summary>
        bool _isPrepare;
        MediaPlayer _curMediaPlayer;//AVPro核心视频组件
        RawImage _videoView;
        NetworkMessageProxy _networkMessageProxy;
        NetworkStatusProxy _networkStatusProxy;
        ConnectingCoursesProxy _connectingCoursesProxy;
        GameProxy _gameProxy;
        AlbumMediaData _albumData;
        MediaInfoData _mediaInfo;
        string _albumId;
        string _albumName;
        /// <summary>
        /// Set by StopPlay and cleared by ShowPlayVideo. While it is true, player events, failures
        /// and finish handling return early.
        /// </summary>
        bool _isStop;
        float _videoLength;
        bool _isManualPause;
        /// <summary>
        /// True once ShowProgress has run for the current video. Until then, taps on the view, the
        /// play button and seeks are ignored.
        /// </summary>
        bool _isShowProgress;
        bool _isPlayState;
        bool _isShowDownloadView;
        /// <summary>
        /// Set when OnClickPlayBtn(bool) pauses a playing video, so OnClickPlayBtn(true) resumes
        /// only a pause it made itself.
        /// </summary>
        bool _isAutoPause;
        bool _isPlaying;//是否开始播放（UI层）
        UI_Wnd_CcourseVideoView _view;
        VideoHandleWidget _handleWidget;
        LoadingAndNetWidget _loadingAndNetWidget;
        bool _isFullView;
        Vector2 _originSize;
        Vector2 _originMaskPos;
        /// <summary>
        /// Frame count from the previous check. OnUpdate compares it with _curTempFrame to detect a
        /// stall.
        /// </summary>
        long _lastFrame;
        long _curTempFrame;
        Action _finishCallback;
        /// <summary>
        /// True while in full view entered from the lock button. OnClickView then ignores taps.
        /// </summary>
        bool _isLock;
        float _noTouchTimer;
        /// <summary>
        /// Seconds of playback without a frame change. It is reset whenever a new frame appears.
        /// </summary>
        float _timeOut;
        bool _isDownMenu;
        string _videoPath;
        /// <summary>
        /// Cancels the pending media-info request. GetMediaUrl replaces it, and ShowPlayVideo and
        /// StopPlay cancel and dispose it.
        /// </summary>
        CancellationTokenSource _selfToken;
        /// <summary>
        /// Handle of the running CheckPlayVideo coroutine. It is removed before a new one is added,
        /// so only one poll runs.
        /// </summary>
        ILRSCoroutine.CoroutineID _coroutineID;
        public LoadingAndNetWidget LoadingAndNetWidget => _loadingAndNetWidget;
        public bool IsFullView => _isFullView;
        protected override void Initialize()
        {
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _connectingCoursesProxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>("ConnectingCoursesProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Both handlers are removed again in OnDispose.
            gameObject.HandleUpdateEvent(OnUpdate);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }
        protected override void OnDispose()
        {
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            gameObject.UnHandleUpdateEvent(OnUpdate);
            ClearRenderTexture();
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }
        }
        void ClearRenderTexture()
        {
        }
        public void StopAutoFullView()
        {
            _noTouchTimer = 0f;
        }

        public bool CheckIsNeedVip()
        {
            if (_albumData == null)
            {
                return false;
            }
            // VIP is required only when the album demands it and the user is not a VIP. With no
            // album loaded, the answer is false.
            return !_gameProxy.IsVip() && _albumData.CheckIsNeedVip();
        }

        /// <summary>
        /// Must run before playback. It creates the handle and loading child widgets and records
        /// the windowed size and mask position that ChangeWindowView restores.
        /// </summary>
        public void Init(UI_Wnd_CcourseVideoView view, Action finishAction)
        {
            _finishCallback = finishAction;
            _view = view;
            _handleWidget = AddWidget<VideoHandleWidget>(_view.Slider_Slider.handleRect);
            _handleWidget.Init(_view, OnSetProgress, StopAutoFullView);
            _loadingAndNetWidget = AddWidget<LoadingAndNetWidget>(_view.Loading.transform);
            _loadingAndNetWidget.Init(_view);
            _videoView = _view.View_RawImage;
            _videoView.color = Color.black;
            _originSize = _videoView.rectTransform.sizeDelta;
            _originMaskPos = _view.Mask_Image.rectTransform.anchoredPosition;
        }

        /// <summary>
        /// 开始播放
        /// </summary>
        /// <param name="videopath"></param>
        /// <param name="videoName"></param>
        public void OpenMedia(string videopath, string videoName)
        {
            // The trimmed path is used only to delete the segment on failure, while the media path
            // keeps the suffix. For example, "a/b.seg" gives "a/b" here but opens
            // "a/b.seg/video/name.mp4".
            _videoPath = videopath.Replace(".seg", "");
            string versionCode = videopath + "/video/" + videoName + ".mp4";
            if (_curMediaPlayer == null)
            {
                var _lastDisPlay = _view.DisplayUGUI.GetComponent<DisplayUGUI>();
                _curMediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
                _lastDisPlay.Player = _curMediaPlayer;
                
            }
            _curMediaPlayer.AutoOpen = false;
            _curMediaPlayer.AutoStart = false;
            // The listener is removed before it is added, so a reused player receives each event
            // once.
            _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
            _curMediaPlayer.Events.AddListener(MediaPlayerEvents);
            // On failure the video is treated as finished, the segment is deleted, and no poll
            // coroutine starts.
            if (!AppCore.OpenMedia(_curMediaPlayer, versionCode, true))
            {
                XPI.Log.Error("幼小写字视频损坏或丢失");
                VideoPlayFinish();
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").DeleteSegment(_videoPath);
                return;
            }
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CheckPlayVideo());
        }
        private void MediaPlayerEvents(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            // Events arriving after StopPlay are dropped.
            if (_isStop)
            {
                return;
            }
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    // This ends the CheckPlayVideo poll, which then starts playback.
                    _isPrepare = true;
                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:
                    VideoPlayFinish();
                    break;
                case MediaPlayerEvent.EventType.Error:
                    PlayError(errorCode.ToString());
                    break;
            }
        }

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
        /// 锁定全屏
        /// </summary>
        public void OnClickLockFullView()
        {
            // Before progress is shown, the lock button only shows a toast. It picks the failure
            // text when the no-network panel is visible.
            if (!_isShowProgress)
            {
                if (_loadingAndNetWidget.IsFailState())
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", new object[] { "加载失败了，请重试..." });
                }
                else
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", new object[] { "正在加载数据请稍候..." });
                }
                return;
            }
            // Locking is refused while the user has paused playback.
            if (_isManualPause)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", new object[] { "请先开启播放" });
                return;
            }
            StopAutoFullView();
            _isFullView = true;
            // Passing true locks the full view against taps on the video.
            ChangeFullView(true);
        }

        /// <summary>
        /// Returns to the windowed layout and clears the lock. It does nothing when already
        /// windowed.
        /// </summary>
        private void ForceExitFullView()
        {
            if (!_isFullView)
            {
                return;
            }
            _isFullView = false;
            _isLock = false;
            ChangeWindowView();
            _handleWidget.HideHandle();
        }

        private void UnlockFullView()
        {
            _isLock = false;
            // Clearing the lock first lets OnClickView toggle the layout back.
            OnClickView();
        }

        /// <summary>
        /// 点击视频区域，切换可视区域
        /// </summary>
        public void OnClickView()
        {
            if (!_isShowProgress)
            {
                return;
            }
            // A tap on the windowed view while manually paused resumes playback instead of
            // changing the layout.
            if (_isManualPause && !_isFullView)
            {
                OnClickViewUnPause();
                return;
            }
            StopAutoFullView();
            if (_isLock)
            {
                return;
            }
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

        private void OnClickViewUnPause()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            OnClickPlayBtn();
        }

        private void ChangeFullView(bool isLock)
        {
            _isLock = isLock;
            var mainTransform = AppCore.UI.UICanvas.GetRectTransform();
            var mainSize = mainTransform.sizeDelta;
            // Fits a 16:9 box inside the canvas. A 2400×1080 canvas (ratio 2.22) is
            // height-limited, giving 1920×1080. A 1024×768 canvas (ratio 1.33) is width-limited,
            // giving 1024×576.
            var videoRatio = 16f / 9f;
            if (mainSize.x / mainSize.y > videoRatio)
            {
                var _videoSize = new Vector2(mainSize.y * videoRatio, mainSize.y);
                _videoView.rectTransform.sizeDelta = _videoSize;
            }
            else
            {
                var _videoSize = new Vector2(mainSize.x, mainSize.x / videoRatio);
                _videoView.rectTransform.sizeDelta = _videoSize;
            }
            _view.FullMask.SetActive(true);
            // Turns off the window's clipping mask and centres the mask image for full view.
            // ChangeWindowView undoes both.
            _view.Mask_Mask.enabled = false;
            _view.Mask_Image.rectTransform.anchoredPosition = Vector2.zero;
            _handleWidget?.HideHandle();
        }

        private void ChangeWindowView()
        {
            _view.FullMask.SetActive(false);
            _view.Mask_Mask.enabled = true;
            _view.Mask_Image.rectTransform.anchoredPosition = _originMaskPos;
            _handleWidget?.ShowHandle();
            // Restores the size recorded in Init.
            _videoView.rectTransform.sizeDelta = _originSize;
        }
        private void OnSetProgress(float value)
        {
            // Seeks are ignored until the first frame is ready and progress is shown.
            if (!_isPrepare || _isStop || !_isShowProgress || _curMediaPlayer == null)
            {
                return;
            }
            // The value is a 0–1 fraction of the length. For example, 0.5 of a 120 s video seeks
            // to 60 s.
            _handleWidget?.UpdateCurrentTime((int)(value * _videoLength));
            _curMediaPlayer.Control.Seek(value * _videoLength);
            // Resets the stall baseline to the frame after the seek.
            _lastFrame = _curMediaPlayer.Control.GetCurrentTimeFrames();
            // Restarts a player that is not playing, unless the user paused it.
            if (!_curMediaPlayer.Control.IsPlaying() && !_isManualPause)
            {
                _curMediaPlayer.Play();
            }
            // Dragging to the end finishes the video.
            if (value >= 1)
            {
                VideoPlayFinish();
            }
        }
        private void OnUpdate()
        {
            if (_isStop || !_isPrepare || _curMediaPlayer == null)
            {
                return;
            }
            _handleWidget?.OnUpdate();
            // While the player is not playing, neither progress nor stall time is counted.
            if (!_curMediaPlayer.Control.IsPlaying())
                return;
            _curTempFrame = _curMediaPlayer.Control.GetCurrentTimeFrames();
            if (_lastFrame != _curTempFrame)
            {
                _timeOut = 0;
                // The second is frames divided by frame rate, and the fraction is frames divided
                // by total frames. For example, frame 750 at 25 fps out of 3000 gives 30 s and
                // 0.25.
                _handleWidget?.UpdateProgress((int)(_curTempFrame / _curMediaPlayer.Info.GetVideoFrameRate()), _curTempFrame / (float)_curMediaPlayer.Info.GetDurationFrames());
                _lastFrame = _curTempFrame;
            }
            else
            {
                _timeOut += Time.deltaTime;
                // After 20 s without a new frame, it leaves full view and shows the no-network
                // panel. The counter is reset, so a continued stall fires again 20 s later.
                if (_timeOut >= 20)
                {
                    _timeOut = 0;
                    _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ForceExitFullView();
                    ShowNoNetwork("播放加载超时");
                }
            }
        }

        /// <summary>
        /// Prepares for a new video. The button shows playing, the loading overlay appears, and
        /// clearing _isPrepare makes OnUpdate and the click handlers wait for the next first frame.
        /// </summary>
        public void ReState()
        {
            SetPlayBtnState(true);
            _handleWidget?.ReState();
            _loadingAndNetWidget.ShowLoading();
            _isPrepare = false;
            _noTouchTimer = 0f;
        }

        public void OnClickPlayBtn()
        {
            if (!_isShowProgress || _isStop || !_isPrepare)
            {
                return;
            }
            // Toggles the state. _isManualPause records a user pause, which changes how app pause,
            // taps and seeks behave.
            SetPlayBtnState(!_isPlayState);
            _isManualPause = !_isPlayState;
            PlayOrPause(_isPlayState);
            StopAutoFullView();
        }

        public void OnClickPlayBtn(bool isPlay)
        {
            if (!_isShowProgress || _isStop || !_isPrepare)
            {
                return;
            }
            // Pauses only a playing video and resumes only when this method paused it. For
            // example, OnClickPlayBtn(true) after a manual pause does nothing, because
            // _isAutoPause is false.
            if ((_curMediaPlayer != null && _curMediaPlayer.Control.IsPlaying() && !isPlay) || (isPlay && _isAutoPause))
            {
                _isAutoPause = !isPlay;
                PlayOrPause(isPlay);
            }
        }

        private void SetPlayBtnState(bool isPlay)
        {
            _isPlayState = isPlay;
            _handleWidget?.SetPlayBtnState(isPlay);
        }

        private void PlayOrPause(bool isPlay)
        {
            if (isPlay)
            {
                // Playing goes through PlayVideo, which also sends the play-start notification and
                // shows progress if not yet shown.
                PlayVideo(false);
            }
            else if (_curMediaPlayer != null)
            {
                _curMediaPlayer.Pause();
            }
        }

        public void ShowNoNetwork(string msg = null)
        {
            _handleWidget.HideHandle();
            _loadingAndNetWidget.ShowNoNetwork(msg);
        }

        public void ShowPlayVideo(AlbumMediaData data, string albumId, string albumName)
        {
            _isManualPause = false;
            _isStop = false;// 播放状态停止
            _isPrepare = false;//数据准备完成
            _isShowProgress = false;//播放进度显示
            _albumId = albumId;
            _albumName = albumName;
            // Cancels and disposes any pending media-info request from the previous video.
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();
            }
            _selfToken?.Dispose();
            _albumData = data;
            var mediaInfo = _connectingCoursesProxy.GetMediaInfoData(_albumData.mediaID);
            // Cached info goes to StartCheckVideo with isFast true. That call refetches if the
            // cached URL list is empty.
            if (mediaInfo != null)
            {
                _mediaInfo = mediaInfo;
                StartCheckVideo(true);
                return;
            }
            GetMediaUrl(_albumData.mediaID);
        }


        /// <summary>
        /// Marks playback stopped so later events, finish and failure handlers return early, then
        /// cancels the request and the poll coroutine. The player is kept, and ReleaseVideo
        /// destroys it.
        /// </summary>
        public void StopPlay()
        {
            if (_curMediaPlayer != null)
            {
                if (_curMediaPlayer.Control.IsPlaying())
                {
                    _curMediaPlayer.Stop();
                }
            }
            _isStop = true;
            _isPrepare = false;
            StopAutoFullView();
            _handleWidget.HideHandle();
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

        public void ReleaseVideo()
        {
            StopPlay();
            if (_curMediaPlayer == null)
            {
                return;
            }
            UnityEngine.Object.Destroy(_curMediaPlayer);
            _curMediaPlayer = null;
        }

        /// <summary>
        /// Checks run in order: URL list, disk space, then network or a true CheckServerVideoCache
        /// result for the first URL and its MD5. Any exception becomes a failure panel.
        /// </summary>
        async void StartCheckVideo(bool isFast)
        {
            try
            {
                if (isFast)
                {
                    // With isFast, an empty cached URL list is discarded and refetched instead of
                    // failing.
                    if (_mediaInfo?.urlList == null || _mediaInfo.urlList.Length == 0)
                    {
                        _mediaInfo = null;
                        GetMediaUrl(_albumData.mediaID);
                        return;
                    }
                }
                if (_mediaInfo?.urlList == null || _mediaInfo.urlList.Length == 0)
                {
                    PlayFail("未获取到视频地址");
                    return;
                }
                if (!Sys.Info.HasFreeDiskSpace)
                {
                    ForceExitFullView();
                    _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork("设备存储空间不足");
                    AppCore.UI.Show(Main.UIs.WndParentTip);
                    return;
                }
                if (!_networkStatusProxy.CheckNetworkConnected() && !_connectingCoursesProxy.CheckServerVideoCache(_mediaInfo.urlList[0], _mediaInfo.fileMD5))
                {
                    ForceExitFullView();
                    _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork();
                    return;
                }
                OpenMedia();
            }
            catch (Exception e)
            {
                XPI.Log.Error(e.Message);
                PlayFail("视频播放失败，请再试试吧");
            }
        }
        private void OpenMedia()
        {
            // Only the first URL is used. GetServerVideo turns it and the MD5 into the path that
            // is opened.
            var versionCode = _connectingCoursesProxy.GetServerVideo(_mediaInfo.urlList[0], _mediaInfo.fileMD5);
            if (_curMediaPlayer == null)
            {
                var _lastDisPlay = _view.DisplayUGUI.GetComponent<DisplayUGUI>();
                _curMediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
                _lastDisPlay.Player = _curMediaPlayer;
                _curMediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, versionCode, true);
            }
            else
            {
                _curMediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, versionCode, true);
            }
            // With auto start off, playback begins from CheckPlayVideo once the first frame is
            // ready.
            _curMediaPlayer.AutoOpen = false;
            _curMediaPlayer.AutoStart = false;
            _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
            _curMediaPlayer.Events.AddListener(MediaPlayerEvents);
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CheckPlayVideo());
        }

        /// <summary>
        /// Polls every 0.1 s up to WAITTIMES times and exits quietly if the widget is disposed. It
        /// then plays if ready and not stopped, and otherwise reports a timeout.
        /// </summary>
        private System.Collections.IEnumerator CheckPlayVideo()
        {
            var index = 0;
            while (!_isPrepare)
            {
                index++;
                if (IsDisposed)
                { yield break; }
                yield return Coro.Wait(0.1f);
                if (index > WAITTIMES)
                {
                    break;
                }
            }
            if (_isPrepare)
            {
                if (!_isStop)
                {
                    PlayVideo(false);
                }
            }
            else
            {
                PlayFail("视频获取超时，请检测网络");
            }
        }

        private void PlayVideo(bool isPause = false)
        {
            // The button is set to playing before the player starts.
            SetPlayBtnState(true);
            if (_curMediaPlayer != null)
            {
                _curMediaPlayer.Play();
                AppCore.Facade.SendNotification("connectingcoursescmds_play_video_start");
            }
            ShowProgress();

        }

        private void ShowProgress()
        {
            // Runs once per video, because only ShowPlayVideo clears _isShowProgress.
            if (_isShowProgress || _curMediaPlayer == null)
            {
                return;
            }
            _isShowProgress = true;
            _handleWidget.UpdateCurrentTime(0);
            // Length in seconds is frames divided by fps. For example, 4500 frames at 30 fps is
            // 150 s, shown as 02:30.
            _videoLength = _curMediaPlayer.Info.GetDurationFrames() / _curMediaPlayer.Info.GetVideoFrameRate();
            _view.AllTime_TextMeshProUGUI.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(_videoLength / 60), _videoLength % 60);
            // The handle starts only once the loading overlay hides, which is more than 0.3 s
            // after ShowLoading.
            _loadingAndNetWidget?.HideLoading(() =>
            {
                _handleWidget?.StartPlay(!_isFullView);
            });
        }

        private void PlayError(string msg)
        {
            XPI.Log.Error("视频无法播放: " + msg);
            PlayFail("视频错误，无法播放: " + msg);
        }

        private void PlayFail(string msg)
        {
            // Failures after StopPlay are ignored.
            if (_isStop)
            {
                return;
            }
            _connectingCoursesProxy?.SetNetDisState(MediaNetDisState.获取媒体信息);
            ForceExitFullView();
            ShowNoNetwork(msg);
            // With no handle widget, or while the handle is held down, the player is stopped.
            // Otherwise the handle is released.
            if (_handleWidget == null || _handleWidget.IsPointerDown)
            {
                if (_curMediaPlayer != null)
                {
                    _curMediaPlayer.Stop();
                }
            }
            else
            {
                _handleWidget.ReleaseHandle();
            }
        }

        private void VideoPlayFinish()
        {
            if (_isStop)
            {
                return;
            }
            // The finish callback runs only when the handle is not held. The listener is removed
            // first, so no further events arrive.
            if (_handleWidget == null || _handleWidget.IsPointerDown)
            {
                if (_curMediaPlayer != null)
                {
                    _curMediaPlayer.Stop();
                }
            }
            else
            {
                _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
                _handleWidget?.ReleaseHandle();
                _finishCallback?.Invoke();
            }
        }

        public void OnApplicationPause(object obj)
        {
            // App pause is ignored when nothing is prepared or the user already paused.
            if (_isStop || _curMediaPlayer == null || !_isPrepare || _isManualPause)
            {
                return;
            }
            var appVideoIsPause = (bool)obj;
            XPI.Log.Info("视频播放是否暂停：" + appVideoIsPause.ToString(), Color.yellow);
            if (appVideoIsPause)
            {
                XPI.Log.Info("_curMediaPlayer_isPlaying：" + _curMediaPlayer.Control.IsPlaying().ToString(), Color.yellow);
                if (_curMediaPlayer.Control.IsPlaying())
                {
                    // Pausing through OnClickPlayBtn marks a manual pause, and no branch resumes
                    // on return, so the video stays paused.
                    OnClickPlayBtn();
                }
            }
        }

        private void PauseVideo()
        {
            _curMediaPlayer.Pause();
        }

        private void ContinueVideo()
        {
            _curMediaPlayer.Play();
        }

        protected PlayAVProWidget(Transform trans) : base(trans)
        {
        }

        private void GetMediaUrl(string mediaID)
        {
            // Same disk and network checks as StartCheckVideo, done before any request is sent.
            if (!Sys.Info.HasFreeDiskSpace)
            {
                ForceExitFullView();
                _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                ShowNoNetwork("设备存储空间不足");
                AppCore.UI.Show(Main.UIs.WndParentTip);
                return;
            }
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                ForceExitFullView();
                _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                ShowNoNetwork();
                return;
            }
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();
            }
            _selfToken?.Dispose();
            _selfToken = AppCore.CreateTokenSource();
            var mediaRequest = new MediaRequest();
            mediaRequest.mediaID = mediaID;
            mediaRequest.retry = "1";
            mediaRequest.level = "0";
            mediaRequest.standardTypes = "0";
            // Both callbacks return early if the widget has been disposed by the time they run.
            _networkMessageProxy.SendMediaMessage(mediaRequest, GetMediaInfoSuccess, GetMediaInfoFail, _selfToken.Token);
        }

        private void GetMediaInfoFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }
            XPI.Log.Error("获取视频报错：" + code + " " + msg);
            PlayFail(code + "-" + msg);
        }

        private void GetMediaInfoSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }
            _mediaInfo = new MediaInfoData(data);
            // Info is cached by media ID before validation, so a later ShowPlayVideo reuses it,
            // and its isFast path refetches if the list is empty.
            _connectingCoursesProxy.SetMediaInfo(_albumData.mediaID, _mediaInfo);
            if (_mediaInfo.urlList == null || _mediaInfo.urlList.Length == 0)
            {
                PlayFail("获取视频地址出错");
                return;
            }
            // URLs are already checked here, so isFast is false and StartCheckVideo does not
            // refetch.
            StartCheckVideo(false);
        }
    }
}
