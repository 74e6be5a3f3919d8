/*
 * Plays a pop-up video in two stages: a one-off intro clip, then a looping clip that takes over
 * when the intro ends or fails. Init resets state, starts a timeout, optionally resolves both URLs
 * to cached file paths, then prepares both clips at once. It uses Unity's VideoPlayer through
 * TransparentVideoPlayer when ChineseCharacterUtility reports IsHarmony or IsPreinstall, and AVPro
 * MediaPlayer otherwise. Player callbacks share a set of flags (intro failed or finished, loop
 * ready or failed, timed out) that decide when the loop starts and when the widget gives up.
 * Success or failure is passed to the caller's callbacks and reported as an event, with the window
 * type, through SharjahEventProxy.
 */
using System;
using Animancer;
using App.Main;
using App.Main.TinyModule.Video;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Widget bound to the videopop prefab; the child objects are located by name in InitFinder.
    /// The same instance can be started again through Init or Replay.
    /// </summary>
    public class VideoPopWidget : BaseWidget
    {
        public const string AB = "_com/prefab/videopop.prefab";
        
        /// <summary>
        /// Called on timeout and when both clips fail; the timeout path does not call Reset.
        /// </summary>
        private System.Action _failCallback;
        /// <summary>
        /// Optional; it runs at most once per Init, because every place that calls it sets it to
        /// null afterwards.
        /// </summary>
        private System.Action _successCallback;
        private System.Action _clickCallback;
        
        /// <summary>
        /// True when the intro clip is missing or has raised an error; the loop only starts once
        /// this or _isShowPlayFinish is set.
        /// </summary>
        private bool _isShowPlayError;
        private bool _isShowPlayFinish;
        /// <summary>
        /// True when the loop URL is missing or the loop player has raised an error; together with
        /// _isShowPlayError it means total failure.
        /// </summary>
        private bool _isLoopPlayError;
        /// <summary>
        /// Set once the loop clip has its first texture or frame; PlayLoopVideo and
        /// PlayLoopVideoAVPro poll this flag.
        /// </summary>
        private bool _isLoopReady;
        /// <summary>
        /// Set by the timeout coroutine; late ready callbacks then return early, so a clip that
        /// loads after the failure was reported is not shown.
        /// </summary>
        private bool _isOutOfTime;
        private ILRSCoroutine.CoroutineID _waitTimeOutCor;
        /// <summary>
        /// Owner object for the timeout coroutine registration; it is created in Initialize and
        /// disposed in OnDispose.
        /// </summary>
        private ISObject _refObj;
        /// <summary>
        /// Live URLs, set to null by the setup and error callbacks once a clip has loaded or
        /// failed; Replay uses a non-null value as a sign that loading is still pending.
        /// </summary>
        private string _showUrl;
        private string _loopUrl;

        /// <summary>
        /// Copies of the resolved URLs, kept so Replay can reload after the live fields are
        /// cleared.
        /// </summary>
        private string _saveShowUrl;
        private string _saveLoopUrl;

        /// <summary>
        /// Set to true only in PrepareVideoAVPro, and no line here sets it back to false, so once
        /// AVPro has been used, Stop, Reset and RemoveListener keep taking the AVPro branch.
        /// </summary>
        private bool _isUseAVPro;
        
        private DisplayUGUI _display;
        private MediaPlayer _showPlayer;
        private MediaPlayer _loopPlayer;
        /// <summary>
        /// True once the loop clip has been handed to the display and is playing; later loop
        /// FirstFrameReady and FinishedSeeking events are then ignored.
        /// </summary>
        private bool _isLoopPlayingAVPro;
        /// <summary>
        /// Keeps the intro's FirstFrameReady handling to a single run per prepare.
        /// </summary>
        private bool _isStartPlayingAVPro;

        /// <summary>
        /// Sent with every success or failure event so the report names the window that hosted the
        /// video.
        /// </summary>
        private SharjahEventProxy.WindowType _windowType = SharjahEventProxy.WindowType.None;

        /// <summary>
        /// Ensures SendPlaySuccess is sent only once per play cycle; Reset and Replay clear it.
        /// </summary>
        private bool _isShowSuccess;

        /// <summary>
        /// Passed to Coro.Wait in WaitOutOfTime; the default is 1.
        /// </summary>
        private int _timeOut = 1;

        protected override void Initialize()
        {
            base.Initialize();
            
            // The whole widget acts as a button; the click is forwarded to the callback given to
            // Init.
            Self_Button.onClick.AddListener(ClickButton);
            
            // Both texture targets start hidden and are shown only when their clip starts playing.
            ShowImg.SetActive(false);
            LoopImg.SetActive(false);
            
            _refObj = new SObjectInternal();
        }
        
        private void ClickButton()
        {
            _clickCallback?.Invoke();  
        }

        /// <summary>
        /// The value is read when the next timeout coroutine starts, so call this before Init or
        /// Replay for it to take effect.
        /// </summary>
        public void SetTimeOut(int time)
        {
            _timeOut = time;
        }

        /// <summary>
        /// async void, so the caller cannot await it; the outcome arrives only through the three
        /// callbacks and the reported events. Reset runs first so that flags, textures and
        /// listeners left by a previous run do not leak into this one.
        /// </summary>
        public async void Init(string showUrl, string loopUrl, bool isUseCache, SharjahEventProxy.WindowType type, Action failCallback, Action clickCallback, Action successCallback = null)
        {
            Reset();
            
            _clickCallback = clickCallback;
            _failCallback = failCallback;
            _successCallback = successCallback;
            _windowType = type;
            
            // Only a call with both URLs empty fails at once; if one is empty, that side is marked
            // as failed later in the prepare step and the other clip plays alone.
            if (StringExtention.IsNullOrEmpty(showUrl) && StringExtention.IsNullOrEmpty(loopUrl))
            {
                Log.Info("----视频播放错误, url为空----", Color.red);
                _failCallback?.Invoke();
                Reset();
                SendPlayFailed("视频配置错误");
                return;
            }

            // The timeout starts before any loading, so slow cache lookups count against it too.
            StartCheckOutTime();
            
            if (isUseCache)
            {
                Log.Info("----弹窗视频播放: 加载缓存视频:----", Color.green);
                var proxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
                // Resolves both URLs in parallel; SuppressCancellationThrow wraps the outcome in a
                // tuple whose Item2 holds the two paths, in the order show, loop.
                var result = await UniTask.WhenAll(new[] { proxy.GetServerFilePath(showUrl), proxy.GetServerFilePath(loopUrl) }).SuppressCancellationThrow();
                var result2 = result.Item2;
                // The widget may have been disposed during the await, so nothing below may touch
                // its objects.
                if (IsDisposed)
                {
                    return;
                }
                if (StringExtention.IsNullOrEmpty(result2[0]) && StringExtention.IsNullOrEmpty(result2[1]))
                {
                    Log.Error("----视频播放错误, 缓存url为空----");
                    _failCallback?.Invoke();
                    Reset();
                    SendPlayFailed("视频播放错误");
                    return;
                }

                // If the timeout fired during the lookup, failure has already been reported, so
                // this returns without invoking any callback.
                if (_isOutOfTime)
                {
                    return;
                }
                
                _showUrl = result2[0];
                _loopUrl = result2[1];
                _saveShowUrl = _showUrl;
                _saveLoopUrl = _loopUrl;
                // The player backend is chosen here; the non-cached branch below uses the same
                // rule.
                if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall())
                {
                    PrepareVideo(); 
                }
                else
                {
                    PrepareVideoAVPro();
                }
            }
            else
            {
                _showUrl = showUrl;
                _loopUrl = loopUrl;
                _saveShowUrl = _showUrl;
                _saveLoopUrl = _loopUrl;
                if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall())
                {
                    PrepareVideo(); 
                }
                else
                {
                    PrepareVideoAVPro();
                }
            }
        }

        /// <summary>
        /// Restarts the timeout from zero, removing any coroutine still pending so that only one
        /// timer is live.
        /// </summary>
        private void StartCheckOutTime()
        {
            _isOutOfTime = false;
            StopWaitCor();
            _waitTimeOutCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, WaitOutOfTime());
        }

        protected void StopWaitCor()
        {
            if (_waitTimeOutCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_waitTimeOutCor);
            }
        }
        
        /// <summary>
        /// If no setup or first-frame callback calls StopWaitCor within _timeOut, this marks the
        /// widget as timed out and reports failure.
        /// </summary>
        private System.Collections.IEnumerator WaitOutOfTime()
        {
            yield return Coro.Wait(_timeOut);
            _isOutOfTime = true;
            Log.Info("-----视频加载超时-----");
            _failCallback?.Invoke();
            SendPlayFailed("视频加载超时");
        }

        /// <summary>
        /// Fails only when both clips are unusable; a single error lets the other clip carry on.
        /// Reset also stops the timeout, so failure is not reported a second time by the timer.
        /// </summary>
        private bool CheckAllError()
        {
            if (_isLoopPlayError && _isShowPlayError)
            {
                Log.Error("----视频播放错误, 播放失败----");
                _failCallback?.Invoke();
                Reset();
                SendPlayFailed("视频播放错误");
                return true;
            }

            return false;
        }

        private void StopShowVideo()
        {
            _isShowPlayFinish = true;
        }
        
        /// <summary>
        /// Called both when the intro ends or fails and when the loop becomes ready; whichever
        /// happens last starts the loop, and an earlier call returns without doing anything.
        /// </summary>
        private void CheckPlayLoopVideo()
        {
            if (_isShowPlayError || _isShowPlayFinish)
            {
                if (_isUseAVPro)
                {
                    PlayLoopVideoAVPro();
                }
                else
                {
                    PlayLoopVideo();
                }
            }
        }

        /// <summary>
        /// If a live URL is still set (loading was pending) or AVPro is in use, both saved URLs are
        /// restored and fully prepared again under a new timeout. Otherwise, with Unity players
        /// whose clips have both loaded or failed and cleared their URLs, the existing prepared
        /// players are rewound instead.
        /// </summary>
        public void Replay()
        {
            _isShowSuccess = false;
            if (!StringExtention.IsNullOrEmpty(_showUrl) || !StringExtention.IsNullOrEmpty(_loopUrl) || _isUseAVPro)
            {
                _showUrl = _saveShowUrl;
                _loopUrl = _saveLoopUrl;
                StartCheckOutTime();
                if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall())
                {
                    PrepareVideo();
                }
                else
                {
                    PrepareVideoAVPro();
                }
            }
            else
            {
                if (!_isUseAVPro)
                {
                    ReplayVideoPlayer();
                }
            }
        }

        public void Stop()
        {
            if (_isUseAVPro)
            {
                StopAVPro();
            }
            else
            {
                StopVideoPlayer();
            }
        }
        
        /// <summary>
        /// Clears per-run state; the backend-specific reset is skipped when the GameObject is gone,
        /// which happens during teardown.
        /// </summary>
        private void Reset()
        {
            _isShowPlayFinish = false;
            _isOutOfTime = false;
            _showUrl = null;
            _loopUrl = null;
            if (null != gameObject)
            {
                if (_isUseAVPro)
                {
                    ResetAVPro();
                }
                else
                {
                    ResetVideoPlayer();
                }
            }
            StopWaitCor();
            _isShowSuccess = false;
        }

        private void RemoveListener()
        {
            if (_isUseAVPro)
            {
                RemoveListenerAVPro();
            }
            else
            {
                RemoveListenerVideoPlayer();
            }
        }
        
        /// <summary>
        /// Unhooks player events and button listeners so callbacks cannot reach a disposed widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _refObj?.Dispose();
            RemoveListener();
            if(null != Self_Button)
            {
                Self_Button.onClick.RemoveAllListeners();
            }
        }

        #region 视频操作

        /// <summary>
        /// Prepares both clips at once: the intro plays as soon as its texture is ready, and the
        /// loop is paused on its first texture until it is needed. A missing URL marks that side as
        /// failed right away.
        /// </summary>
        private void PrepareVideo()
        {
            if (!StringExtention.IsNullOrEmpty(_showUrl))
            {
                ShowVideo.SetActive(true);
                ShowVideo_TransparentVideoPlayer.Initialize(_showUrl);
                ShowVideo_TransparentVideoPlayer.OnSetupTexture += ShowVideoSetUpTexture;
                ShowVideo_TransparentVideoPlayer.Player.errorReceived += ShowVideoError;
                // Only the intro subscribes to loopPointReached, because its end is what hands
                // over to the loop.
                ShowVideo_TransparentVideoPlayer.Player.loopPointReached += ShowVideoFinished;
            }
            else
            {
                _isShowPlayError = true;
            }

            if (!StringExtention.IsNullOrEmpty(_loopUrl))
            {
                LoopVideo.SetActive(true);
                LoopVideo_TransparentVideoPlayer.Initialize(_loopUrl);
                LoopVideo_TransparentVideoPlayer.OnSetupTexture += LoopVideoSetUpTexture;
                LoopVideo_TransparentVideoPlayer.Player.errorReceived += LoopVideoError;    
            }
            else
            {
                _isLoopPlayError = true;
            }
        }

        private void LoopVideoStarted(VideoPlayer source)
        {
            LoopImg.SetActive(true);
        }
        
        private void ShowVideoStarted(VideoPlayer source)
        {
            ShowImg.SetActive(true);
        }

        /// <summary>
        /// The loop's first texture: the timeout stops, the loop is marked ready and paused so it
        /// does not run behind the intro, and it starts at once if the intro has already finished
        /// or failed.
        /// </summary>
        private void LoopVideoSetUpTexture(Texture tex)
        {
            _loopUrl = null;
            StopWaitCor();
            if (_isOutOfTime)return; 
            _isLoopReady = true;
            LoopImg_RawImage.texture = tex;
            LoopVideo_TransparentVideoPlayer.Player.Pause();
            
            CheckPlayLoopVideo();
        }

        private void LoopVideoError(VideoPlayer source, string message)
        {
            _loopUrl = null;
            _isLoopPlayError = true;
            Log.Error($"loop video Error: {message}");
            CheckAllError();
        }
        
        /// <summary>
        /// An intro error falls through to the loop unless the loop has failed too, in which case
        /// CheckAllError reports total failure.
        /// </summary>
        private void ShowVideoError(VideoPlayer source, string message)
        {
            _showUrl = null;
            _isShowPlayError = true;
            Log.Error($"show video Error: {message}");
            StopShowVideo();
            if (!CheckAllError())
            {
                // Called directly rather than through CheckPlayLoopVideo, because _isShowPlayError
                // was just set.
                PlayLoopVideo();
            }
        }

        /// <summary>
        /// The intro's first texture: the timeout stops and the intro starts playing, and this
        /// counts as success for the callback and the report.
        /// </summary>
        private void ShowVideoSetUpTexture(Texture tex)
        {
            _showUrl = null;
            StopWaitCor();
            if (_isOutOfTime)return; 
            ShowImg_RawImage.texture = tex;
            ShowVideo_TransparentVideoPlayer.Play();
            ShowImg.SetActive(true);
            if (_successCallback != null)
            {
                _successCallback();
                _successCallback = null;
            }

            if (!_isShowSuccess)
            {
                SendPlaySuccess();
                _isShowSuccess = true;
            }
        }

        private void ShowVideoFinished(VideoPlayer source)
        {
            StopShowVideo();
            CheckPlayLoopVideo();
        }

        /// <summary>
        /// Waits in 100 ms steps for the loop to become ready, and stops waiting if the widget is
        /// disposed or the loop fails. The loop is then rewound to 0 and shown in place of the
        /// intro.
        /// </summary>
        private async void PlayLoopVideo()
        {
            if (_isLoopPlayError)
            {
                return;
            }

            if (!_isLoopReady)
            {
                Log.Info("出现视频播放完后, 循环视频还没准备好");
            }
            
            while (!_isLoopReady)
            {
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (IsDisposed || _isLoopPlayError)
                {
                    return;
                }
            }
            
            LoopVideo_TransparentVideoPlayer.Player.time = 0;
            LoopVideo_TransparentVideoPlayer.Play();
            LoopImg.SetActive(true);
            ShowImg.SetActive(false);
            if (_successCallback != null)
            {
                _successCallback();
                _successCallback = null;
            }

            if (!_isShowSuccess)
            {
                SendPlaySuccess();
                _isShowSuccess = true;
            }
        }
        
        /// <summary>
        /// Replays without reloading. If the intro is prepared, it restarts from time 0 and the
        /// loop is rewound and paused until the intro finishes again. If only the loop is prepared,
        /// the loop plays on its own.
        /// </summary>
        private void ReplayVideoPlayer()
        {
            if (ShowVideo_TransparentVideoPlayer.IsPrepared)
            {
                _isShowPlayFinish = false;
                ShowVideo_TransparentVideoPlayer.Player.time = 0;
                ShowVideo_TransparentVideoPlayer.Player.Play();
                // Removing the handler before adding it keeps a single subscription across
                // repeated replays; the image is shown only once playback has started.
                ShowVideo_TransparentVideoPlayer.Player.started -= ShowVideoStarted;
                ShowVideo_TransparentVideoPlayer.Player.started += ShowVideoStarted;
                if (LoopVideo_TransparentVideoPlayer.IsPrepared)
                {
                    LoopVideo_TransparentVideoPlayer.Player.time = 0;
                    LoopVideo_TransparentVideoPlayer.Pause();
                }
            }
            else if(LoopVideo_TransparentVideoPlayer.IsPrepared)
            {
                LoopVideo_TransparentVideoPlayer.Player.started -= LoopVideoStarted;
                LoopVideo_TransparentVideoPlayer.Player.started += LoopVideoStarted;
                LoopVideo_TransparentVideoPlayer.Player.Play();
            }
        }
        
        /// <summary>
        /// Hides both images and pauses the loop if it is prepared.
        /// </summary>
        private void StopVideoPlayer()
        {
            ShowImg.SetActive(false);
            LoopImg.SetActive(false);
            if (LoopVideo_TransparentVideoPlayer.IsPrepared)
            {
                LoopVideo_TransparentVideoPlayer.Pause();
            }
        }
        
        /// <summary>
        /// Clears the Unity-player flags and textures, then drops the listeners, which also clears
        /// both TransparentVideoPlayers.
        /// </summary>
        private void ResetVideoPlayer()
        {
            _isShowPlayError = false;
            _isLoopPlayError = false;
            _isLoopReady = false;
            ShowImg.SetActive(false);
            LoopImg.SetActive(false);
            ShowImg_RawImage.texture = null;
            LoopImg_RawImage.texture = null;
            RemoveListener();
        }

        /// <summary>
        /// Each part is null-checked, because this also runs from OnDispose, when the components
        /// may already be gone.
        /// </summary>
        private void RemoveListenerVideoPlayer()
        {
            if (null != ShowVideo_TransparentVideoPlayer)
            {
                ShowVideo_TransparentVideoPlayer.OnSetupTexture -= ShowVideoSetUpTexture;
                if (null != ShowVideo_TransparentVideoPlayer.Player)
                {
                    ShowVideo_TransparentVideoPlayer.Player.errorReceived -= ShowVideoError;
                    ShowVideo_TransparentVideoPlayer.Player.loopPointReached -= ShowVideoFinished;
                    ShowVideo_TransparentVideoPlayer.Player.started -= ShowVideoStarted;
                }
                
                ShowVideo_TransparentVideoPlayer.Clear();
            }
            if (null != LoopVideo_TransparentVideoPlayer)
            {
                LoopVideo_TransparentVideoPlayer.OnSetupTexture -= LoopVideoSetUpTexture;
                if (null != LoopVideo_TransparentVideoPlayer.Player)
                {
                    LoopVideo_TransparentVideoPlayer.Player.errorReceived -= LoopVideoError;
                    LoopVideo_TransparentVideoPlayer.Player.started -= LoopVideoStarted;    
                }
                LoopVideo_TransparentVideoPlayer.Clear();
            }
        }

        #endregion
        
        #region 视频操作-AVPro
        

        /// <summary>
        /// The AVPro version of PrepareVideo. It sets _isUseAVPro first, so later Stop, Reset and
        /// RemoveListener calls take the AVPro branch even when this returns early because of a
        /// timeout.
        /// </summary>
        private void PrepareVideoAVPro()
        {
            _isUseAVPro = true;
            if (_isOutOfTime)
            {
                return;
            }
            try
            {
                ResetAVPro();

                _isShowPlayFinish = false;
                _isLoopPlayingAVPro = false;
                _isStartPlayingAVPro = false;
                
                if (!StringExtention.IsNullOrEmpty(_showUrl))
                {
                    gameObject.SetActive(true);
                    ShowVideoAVPro.SetActive(true);
                    // Event listeners are added only when the MediaPlayer is first fetched, so
                    // repeated prepares do not stack handlers.
                    if (null == _showPlayer)
                    {
                        _showPlayer = ShowVideoAVPro.GetComponent<MediaPlayer>();
                        _showPlayer.Events.AddListener(ShowVideoMediaPlayerEvents);
                    }
                    _showPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL,_showUrl);
                    _showPlayer.AudioMuted = true;
                }
                else
                {
                    _isShowPlayError = true;
                }

                if (StringExtention.IsNullOrEmpty(_loopUrl))
                {
                    _isLoopPlayError = true;
                }
                else
                {
                    LoopVideoAVPro.SetActive(true);
                    if (null == _loopPlayer)
                    {
                        _loopPlayer = LoopVideoAVPro.GetComponent<MediaPlayer>();
                        _loopPlayer.Events.AddListener(LoopVideoMediaPlayerEvents);
                    }
                    _loopPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL,_loopUrl);
                    _loopPlayer.AudioMuted = true;
                    // AutoStart is off so that the loop opens but does not run until
                    // PlayLoopVideoAVPro starts it.
                    _loopPlayer.AutoStart = false;
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
                gameObject.SetActive(false);
            }
        }

        private void ShowVideoMediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (IsDisposed) return; 
            switch (eventType)
            {
                // The intro's first frame: the timeout stops and the shared display is pointed at
                // the intro player. The _isStartPlayingAVPro guard limits this block to one run
                // per prepare.
                case MediaPlayerEvent.EventType.FirstFrameReady:
                {
                    StopWaitCor();
                    if (_isStartPlayingAVPro)
                    {
                        break;
                    }
                    _isStartPlayingAVPro = true;
                    _showUrl = null;
                    if (_isOutOfTime)return; 
                    ShowVideoAVPro.SetActive(true);
                    gameObject.SetActive(true);
                    
                    if (_display == null)
                    {
                        _display = AVProDisplay.GetComponent<DisplayUGUI>();    
                    }
                    AVProDisplay.SetActive(true);
                    _display.Player = player;
                    _display.enabled = true;   
                    
                    if (_successCallback != null)
                    {
                        _successCallback();
                        _successCallback = null;
                    }

                    if (!_isShowSuccess)
                    {
                        SendPlaySuccess();
                        _isShowSuccess = true;
                        // After the first success, a 300 ms check confirms that the intro is
                        // really advancing.
                        CheckPlaying("showVideo");
                    }
                    Log.Info("start 播放开始0", Color.cyan);
                    break;
                }
                // Same fallback as the Unity path: mark the intro as failed and move to the loop
                // unless both have failed.
                case MediaPlayerEvent.EventType.Error:
                {
                    _showUrl = null;
                    _isShowPlayError = true;
                    Log.Info("开始视频播放出错");
                    StopShowVideo();
                    if (!CheckAllError())
                    {
                        PlayLoopVideoAVPro();
                    }

                    break;
                }
                case MediaPlayerEvent.EventType.FinishedPlaying:
                {
                    Log.Info("start 播放结束", Color.cyan);
                    StopShowVideo();
                    CheckPlayLoopVideo();
                    break;    
                }
            }
        }
        
        private void LoopVideoMediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (IsDisposed) return; 
            switch (eventType)
            {
                // The loop's first frame, which is ignored once the loop is already playing. It
                // pauses the loop and marks it ready, then starts it if the intro is done.
                case MediaPlayerEvent.EventType.FirstFrameReady:
                {
                    if (_isLoopPlayingAVPro)
                    {
                        break;
                    }
                    _loopUrl = null;
                    StopWaitCor();
                    if (_isOutOfTime)return; 
                    _isLoopReady = true;
                    player.Pause();
                    CheckPlayLoopVideo();

                    Log.Info("FirstFrameReady", Color.cyan);
                    break;
                }
                case MediaPlayerEvent.EventType.Error:
                {
                    Log.Info($"循环视频播放出错：{eventType.ToString()} - {errorCode.ToString()}");
                    _loopUrl = null;
                    _isLoopPlayError = true;
                    CheckAllError();
                    break;
                }
                // After a seek, a loop that is not yet playing is paused again and rechecked, so a
                // seek cannot leave it running behind the intro.
                case MediaPlayerEvent.EventType.FinishedSeeking:
                {
                    if (!_isLoopPlayingAVPro)
                    {
                        if (_display != null)
                        {
                            AVProDisplay.SetActive(true);
                        }
                        player.Pause();
                        CheckPlayLoopVideo();
                    }

                    break;    
                }
            }
        }

        /// <summary>
        /// Waits for the loop to become ready in the same way as PlayLoopVideo, then sets
        /// _isLoopPlayingAVPro before Play so that the loop's own FirstFrameReady events are
        /// ignored. Looping is turned on here, and the display switches from the intro player to
        /// the loop player.
        /// </summary>
        private async void PlayLoopVideoAVPro()
        {
            Log.Info($"PlayLoopVideoAVPro: {_isLoopPlayError}", Color.cyan);
            if (_isLoopPlayError)
            {
                return;
            }

            if (!_isLoopReady)
            {
                Log.Info("出现视频播放完后, 循环视频还没准备好");
            }

            while (!_isLoopReady)
            {
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (IsDisposed || _isLoopPlayError)
                {
                    return;
                }
            }
            
            Log.Info("loop 播放", Color.cyan);
            _isLoopPlayingAVPro = true;
            if (null == _loopPlayer)
            {
                _loopPlayer = LoopVideoAVPro.GetComponent<MediaPlayer>();
            }
            _loopPlayer.Pause();
            _loopPlayer.Loop = true;
            
            if (null == _display)
            {
                _display = AVProDisplay.GetComponent<DisplayUGUI>();    
            }
            _display.Player = _loopPlayer;
            
            _loopPlayer.Play();

            AVProDisplay.SetActive(true);
            LoopVideoAVPro.SetActive(true);
            _display.enabled = true;   
            if (_successCallback != null)
            {
                _successCallback();
                _successCallback = null;
            }
            
            if (!_isShowSuccess)
            {
                SendPlaySuccess();
                _isShowSuccess = true;
                // This runs only when the intro never reported success, for example when it was
                // missing or failed, so the playback check then covers the loop.
                CheckPlaying("hideVideo");
            }
        }

        private void ReplayAVPro()
        {
            _isShowPlayFinish = false;
            _isLoopPlayingAVPro = false;
            _isStartPlayingAVPro = false;
            LoopVideoAVPro.SetActive(false);
            AVProDisplay.SetActive(false);
            if (null != _showPlayer)
            {
                _showPlayer.Rewind(true);
                _showPlayer.Pause();
                _showPlayer.Control.Seek(0);
                _display.Player = _showPlayer;
                _display.enabled = true;
                _showPlayer.Play();
                
                Log.Info("start 播放", Color.cyan);
            }

            if (null != _loopPlayer)
            {
                if (Sys.Perf.Overall == Sys.PerfLevel.Low)
                {
                    Log.Info("低端机 重新loop视频, 不然来不及定位到点");
                    LoopVideoAVPro.SetActive(true);
                    if (null == _loopPlayer)
                    {
                        _loopPlayer = LoopVideoAVPro.GetComponent<MediaPlayer>();
                        _loopPlayer.Events.AddListener(LoopVideoMediaPlayerEvents);
                    }
                    _loopUrl = _saveLoopUrl;
                    _loopPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL,_loopUrl);
                    _loopPlayer.AudioMuted = true;
                    _loopPlayer.AutoStart = false;
                }
                else
                {
                    if (_display.Player == _loopPlayer)
                    {
                        _display.Player = null;
                        AVProDisplay.SetActive(false);    
                    }
                    LoopVideoAVPro.SetActive(true);
                    _loopPlayer.Loop = false;
                    _loopPlayer.Rewind(true);
                    _loopPlayer.Pause();
                    _loopPlayer.Control.Seek(0);
                    _loopPlayer.Play();    
                }
            }
        }

        /// <summary>
        /// Hides the display and detaches its player; the players themselves are not paused here.
        /// </summary>
        private void StopAVPro()
        {
            AVProDisplay.SetActive(false);
            if (null != _display)
            {
                _display.Player = null;
            }
        }
        
        /// <summary>
        /// Clears the display binding and hides all three AVPro objects, then clears the flags
        /// shared with the Unity path.
        /// </summary>
        private void ResetAVPro()
        {
            if (null != _display)
            {
                _display.enabled = false;
                _display.CurrentMediaPlayer = null;
                _display.Player = null;
            }
            AVProDisplay.SetActive(false);
            ShowVideoAVPro.SetActive(false);
            LoopVideoAVPro.SetActive(false);

            _isLoopPlayingAVPro = false;
            _isStartPlayingAVPro = false;
            _isShowPlayError = false;
            _isLoopPlayError = false;
            _isLoopReady = false;
        }

        /// <summary>
        /// Removes every listener from both players, including those added in PrepareVideoAVPro.
        /// </summary>
        private void RemoveListenerAVPro()
        {
            if (null != _showPlayer)
            {
                _showPlayer.Events.RemoveAllListeners();
            }
            if (null != _loopPlayer)
            {
                _loopPlayer.Events.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Detects a player that reports playing while its time stands still. The current time is
        /// sampled, then sampled again 300 ms later; an increase of less than 0.01 while IsPlaying
        /// is true, for example 1.200 then 1.205, a gain of 0.005, sends a failure event. Neither
        /// the fail callback nor Reset is called.
        /// </summary>
        private async void CheckPlaying(string source)
        {
            if (_display == null || _display.Player == null)
            {
                return;
            }
            var time = _display.Player.Control.GetCurrentTime();
            await UniTask.Delay(300).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            // Both are checked again, because the display or its player may have changed during
            // the delay.
            if (_display != null && _display.Player != null)
            {
                if(_display.Player.Control.IsPlaying() && _display.Player.Control.GetCurrentTime() - time < 0.01f)
                {
                    Log.Error($"检测到视频没有正常播放: {source}");
                    SendPlayFailed("视频播放错误");
                }    
            }
        }
        #endregion

        #region 上报事件

        /// <summary>
        /// Success and failure use the same proxy call and differ only in the text sent with it.
        /// </summary>
        private void SendPlaySuccess()
        {
            var proxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            proxy.SendPopLoading(_windowType, "成功");
        }

        private void SendPlayFailed(string failReason)
        {
            var proxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            proxy.SendPopLoading(_windowType, failReason);
        }

        #endregion
        /// <summary>
        /// Wraps an existing transform; the child references are filled in by InitFinder.
        /// </summary>
        public VideoPopWidget(Transform transform) : base(transform)
        {

        }

        protected VideoPopWidget(Transform transform, object parent) : base(transform, parent)
        {

        }

        public Button Self_Button { get; private set; }

        public GameObject ShowImg { get; private set; }

        public RawImage ShowImg_RawImage { get; private set; }

        public GameObject LoopImg { get; private set; }

        public RawImage LoopImg_RawImage { get; private set; }

        public GameObject AVProDisplay { get; private set; }
        
        public GameObject ShowVideo { get; private set; }

        public TransparentVideoPlayer ShowVideo_TransparentVideoPlayer { get; private set; }

        public GameObject LoopVideo { get; private set; }

        public TransparentVideoPlayer LoopVideo_TransparentVideoPlayer { get; private set; }

        public GameObject ShowVideoAVPro { get; private set; }
        
        public GameObject LoopVideoAVPro { get; private set; }

        /// <summary>
        /// Binds the child objects by name under this transform; the rest of the widget expects
        /// each of these names to exist in the prefab.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // The button sits on the root transform itself, so tapping anywhere on the widget
            // triggers ClickButton.
            Self_Button = transform.GetComponent<Button>();
            ShowImg = FindObject("ShowImg", this.transform);
            ShowImg_RawImage = ShowImg.GetComponent<RawImage>();
            LoopImg = FindObject("LoopImg", this.transform);
            LoopImg_RawImage = LoopImg.GetComponent<RawImage>();
            AVProDisplay = FindObject("AVProDisplay", this.transform);
            ShowVideo = FindObject("ShowVideo", this.transform);
            // Each TransparentVideoPlayer is taken from its child object and is used only on the
            // Unity VideoPlayer path.
            ShowVideo_TransparentVideoPlayer = ShowVideo.GetComponent<TransparentVideoPlayer>();
            LoopVideo = FindObject("LoopVideo", this.transform);
            LoopVideo_TransparentVideoPlayer = LoopVideo.GetComponent<TransparentVideoPlayer>();
            // These two hold the AVPro MediaPlayers, which PrepareVideoAVPro fetches lazily with
            // GetComponent.
            ShowVideoAVPro = FindObject("ShowVideoAVPro", this.transform);
            LoopVideoAVPro = FindObject("LoopVideoAVPro", this.transform);
        }

    }
}
