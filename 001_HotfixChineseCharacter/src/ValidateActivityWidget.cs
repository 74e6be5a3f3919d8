/*
 * Shows an activity picture or video chosen from timed image config under the key hz_validate,
 * preferring video and falling back to the image. Show picks the first valid config and starts
 * either LoadVideo or LoadImageUrl. Both paths finish through ShowActivitySuccess, which runs the
 * caller's callback and reports the display. The _isShowing flag drops async results that arrive
 * after Hide. The downloaded texture and the played-video state persist, so a later Show reuses
 * them. Clicks on the image or the video open the config's jump URL.
 */
using App.Main;
using RenderHeads.Media.AVProVideo;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Button = UnityEngine.UI.Button;
using RawImage = UnityEngine.UI.RawImage;
using Babybus.Evo.Gestures;
using Component = UnityEngine.Component;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ValidateActivityWidget : BaseWidget
    {
        public GameObject ActivityObj { get; private set; }
        public RawImage Activity_Image { get; private set; }
        public Button Activity_Button { get; private set; }

        public GameObject AVProDisplay { get; private set; }
        public DisplayUGUI AVProDisplay_DisplayUGUI { get; private set; }

        public GameObject ShowVideoAVPro { get; private set; }
        public MediaPlayer ShowVideoAVPro_MediaPlayer { get; private set; }

        protected ValidateActivityWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ActivityObj = BaseView.FindObject("活动图", transform);
            Activity_Image = ActivityObj.GetComponent<RawImage>();
            Activity_Button = ActivityObj.GetComponent<Button>();


            AVProDisplay = BaseView.FindObject("AVProDisplay", transform);
            AVProDisplay_DisplayUGUI = AVProDisplay.GetComponent<DisplayUGUI>();
            ShowVideoAVPro = BaseView.FindObject("ShowVideoAVPro", transform);
            ShowVideoAVPro_MediaPlayer = ShowVideoAVPro.GetComponent<MediaPlayer>();
        }


        private NativeProtocolProxy _protocolProxy;
        private GameProxy _gameProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;

        private System.Action _showCallback;

        /// <summary>
        /// True between Show and Hide; async loads and player events check it before showing
        /// anything.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// Set once the video's first frame arrives. After that, LoadVideo only resumes playback
        /// and Hide pauses it.
        /// </summary>
        private bool _isPlayVideo;

        /// <summary>
        /// Last accepted texture, kept across Hide so the image is not downloaded again.
        /// </summary>
        private Texture2D _texture;
        private SharjahEventProxy _sharjahEventProxy;

        private ActivityPicConfig _config;

        protected override void Initialize()
        {
            base.Initialize();
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            // The image button and the video display both route clicks to the same jump handler.
            Activity_Button.onClick.AddListener(OnClickActivityBtn);
            AVProDisplay.OnClick(OnClickActivityBtn);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Activity_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Does nothing while the audit state is on, or when no config with picture data passes
        /// validation. Video is chosen only when a video URL exists and overall performance is not
        /// Low; for example, a Low device with both URLs gets the image.
        /// </summary>
        public void Show(System.Action showAction)
        {
            bool isReview = _protocolProxy.GetAuditState();
            if (isReview)
            {
                return;
            }

            _config = GetActivityData();
            if (_config == null || _config.PicData == null)
            {
                return;
            }

            _showCallback = showAction;
            _isShowing = true;
            Log.Info("bblog 家长验证位数据：低端机 直接展示图片",Color.yellow);
            if (!string.IsNullOrEmpty(_config.PicData.VideoUrl) && XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Low)
            {
                LoadVideo();
                return;
            }
            LoadImageUrl();
        }

        /// <summary>
        /// Hides every surface but keeps _texture and _isPlayVideo for the next Show. Pausing
        /// happens only after a video has actually started.
        /// </summary>
        public void Hide()
        {
            _isShowing = false;
            ActivityObj.SetActive(false);
            if (_isPlayVideo)
            {
                ShowVideoAVPro_MediaPlayer.Pause();
            }

            AVProDisplay.SetActive(false);
            ShowVideoAVPro.SetActive(false);
        }


        private void ShowActivitySuccess()
        {
            _showCallback?.Invoke();
            _sharjahEventProxy.SendShowMember(MemberSource.家长验证广告);
        }


        /// <summary>
        /// An empty image URL clears _isShowing, so nothing is shown. A cached texture is reused
        /// directly. Otherwise the download is tied to the widget's Token, and a null result
        /// (including cancellation) or a texture narrower than 50 pixels is discarded.
        /// </summary>
        private async void LoadImageUrl()
        {
            if (string.IsNullOrEmpty(_config.PicData.ImageUrl))
            {
                _isShowing = false;
                return;
            }

            if(_texture != null) {
                LoadTexture(_texture);
            } else {
            var (success, tex) = await _resourceUtilityProxy.LoadServerTexture(_config.PicData.ImageUrl, Token)
                    .SuppressCancellationThrow();
                if (IsDisposed || tex == null || tex.width < 50)
                {
                    return;
                }
                LoadTexture(tex);
            }
        }


        /// <summary>
        /// Caches the texture even when Hide came first, so the download is not wasted, but only
        /// displays and reports it while still showing.
        /// </summary>
        private void LoadTexture(Texture2D tex)
        {
            _texture = tex;
            if (!_isShowing)
            {
                return;
            }
            Activity_Image.texture = tex;
            Activity_Image.SetNativeSize();
            ActivityObj.SetActive(true);
            ShowActivitySuccess();
        }


        /// <summary>
        /// After a video has played once, this only reactivates and resumes it. Otherwise it
        /// resolves the server file path; an empty path, or any exception here, falls back to the
        /// image. The media opens with autoplay, and VideoMediaPlayerEvents completes the show.
        /// </summary>
        async void LoadVideo()
        {
            try
            {
                if (_isPlayVideo)
                {
                    AVProDisplay.SetActive(true);
                    ShowVideoAVPro.SetActive(true);
                    ShowVideoAVPro_MediaPlayer.Play();
                    ShowActivitySuccess();
                    return;
                }
                var (success, videoUrl) = await _resourceUtilityProxy
                    .GetServerFilePath(_config.PicData.VideoUrl)
                    .SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
                if (string.IsNullOrEmpty(videoUrl))
                {
                    LoadImageUrl();
                    return;
                }

                ShowVideoAVPro.SetActive(true);
                AVProDisplay_DisplayUGUI.ApplyNativeSize = true;
                ShowVideoAVPro_MediaPlayer.Events.AddListener(VideoMediaPlayerEvents);
                ShowVideoAVPro_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, videoUrl, true);
            }
            catch (System.Exception e)
            {
                Log.Info("家长验证位视频加载播放错误");
                Log.Error(e.Message);
                ShowVideoAVPro.SetActive(false);
                LoadImageUrl();
            }
        }

        /// <summary>
        /// Ignored after disposal or Hide. The first ready frame makes the display visible, marks
        /// the video as played and reports success. An error hides the player and falls back to the
        /// image.
        /// </summary>
        private void VideoMediaPlayerEvents(RenderHeads.Media.AVProVideo.MediaPlayer player,
            MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (IsDisposed || !_isShowing)
            {
                return;
            }

            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    AVProDisplay_DisplayUGUI.enabled = true;
                    AVProDisplay.SetActive(true);
                    _isPlayVideo = true;
                    ShowActivitySuccess();
                    break;
                case MediaPlayerEvent.EventType.Error:
                    ShowVideoAVPro.SetActive(false);
                    LoadImageUrl();
                    break;
            }
        }


        /// <summary>
        /// In the editor, the list comes from ConfigPageDataProxy instead of GameProxy. Entries
        /// without picture data are skipped, and the first entry that
        /// KeyProxy.CheckValidateActivity accepts wins; the result is null when none does.
        /// </summary>
        private ActivityPicConfig GetActivityData()
        {
            var data = _gameProxy.GetTimingImageList("hz_validate");
            if (UnityEngine.Application.isEditor)
            {
                data = AppCore.Facade.GetProxy<ConfigPageDataProxy>(nameof(ConfigPageDataProxy))
                    .GetTimingImageList("hz_validate");
            }

            if (data == null || data.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < data.Count; i++)
            {
                var config = data[i];
                if (config?.PicData == null)
                {
                    continue;
                }
                if (_gameProxy.KeyProxy.CheckValidateActivity(config))
                {
                    return config;
                }
            }

            return null;
        }


        /// <summary>
        /// _config is assigned only in Show, so clicks before a config has been found, or on a
        /// config without a jump URL, do nothing.
        /// </summary>
        private void OnClickActivityBtn()
        {
            if(_config == null || string.IsNullOrEmpty(_config.PicData.JumpUrl)){
                return;
            }
            _protocolProxy.OpenProtocol(_config.PicData.JumpUrl);
        }
    }
}
