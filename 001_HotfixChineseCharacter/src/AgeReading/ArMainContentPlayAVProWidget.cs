/*
 * Plays a looping cover video through an AVPro MediaPlayer that is created once under this widget.
 * OpenMedia resolves the path and attaches the event handler. It then starts a 0.1-second poll
 * that waits for the first frame for up to 10 seconds. Depending on the outcome, the poll either
 * plays the video and runs the start callback, or stops it and runs the fail callback. Pausing
 * uses two flags: _isInPause for an ordinary pause and _isForcePause for a forced pause.
 * IsWaitForcePause lifts a forced pause after 20 checks. The poll timer is removed on dispose and
 * on force stop.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using RenderHeads.Media.AVProVideo;
using XPI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentPlayAVProWidget : BaseWidget
    {
        /// <summary>
        /// Set by the FirstFrameReady event and cleared by each OpenMedia call. CheckPlayVideo
        /// reads it to decide between playing and timing out.
        /// </summary>
        private bool _isPrepare = false;
        private float _videoLength;

        private MediaPlayer _curMediaPlayer;
        private ITimeHandler _loopCheck;
        /// <summary>
        /// Last frame seen by IsPlaying. It starts at -1, so the first check counts as progress.
        /// </summary>
        private long _currentFrame = -1;

        private Action _startPlayCallback;
        private Action _failCallback;

        /// <summary>
        /// Seconds counted by the poll since OpenMedia, reset on each open.
        /// </summary>
        float _currentTime;
        public void OpenMedia(string coverDynamicImg, int height, Action startPlayCallback, Action failCallback,
            bool isLocal = false)
        {
            gameObject.SetActive(true);
            _startPlayCallback = startPlayCallback;
            _failCallback = failCallback;
            // The player is created on first use and reused afterwards. This transform must have a
            // DisplayUGUI, which is pointed at the new player.
            if (_curMediaPlayer == null)
            {
                DisplayUGUI display = transform.GetComponent<DisplayUGUI>();
                _curMediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
                _curMediaPlayer.transform.SetParent(transform);
                display.Player = _curMediaPlayer;
            }

            string playUrl;
            if (isLocal)
            {
                playUrl = coverDynamicImg;
            }
            else
            {
                // A remote entry is turned into a full URL by AgeReadingProxy. A local entry is
                // used as given.
                playUrl = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy")
                    .GetServerVideo(coverDynamicImg, null);
            }

            _isPrepare = false;
            _currentTime = 0;
            _curMediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, playUrl, true);
            _curMediaPlayer.AutoOpen = false;
            _curMediaPlayer.AutoStart = false;
            _curMediaPlayer.Loop = true;
            // Removing the handler before adding it keeps repeated OpenMedia calls from stacking
            // duplicate handlers.
            _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
            _curMediaPlayer.Events.AddListener(MediaPlayerEvents);
            // Any poll left from an earlier open is removed, so only one poll runs at a time.
            if (_loopCheck != null)
            {
                SGlobal.CurrentScene.Time.Remove(_loopCheck);
            }

            _loopCheck = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, CheckPlayVideo, 0.1f, true);
        }

        /// <summary>
        /// Each tick adds 0.1. The poll stops when the first frame is ready or after about 100
        /// ticks, once the total passes 10. The timer is removed before acting, so PlayVideo or
        /// PlayFail runs only once per open.
        /// </summary>
        void CheckPlayVideo()
        {
            _currentTime += 0.1f;
            if (_currentTime > 10 || _isPrepare)
            {
                if (_loopCheck != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_loopCheck);
                    _loopCheck = null;
                }

                if (_isPrepare)
                {
                    PlayVideo();
                }
                else
                {
                    PlayFail("视频获取超时，请检测网络");
                }
            }
        }

        void PlayVideo()
        {
            _curMediaPlayer.Play();
            _startPlayCallback?.Invoke();
        }

        /// <summary>
        /// Only three events are handled: the first-frame flag, finishing, and errors. All other
        /// events are ignored.
        /// </summary>
        void MediaPlayerEvents(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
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

        /// <summary>
        /// Detaches the handler, so no further events are handled until the next OpenMedia adds it
        /// again.
        /// </summary>
        void VideoPlayFinish()
        {
            _curMediaPlayer.Events.RemoveListener(MediaPlayerEvents);
            if (_isPrepare == false)
            {
                Log.Error("没有执行FirstFrameReady就结束了");
            }
        }

        void PlayError(string msg)
        {
            PlayFail("视频错误，无法播放: " + msg);
        }

        /// <summary>
        /// Stops the player if one exists, logs the message, then runs the fail callback.
        /// </summary>
        void PlayFail(string msg)
        {
            if (_curMediaPlayer != null)
            {
                _curMediaPlayer.Stop();
            }

            Log.Error(msg);
            _failCallback?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_loopCheck != null)
            {
                SGlobal.CurrentScene.Time.Remove(_loopCheck);
                _loopCheck = null;
            }
        }

        public void ForceStopPlayVideo()
        {
            if (_loopCheck != null)
            {
                SGlobal.CurrentScene.Time.Remove(_loopCheck);
                _loopCheck = null;
            }

            _curMediaPlayer?.Stop();
        }

        /// <summary>
        /// Each call made during a forced pause counts one wait. Calls 1 to 20 return true. Call 21
        /// resumes playback, resets the state and returns false.
        /// </summary>
        public bool IsWaitForcePause()
        {
            if (_isForcePause)
            {
                _waitCount++;
                if (_waitCount > 20)
                {
                    ForceContinuePlay();
                    return false;
                }
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Clears both the counter and the flag, so a later ForcePause starts counting again from
        /// zero.
        /// </summary>
        void ForceContinuePlay()
        {
            _waitCount = 0;
            _isForcePause = false;
            _curMediaPlayer.Play();
        }

        private int _waitCount = 0;
        private bool _isForcePause = false;
        /// <summary>
        /// Repeated calls have no effect while already force-paused. The wait counter is not reset
        /// here, only in ForceContinuePlay.
        /// </summary>
        public void ForcePause()
        {
            if (_isForcePause)
            {
                return;
            }
            
            _isForcePause = true;
            _curMediaPlayer.Pause();
        }

        private bool _isInPause = false;

        /// <summary>
        /// Both an ordinary pause and an inactive GameObject count as playing. Otherwise the result
        /// is true only if the frame changed since the last call, and the new frame is stored. Two
        /// calls in a row with no new frame in between therefore return true and then false.
        /// </summary>
        public bool IsPlaying()
        {
            if (_isInPause)
            {
                return true;
            }

            if (!gameObject.activeInHierarchy)
            {
                return true;
            }

            if (_currentFrame != _curMediaPlayer.Control.GetCurrentTimeFrames(0))
            {
                _currentFrame = _curMediaPlayer.Control.GetCurrentTimeFrames(0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resumes only an ordinary pause, and only while no forced pause is in place. During a
        /// forced pause, _isInPause stays true, so a later call can still resume.
        /// </summary>
        public void ContinuePlay()
        {
            if (_isInPause)
            {
                if (_isForcePause)
                {
                    return;
                }
                _isInPause = false;
                _curMediaPlayer.Play();
            }
        }

        /// <summary>
        /// Sets the pause flag only once, so repeated calls pause the player only once.
        /// </summary>
        public void Pause()
        {
            if (_isInPause == false)
            {
                _isInPause = true;
                _curMediaPlayer.Pause();
            }
        }
        
        /// <summary>
        /// Pauses the player directly without touching either pause flag, so hiding does not change
        /// the state that ContinuePlay checks.
        /// </summary>
        public void PauseInHide()
        {
            if (_curMediaPlayer != null)
            {
                _curMediaPlayer.Pause();
            }
        }

        public void ContinueInShow()
        {
            if (_curMediaPlayer != null)
            {
                _curMediaPlayer.Play();
            }
        }

        protected ArMainContentPlayAVProWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
