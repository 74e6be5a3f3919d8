/*
 * Shows a looping video on a button and reports the outcome through click, fail and success
 * callbacks. The video is loaded either through a transparent Unity video player or through an
 * AVPro media player, depending on platform checks. Init first resolves a server file path
 * asynchronously, while InitUseUrl uses the given URL directly; both start a timeout coroutine
 * before loading. The timeout, ready and error paths share the _isOutOfTime and _isCancel flags,
 * so once the timeout has fired, later ready or error events are dropped. A ready event stops the
 * timer, and Cancel sets a flag that the preparation and ready paths check.
 */
using System;
using System.Collections;
using App.Main;
using App.Main.TinyModule.Video;
using RenderHeads.Media.AVProVideo;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter {
    public partial class VideoButtonWidget : BaseWidget {
        private Action _failCallback;
        private Action _successCallback;
        private Action _clickCallback;
        /// <summary>
        /// Set only by the timeout coroutine and cleared by StartCheckOutTime; each later stage
        /// checks it so that a load which already reported failure goes no further.
        /// </summary>
        private bool _isOutOfTime;
        private CoroutineID _waitTimeOutCor;
        /// <summary>
        /// Owner object for the timeout coroutine; it is created in Initialize and disposed in
        /// OnDispose.
        /// </summary>
        private ISObject _refObj;

        /// <summary>
        /// Set once the AVPro path is taken; Play uses it to skip the Unity player.
        /// </summary>
        private bool _isUseAVPro;
        private bool _isCancel;

        public bool IsVideoReady { get; private set; }
        
        public const string AB = "_com/prefab/videobutton.prefab";
        protected override void Initialize() {
            base.Initialize();
            
            Self_Button.onClick.AddListener(ClickButton);
            LoopImg.SetActive(false);

            _refObj = new SObjectInternal();
        }

        private void ClickButton() {
            _clickCallback?.Invoke();
        }

        public void Cancel() {
            _isCancel = true;
        }
        
        /// <summary>
        /// Because this is async void, callers are not told when loading finishes; results arrive
        /// only through the callbacks. An empty url fails at once, without starting the timer.
        /// </summary>
        public async void Init(string url, Action clickCallback, Action failCallback, Action successCallback = null, bool isSetNativeSize = true) {
            _isCancel = false;
            LoopVideoAVPro_DisplayUGUI.ApplyNativeSize = isSetNativeSize;
            LoopImg.SetActive(false);
            _clickCallback = clickCallback;
            _failCallback = failCallback;
            _successCallback = successCallback;

            if (url.IsNullOrEmpty()) {
                Log.Info("----按钮视频播放错误, url为空----");
                _failCallback?.Invoke();
                return;
            }

            StartCheckOutTime();
            
            // The timer is already running during this await, so a slow path lookup counts against
            // timeLimit.
            var playUrl = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").GetServerFilePath(url);
            // The widget may have been disposed during the await, and a timeout may already have
            // called fail, so both are checked before going further.
            if (IsDisposed || gameObject == null) {
                return;
            }
            
            if (_isOutOfTime) {
                return;
            }
            

            if (playUrl.IsNullOrEmpty()) {
                Log.Info("----按钮视频播放错误, 缓存url为空----");
                _failCallback?.Invoke();
                return;
            }

            // Harmony or preinstall builds use the transparent Unity player; every other build
            // uses AVPro.
            if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall()) {
                PrepareVideo(playUrl);
            }
            else {
                PrepareVideoAVPro(playUrl);
            }
        }

        public void InitUseUrl(string url, Action clickCallback, Action failCallback, Action successCallback = null) {
            _isCancel = false;
            LoopImg.SetActive(false);
            _clickCallback = clickCallback;
            _failCallback = failCallback;
            _successCallback = successCallback;

            if (url.IsNullOrEmpty()) {
                Log.Info("----按钮视频播放错误, url为空----");
                _failCallback?.Invoke();
                return;
            }

            StartCheckOutTime();
            
            if (_isOutOfTime) {
                return;
            }
            

            if (url.IsNullOrEmpty()) {
                Log.Info("----按钮视频播放错误, 缓存url为空----");
                _failCallback?.Invoke();
                return;
            }

            if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall()) {
                PrepareVideo(url);
            }
            else {
                PrepareVideoAVPro(url);
            }
        }

        public void DisableButton() {
            Self_Button.enabled = false;
        }
        
        /// <summary>
        /// Clears the timeout flag and stops any earlier timeout first so only one timer can fire
        /// fail per load.
        /// </summary>
        private void StartCheckOutTime() {
            _isOutOfTime = false;
            StopWaitCor();

            // Scheduled against _refObj, which OnDispose disposes.
            _waitTimeOutCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, WaitOutOfTime());
        }
        
        protected void StopWaitCor() {
            if (_waitTimeOutCor != null) {
                SGlobal.CurrentScene.Coroutine.Remove(_waitTimeOutCor);    
            }
        }

        private IEnumerator WaitOutOfTime() {
            yield return Coro.Wait(timeLimit);
            _isOutOfTime = true;
            Log.Info("-----按钮视频加载超时-----");
            _failCallback?.Invoke();
        }
        
 
        private async void PrepareVideo(string url) {
            if (IsDisposed || gameObject == null) {
                return;
            }

            LoopVideo.SetActive(true);

            // Polls every 0.1 seconds until the player component exists, and stops early if the
            // timeout fires; for example, with timeLimit at 1, about ten polls run before the loop
            // exits.
            while (!_isOutOfTime && (LoopVideo_TransparentVideoPlayer == null || LoopVideo_TransparentVideoPlayer.Player == null)) {
                await UniTask.DelaySeconds(0.1f);
            }
            
            if (IsDisposed || gameObject == null) {
                return;
            }

            if (_isOutOfTime || _isCancel) {
                return;
            }

            // Once the texture is set up, LoopVideoSetUpTexture shows it in LoopImg and starts
            // playback.
            LoopVideo_TransparentVideoPlayer.Player.playOnAwake = true;

            LoopVideo_TransparentVideoPlayer.Initialize(url);
            LoopVideo_TransparentVideoPlayer.OnSetupTexture += LoopVideoSetUpTexture;
            LoopVideo_TransparentVideoPlayer.Player.errorReceived += LoopVideoError;

        }

        private void LoopVideoSetUpTexture(Texture tex) {
            // The timer is stopped before the flag checks, so a cancelled load also leaves no
            // pending timeout.
            StopWaitCor();

            if (_isOutOfTime || _isCancel) {
                return;
            }

            LoopImg_RawImage.texture = tex;
            LoopImg_RawImage.SetNativeSize();
            LoopVideo_TransparentVideoPlayer.Player.Play();
            LoopImg.SetActive(true);
            IsVideoReady = true;
            // The success callback is cleared after one call, so a repeated texture setup does not
            // report success again.
            if (_successCallback != null) {
                _successCallback.Invoke();
                _successCallback = null;
            }
            
        }
        
        private void LoopVideoError(UnityEngine.Video.VideoPlayer source, string message)
        {
            Log.Error("loop video Error: "+message);
            StopWaitCor();

            // Only the timeout flag suppresses this fail call.
            if (_isOutOfTime) {
                return;
            }

            _failCallback?.Invoke();
        }

        private void PrepareVideoAVPro(string url) {
            _isUseAVPro = true;

            // _isUseAVPro is set before these early returns, so Play treats the widget as AVPro
            // even when loading stops here.
            if (_isOutOfTime || _isCancel) {
                return;
            }
            
            if (IsDisposed || gameObject == null) {
                return;
            }

            try {
                gameObject.SetActive(true);
                LoopVideoAVPro.SetActive(true);
                MediaPlayer videoAVPro = LoopVideoAVPro.GetComponent<MediaPlayer>();
                // The media is opened with autoplay and muted, and Events then receives
                // FirstFrameReady and Error.
                videoAVPro.OpenMedia(MediaPathType.AbsolutePathOrURL, url, autoPlay: true);
                videoAVPro.AudioMuted = true;
                videoAVPro.Events.AddListener(MediaPlayerEvents);
            }
            catch (Exception e) {
                // A failure while opening hides the whole widget but does not call fail here; the
                // running timer can still report it.
                Log.Exception(e);
                gameObject.SetActive(false);
            }
        }

        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode) {
            if (IsDisposed) {
                return;
            }

            switch (eventType) {
                case MediaPlayerEvent.EventType.FirstFrameReady: {
                    StopWaitCor();

                    if (_isOutOfTime || _isCancel) {
                        return;
                    }

                    // The first frame re-enables the AVPro object, the root and the display.
                    LoopVideoAVPro.SetActive(true);
                    gameObject.SetActive(true);
                    LoopVideoAVPro_DisplayUGUI.enabled = true;
                    IsVideoReady = true;
                    if (_successCallback != null) { 
                        _successCallback.Invoke();
                        _successCallback = null;
                    }
                    break;
                }
                case MediaPlayerEvent.EventType.Error:
                    Log.Info("按钮视频播放出错："+eventType.ToString()+" - "+errorCode.ToString());
                    // The widget is hidden on any error, even when the fail call is then
                    // suppressed by timeout or cancel.
                    gameObject.SetActive(false);
                    StopWaitCor();

                    if (_isOutOfTime || _isCancel) {
                        return;
                    }

                    _failCallback?.Invoke();
                    break;
            }
        }

        public void Play() {
            // Only the Unity path restarts here, by pausing and then playing; AVPro playback is
            // left as it is.
            if (!_isUseAVPro) {
                LoopVideo_TransparentVideoPlayer.Player.Pause();
                LoopVideo_TransparentVideoPlayer.Player.Play();
            }
        }

        protected override void OnDispose() {
            base.OnDispose();
            
            _refObj?.Dispose();
        }
    }
}
