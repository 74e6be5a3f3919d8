/*
 * Plays the start video through Unity's VideoPlayer and makes sure the move to the next scene is
 * reported only once. Init wires the player's prepare, end and error events and starts loading the
 * clip. It also launches two async loops. The first is a watchdog that ends the sequence if
 * nothing is prepared within about 3 seconds. The second polls for _isPrepare, which
 * prepareCompleted sets, and then starts playback. End of clip, error, timeout and poll expiry all
 * lead into PlayEnd, and a skip leads into SkipOnClick. Both methods share _isPlayEnd and _isSkip,
 * so whichever runs first posts LOAD_NEXT_SCENE and the other then returns without sending.
 */
using UnityEngine;
using UnityEngine.Video;
using XPI;

namespace Hotfix.ChineseCharacter
{
    using System;
    using Cysharp.Threading.Tasks;

    public class NativeVideoPlayerWidget : BaseWidget
    {
        /// <summary>
        /// Number of 100 ms waits PlayVideo makes before giving up, which is roughly 50 seconds.
        /// </summary>
        private const int WAITTIMES = 500;

        bool _isPrepare;
        bool _isSkip;
        bool _isPlayEnd;

        VideoPlayer _videoPlayer;

        protected NativeVideoPlayerWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            // Paired with the unsubscribe in OnDispose, so the pause callback is released together
            // with the widget.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        public void Init(VideoPlayer vp)
        {
            // Started before the player is set up, so the 3-second budget also covers URL lookup
            // and Prepare.
            PlayVideoCheck();
            _videoPlayer = vp;
            // Stops the player from skipping frames to catch up with the clock.
            _videoPlayer.skipOnDrop = false;
            _videoPlayer.loopPointReached += VideoPlayEnd;
            _videoPlayer.prepareCompleted += OnPrepareVideo;
            _videoPlayer.errorReceived += VideoError;
            try
            {
                _videoPlayer.url = AppCore.Res.GetStaticAssetPath(R.Main.startvideo_seg.video.freestartvideo_mp4);
                _videoPlayer.Prepare();
                PlayVideo();
            }
            catch (System.Exception e)
            {
                XPI.Log.Exception(e);
                PlayVideo();
            }
        }

        async void PlayVideoCheck()
        {
            //保底兼容3秒不卡
            float time = 0;
            while (!IsDisposed)
            {
                // Cancellation of Token comes back as isCancel instead of an exception, and it
                // ends the loop without reporting.
                bool isCancel = await UniTask.DelaySeconds(0.2f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (IsDisposed) break;
                if (isCancel || _isPlayEnd || this._isSkip || this._isPrepare) break;
                time += 0.2f;
                // Adding 0.2 in float reaches 3 after about fifteen ticks. If prepare, skip or end
                // arrives first, the loop stops without reporting.
                if (time >= 3)
                {
                    PlayEnd((int)SharjahEventProxy.FinishInfo.异常3s);
                    break;
                }
            }
        }

        async void PlayVideo()
        {
            int time = 0;
            while (!_isPrepare)
            {
                time++;
                if (IsDisposed) return;
                bool isCancel = await UniTask.Delay(100, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                // Trace: time is raised before each wait and tested after it. With WAITTIMES 500,
                // the loop breaks after 501 waits of 100 ms, about 50 s, if the clip never became
                // prepared.
                if (time > WAITTIMES) break;
            }
            if (_isPrepare)
            {
                _videoPlayer.Play();
            }
            else
            {
                // Not prepared in time, so this is reported as an ended video. PlayEnd drops it if
                // the watchdog has already reported.
                VideoPlayEnd(null);
            }
        }

        void VideoError(VideoPlayer source, string msg)
        {
            VideoPlayEnd(source);
        }

        void VideoPlayEnd(VideoPlayer source)
        {
            PlayEnd((int)SharjahEventProxy.FinishInfo.暂未播放视频或完结);
        }

        /// <summary>
        /// Shared exit for end, error, timeout and poll expiry. Several of these can fire, and the
        /// flag check lets only the first send the notice.
        /// </summary>
        void PlayEnd(int state)
        {
            if (_isSkip || _isPlayEnd) return;
            _isPlayEnd = true;
            AppCore.Facade.SendNotification(StartVideoCmds.LOAD_NEXT_SCENE, (int)state);
        }

        void OnPrepareVideo(VideoPlayer source)
        {
            _isPrepare = true;
        }

        /// <summary>
        /// Reached through AppCmd.SKIP forwarded by the scene mediator. It stops the player, sends
        /// the 手动跳过 code, and sets _isSkip so that any later PlayEnd returns.
        /// </summary>
        public void SkipOnClick()
        {
            if (_isSkip || _isPlayEnd) return;
            _isSkip = true;
            _videoPlayer.Stop();
            AppCore.Facade.SendNotification(StartVideoCmds.LOAD_NEXT_SCENE, (int)SharjahEventProxy.FinishInfo.手动跳过);
        }

        /// <summary>
        /// The argument arrives as object and is cast to bool, which is true when pausing. Nothing
        /// happens before the clip is prepared. On resume, Play is called whether or not the clip
        /// was playing before the pause.
        /// </summary>
        void OnApplicationPause(object o)
        {
            bool isPause = (bool)o;
            if (_videoPlayer == null) return;
            if (!_videoPlayer.isPrepared) return;
            if (isPause)
            {
                if (_videoPlayer.isPlaying) _videoPlayer.Pause();

            }
            else
            {
                _videoPlayer.Play();
            }
        }
    }
}
