/*
 * Wraps two video backends, an AVPro MediaPlayer with its DisplayUGUI and a Unity VideoPlayer,
 * behind one set of playback calls and properties. Every member branches on _isAVP and touches
 * only the chosen backend. The caller runs Init first to supply both components. It then runs
 * SetCallback to route the backend's prepared, error and end events to its own actions, and
 * finally PlayVideo, followed by Play or Pause as needed. IsPrepared is always true on the AVPro
 * path, so readiness there is learned only through the prepared callback.
 */
using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HistoryPlayerWidget : BaseWidget
    {
        #region private

        private VideoPlayer _videoPlayer;
        private DisplayUGUI _avpDisplayUGUI;
        private MediaPlayer _avpMediaPlayer;
        /// <summary>
        /// Selects the backend for every member; it starts true and this class never assigns it, so
        /// the AVPro branches are the ones that run.
        /// </summary>
        private bool _isAVP = true;
        private Action _preparedCallback;
        private Action _errorCallback;
        private Action _endCallback;

        /// <summary>
        /// Valid only after Init has found the MediaPlayer.
        /// </summary>
        private IMediaControl VideoControl => _avpMediaPlayer.Control;

        protected HistoryPlayerWidget(Transform transform) : base(transform)
        {
        }

        protected override void OnDispose()
        {
            // Removes the AVPro listener that SetCallback added.
            _avpMediaPlayer.Events.RemoveListener(HandeEvent);
        }

        #endregion

        #region public

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="videoPlayer"></param>
        /// <param name="avpGameobject"></param>
        public void Init(VideoPlayer videoPlayer, GameObject avpGameobject)
        {
            _videoPlayer = videoPlayer;
            _avpDisplayUGUI = avpGameobject.GetComponent<DisplayUGUI>();
            _avpMediaPlayer = avpGameobject.GetComponent<MediaPlayer>();
            // The AVPro object is shown only when AVPro is the backend in use.
            avpGameobject.SetActive(_isAVP);
        }

        /// <summary>
        /// 设置视频回调
        /// </summary>
        /// <param name="preparedCallback">视频准备完成</param>
        /// <param name="errorCallback">视频出错</param>
        /// <param name="endCallback">视频播放结束</param>
        public void SetCallback(Action preparedCallback, Action errorCallback, Action endCallback)
        {
            _preparedCallback = preparedCallback;
            _errorCallback = errorCallback;
            _endCallback = endCallback;
            // Each call adds the handlers again without removing earlier ones, so a second call
            // makes each event raise the callbacks twice.
            if (_isAVP)
            {
                _avpMediaPlayer.Events.AddListener(HandeEvent);
            }
            else
            {
                _videoPlayer.errorReceived += VideoPlayError;
                _videoPlayer.prepareCompleted += VideoPlayerPrepared;
                _videoPlayer.loopPointReached += VideoPlayEnd;
            }
        }

        /// <summary>
        /// 视频准备完成
        /// </summary>
        /// <param name="player"></param>
        private void VideoPlayerPrepared(VideoPlayer player)
        {
            _preparedCallback?.Invoke();
        }

        /// <summary>
        /// 视频播放出错
        /// </summary>
        /// <param name="player"></param>
        /// <param name="message"></param>
        private void VideoPlayError(VideoPlayer player, string message)
        {
            Log.Info("视频播放错误:" + message, Color.magenta);
            _errorCallback?.Invoke();
        }

        /// <summary>
        /// 视频播放结束
        /// </summary>
        /// <param name="player"></param>
        private void VideoPlayEnd(VideoPlayer player)
        {
            _endCallback?.Invoke();
        }

        /// <summary>
        /// 事件监听
        /// </summary>
        /// <param name="mp"></param>
        /// <param name="eventType"></param>
        /// <param name="code"></param>
        private void HandeEvent(MediaPlayer mp, MediaPlayerEvent.EventType eventType, ErrorCode code)
        {
            switch (eventType)
            {
                // For AVPro the first decoded frame counts as prepared, standing in for
                // prepareCompleted on the VideoPlayer path.
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    Log.Info("avpro 准备工作完成");
                    _preparedCallback?.Invoke();
                    break;
                // Closing, like any event type not listed, raises nothing.
                case MediaPlayerEvent.EventType.Closing:
                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:
                    Log.Info("avpro 视频播放结束");
                    _endCallback?.Invoke();
                    break;
                // The error code is logged before the caller's error action runs.
                case MediaPlayerEvent.EventType.Error:
                    Log.Info("视频播放错误:" + code.ToString(), Color.magenta);
                    _errorCallback?.Invoke();
                    break;
            }
        }

        //播放状态

        /// <summary>
        /// 是否正在播放
        /// </summary>
        public bool IsPlaying => _isAVP ? VideoControl.IsPlaying() : _videoPlayer.isPlaying;

        /// <summary>
        /// 是否播放就绪
        /// </summary>
        public bool IsPrepared => _isAVP || _videoPlayer.isPrepared;

        /// <summary>
        /// 视频帧数
        /// </summary>
        public long Frame
        {
            get => _isAVP ? VideoControl.GetCurrentTimeFrames() : _videoPlayer.frame;
            set
            {
                if (_isAVP)
                {
                    // AVPro seeks by an int frame index, so the long value is narrowed.
                    VideoControl.SeekToFrame((int)value);
                }
                else
                {
                    _videoPlayer.frame = value;
                }
            }
        }

        /// <summary>
        /// 帧速率
        /// </summary>
        public float FrameRate => _isAVP ? _avpMediaPlayer.Info.GetVideoFrameRate() : _videoPlayer.frameRate;

        /// <summary>
        /// 视频总帧数
        /// </summary>
        public float FrameCount => _isAVP
            ? _avpMediaPlayer.Info.GetDurationFrames()
            : _videoPlayer.frameCount;

        /// <summary>
        /// 播放时间
        /// </summary>
        public double Time
        {
            set
            {
                if (_isAVP)
                {
                    // The value is in seconds; the property can only be set, and Seek moves AVPro
                    // playback to that position.
                    VideoControl.Seek(value);
                }
                else
                {
                    _videoPlayer.time = value;
                }
            }
        }

        /// <summary>
        /// 视频资源路径
        /// </summary>
        public string Url
        {
            get
            {
                // Returns the path held by the active backend, which PlayVideo sets.
                return _isAVP
                    ? _avpMediaPlayer.MediaPath.Path
                    : _videoPlayer.url;
            }
        }

        #region 方法

        /// <summary>
        /// 播放视频
        /// </summary>
        /// <param name="url"></param>
        public void PlayVideo(string url)
        {
            // The component is enabled before opening, since CloseVideo may have disabled it.
            OpenVideo();
            if (_isAVP)
            {
                // The url is opened as an absolute path or URL, not relative to any folder.
                _avpMediaPlayer.OpenMedia(new MediaPath(url, MediaPathType.AbsolutePathOrURL));
            }
            else
            {
                _videoPlayer.url = url;
                // Preparation runs asynchronously; prepareCompleted then raises the prepared
                // callback, and playback starts only with a later Play call.
                _videoPlayer.Prepare();
            }
        }

        /// <summary>
        /// 继续播放
        /// </summary>
        public void Play()
        {
            Log.Info("开始触发继续播放方法");
            if (_isAVP)
            {
                _avpMediaPlayer.Play();
            }
            else
            {
                _videoPlayer.Play();
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            if (_isAVP)
            {
                _avpMediaPlayer.Pause();
            }
            else
            {
                _videoPlayer.Pause();
            }
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        public void Stop()
        {
            if (_isAVP)
            {
                _avpMediaPlayer.Stop();
            }
            else
            {
                _videoPlayer.Stop();
            }
        }

        /// <summary>
        /// 打开视频播放器
        /// </summary>
        public void OpenVideo()
        {
            if (_isAVP)
            {
                _avpMediaPlayer.enabled = true;
            }
            else
            {
                _videoPlayer.enabled = true;
            }
        }

        /// <summary>
        /// 关闭视频播放器
        /// </summary>
        public void CloseVideo()
        {
            if (_isAVP)
            {
                // Disabling the component keeps it in place for the next OpenVideo.
                _avpMediaPlayer.enabled = false;
            }
            else
            {
                _videoPlayer.enabled = false;
            }
        }

        /// <summary>
        /// 清除显示
        /// </summary>
        public void ClearDisplay()
        {
            if (_isAVP)
            {
                // A clear display colour hides the current frame without stopping playback, and
                // WhiteDisplay restores it; the VideoPlayer path has no display to change.
                _avpDisplayUGUI.color = Color.clear;
            }
        }


        public void WhiteDisplay()
        {
            if (_isAVP)
            {
                _avpDisplayUGUI.color = Color.white;
            }
        }
        #endregion

        #endregion
    }
}
