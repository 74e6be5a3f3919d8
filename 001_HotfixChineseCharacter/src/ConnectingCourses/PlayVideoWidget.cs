/*
 * Plays an album's course video in a video view and drives its progress bar through
 * VideoHandleWidget. It gets the media's URL list from the proxy cache or a network request,
 * points the VideoPlayer at a server or cached file, waits for preparation, then plays. The
 * player's prepareCompleted handler sets _isPrepare, and two async polling loops wait on that flag
 * for about 50 seconds before they either play or give up. _isStop is set by StopPlay and cleared
 * by ShowPlayVideo; while it is set, late player events and failure messages are ignored. Init
 * must run before ShowPlayVideo or OpenMedia, because it creates the child widgets and wires the
 * player events.
 */
using System;
using System.Threading;
using static Hotfix.Audio;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using XPI;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using TMPro;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class PlayVideoWidget : BaseWidget
    {
        /// <summary>
        /// 等待请求结果次数
        /// </summary>
        private const int WAITTIMES = 500;
        /// <summary>
        /// 是否准备播放
        /// </summary>
        private bool _isPrepare;
        /// <summary>
        /// 播放器
        /// </summary>
        private VideoPlayer _videoPlayer;
        /// <summary>
        /// 渲染图片
        /// </summary>
        private RawImage _videoView;
        /// <summary>
        /// 网络代理
        /// </summary>
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private ConnectingCoursesProxy _connectingCoursesProxy;
        private GameProxy _gameProxy;
        private AlbumMediaData _albumData;
        private MediaInfoData _mediaInfo;
        private string _albumId;
        private string _albumName;
        /// <summary>
        /// True after StopPlay until the next ShowPlayVideo. It makes the prepare, finish, error,
        /// failure and input handlers return early, so a stopped player stays quiet.
        /// </summary>
        private bool _isStop;
        /// <summary>
        /// Duration in seconds, computed once per clip in ShowProgress from frameCount / frameRate.
        /// OnSetProgress multiplies the slider value by it to seek.
        /// </summary>
        private float _videoLength;
        /// <summary>
        /// Set when the user pauses through the play button. While it is true, a seek does not
        /// restart playback and both application-pause handlers leave the player alone.
        /// </summary>
        private bool _isManualPause;
        /// <summary>
        /// Turns true the first time ShowProgress runs for a clip. It gates button and slider input
        /// and keeps the length and total-time label from being recomputed.
        /// </summary>
        private bool _isShowProgress;
        /// <summary>
        /// The state last passed to SetPlayBtnState. OnClickPlayBtn toggles it to choose between
        /// play and pause.
        /// </summary>
        private bool _isPlayState;
        /// <summary>
        /// True only after OnClickPlayBtn(bool) has paused a playing video. A later
        /// OnClickPlayBtn(true) therefore resumes only playback that it paused itself.
        /// </summary>
        private bool _isAutoPause;
        private bool _isPlaying;
        private UI_Wnd_CcourseVideoView _view;
        private VideoHandleWidget _handleWidget;
        public LoadingAndNetWidget LoadingAndNetWidget => _loadingAndNetWidget;
        
        private LoadingAndNetWidget _loadingAndNetWidget;
        /// <summary>
        /// Frame index last pushed to the progress bar. OnUpdate updates the slider only when the
        /// player's frame differs from it.
        /// </summary>
        private long _lastFrame;
        private Action _finishCallback;
        private RenderTexture _renderTexture;
        private bool _isDownMenu;
        
        /// <summary>
        /// Cancellation source for the pending media-info request. ShowPlayVideo, StopPlay and each
        /// new GetMediaUrl call cancel and dispose the previous one.
        /// </summary>
        private CancellationTokenSource _selfToken;

        protected override void Initialize()
        {
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _connectingCoursesProxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>("ConnectingCoursesProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            //注册update
            gameObject.HandleUpdateEvent(OnUpdate);
            // OnApplicationPause(bool) pauses the player when the app is paused and resumes it
            // shortly after the app returns. OnDispose unregisters both callbacks.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            gameObject.UnHandleUpdateEvent(OnUpdate);

            ClearRenderTexture();
        }
        
        private void ClearRenderTexture()
        {
            // A null field makes this a no-op, so calling it twice is harmless.
            if (_renderTexture == null)
            {
                return;
            }
            RenderTexture.ReleaseTemporary(_renderTexture);
            _renderTexture = null;
        }

        /// <summary>
        /// With no album data this reports false. Otherwise VIP is needed only when the user is not
        /// VIP and the album itself requires it.
        /// </summary>
        public bool CheckIsNeedVip()
        {
            if (_albumData == null)
            {
                return false;
            }
            return !_gameProxy.IsVip() && _albumData.CheckIsNeedVip();
        }
        
        public void Init(UI_Wnd_CcourseVideoView view, Action finishAction)
        {
            _finishCallback = finishAction;
            _view = view;
            // Hide the scene object named BJ, if it exists, along with the video controls and
            // mask, until a clip is ready.
            GameObject.Find("BJ")?.SetActive(false);
            _view.FullMask.SetActive(false);
            _view.Control.SetActive(false);
            _view.Mask_Image.enabled = false;
            _handleWidget = AddWidget<VideoHandleWidget>(_view.Slider_Slider.handleRect);
            _handleWidget.Init(_view, OnSetProgress, null);
            _loadingAndNetWidget = AddWidget<LoadingAndNetWidget>(_view.Loading.transform);
            _loadingAndNetWidget.Init(_view);
            _videoView = _view.View_RawImage;
            _videoView.color = Color.white;
            _view.Video.transform.ChangeLayer(0);
            _videoPlayer = _view.Video_VideoPlayer;
            _videoPlayer.renderMode = VideoRenderMode.RenderTexture;
            //渲染到的摄像机设置。
            Camera videoCamera = Camera.main;
            // With no main camera, a fallback camera is built at the origin with depth -1 and
            // cullingMask 1, so it renders only layer 0, the layer passed to ChangeLayer above.
            if (videoCamera == null)
            {
                videoCamera = new GameObject("VideoCamera").AddComponent<Camera>();
                videoCamera.transform.position = Vector3.zero;
                videoCamera.depth = -1;
                videoCamera.cullingMask = 1;
            }
            _videoPlayer.targetCamera = videoCamera;
            videoCamera.clearFlags = CameraClearFlags.SolidColor;
            videoCamera.backgroundColor = Color.black;
            //是否跳帧
            _videoPlayer.skipOnDrop = false;
            // Player events drive the flow. Reaching the end finishes the clip, prepareCompleted
            // unblocks the polling loops, and errors go to PlayFail.
            _videoPlayer.loopPointReached += VideoPlayFinish;
            _videoPlayer.prepareCompleted += OnPrepareVideo;
            _videoPlayer.errorReceived += PlayError;
        }

        public void OpenMedia(string videopath, string videoName)
        {
            try
            {
                // Builds <videopath>/video/<videoName>.mp4: for example "ab" and "intro" give
                // "ab/video/intro.mp4", which GetStaticAssetPath then resolves.
                var path = videopath + "/video/" + videoName + ".mp4";
                _videoPlayer.url = AppCore.Res.GetStaticAssetPath(path);
                _videoPlayer.Prepare();
                PlayVideo();
            }
            catch (Exception e)
            {
                Log.Exception(e);
                // Even after an exception PlayVideo runs. Its wait times out into VideoPlayFinish
                // if preparation never completes.
                PlayVideo();
            }
        }
        
        private void OnSetProgress(float value)
        {
            //等待载入视频
            if (!_isPrepare || _isStop || !_isShowProgress)
            {
                return;
            }
            // Example: a value of 0.5 on a 120-second clip shows 01:00 and seeks to 60 s.
            _handleWidget?.UpdateCurrentTime((int)(value * _videoLength));
            _videoPlayer.time = value * _videoLength;
            // Resets the frame baseline so OnUpdate's change check starts from the seek point.
            _lastFrame = _videoPlayer.frame;
            if (!_videoPlayer.isPlaying && !_isManualPause)
            {
                _videoPlayer.Play();
            }

            // A drag to the very end (value 1 or more) is treated as the clip finishing.
            if (value >= 1)
            {
                VideoPlayFinish(null);
            }
        }
        
        private void OnUpdate()
        {
            //等待载入视频
            if (_isStop || !_isPrepare)
            {
                return;
            }
            // The handle widget handles taps every frame, even while paused. Progress is pushed
            // only while playing.
            _handleWidget?.OnUpdate();
            if (!_videoPlayer.isPlaying)
            {
                return;
            }

            if (_lastFrame != _videoPlayer.frame)
            {
                // Progress is frame / frameCount: for example frame 1500 of 3000 gives 0.5.
                _handleWidget?.UpdateProgress((int)_videoPlayer.time, _videoPlayer.frame / (float)_videoPlayer.frameCount);
                _lastFrame = _videoPlayer.frame;
            }
        }

        /// <summary>
        /// Returns the view to its loading state for the next clip. It clears _isPrepare so the
        /// polling loops wait again.
        /// </summary>
        public void ReState()
        {
            SetPlayBtnState(true);
            _handleWidget?.ReState();
            _loadingAndNetWidget.ShowLoading();
            _isPrepare = false;
        }
        public void OnClickPlayBtn()
        {
            if (!_isShowProgress || _isStop || !_isPrepare)
            {
                return;
            }
            SetPlayBtnState(!_isPlayState);
            // After the toggle, a false state means the user paused, and that is recorded as a
            // manual pause.
            _isManualPause = !_isPlayState;
            PlayOrPause(_isPlayState);
        }

        public void OnClickPlayBtn(bool isPlay)
        {
            if (!_isShowProgress || _isStop || !_isPrepare)
            {
                return;
            }
            // Acts only to pause a video that is currently playing, or to resume one this method
            // paused (_isAutoPause). A pause the user made by hand is never resumed here.
            if ((_videoPlayer != null && _videoPlayer.isPlaying && !isPlay) || (isPlay && _isAutoPause))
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

        /// <summary>
        /// 这边控制播放暂停
        /// true：播放
        /// false：暂停
        /// </summary>
        private void PlayOrPause(bool isPlay)
        {
            if (isPlay)
            {
                PlayVideo();
            }
            else
            {
                _videoPlayer.Pause();
            }
        }

        public void ShowNoNetwork(string msg = null)
        {
            // Hides the control panel and shows the no-network view, using msg as its text when
            // one is given.
            _handleWidget.HideHandle();
            _loadingAndNetWidget.ShowNoNetwork(msg);
        }

        public void ShowPlayVideo(AlbumMediaData data, string albumId, string albumName)
        {
            _isManualPause = false;
            _isStop = false;
            _isPrepare = false;
            _isShowProgress = false;
            _albumId = albumId;
            _albumName = albumName;
            // Cancel any media request still running for the previous clip.
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();   
            }
            _selfToken?.Dispose();
            _albumData = data;
            // Media info cached in the proxy for this mediaID skips the network request.
            var mediaInfo = _connectingCoursesProxy.GetMediaInfoData(_albumData.mediaID);
            if (mediaInfo != null)
            {
                _mediaInfo = mediaInfo;
                StartCheckVideo(true);
                return;
            }
            GetMediaUrl(_albumData.mediaID);
        }

        public void StopPlay()
        {
            // Clearing the url and setting _isStop also silences any late prepare, finish or error
            // events.
            if (_videoPlayer.isPlaying)
            {
                _videoPlayer.Stop();
            }
            _videoPlayer.url = null;
            _isStop = true;
            _isPrepare = false;
            _handleWidget.HideHandle();
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();   
            }
            _selfToken?.Dispose();
        }

        public void ReleaseVideo()
        {
            StopPlay();
        }
        
        //检查视频是否可以播放
        private void StartCheckVideo(bool isFast)
        {
            if (isFast)
            {
                // isFast means the info came from the proxy cache. An empty URL list there is
                // discarded and refetched rather than reported as a failure.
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
                // Offline playback is allowed only when the first URL's file is already cached,
                // matched by its MD5. Otherwise the no-network view appears.
                if (!_networkStatusProxy.CheckNetworkConnected() && !_connectingCoursesProxy.CheckServerVideoCache(_mediaInfo.urlList[0], _mediaInfo.fileMD5))
                {
                    _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                    ShowNoNetwork();
                    return;
                }
                // Only the first entry of urlList is used. GetServerVideo supplies the URL that is
                // actually played, and CheckPlayVideo then waits for prepareCompleted.
                _videoPlayer.url = _connectingCoursesProxy.GetServerVideo(_mediaInfo.urlList[0], _mediaInfo.fileMD5);
                _videoPlayer.Prepare();
                CheckPlayVideo();
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                PlayFail("视频播放失败，请再试试吧");
            }
        }

        /// <summary>
        /// 判断视频是否可以进入播放，超时等待则进行播放失败
        /// </summary>
        private async void CheckPlayVideo()
        {
            int index = 0;
            // Polls every 100 ms until prepareCompleted sets _isPrepare or the limit passes. It
            // exits silently if the widget is disposed during the wait.
            while (index <= WAITTIMES && _isPrepare != true)
            {
                index++;
                if (IsDisposed)
                {
                    return;
                }
                await UniTask.Delay(100, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            }
            if (_isPrepare)
            {
                // A clip stopped during the wait is not started. A timeout is reported as a
                // failure instead.
                if (!_isStop)
                {
                    PlayVideo();   
                }
            }
            else
            {
                PlayFail("视频获取超时，请检测网络");
            }
        }

        /// <summary>
        /// 等载入一帧数据后开始播放
        /// </summary>
        private async void PlayVideo()
        {
            // Same wait as CheckPlayVideo. On success it plays, sends the play-start notification
            // and shows the progress bar; on timeout it treats the clip as finished.
            int index = 0;
            while (index <= WAITTIMES && _isPrepare != true)
            {
                index++;
                if (IsDisposed)
                {
                    return;
                }
                await UniTask.Delay(100, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            }
            if (_isPrepare)
            {
                _videoPlayer.Play();
                AppCore.Facade.SendNotification("connectingcoursescmds_play_video_start");
                ShowProgress();
            }
            else
            {
                VideoPlayFinish(null);
            }
        }
        
        /// <summary>
        /// 进行视频播放
        /// </summary>
        private void PlayVideo(bool isPause = false)
        {
            bool isHaveOpen = AppCore.UI.IsShowing(UIs.WndVipWindow);//因为回退逻辑会导致两个快速的事件alt+tab
            // While the VIP window is open, the button is set to its non-playing state and the
            // player is not started. The progress bar is shown in both cases.
            SetPlayBtnState(!isHaveOpen);
            if (!isHaveOpen)
            {
                _videoPlayer.Play();   
            }
            ShowProgress();
        }

        /// <summary>
        /// 展示进度条
        /// </summary>
        private void ShowProgress()
        {
            // Runs once per clip. For example, 3000 frames at 25 fps gives a 120 s length and the
            // label "02:00".
            if (_isShowProgress)
            {
                return;
            }
            _isShowProgress = true;
            _videoLength = (float)_videoPlayer.frameCount / _videoPlayer.frameRate;
            _handleWidget.UpdateCurrentTime(0);
            _view.AllTime_TextMeshProUGUI.text =
                $"{Mathf.FloorToInt(_videoLength / 60):00}:{Mathf.FloorToInt(_videoLength % 60):00}";
            // The slider becomes interactive and the panel is shown only once the loading view has
            // finished hiding.
            _loadingAndNetWidget?.HideLoading(() =>
            {
                _handleWidget?.StartPlay(true);
            });
        }

        private void PlayError(VideoPlayer source, string msg)
        {
            Log.Error($"视频无法播放: {msg}");
            PlayFail("视频错误，无法播放");
        }

        /// <summary>
        /// 视频播放失败
        /// </summary>
        private void PlayFail(string msg)
        {
            // If the user is holding the slider, the player is only stopped and the handle is left
            // alone. Otherwise the handle is reset and disabled.
            if (_isStop)
            {
                return;
            }
            _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
            ShowNoNetwork(msg);
            if (_handleWidget == null || _handleWidget.IsPointerDown)
            {
                _videoPlayer.Stop();
                return;
            }
            _handleWidget.ReleaseHandle();
        }
        
        /// <summary>
        /// 视频播放完成
        /// </summary>
        private void VideoPlayFinish(VideoPlayer source)
        {
            if (_isStop)
            {
                return;
            }
            // The finish callback is skipped while the user is still dragging; in that case the
            // player just stops.
            if (_handleWidget == null || _handleWidget.IsPointerDown)
            {
                _videoPlayer.Stop();
                return;
            }
            _handleWidget.ReleaseHandle();
            _finishCallback?.Invoke();
        }

        private void OnPrepareVideo(VideoPlayer source)
        {
            if (_isStop)
            {
                return;
            }

            // Unblocks the polling loops in CheckPlayVideo and PlayVideo.
            _isPrepare = true;
        }

        /// <summary>
        /// Removes itself from seekCompleted, leaves the player paused and marks the clip prepared.
        /// </summary>
        private void OnSeekCompleted(VideoPlayer source)
        {
            if (_isStop)
            {
                return;
            }
            _videoPlayer.seekCompleted -= OnSeekCompleted;
            _videoPlayer.Pause();
            _isPrepare = true;
        }

        public void OnApplicationPause(bool isPause)
        {
            // Skipped when the video is stopped, paused by hand, or not yet prepared.
            if (_isStop || _isManualPause)
            {
                return;
            }
            if (_videoPlayer == null || !_videoPlayer.isPrepared)
            {
                return;
            }

            if (isPause)
            {
                if (_videoPlayer.isPlaying)
                {
                    _videoPlayer.Pause();
                }
                return;
            }
            // Resuming waits one frame's deltaTime and then calls PlayVideo(true), which still
            // respects an open VIP window.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                PlayVideo(true);
            }, Time.deltaTime, true);
        }
        
        protected PlayVideoWidget(Transform trans) : base(trans)
        {
        }
        
        /// <summary>
        /// 获取媒体播放信息
        /// </summary>
        private void GetMediaUrl(string mediaID)
        {
            // Without a network connection the request is not sent and the no-network view
            // appears.
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                _connectingCoursesProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                ShowNoNetwork();
                return;
            }
            // Cancel the previous request, so only the newest one is sent with a live token.
            if (_selfToken != null && !_selfToken.IsCancellationRequested)
            {
                _selfToken.Cancel();   
            }
            _selfToken?.Dispose();
            _selfToken = AppCore.CreateTokenSource(default);

            MediaRequest mediaRequest = new MediaRequest();
            mediaRequest.mediaID = mediaID;
            mediaRequest.retry = "1";
            mediaRequest.level = "0";
            mediaRequest.standardTypes = "0";
            //获取媒体视频
            _networkMessageProxy.SendMediaMessage(mediaRequest, GetMediaInfoSuccess, GetMediaInfoFail, _selfToken.Token);
        }

        private void GetMediaInfoFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }
            Log.Error($"获取视频报错：{code} {msg}");
            PlayFail($"{code}-{msg}");
        }

        private void GetMediaInfoSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }
            // The parsed info is cached under the mediaID before its URL list is checked, so an
            // empty list is stored too. A later ShowPlayVideo then refetches it through
            // StartCheckVideo(true).
            _mediaInfo = new MediaInfoData(data);
            _connectingCoursesProxy.SetMediaInfo(_albumData.mediaID, _mediaInfo);
            if (_mediaInfo.urlList == null || _mediaInfo.urlList.Length == 0)
            {
                PlayFail("获取视频地址出错");
                return;
            }
            StartCheckVideo(false);
        }
        
        public void OnApplicationPause(object obj)
        {//应用程序恢复调用这个方法
            // Handles a pause notification that carries a boxed bool.
            if (_isStop || _videoPlayer == null || !_isPrepare || _isManualPause)
            {
                return;
            }
            bool pause = (bool)obj;
            Log.Info($"视频播放是否暂停：{pause}", Color.yellow);
            // A pause signal while the video plays goes through the button toggle, which records
            // the pause as manual.
            if (pause && _videoPlayer.isPlaying)
            {
                OnClickPlayBtn();   
            }
        }
        //暂停播放视频
        private void PauseVideo()
        {
            _videoPlayer.Pause();
        }
        //继续播放视频
        private void ContinueVideo()
        {
            _videoPlayer.Play();
        }
    }
}
