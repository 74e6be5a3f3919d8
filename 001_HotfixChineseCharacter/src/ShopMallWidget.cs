/*
 * Shows a clickable promotion entry in the parent center, for either an account activity or the
 * shopping mall, as a looping video or as a picture. Initialize connects the buttons and the video
 * texture event, then InitData picks the source. On TV or foreign channels it picks nothing. It
 * picks an activity image config when the audit state is off and the activity check passes, and
 * otherwise it uses the mall global config. LoadConfig then loads the video or the picture
 * asynchronously. Show and Hide record the wanted visibility in _isShow, so content that finishes
 * loading later appears only while the widget should be visible.
 */
using App.Main.TinyModule.Video;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace Hotfix.ChineseCharacter
{
    public class ShopMallWidget : BaseWidget
    {
        public GameObject ShopIcon { get;private set; }
        public Image ShopIcon_Image { get; private set; }
        public Button ShopIcon_Button { get; private set; }
        public GameObject VideoObj { get; private set; }
        public Button Video_Button { get; private set; }
        public TransparentVideoPlayer VideoPlayer { get; private set; }
        public GameObject VideoViewObj { get; private set; }
        public RawImage VideView_RawImage { get; private set; }
        
        private NativeProtocolProxy _protocolProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private GameProxy _gameProxy;
        /// <summary>
        /// _isLoad is set once a config exists; before that, Show and Hide only record _isShow.
        /// </summary>
        private bool _isLoad;
        private bool _isShow;
        private bool _isLoadImageFinish;
        private AccountActivityConfig _config;
        private bool _isShowVideoView;
        /// <summary>
        /// _isPlayVideo selects the video path, and LoadFail clears it so that Show and Hide fall
        /// back to the icon.
        /// </summary>
        private bool _isPlayVideo;
        /// <summary>
        /// _isPrepared is set by OnPrepared, and Play and Stop are called only after it is set.
        /// </summary>
        private bool _isPrepared;
        /// <summary>
        /// _isMall marks the mall source: its link opens as a mall page, and it shows the icon when
        /// it has no picture or its video fails.
        /// </summary>
        private bool _isMall;
        
        protected ShopMallWidget(Transform trans) : base(trans)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            ShopIcon = FindObject("icon", transform);
            ShopIcon_Image = ShopIcon.GetComponent<Image>();
            ShopIcon_Button = ShopIcon.GetComponent<Button>();
            VideoObj = FindObject("Video", transform);
            Video_Button = VideoObj.GetComponent<Button>();
            VideoPlayer = VideoObj.GetComponent<TransparentVideoPlayer>();
            VideoViewObj = FindObject("Video/View", transform);
            VideView_RawImage = VideoViewObj.GetComponent<RawImage>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            VideoPlayer.OnSetupTexture += OnSetupTexture;
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            ShopIcon_Button.onClick.AddListener(OnClickShopMall);
            Video_Button.onClick.AddListener(OnClickShopMall);
            try
            {
                InitData();
            }
            catch (Exception e)
            {
                XPI.Log.Error(e.Message);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            VideoPlayer.OnSetupTexture -= OnSetupTexture;
            ShopIcon_Button.onClick.RemoveAllListeners();
            Video_Button.onClick.RemoveAllListeners();
        }

        private void InitData()
        {
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsForeignChannel())
            {
                return;
            }

            // The activity image is tried only when the audit state is false; otherwise InitData
            // goes straight to the mall config.
            if (!_protocolProxy.GetAuditState())
            {
                var activityPicConfig = _gameProxy.GetTimingImage("hz_mall");
                // In the editor, the server config is replaced with a fixed one so that the
                // activity path can run there.
                if (Application.isEditor)
                {
                    activityPicConfig = new ActivityPicConfig(
                        new PicConfigData(
                            "hz_mall", 
                            "https://picfile.toyland.example/AppConfig/Files/20240516/265db59986ff44bdbb1d1a64adc5061e.png", 
                            "toyland://business/openAppReview?{\\\"scene\\\":\\\"3\\\",\\\"from\\\":\\\"家长验证\\\",\\\"JsonUrlTemplateID\\\":358}", 
                            "https://picfile.toyland.example/AppConfig/Files/20240603/2f1613e99edb48f58ac724aa75e6b422.mp4",
                            999, 
                            5), 
                        9527);
                }

                if (activityPicConfig?.PicData != null)
                {
                    string picUrl = activityPicConfig.PicData.ImageUrl;
                    string videoUrl = activityPicConfig.PicData.VideoUrl;
                    if (!string.IsNullOrEmpty(picUrl) || !string.IsNullOrEmpty(videoUrl))
                    {
                        // An activity needs at least a picture or a video address and must pass
                        // the account activity check; it then takes priority over the mall and
                        // returns before the mall config is read.
                        if (_gameProxy.KeyProxy.CheckAccountActivity(activityPicConfig))
                        {
                            _isMall = false; 
                            _config = new AccountActivityConfig(
                                picUrl,
                                videoUrl,
                                activityPicConfig.PicData.JumpUrl
                            );
                            LoadConfig();
                            return;
                        }
                    }
                }
            }

            var jsonObject = _protocolProxy.GetGlobalConfig("matrix_PC_Mall_Config");
            try
            {
                var config = new MallConfig(jsonObject);
                if (Application.isEditor)
                {
                    config.AddCheat();
                }

                // A disabled mall returns without calling LoadConfig, so nothing is loaded.
                if (!config.Enable)
                    return;
                
                _isMall = true; 
                // The mall has no picture address, so without a video, LoadServerPic shows the
                // icon with its existing sprite.
                _config = new AccountActivityConfig("",config.VideoUrl, config.Url);
            }
            catch(Exception e)
            {
                Debug.LogException(e);
            }
 
            // This is also reached after a caught parse error, in which case _config is still null
            // and LoadConfig returns at once.
            LoadConfig();
        }

        private void LoadConfig()
        {
            if (_config == null)
            {
                return;
            }

            // _isShow is forced to true here, so a freshly loaded entry is visible until Hide is
            // called.
            _isLoad = true;
            _isShow = true;
            
            // A video address takes priority, and the picture is used only when there is no video.
            if (string.IsNullOrEmpty(_config.videoUrl))
            {
                try
                {
                    LoadServerPic(_config.picUrl);
                }
                catch (Exception e)
                {
                    XPI.Log.Error(e.Message);
                }
            }
            else
            {
                try
                {
                    LoadVideo();
                }
                catch (Exception e)
                {
                    XPI.Log.Error(e.Message);
                    LoadFail();
                }
            }
        }

        private async void LoadServerPic(string picUrl)
        {
            if (string.IsNullOrEmpty(picUrl))
            {
                // Only the mall shows the icon without a picture; an activity with an empty
                // picture address shows nothing.
                if (_isShow && _isMall)
                {
                    ShopIcon.SetActive(true);
                    _isLoadImageFinish = true;
                }

                return;
            }
            var (success, sprite) = await _resourceUtilityProxy.LoadServerSprite(picUrl, Token).SuppressCancellationThrow();
            // This stops if the widget was disposed during the download or no sprite came back, so
            // nothing is touched afterwards.
            if (IsDisposed || sprite == null)
                return;
            ShopIcon_Image.sprite = sprite;
            _isLoadImageFinish = true;
            if (_isShow)
            {
                ShopIcon.SetActive(true);
            }
        }

        public void Show()
        {
            _isShow = true;
            if(!_isLoad)
                return;
            
            // A video is played here only if it is already prepared; otherwise OnPrepared starts
            // it when the player is ready.
            if (_isPlayVideo)
            {
                VideoObj.SetActive(true);
                if (_isPrepared)
                {
                    VideoPlayer.Play();
                }
            }
            else if (_isLoadImageFinish)
            {
                ShopIcon.SetActive(true);
            }
        }

        public void Hide()
        {
            _isShow = false;
            if(!_isLoad)
                return;
            
            if (_isPlayVideo)
            {
                if(_isPrepared)
                {
                    VideoPlayer.Stop();
                }
                VideoObj.SetActive(false);
            }
            else
            {
                ShopIcon.SetActive(false);
            }
        }

        private void OnClickShopMall()
        {
            if (_config == null || string.IsNullOrEmpty(_config.link))
            {
                return;
            }
            
            // Mall links open through the shopping mall call, and activity links open through the
            // generic protocol call.
            if (_isMall)
                _protocolProxy.ToShoppoingMall(_config.link);
            else
            {
                _protocolProxy.OpenProtocol(_config.link);
            }
        }

        private async void LoadVideo()
        {
            _isPlayVideo = true;
            var (success, path) =
                await _resourceUtilityProxy.GetServerFilePath(_config.videoUrl).SuppressCancellationThrow();
            // The disposed check comes after the await, because the widget may be gone by the time
            // the file path returns.
            if (IsDisposed)
                return;
            // An empty path counts as a failed download and goes to LoadFail.
            if (string.IsNullOrEmpty(path))
            {
                LoadFail();
                return;
            }
            // The video object follows the current visibility, and the OnPrepared handler added
            // below starts playback once the player is ready.
            VideoObj.SetActive(_isShow);
            VideoPlayer.Initialize(path);
            VideoPlayer.Player.isLooping = true;
            VideoPlayer.OnPrepared += OnPrepared;
        }

        private void LoadFail()
        {
            _isPlayVideo = false;

            // Only the mall falls back to the icon after a video failure; an activity shows
            // nothing in its place.
            if (_isMall)
            {
                if (_isShow)
                {
                    ShopIcon.SetActive(true);
                }
                _isLoadImageFinish = true;
            }
        }

        private void OnPrepared()
        {
            _isPrepared = true;
            if (_isShow)
            {
                VideoPlayer.Play();
            }
        }

        private void OnSetupTexture(Texture texture)
        {
            VideView_RawImage.texture = texture;
            // The view object is activated on the first texture only, and later textures just
            // replace the image.
            if (!_isShowVideoView)
            {
                _isShowVideoView = true;
                VideoViewObj.SetActive(true);
            }
        }
    }
}
