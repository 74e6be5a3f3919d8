/*
 * Plays a video into a RawImage through a Unity VideoPlayer and reports the outcome through two
 * caller-supplied callbacks. OpenMedia sets up the player on first use, calls Prepare and starts a
 * 0.1 s polling interval; CheckPlayVideo then either starts playback once prepareCompleted has
 * fired or gives up after about ten seconds. errorReceived and the timeout both end in PlayFail,
 * which stops the player, logs, fires the fail callback and hides the widget. Pausing is tracked
 * by two independent flags: a normal pause toggled by Pause and ContinuePlay, and a forced pause
 * that IsWaitForcePause lifts by itself after enough polls.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentPlayVideoWidget : BaseWidget
    {
        /// <summary>
        /// Handle of the polling interval; it is removed and nulled before a new one is added, so
        /// at most one CheckPlayVideo loop runs per widget.
        /// </summary>
        private ITimeHandler _loopCheck;
        
        private VideoPlayer _videoPlayer;
        private bool _isPrepare;
        private float _videoLength;
        private RawImage _videoView;
        private Vector2 _originSize;
        private RenderTexture _renderTexture;
        
        private Action _startPlayCallback;
        private Action _failCallback;

        private string _url;
        private float _currentTime;

        private long _currentFrame = -1;
        
        /// <summary>
        /// Counts IsWaitForcePause calls made while force-paused; only ForceContinuePlay resets it.
        /// </summary>
        private int _waitCount;
        private bool _isForcePause;

        private bool _isInPause;

        public void OpenMedia(string coverDynamicImg, string md5, int height, Action startPlayCallback, Action failCallback, bool isLocal = false)
        {
            _url = coverDynamicImg;
            gameObject.SetActive(true);
            
            _startPlayCallback = startPlayCallback;
            _failCallback = failCallback;
            

            // The view, player and texture are looked up and configured only on the first call, so
            // the event handlers are subscribed once and the height argument has no effect on
            // later calls.
            if (_videoPlayer == null)
            {
                _videoView = transform.GetComponent<RawImage>();

                _videoView.color = Color.white;
                _originSize = _videoView.rectTransform.sizeDelta;

                _videoPlayer = FindObject("Video Player", transform).GetComponent<VideoPlayer>();
                
                _videoPlayer.prepareCompleted += OnPrepareVideo;
                _videoPlayer.errorReceived += PlayError;
                _videoPlayer.isLooping = true;
                _videoPlayer.skipOnDrop = false;
                SetupTexture(height);
            }

            if (isLocal)
            {
                _videoPlayer.url = coverDynamicImg;
            }
            else
            {
                // Remote videos are resolved through the proxy from the url and md5 before being
                // assigned.
                _videoPlayer.url = AppCore.Facade.GetProxy<AgeReadingProxy>().GetServerVideo(coverDynamicImg,md5);
            }

            // Reset before Prepare so the poll waits for this video's prepareCompleted and
            // restarts its ten-second budget.
            _isPrepare = false;
            _currentTime = 0f;

            try
            {
                _videoPlayer.Prepare();

                // Removing any earlier poll keeps a reopened video from leaving two loops
                // advancing _currentTime.
                if (_loopCheck != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_loopCheck);
                    _loopCheck = null;
                }
                _loopCheck = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, CheckPlayVideo, 0.1f, true);
            }
            catch (Exception e)
            {
                // If Prepare or the timer setup throws, the widget goes straight to the fail state
                // without the player Stop that PlayFail does.
                XPI.Log.Error(e);
                SetFailState();
            }
        }
        
        public void ReleaseAssets()
        {
            ClearRenderTexture();
            if (_videoPlayer != null)
            {
                _videoPlayer.Stop();
                _videoPlayer.url = null;
            }
        }
        
        private void ClearRenderTexture()
        {
            if (_renderTexture == null)
            {
                return;
            }
            
            // Textures from GetTemporary go back through ReleaseTemporary; the field is nulled so
            // a second call does nothing.
            RenderTexture.ReleaseTemporary(_renderTexture);
            _renderTexture = null;
        }
        
        private void SetupTexture(int height)
        {
            ClearRenderTexture();
            _renderTexture = RenderTexture.GetTemporary(738, height);
            _renderTexture.filterMode = FilterMode.Bilinear;
            _renderTexture.wrapMode = TextureWrapMode.Clamp;

            // The new texture is cleared to white so the view shows white, not leftover pooled
            // contents, until the first frame arrives.
            Graphics.SetRenderTarget(_renderTexture);
            GL.PushMatrix();
            GL.Clear(true, true, Color.white);
            GL.PopMatrix();
            
            _videoPlayer.targetTexture = _renderTexture;
            _videoView.texture = _renderTexture;
        }
        
        public void ForceStopPlayVideo()
        {
            if (_loopCheck != null)
            {
                SGlobal.CurrentScene.Time.Remove(_loopCheck);
                _loopCheck = null;
            }
            //强制暂停
            _videoPlayer?.Stop();
        }
        
        private void CheckPlayVideo()
        {
            // Time is counted in fixed 0.1 steps matching the interval rather than measured, so a
            // delayed timer stretches the real timeout.
            _currentTime += 0.1f;
            //转了10s,播放失败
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

        private void PlayVideo()
        {
            _videoPlayer.Play();
            _startPlayCallback?.Invoke();
        }
        
        private void VideoPlayFinish(VideoPlayer source)
        {
        }

        /// <summary>
        /// Returns true while paused or inactive in the hierarchy; otherwise true only if the frame
        /// index changed since the previous call, e.g. frame 40 and then 40 again gives false.
        /// </summary>
        public bool IsPlaying()
        {
            if (_isInPause||!gameObject.activeInHierarchy)
            {
                return true;
            }
            
            if (_currentFrame != _videoPlayer.frame)
            {
                _currentFrame = _videoPlayer.frame;
                return true;
            }
            return false;
        }

        /// <summary>
        /// While force-paused, each call increments the count and returns true; the 21st call
        /// resumes playback through ForceContinuePlay and returns false. Outside a forced pause it
        /// returns false without touching the count.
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

        private void ForceContinuePlay()
        {
            _waitCount = 0;
            _isForcePause = false;
            _videoPlayer.Play();
        }
        
        /// <summary>
        /// The forced pause is separate from _isInPause; while it holds, ContinuePlay does nothing
        /// and only ForceContinuePlay resumes.
        /// </summary>
        public void ForcePause()
        {
            if (_isForcePause)
            {
                return;
            }
            _isForcePause = true;
            _videoPlayer.Pause();
        }
        
        public void ContinuePlay()
        {
            if (!_isInPause || _isForcePause)
            {
                return;
            }

            _isInPause = false;
            _videoPlayer.Play();
        }
        
        public void Pause()
        {
            if (_isInPause)
            {
                return;
            }

            _isInPause = true;
            _videoPlayer.Pause();
        }
        
        private void OnPrepareVideo(VideoPlayer source)
        {
            _isPrepare = true;
        }

        private void PlayError(VideoPlayer source, string msg)
        {
            PlayFail("视频错误，无法播放+" + msg);
        }
        
        private void PlayFail(string msg)
        {
            // Keeps the error and timeout paths from acting on a disposed widget.
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            if (_videoPlayer != null)
            {
                _videoPlayer.Stop();
            }

            XPI.Log.Error(msg);
            SetFailState();
        }

        /// <summary>
        /// Calls the fail callback before deactivating the widget.
        /// </summary>
        public void SetFailState()
        {
            _failCallback?.Invoke();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// These pause and play the player without reading or changing either pause flag, so
        /// ContinueInShow resumes even after Pause or ForcePause.
        /// </summary>
        public void PauseInHide()
        {
            if (_videoPlayer != null)
            {
                _videoPlayer.Pause();
            }
        }
        
        public void ContinueInShow()
        {
            if (_videoPlayer != null)
            {
                _videoPlayer.Play();
            }
        }

        #region ILRuntime构造方法

        protected ArMainContentPlayVideoWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();

        }
    }
}
