/*
 * Plays the VIP boss intro video once, fades the window's mask, and then closes the window. On
 * registration it picks one of two players: Unity's VideoPlayer drawing into a RawImage through a
 * temporary RenderTexture, or an AVPro MediaPlayer. The player's prepare, first-frame, end and
 * error callbacks all flow into PlayVideo or PlayOver. Two DOTween timers cover callbacks that
 * never arrive, and a polling loop skips the video if it never prepares. Shared flags keep
 * PlayOver's closing work and the finish notification from repeating.
 */
using App.Main;
using App.Main.TinyModule.Video;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using RenderHeads.Media.AVProVideo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static XPI.Sys;
using EventType = RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType;
using MediaPlayer = RenderHeads.Media.AVProVideo.MediaPlayer;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_StoryMapVipDisplayBossMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_StoryMapVipDisplayBossMediator";

        private readonly UI_Wnd_StoryMapVipDisplayBossView _view;
        /// <summary>
        /// _isPrepared, _isStartVideo and _isPlayOver track prepare, play and finish. Close clears
        /// the first two and sets the last, which blocks any later playback and repeat finishing.
        /// </summary>
        private bool _isStartVideo;
        private bool _isPlayOver;
        private bool _isPrepared;
        private bool _isNeedPlay;
        private Tween _loadFailTween;
        private Tween _playOverTween;
        private bool _isVideoPlayer;
        /// <summary>
        /// Guards the "show_vip_display_boss_finish" notification so listeners receive it at most
        /// once.
        /// </summary>
        private bool _hasSendCmd;

        private SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// Adds up the waiting time of PlayVideoCheck. Once it reaches _maxWaitDelay, the video is
        /// skipped.
        /// </summary>
        private float _checkTimer = 0f;
        private const float _checkDelay = 0.2f;
        private const float _maxWaitDelay = 3f;

        public UI_Wnd_StoryMapVipDisplayBossMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_StoryMapVipDisplayBossView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered()
        {
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>();
            // The wait loop starts before either player is set up, so its 3-second budget also
            // covers opening the file.
            PlayVideoCheck();
            // Harmony and preinstall builds use Unity's VideoPlayer; all others use AVPro.
            _isVideoPlayer = ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall();
            if (_isVideoPlayer)
            {
                var videoPlayer = _view.VideoPlayer_VideoPlayer;
                videoPlayer.gameObject.SetActive(true);
                videoPlayer.loopPointReached += OnVideoEnd;
                videoPlayer.errorReceived += OnErrorReceived;
                videoPlayer.prepareCompleted += OnPrepareCompleted;
                var uri = AppCore.Res.GetStaticAssetPath("vipboss.seg/video/vipdisplayboss.mp4");
                // A missing asset path ends the flow at once through PlayOver, so the window still
                // fades and closes.
                if (uri == null)
                {
                    Log.Error("vipBoss视频损坏或丢失");
                    PlayOver();
                    return;
                }

                videoPlayer.url = uri;
                // Prepare runs asynchronously. prepareCompleted later calls SeFinishedLoading,
                // which starts playback.
                videoPlayer.Prepare();
                SetupTexture();
            }
            else
            {
                var mediaPlayer = _view.MediaPlayer_MediaPlayer;
                mediaPlayer.Events.AddListener(MediaPlayerEvents);
                mediaPlayer.gameObject.SetActive(true);
                if (!AppCore.OpenMedia(mediaPlayer, "vipboss.seg/video/vipdisplayboss.mp4", true))
                {
                    Log.Error("vipBoss视频损坏或丢失");
                    PlayOver();
                    return;
                }

                // With AutoStart off, AVPro only plays when PlayVideo calls Play after
                // FirstFrameReady.
                mediaPlayer.AutoOpen = false;
                mediaPlayer.AutoStart = false;
            }

            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// Polls every 0.2 s while the asset utility reports no loading in progress. It stops once
        /// the video prepares, starts or finishes, or the mediator is destroyed. After about 3 s
        /// with none of these, it calls PlayOver(true), which reports the skip. If loading is in
        /// progress at a check, the loop ends without skipping.
        /// </summary>
        private async void PlayVideoCheck()
        {
            try
            {
                if (!AppCore.Facade.GetProxy<AssetUtilityProxy>().CheckIsLoading())
                {
                    bool isCanceled = await UniTask.DelaySeconds(_checkDelay).SuppressCancellationThrow();
                    if (Destroyed || isCanceled || _isPrepared || _isPlayOver || _isStartVideo)
                    {
                        return;
                    }

                    _checkTimer += _checkDelay;
                    if (_checkTimer < _maxWaitDelay)
                    {
                        PlayVideoCheck();
                    }
                    else
                    {
                        PlayOver(true);
                    }
                }
            } catch (Exception e) {
                Log.Error(e.Message);
            }
        }

        /// <summary>
        /// Detaches the player callbacks. For VideoPlayer it also clears the url.
        /// </summary>
        public override void OnRemove()
        {
            if (_isVideoPlayer)
            {
                var videoPlayer = _view.VideoPlayer_VideoPlayer;
                if (videoPlayer == null) return;
                videoPlayer.url = null;
                videoPlayer.loopPointReached -= OnVideoEnd;
                videoPlayer.errorReceived -= OnErrorReceived;
            }
            else
            {
                _view.MediaPlayer_MediaPlayer.Events.RemoveListener(MediaPlayerEvents);
                _view.MediaPlayer_MediaPlayer.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            }
        }

        /// <summary>
        /// obj is the pause flag. True pauses, false resumes, and both only act once the video has
        /// started.
        /// </summary>
        private void OnApplicationPause(object obj)
        {
            if ((bool)obj)
            {
                PauseVideo();
            }
            else
            {
                ContinueVideo();
            }
        }

        private void OnVideoEnd(VideoPlayer source)
        {
            PlayOver();
        }

        private void OnErrorReceived(VideoPlayer source, string message)
        {
            Log.Info("视频播放失败:" + message, Color.yellow);
            LoadFail();
        }

        private void OnPrepareCompleted(VideoPlayer source)
        {
            SeFinishedLoading();
        }

        /// <summary>
        /// Picks the render size from Perf.Overall: Low gives 640x360 with no MSAA, Mid gives
        /// 960x540 with 2x, and any other level gives 1920x1080 with 4x. The texture is shared by
        /// the VideoPlayer and the RawImage.
        /// </summary>
        private void SetupTexture()
        {
            if (_isPlayOver) return;

            RenderTexture rt = null;
            switch (Perf.Overall)
            {
                case PerfLevel.Low:
                    rt = RenderTexture.GetTemporary(640, 360, 24, RenderTextureFormat.ARGB32);
                    rt.antiAliasing = 1;
                    break;
                case PerfLevel.Mid:
                    rt = RenderTexture.GetTemporary(960, 540, 24, RenderTextureFormat.ARGB32);
                    rt.antiAliasing = 2;
                    break;
                default:
                    rt = RenderTexture.GetTemporary(1920, 1080, 24, RenderTextureFormat.ARGB32);
                    rt.antiAliasing = 4;
                    break;
            }

            rt.filterMode = FilterMode.Bilinear;
            rt.wrapMode = TextureWrapMode.Repeat;

            // Clears the new texture to white so the RawImage shows white, not leftover pooled
            // content, until the first frame.
            Graphics.SetRenderTarget(rt);
            GL.PushMatrix();
            GL.Clear(true, true, Color.white);
            GL.PopMatrix();
            _view.VideoPlayer_VideoPlayer.targetTexture = rt;
            _view.VideoView_RawImage.texture = rt;
        }

        /// <summary>
        /// Maps AVPro events onto the same paths VideoPlayer uses: end to PlayOver, first frame to
        /// SeFinishedLoading, error to LoadFail.
        /// </summary>
        private void MediaPlayerEvents(MediaPlayer mediaPlayer, EventType eventType, ErrorCode errorCode)
        {
            switch (eventType)
            {
                case EventType.FinishedPlaying:
                    PlayOver();
                    break;
                case EventType.FirstFrameReady:
                    SeFinishedLoading();
                    break;
                case EventType.Error:
                    LoadFail();
                    break;
            }
        }

        private void SeFinishedLoading()
        {
            _isPrepared = true;
            PlayVideo();
        }

        /// <summary>
        /// Runs only after preparation and before finishing. It pauses background music, which
        /// DoOver later resumes, and arms both safety timers.
        /// </summary>
        private void PlayVideo()
        {
            if (_isPlayOver)
            {
                return;
            }

            if (!_isPrepared)
                return;


            SendNotification("audioplaymanagercmds_pause_bgm");
            StartCheckFailTween();
            StartCheckOverTween();
            _isStartVideo = true;
            if (_isVideoPlayer)
            {
                _view.VideoPlayer_VideoPlayer.Play();
                var canvasSize = AppCore.UI.UICanvas.GetRectTransform().sizeDelta;
                float ratio = 16f / 9f;
                // Sizes the view at 16:9 to cover the canvas, cropping the overflow. A 2400x1080
                // canvas (2.22 > 1.78) gives 2400x1350; a 1024x768 canvas gives about 1365x768.
                if (canvasSize.x / canvasSize.y > ratio)
                {
                    var size = new Vector2(canvasSize.x, canvasSize.x / ratio);
                    _view.VideoView_RectTransform.sizeDelta = size;
                }
                else
                {
                    var size = new Vector2(canvasSize.y * ratio, canvasSize.y);
                    _view.VideoView_RectTransform.sizeDelta = size;
                }
                _view.VideoView.SetActive(true);
            }
            else
            {
                _view.MediaPlayer_MediaPlayer.Play();
                _view.IconVideo.SetActive(true);
            }
        }

        /// <summary>
        /// Three seconds after playback starts, ends the flow if the active player still isn't
        /// playing. SetLink ties the tween's lifetime to the player object.
        /// </summary>
        private void StartCheckFailTween()
        {
            var mediaPlayer = _view.MediaPlayer_MediaPlayer;
            var videoPlayer = _view.VideoPlayer_VideoPlayer;

            GameObject target = _isVideoPlayer ? videoPlayer.gameObject : mediaPlayer.gameObject;
            _loadFailTween = DOTween.Sequence()
                .AppendInterval(3f)
                .AppendCallback(() =>
                {
                    if (_isVideoPlayer)
                    {
                        if (!videoPlayer.isPlaying)
                        {
                            Log.Info("监听 VideoPlayer【加载失败】失效,走的保护检测", Color.cyan);
                            LoadFail();
                        }
                    }
                    else
                    {
                        if (!mediaPlayer.Control.IsPlaying())
                        {
                            Log.Info("监听 AVPro【加载失败】失效,走的保护检测", Color.cyan);
                            LoadFail();
                        }
                    }
                }).SetLink(target);
        }

        /// <summary>
        /// Fires 0.1 s after the reported duration; a 10 s clip gives 10.1 s. It ends the flow if
        /// the end callback didn't. Close kills this tween on a normal finish.
        /// </summary>
        private void StartCheckOverTween()
        {
            //多延时0.1秒
            float delay = 0.1f;
            GameObject goTemp = null;
            if (_isVideoPlayer)
            {
                var videoPlayer = _view.VideoPlayer_VideoPlayer;
                goTemp = videoPlayer.gameObject;
                delay += (float)videoPlayer.length;
            }
            else
            {
                var mediaPlayer = _view.MediaPlayer_MediaPlayer;
                goTemp = mediaPlayer.gameObject;
                delay += (float)mediaPlayer.Info.GetDuration();
            }
            _playOverTween = DOTween.Sequence()
                .AppendInterval(delay)
                .AppendCallback(() =>
                {
                    Log.Info("监听【结束】失效,走的保护检测" + delay, Color.cyan);
                    LoadFail();
                }).SetLink(goTemp);
        }

        private void PauseVideo()
        {
            if (_isStartVideo)
            {
                if (_isVideoPlayer)
                {
                    _view.VideoPlayer_VideoPlayer.Pause();
                }
                else
                {
                    _view.MediaPlayer_MediaPlayer.Pause();
                }
            }
        }

        private void ContinueVideo()
        {
            if (_isStartVideo)
            {
                if (_isVideoPlayer)
                {
                    _view.VideoPlayer_VideoPlayer.Play();
                }
                else
                {
                    _view.MediaPlayer_MediaPlayer.Play();
                }
            }
        }

        /// <summary>
        /// Marks the intro as shown before the repeat guard, so every call sets the flag. Close
        /// then sets _isPlayOver, so later calls from timers or callbacks return early. isCheckSkip
        /// only comes from the wait loop's timeout.
        /// </summary>
        private void PlayOver(bool isCheckSkip = false)
        {
            var guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>();
            guideDataProxy.IsVipDisplayBoss = true;
            if (_isPlayOver) return;
            if (isCheckSkip)
            {
                _sharjahEventProxy.SendMapState("小熊无响应跳过");
            }

            Close();
            // Returns the pooled RenderTexture created in SetupTexture.
            if (_isVideoPlayer) RenderTexture.ReleaseTemporary(_view.VideoPlayer_VideoPlayer.targetTexture);
            // The 0.3 s linear mask fade runs before DoOver, which actually closes the window.
            _view.Mask_Image.DOFade(0f, 0.3f).SetEase(Ease.Linear).SetLink(_view.Mask).OnComplete(DoOver);
            if (!_hasSendCmd)
            {
                _hasSendCmd = true;
                AppCore.Facade.SendNotification("show_vip_display_boss_finish");
            }
        }

        private void DoOver()
        {
            _view.Mask.SetActive(false);
            SendNotification("audioplaymanagercmds_unpause_bgm");
            AppCore.UI.Close(UIs.WndStoryMapVipDisplayBoss);
        }

        private void LoadFail()
        {
            PlayOver();
        }

        /// <summary>
        /// Hides the cursor even when already finished. Killing both timers here stops them from
        /// calling LoadFail after a normal end.
        /// </summary>
        private void Close()
        {
            RemoteControlManager.IsShowCursor = false;
            if (_isPlayOver) return;
            _loadFailTween?.Kill();
            _playOverTween?.Kill();
            _isStartVideo = false;
            _isPlayOver = true;
            _isPrepared = false;
            _view.VideoView.SetActive(false);
            _view.IconVideo.SetActive(false);
        }

        /// <summary>
        /// Hides the remote control cursor again as the mediator leaves.
        /// </summary>
        protected override void OnRemoved()
        {
            RemoteControlManager.IsShowCursor = false;
            base.OnRemoved();
        }
    }
}
