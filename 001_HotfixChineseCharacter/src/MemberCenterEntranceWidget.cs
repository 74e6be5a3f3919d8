/*
 * Drives a clickable member-centre entrance that plays a looping promotional video, falls back to
 * a static icon, and then shows either a promo banner with scrolling text or a countdown timer
 * widget. SetVipInfo stores the config and proxies, and SetVideo starts CheckLoadVideo, which arms
 * a three-second watchdog and picks the TransparentVideoPlayer path or the AVPro path. The first
 * visible frame (OnSetupTexture or FirstFrameReady) calls ShowVipInfo, and the timer widget's
 * callback can reload the video in discount mode. Shared flags such as _isPrepared,
 * _isShowVideoView, _isFail and _isShowDefault end the watchdog and gate clicks. ShowVipInfo
 * dereferences the proxies set in SetVipInfo, but it only runs when a config is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using App.Main;
using App.Main.TinyModule.Video;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class MemberCenterEntranceWidget : BaseWidget
    {
        public const string AB = "_com/prefab/membercenterentrance.prefab";
        private System.Action _clickCallback;
        private VipPublicizeConfig _config;
        /// <summary>
        /// When true, both loaders open the svip2 clip instead of the server or svip clip, and
        /// ShowVipInfo returns at once; SetVideo clears it and ShowTimerCallback sets it.
        /// </summary>
        private bool _isShowDiscount;
        /// <summary>
        /// Set only when the AVPro backend is chosen; PauseVideo, PlayVideo and ReplayVideo branch
        /// on it.
        /// </summary>
        private bool _isUseAvPro;
        /// <summary>
        /// Set only by OnPrepared, so it stays false on the AVPro path; it ends the watchdog and
        /// lets Play/Pause reach the TransparentVideoPlayer.
        /// </summary>
        private bool _isPrepared;
        /// <summary>
        /// Whether the video is wanted: OnPrepared starts playback only when it is true, and
        /// OnClick forwards only when it is true.
        /// </summary>
        private bool _isShowVideo;
        /// <summary>
        /// Becomes true on the first displayed frame of either backend and is never reset;
        /// OnSetupTexture uses it so ShowVipInfo runs once per widget on that path.
        /// </summary>
        private bool _isShowVideoView;
        /// <summary>
        /// Set by ShowDefault; after that every click is forwarded regardless of the video flags.
        /// </summary>
        private bool _isShowDefault;
        /// <summary>
        /// Handle of the rolling-text coroutine, kept so a restart or StopInfoPlay can remove the
        /// running one first.
        /// </summary>
        private CoroutineID _corID;
        /// <summary>
        /// Infinite loop for the first text copy; _sequencePartTwo does the same for the second
        /// copy.
        /// </summary>
        private Sequence _sequence;
        private Sequence _sequencePartTwo;
        private StroageKeyProxy _stroageKeyProxy;
        private GameProxy _gameProxy;
        private SharjahEventProxy _sharjahEventProxy;
        private ResourceUtilityProxy _resourceProxy;
        /// <summary>
        /// Set when AVPro reports an error so the watchdog stops polling.
        /// </summary>
        private bool _isFail;
        private MemberCenterTimerWidget _timerWidget;

        public Button Self_Button { get; private set; }
        public GameObject View { get; private set; }
        public RawImage View_RawImage { get; private set; }
        public GameObject ViewAvPro { get; private set; }
        public MediaPlayer ViewAvPro_MediaPlayer { get; private set; }
        public DisplayUGUI ViewAvPro_DisplayUGUI { get; private set; }
        public GameObject DefaultIcon { get; private set; }
        public RawImage DefaultIcon_RawImage { get; private set; }
        public GameObject VipPublicizeInfo { get; private set; }
        public Image VipPublicizeInfo_Image { get; private set; }
        public GameObject VipInfo { get; private set; }
        public TextMeshProUGUI VipInfo_TextMeshProUGUI { get; private set; }
        public GameObject VipInfoPartTwo { get; private set; }
        public TextMeshProUGUI VipInfoPartTwo_TextMeshProUGUI { get; private set; }
        public GameObject Timer { get; private set; }

        protected MemberCenterEntranceWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Binds child objects by hierarchy path, so renaming children in the prefab breaks these
        /// lookups; both text objects live under "Info", so hiding VipPublicizeInfo hides them as
        /// well.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            View = BaseView.FindObject("View", transform);
            View_RawImage = View.GetComponent<RawImage>();
            ViewAvPro = BaseView.FindObject("ViewAvPro", transform);
            ViewAvPro_MediaPlayer = ViewAvPro.GetComponent<MediaPlayer>();
            ViewAvPro_DisplayUGUI = ViewAvPro.GetComponent<DisplayUGUI>();
            DefaultIcon = BaseView.FindObject("DefaultIcon", transform);
            DefaultIcon_RawImage = DefaultIcon.GetComponent<RawImage>();
            VipPublicizeInfo = BaseView.FindObject("Info", transform);
            VipPublicizeInfo_Image = VipPublicizeInfo.GetComponent<Image>();
            VipInfo = BaseView.FindObject("Info/Text (TMP)", transform);
            VipInfo_TextMeshProUGUI = VipInfo.GetComponent<TextMeshProUGUI>();
            VipInfoPartTwo = BaseView.FindObject("Info/Text (TMP) (1)", transform);
            VipInfoPartTwo_TextMeshProUGUI = VipInfoPartTwo.GetComponent<TextMeshProUGUI>();
            Timer = BaseView.FindObject("Timer", transform);
        }

        /// <summary>
        /// Storage and game proxies are fetched later in SetVipInfo; the timer widget is created on
        /// the Timer child, and every button press goes through OnClick.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _resourceProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _timerWidget = AddWidget<MemberCenterTimerWidget>(Timer.transform);
            Self_Button.onClick.AddListener(OnClick);
        }

        public void SetClick(System.Action clickCallback)
        {
            _clickCallback = clickCallback;
        }

        /// <summary>
        /// Marks the video as wanted and clears discount mode, so the loaders choose the server
        /// clip or svip clip rather than svip2.
        /// </summary>
        public void SetVideo(string videoUrl)
        {
            _isShowVideo = true;
            _isShowDiscount = false;
            CheckLoadVideo(videoUrl);
        }

        /// <summary>
        /// The watchdog starts before the backend is chosen; the Harmony or preinstall builds use
        /// TransparentVideoPlayer, and every other build uses AVPro. Each call, including the
        /// reload from ShowTimerCallback, starts another watchdog, but a later one stops on its
        /// first tick once a frame has been shown.
        /// </summary>
        private void CheckLoadVideo(string videoUrl)
        {
            PlayVideoCheck();
            if (ChineseCharacterUtility.IsHarmony()||ChineseCharacterUtility.IsPreinstall())
            {
                LoadVideo(videoUrl);
                return;
            }
            _isUseAvPro = true;
            LoadVideoAvPro(videoUrl);
        }

        public void RefreshLeftTime()
        {
            _timerWidget.RefreshCheck();
        }
        
        public void DisConnectNet()
        {
            _timerWidget.DisConnectNet();
        }

        public void ReConnectNet()
        {
            _timerWidget.ReConnectNet();
        }

        /// <summary>
        /// Polls every 0.2 s with the widget's Token; a cancelled delay ends the loop without
        /// throwing. It stops as soon as the video is prepared or visible, has failed, or the
        /// default icon is showing. After roughly 3 s of accumulated ticks (about 15) it reports a
        /// fixed map-state label and switches to the default icon.
        /// </summary>
        private async void PlayVideoCheck()
        {
            float time = 0;
            while (!IsDisposed)
            {
                bool isCancel = await UniTask.DelaySeconds(0.2f, cancellationToken: Token)
                    .SuppressCancellationThrow();
                if (IsDisposed||isCancel||_isPrepared||_isShowVideoView||_isFail||_isShowDefault)
                {
                    break;
                }
                time += 0.2f;
                if (time>=3)
                {
                    _sharjahEventProxy.SendMapState("会员中心-无响应");
                    ShowDefault();
                    break;
                }
            }
        }

        /// <summary>
        /// The proxies are fetched here because ShowVipInfo needs them; GameProxy is looked up only
        /// once, while the storage proxy is fetched again on every call.
        /// </summary>
        public void SetVipInfo(VipPublicizeConfig config)
        {
            _config = config;
            _stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(nameof(StroageKeyProxy));
            if (_gameProxy == null)
            {
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            }
        }

        /// <summary>
        /// The timer widget reports whether a discount is showing; the video is reloaded in that
        /// mode, so true switches to the svip2 clip. A null config passes a null URL, which selects
        /// the bundled clip.
        /// </summary>
        private void ShowTimerCallback(bool isShow)
        {
            _isShowDiscount = isShow;
            CheckLoadVideo(_config?.videoUrl);
        }
        
        /// <summary>
        /// In discount mode it returns, which keeps the reload triggered by the timer callback from
        /// running this again. TV builds always go straight to the timer.
        /// </summary>
        private async void ShowVipInfo()
        {
            if (_isShowDiscount)
            {
                return;
            }
            if (ChineseCharacterUtility.IsTV())
            {
                _timerWidget.Show(ShowTimerCallback);
                return;
            }

            bool isShowVipInfo;
            //玩家点击地图进来的，需要重新判断 
            if (!_gameProxy.hasEnterMap)
            {
                // On a fresh entry the validity is recomputed from the config and saved, so that
                // later entries with hasEnterMap set reuse the stored answer.
                isShowVipInfo=_stroageKeyProxy.CheckMemberCenterValid(_config);
                _stroageKeyProxy.SaveIsShowVipInfo(isShowVipInfo);
            }
            //玩家退出游戏进来或者跳转页面进来，直接查询存储状态
            else
            {
                isShowVipInfo = _stroageKeyProxy.GetIsShowVipInfo();
            }
            // When the info is not to be shown, the timer widget takes the slot instead.
            if (!isShowVipInfo)
            {
                _timerWidget.Show(ShowTimerCallback);
                return;
            }
            // In the editor the banner is shown and pulsed without loading the background sprite,
            // and the text and rolling setup are skipped.
            if (XPI.Sys.Info.IsEditor)
            {
                VipPublicizeInfo.SetActive(true);
                GameObject go = VipPublicizeInfo;
                go.transform.localScale=Vector3.one;
                //大小变化
                DOTween.Sequence()
                    .Append(go.transform.DOScale(1.1f,0.5f).SetEase(Ease.Linear))
                    .Append(go.transform.DOScale(1f,0.5f).SetEase(Ease.Linear))
                    .SetUpdate(true)
                    //无限循环次数
                    .SetLoops(-1) 
                    .SetLink(go);
                
                EffectManager.ShowHolders(
                    "Info", 
                    VipPublicizeInfo);
                return;
            }
            // An empty backGroundUrl leaves sprite null, which leads to the timer branch below. A
            // failed load only logs and returns, leaving neither the banner nor the timer visible.
            Sprite sprite = null;
            if (!StringExtention.IsNullOrEmpty(_config.backGroundUrl))
            {
                try
                {
                    sprite = await _resourceProxy.LoadServerSprite(_config.backGroundUrl, Token);
                    // The widget may have been disposed during the await, so nothing further is
                    // touched.
                    if (IsDisposed)
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    XPI.Log.Error("加载失败："+e.Message);
                    return;
                }
            }

            if ( null == sprite)
            {
                VipPublicizeInfo.SetActive(false);
                _timerWidget.Show(ShowTimerCallback);
            }
            else
            {
                VipPublicizeInfo.SetActive(true);
                VipPublicizeInfo.GetComponent<Image>().sprite = sprite;
                EffectManager.ShowHolders("Info",VipPublicizeInfo);
                // Both copies get the same text because the rolling loop moves them one after the
                // other across the same strip.
                VipInfo_TextMeshProUGUI.text = _config.info;
                VipInfoPartTwo_TextMeshProUGUI.text = _config.info;
                //字体颜色
                if (_config.color!=null)
                {
                    // The parse result is ignored, so the text colour is set to whatever
                    // TryParseHtmlString outputs.
                    ColorUtility.TryParseHtmlString(_config.color,out Color color);
                    VipInfo_TextMeshProUGUI.color = color;
                    VipInfoPartTwo_TextMeshProUGUI.color = color;
                }
                var transform= VipInfo.GetComponent<RectTransform>();
                var transformPartTwo=VipInfoPartTwo.GetComponent<RectTransform>();
                // Text of up to six characters respects isRoll: it is left-aligned at x 18 when
                // rolling, or centred at x 0 when not. Longer text always rolls, so a
                // seven-character string rolls even when isRoll is false.
                bool isRoll = _config.isRoll;
                //字数少于6个不滚动
                if (_config.info.Length<=6)
                {
                    //是否滚动
                    if (_config.isRoll)
                    {
                        VipInfo.GetComponent<TextMeshProUGUI>().alignment = TextAlignmentOptions.Left;
                        transform.anchoredPosition=new Vector2(18,0);
                    }
                    else
                    {
                        VipInfo.GetComponent<TextMeshProUGUI>().alignment = TextAlignmentOptions.Center;
                        transform.anchoredPosition=new Vector2(0,0);
                    }
                }
                else
                {
                    isRoll = true;
                    VipInfo.GetComponent<TextMeshProUGUI>().alignment = TextAlignmentOptions.Left;
                    transform.anchoredPosition=new Vector2(18,0);
                }

                if (isRoll)
                {
                    // The previous rolling coroutine is removed first, so that only one coroutine
                    // drives the two sequences.
                    if (null != _corID)
                    {
                        SGlobal.CurrentScene.Coroutine.Remove(_corID);
                    }
                    ISObject cs = SGlobal.CurrentScene;
                    _corID = ChineseCharacterUtility.StartCor(cs, RollVipCenterInfo(transform,transformPartTwo));
                }
                
                // Pulses the banner from scale 1 to 1.1 and back, 0.5 s each way, forever.
                // SetUpdate(true) makes it run unscaled by Time.timeScale, and SetLink ends it
                // with the object.
                GameObject go = VipPublicizeInfo;
                go.transform.localScale=Vector3.one;
                //大小变化
                DOTween.Sequence()
                    .Append(go.transform.DOScale(1.1f,0.5f).SetEase(Ease.Linear))
                    .Append(go.transform.DOScale(1f,0.5f).SetEase(Ease.Linear))
                    .SetUpdate(true)
                    //无限循环次数
                    .SetLoops(-1) 
                    .SetLink(go);
            }
        }
        
        /// <summary>
        /// With the default icon showing, every click is forwarded. Otherwise a click counts only
        /// once a frame has been shown and the video is wanted, so a paused widget ignores clicks.
        /// </summary>
        private void OnClick()
        {
            if (_isShowDefault)
            {
                _clickCallback?.Invoke();
                return;
            }
            if (!_isShowVideoView || !_isShowVideo)
            {
                return;
            }
            _clickCallback?.Invoke();
        }

        /// <summary>
        /// Configures a looping, silent TransparentVideoPlayer and subscribes its ready callbacks.
        /// A server URL is used only if it is already cached; otherwise the bundled svip clip
        /// plays, and no download happens here. Any exception falls back to the default icon.
        /// </summary>
        private async void LoadVideo(string serverUrl)
        {
            try
            {
                gameObject.SetActive(true);
                View.SetActive(true);
                TransparentVideoPlayer transparentVideoPlayer = View.GetComponent<TransparentVideoPlayer>();
                transparentVideoPlayer.Player.isLooping = true;
                transparentVideoPlayer.Player.audioOutputMode = UnityEngine.Video.VideoAudioOutputMode.None;
                transparentVideoPlayer.OnPrepared += OnPrepared;
                transparentVideoPlayer.OnSetupTexture += OnSetupTexture;
                if (_isShowDiscount)
                {
                    transparentVideoPlayer.Initialize(AppCore.Res.GetStaticAssetPath("_com/video/svip2.mp4"));
                    return;
                }
                if (!StringExtention.IsNullOrEmpty(serverUrl)&&_resourceProxy.CheckHasCache(serverUrl))
                {
                    var data = await _resourceProxy.GetServerFilePath(serverUrl)
                        .SuppressCancellationThrow();
                    // Item1 is the cancellation flag from SuppressCancellationThrow; if the
                    // request was cancelled or the widget was disposed, no source is set.
                    if (IsDisposed||data.Item1)
                    {
                        return;
                    }
                    transparentVideoPlayer.Initialize(data.Item2);
                }
                else
                {
                    transparentVideoPlayer.Initialize(AppCore.Res.GetStaticAssetPath("_com/video/svip.mp4"));
                }
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
                ShowDefault();
            }
        }

        /// <summary>
        /// It marks the video as prepared even when it is not wanted, so a later PlayVideo can
        /// start it; playback starts here only if _isShowVideo is set.
        /// </summary>
        private void OnPrepared()
        {
            if (IsDisposed)
            {
                return;
            }
            _isPrepared = true;
            if (!_isShowVideo)
            {
                return;
            }
            var transparentVideoPlayer = View.GetComponent<TransparentVideoPlayer>();
            transparentVideoPlayer.Play();
        }
        
        /// <summary>
        /// Puts the decoded texture on the RawImage every time. Only the first call goes on to show
        /// the info or timer, so a reload in discount mode does not repeat ShowVipInfo.
        /// </summary>
        void OnSetupTexture(Texture texture)
        {
            View_RawImage.texture = texture;
            View_RawImage.enabled = true;
            View.SetActive(true);
            gameObject.SetActive(true);
            if (_isShowVideoView)
            {
                return;
            }
            _isShowVideoView = true;
            if (null != _config)
            {
                ShowVipInfo();
            }
            else
            {
                if (_isShowDiscount)
                {
                    return;
                }
                _timerWidget.Show(ShowTimerCallback);
            }
        }

        /// <summary>
        /// Clears the previous listeners before adding one, so repeated loads from
        /// ShowTimerCallback do not stack event handlers. The source choice matches LoadVideo, and
        /// audio is muted after opening.
        /// </summary>
        private async void LoadVideoAvPro(string serverUrl)
        {
            try
            {
                gameObject.SetActive(true);
                ViewAvPro.SetActive(true);
                ViewAvPro_MediaPlayer.Events.RemoveAllListeners();
                ViewAvPro_MediaPlayer.Events.AddListener(MediaPlayerEvents);
                if (_isShowDiscount)
                {
                    ViewAvPro_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL,
                        AppCore.Res.GetStaticAssetPath("_com/video/svip2.mp4"));
                }
                else if(!StringExtention.IsNullOrEmpty(serverUrl)&&_resourceProxy.CheckHasCache(serverUrl))
                {
                    var data = await _resourceProxy.GetServerFilePath(serverUrl)
                        .SuppressCancellationThrow();
                    // If the request was cancelled or the widget was disposed, nothing is opened.
                    if (IsDisposed||data.Item1)
                    {
                        return;
                    }
                    ViewAvPro_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL,
                        data.Item2);
                }
                else
                {
                    ViewAvPro_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL,
                        AppCore.Res.GetStaticAssetPath("_com/video/svip.mp4"));
                }

                ViewAvPro_MediaPlayer.AudioMuted = true;
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
                ShowDefault();
            }
        }

        /// <summary>
        /// FirstFrameReady plays the role of OnSetupTexture on this backend, but without a
        /// first-time guard. Error switches to the icon and sets _isFail, which stops the watchdog;
        /// all other event types are ignored.
        /// </summary>
        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    ViewAvPro.SetActive(true);
                    gameObject.SetActive(true);
                    ViewAvPro_DisplayUGUI.enabled = true;
                    _isShowVideoView = true;
                    if (null != _config)
                    {
                        ShowVipInfo();
                    }
                    else
                    {
                        if (_isShowDiscount)
                        {
                            return;
                        }
                        _timerWidget.Show(ShowTimerCallback);
                    }
                    break;
                case MediaPlayerEvent.EventType.Error:
                    XPI.Log.Info("会员中心视频播放出错："+eventType.ToString()+" - "+errorCode.ToString());
                    ShowDefault();
                    _isFail = true;
                    break;
            }
        }

        /// <summary>
        /// On the AVPro path only the flag changes: the player keeps running, but clicks stop being
        /// forwarded. TransparentVideoPlayer is paused only once it is prepared.
        /// </summary>
        public void PauseVideo()
        {
            _isShowVideo = false;
            if (_isUseAvPro)
            {
                return;
            }
            if (_isPrepared)
            {
                TransparentVideoPlayer transparentVideoPlayer = View.GetComponent<TransparentVideoPlayer>();
                transparentVideoPlayer.Pause();
            }
        }

        /// <summary>
        /// Before preparation it only sets the flag, and OnPrepared then starts playback.
        /// </summary>
        public void PlayVideo()
        {
            if (_isUseAvPro)
            {
                _isShowVideo = true;
                return;
            }
            if (_isPrepared)
            {
                TransparentVideoPlayer transparentVideoPlayer = View.GetComponent<TransparentVideoPlayer>();
                transparentVideoPlayer.Play();
            }
            _isShowVideo = true;
        }

        /// <summary>
        /// AVPro restarts only after its first frame has been shown; on the TransparentVideoPlayer
        /// path only the flag is set.
        /// </summary>
        public void ReplayVideo()
        {
            if (_isUseAvPro)
            {
                if(_isShowVideoView&&null!=ViewAvPro_MediaPlayer)
                {
                    ViewAvPro_MediaPlayer.Play();
                    XPI.Log.Info("重新播放视频7");
                }
            }
            _isShowVideo = true;
        }

        /// <summary>
        /// Hides both video views and shows the icon; without a config no picture URL is passed, so
        /// the icon keeps its prefab texture.
        /// </summary>
        private void ShowDefault()
        {
            _isShowDefault = true;
            View.SetActive(false);
            ViewAvPro.SetActive(false);
            DefaultIcon.SetActive(true);
            LoadMemberIcon(_config?.picUrl);
        }

        /// <summary>
        /// An empty URL, a cancellation, disposal during the await or a null texture all leave the
        /// current icon unchanged; on success the RawImage is resized to the texture's native size.
        /// </summary>
        private async void LoadMemberIcon(string picUrl)
        {
            if (StringExtention.IsNullOrEmpty(picUrl))
            {
                return;
            }
            
            var data = await _resourceProxy.LoadServerTexture(picUrl, Token)
                .SuppressCancellationThrow();
            
            bool isCancel = data.Item1;
            Texture2D texture = data.Item2;
            
            if (IsDisposed||isCancel ||null==texture)
            {
                return;
            }
            
            DefaultIcon_RawImage.texture = texture;
            DefaultIcon_RawImage.SetNativeSize();
        }
        
        /// <summary>
        /// Stops the rolling coroutine and both loops, then kills any tweens left on the two text
        /// rects, including their position tweens.
        /// </summary>
        public void StopInfoPlay()
        {
            if (null != _corID)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_corID);
            }
            _sequence?.Kill();
            _sequencePartTwo?.Kill();
            VipInfo.GetComponent<RectTransform>().DOKill();
            VipInfoPartTwo.GetComponent<RectTransform>().DOKill();
        }

        /// <summary>
        /// Scrolls two copies of the text right to left at 46 units per second, staggered by half a
        /// loop. With a parent width of 200 and a text width of 260: time = 460/46 = 10 s, each
        /// copy moves from x 230 to x -230, the gap is 10 - 2·80/46 ≈ 6.52 s, and the loop is ≈
        /// 16.52 s. The second copy starts 10 - 1.74 ≈ 8.26 s later, which is exactly half of that
        /// loop.
        /// </summary>
        IEnumerator RollVipCenterInfo(RectTransform transform, RectTransform transformPartTwo)
        {
            // Anything left from an earlier run is killed so that the old loops do not fight the
            // new positions.
            _sequence?.Kill();
            _sequencePartTwo?.Kill();
            transform.DOKill();
            transformPartTwo.DOKill();
            transform.parent.gameObject.SetActive(true);
            GameObject tmpGo = transform.GetComponent<TextMeshProUGUI>().gameObject;
            // It waits until the text is active in the hierarchy before reading preferredWidth,
            // polling every 0.1 s.
            while (!tmpGo.activeInHierarchy)
            {
                yield return Coro.Wait(0.1f);
            }
            //文字宽度
            float width =  transform.GetComponent<TextMeshProUGUI>().preferredWidth;
            //父节点宽度
            float parentWidth = VipPublicizeInfo.GetComponent<RectTransform>().rect.width;
            float time=(parentWidth+width)/46f;
            float waitTime = 80f/46f;
            
            //滚动动画
            _sequence = DOTween.Sequence().AppendCallback((() =>
                {
                    transform.SetWidth(width);
                    transform.anchoredPosition=new Vector2((parentWidth+width)/2,0);
                })).Append(transform.DOAnchorPosX(-(parentWidth+width)/2,time)
                    .SetEase(Ease.Linear).SetLink(transform.gameObject))
                .AppendInterval(time-2*waitTime)
                .SetLoops(-1)
                .SetLink(transform.gameObject);
            // Waiting time - waitTime places the second copy half a period behind the first, so it
            // enters about 80 units before the first one leaves.
            yield return Coro.Wait(time-waitTime);
            
            _sequencePartTwo = DOTween.Sequence().AppendCallback((() =>
                {
                    transformPartTwo.SetWidth(width);
                    transformPartTwo.anchoredPosition=new Vector2((parentWidth+width)/2,0);
                })).Append(transformPartTwo.DOAnchorPosX(-(parentWidth+width)/2,time)
                    .SetEase(Ease.Linear).SetLink(transformPartTwo .gameObject))
                .AppendInterval(time-2*waitTime)
                .SetLoops(-1)
                .SetLink(transformPartTwo.gameObject);
        }

        public void SetButtonInteractable(bool interactable)
        {
            Self_Button.interactable = interactable;
        }
    }
}
