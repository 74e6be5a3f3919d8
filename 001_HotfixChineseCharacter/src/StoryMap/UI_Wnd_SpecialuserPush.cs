/*
 * Runs a popup that shows a server-configured picture or, failing that, a video, and then reveals
 * a close button, optional voice audio and an optional confirm button that open a configured link.
 * The view finds its child objects and creates the mediator, which owns a video widget attached to
 * VideoPop. On each show the mediator reads the config from the view's data and tries the first
 * picture. It falls back to video when the picture list is empty, the texture is missing or
 * narrower than 50 pixels, or the picture has not arrived within 3 seconds. Shared flags let the
 * async callbacks drop results that arrive after the window hid or after the other path won.
 */
using App;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 窗口视图。
    /// </summary>
    public class UI_Wnd_SpecialuserPushView : WindowView
    {
        /// <summary>
        /// 资产名。
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_specialuserpush.prefab";
        
        #region Finder
        /// <summary>
        /// Uses VideoPop, so InitFinder must already have filled it; the widget created here is
        /// what ShowVideo later drives through VideoPop_Widget.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Wnd_SpecialuserPushMediator mediator = new UI_Wnd_SpecialuserPushMediator(this);
            VideoPop_Widget = mediator.AddWidget<VideoPopWidget>(VideoPop.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        { 
            // Paths are relative to this view's transform; Close sits under SafeArea, whose
            // SafeAreaAdaptiveContainer OnShowed passes to the screen adaptation notice.
            LoadingView = FindObject("mask/LoadingView", transform); LoadingView_RawImage = LoadingView.GetComponent<RawImage>(); TipInfo = FindObject("mask/TipInfo", transform); TipInfo_TextMeshProUGUI = TipInfo.GetComponent<TMPro.TextMeshProUGUI>(); VideoPop = FindObject("VideoPop", transform); Bg = FindObject("Bg", transform); Bg_Button = Bg.GetComponent<Button>(); Img = FindObject("Bg/img", transform); Img_RawImage = Img.GetComponent<RawImage>(); ButtonScale = FindObject("ButtonScale", transform); ConfirmButton = FindObject("ButtonScale/ConfirmButton", transform); ConfirmButton_Button = ConfirmButton.GetComponent<Button>(); ConfirmButton_Image = ConfirmButton.GetComponent<Image>(); Close = FindObject("SafeArea/关闭", transform); Close_Button = Close.GetComponent<Button>(); 
        }
        
        /// <summary>
        /// 加载器。
        /// </summary>
        public UnityEngine.GameObject LoadingView { get; private set; }

        /// <summary>
        /// 加载器。
        /// </summary>
        public UnityEngine.UI.RawImage LoadingView_RawImage { get; private set; }

        /// <summary>
        /// 提示
        /// </summary>
        public UnityEngine.GameObject TipInfo { get; private set; }

        /// <summary>
        /// 提示
        /// </summary>
        public TMPro.TextMeshProUGUI TipInfo_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// 视频弹窗
        /// </summary>
        public UnityEngine.GameObject VideoPop { get; private set; }

        /// <summary>
        /// Set in InitMediator; it plays the configured video and reports failure, click and
        /// success back through the mediator's callbacks.
        /// </summary>
        public VideoPopWidget VideoPop_Widget { get; private set; }

        /// <summary>
        /// 背景
        /// </summary>
        public UnityEngine.GameObject Bg { get; private set; }

        /// <summary>
        /// 背景
        /// </summary>
        public UnityEngine.UI.Button Bg_Button { get; private set; }

        /// <summary>
        /// 图片
        /// </summary>
        public UnityEngine.GameObject Img { get; private set; }

        /// <summary>
        /// 图片
        /// </summary>
        public UnityEngine.UI.RawImage Img_RawImage { get; private set; }

        /// <summary>
        /// 按钮
        /// </summary>
        public UnityEngine.GameObject ButtonScale { get; private set; }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public UnityEngine.GameObject ConfirmButton { get; private set; }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public UnityEngine.UI.Button ConfirmButton_Button { get; private set; }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public UnityEngine.UI.Image ConfirmButton_Image { get; private set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public UnityEngine.GameObject Close { get; private set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public UnityEngine.UI.Button Close_Button { get; private set; }
        #endregion Finder
    }
    
    public class UI_Wnd_SpecialuserPushMediator : ViewMediator
    { 
        public const string NAME = "UI_Wnd_SpecialuserPushMediator";
        
        private readonly UI_Wnd_SpecialuserPushView _view;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private GameProxy _gameProxy;
        private SharjahEventProxy _sharjahProxy;
        
        private SpecialPushConfig _config;
        /// <summary>
        /// True from OnShowed until Hide; audio, video and button setup check it so nothing new
        /// starts after the window is gone.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// Set as soon as the video path starts, so a picture that finishes downloading later is
        /// discarded instead of covering the video.
        /// </summary>
        private bool _isLoadVideo;
        /// <summary>
        /// Holds the picture's link or the video's link, whichever path is taken; OnClickVideo
        /// opens it.
        /// </summary>
        private string _link;
        private Tweener _tweener;
        private IAudioPlaybackInfo _audioPlaybackInfo;
        private ITimeHandler _intervalTimeHandler;
        /// <summary>
        /// Also gates background, video and confirm clicks, which do nothing until it is true.
        /// </summary>
        private bool _isLoaded; //是否已经展示图片/视频
        private bool _isConfigPicReady; //配置的图片加载完成
        /// <summary>
        /// Flips between 1 and -1 on each interval tick to mirror the loading image.
        /// </summary>
        private int _scaleX = 1;
        public UI_Wnd_SpecialuserPushMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SpecialuserPushView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {

            }
        }

        public override void OnInitData()
        {
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void OnInitWidget()
        {
            // Pulses the button group to (1.1, 0.9) over 0.8 s after a 0.2 s delay, looping back
            // and forth without end; SetLink ties the tween's life to ButtonScale. LoadBtnTexture
            // calls Play on it again once a button sprite is shown.
            _tweener = _view.ButtonScale.transform
                .DOScale(new Vector3(1.1f, 0.9f, 1), 0.8f)
                .SetEase(Ease.OutElastic)
                .SetDelay(0.2f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetLink(_view.ButtonScale);
            //3个点动画
            _intervalTimeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, IntervalCall, 0.25f, true, false);
        }

        //3个点动画
        private void IntervalCall(int t)
        {
            // Trace: 1 becomes -1, then 1 again, so the image flips every 0.25 s and returns to
            // its start every 0.5 s.
            _scaleX *= -1;
            _view.LoadingView.transform.localScale = new Vector3(_scaleX, 1, 1);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // view.data[0] must be a SpecialPushConfig, or this cast throws.
            _config = (SpecialPushConfig)_view.data[0];
            _isShowing = true;
            // Reset on every show so flags from an earlier show do not block this one.
            _isLoaded = false;
            _isLoadVideo = false;
            
            // Starts the picture or video path; the content arrives later through async callbacks.
            CheckShowInfo();
            
            SendNotification("appcmd_close_waiting_ui");
            SendNotification("storymapcmds_hide_map_activity");
            SendNotification("appcmd_hide_guide");
            
            SendNotification("screenadaptivecmds_adapt_ui", _view.Close.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            _sharjahProxy.SendMapPopAppears(SharjahEventProxy.WindowType.推送);
            // Registered only under this check; Hide and OnRemoved use the same check to
            // unregister.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }

        }

        /// <summary>
        /// Escape behaves like the close button, including its close report.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickClose();
            return true;
        }

        /// <summary>
        /// 展示入口：优先图片，其次视频
        /// </summary>
        private void CheckShowInfo()
        {
            // True means only that a download started; if it later fails, LoadServerTexture still
            // falls back to video.
            bool picResult = ShowPicture(_config.PopUpPics);
            if (picResult)
            {
                return;
            }
            ShowVideo();
        }

        /// <summary>
        /// An empty link does nothing, so the window stays open. Otherwise the window closes before
        /// the open-link notice is sent and a jump result is reported.
        /// </summary>
        private void OpenLink(string link)
        {
            if (string.IsNullOrEmpty(link)) return;
            Hide(false);
            SendNotification("appcmd_open_link", LoginSource.地图推送, link);
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.推送, SharjahEventProxy.WindowCloseType.跳转);
        }

        #region 视频/直接打开链接

        /// <summary>
        /// 展示视频
        /// </summary>
        private void ShowVideo()
        {
            // Set before the _isShowing check, so a picture still in flight is dropped even when
            // the window is already hidden.
            _isLoadVideo = true;
            if (!_isShowing) return;
            _link = _config.VideoConfig.VideoLink;
            _view.VideoPop.SetActive(true);
            _view.VideoPop_Widget.SetTimeOut(5);
            _view.VideoPop_Widget.Init(_config.VideoConfig.FirstVideoUrl, _config.VideoConfig.VideoUrl, true, SharjahEventProxy.WindowType.推送, LoadVideoFail, OnClickVideo, LoadVideoSuccess);
        }

        private void LoadVideoFail()
        {
            Hide(true);
        }

        /// <summary>
        /// Also wired to the background button, so tapping a loaded picture opens the picture's
        /// link through this method.
        /// </summary>
        private void OnClickVideo()
        {
            if (!_isLoaded) return;
            OpenLink(_link);
        }

        /// <summary>
        /// Mirrors the end of a successful picture load: mark as loaded, drop the spinner, then set
        /// up buttons and audio.
        /// </summary>
        private void LoadVideoSuccess()
        {
            _isLoaded = true;
            HideLoading();
            LoadBtnConfig();
        }

        #endregion

        #region 图片相关

        /// <summary>
        /// 展示图片：配置的图片+链接
        /// </summary>
        /// <param name="configList"></param>
        /// <returns></returns>
        private bool ShowPicture(List<PopUpPictureConfig> configList)
        {
            // Only the first entry is used; a null entry or an empty PicUrl sends the caller to
            // video.
            if (configList == null || configList.Count == 0)
            {
                return false;
            }
            if (configList[0] == null) return false;
            string picUrl = configList[0].PicUrl;
            if (string.IsNullOrEmpty(picUrl)) return false;

            _link = configList[0].Link;
            LoadServerTexture(picUrl);
            return true;
        }

        /// <summary>
        /// Starts the 3-second watchdog before awaiting. With SuppressCancellationThrow a cancelled
        /// load returns a null Item2 instead of throwing.
        /// </summary>
        private async void LoadServerTexture(string url)
        {
            _isConfigPicReady = false;
            WaitPictureLoaded();
            var result = await _resourceUtilityProxy.LoadServerTexture(url, Token).SuppressCancellationThrow();
            if (Destroyed) return;
            // Set before the _isLoadVideo check, so a watchdog that has not fired yet will not
            // start the video as well.
            _isConfigPicReady = true;
            if (_isLoadVideo) return;
            // A texture narrower than 50 px counts as unusable; a 32-px-wide result leads to
            // ShowVideo.
            if (result.Item2 == null || result.Item2.width < 50)
            {
                ShowVideo();
                return;
            }
            _view.Img_RawImage.texture = result.Item2;
            _view.Img_RawImage.SetNativeSize();
            _view.Bg.SetActive(true);

            _isLoaded = true;
            HideLoading();
            LoadBtnConfig();
        }

        /// <summary>
        /// Whichever of this timer and the download finishes first decides the path; ShowVideo then
        /// sets _isLoadVideo, which discards the later picture.
        /// </summary>
        private async void WaitPictureLoaded()
        {
            //3秒后未加载配置的图片，立刻显示视频
            await UniTask.Delay(3000).SuppressCancellationThrow();
            if (Destroyed) return;
            if (!_isConfigPicReady)
            {
                ShowVideo();
            }
        }

        #endregion

        #region 按钮图片

    /// <summary>
    /// The push is marked shown and Close is revealed before the _isShowing check, so both happen
    /// even after a hide.
    /// </summary>
    private void LoadBtnConfig()
    {
        _gameProxy.hasShowSpecialPush = true;
        _view.Close.SetActive(true);
        if (!_isShowing) return;
        LoadConfigAudio(_config.AudioUrl);
        // The confirm button appears only when a button config exists, its Switch is on and it has
        // a picture URL.
        if (_config.ButtonConfig == null || !_config.ButtonConfig.Switch || string.IsNullOrEmpty(_config.ButtonConfig.PicUrl))
        {
            return;
        }
        LoadBtnTexture(_config.ButtonConfig.PicUrl);
    }

    private async void LoadBtnTexture(string url)
    {
        // A missing sprite or one narrower than 50 px leaves the confirm button hidden.
        var result = await _resourceUtilityProxy.LoadServerSprite(url, Token).SuppressCancellationThrow();
        if (Destroyed || result.Item2 == null || result.Item2.texture == null || result.Item2.texture.width < 50)
        {
            return;
        }
        _view.ConfirmButton_Image.sprite = result.Item2;
        _view.ConfirmButton_Image.SetNativeSize();
        _view.ConfirmButton.SetActive(true);
        _tweener?.Play();

    }

    /// <summary>
    /// The button is active only after LoadBtnTexture, so ButtonConfig is non-null here. The call
    /// to Hide inside OpenLink is a no-op after this Hide, and an empty link closes the window
    /// without opening anything.
    /// </summary>
    private void OnClickConfirmBtn()
    {
        if (!_isLoaded) return;
        Hide(false);
        OpenLink(_config.ButtonConfig.Link);
    }

    #endregion

    #region 关闭

    /// <summary>
    /// Only strings that ChineseCharacterUtility.IsUrl accepts are fetched; a clip that arrives
    /// after Hide is not played.
    /// </summary>
    private async void LoadConfigAudio(string audioUrl)
    {
        if (!string.IsNullOrEmpty(audioUrl) && ChineseCharacterUtility.IsUrl(audioUrl))
        {
            var result = await XPI.DL.GetAudioAsync(audioUrl, true);
            if (Destroyed) return;
            if (!_isShowing || result == null) return;
            if (result != null)
            {
                _audioPlaybackInfo = Audio.Voice.Play(result.name, result, null);
            }
        }
    }

    /// <summary>
    /// Stops the loading animation timer so it no longer flips a hidden image.
    /// </summary>
    private void HideLoading()
    {
        _intervalTimeHandler?.Stop();
        _view.LoadingView.SetActive(false);
        _view.TipInfo.SetActive(false);
    }

    private void OnClickClose()
    {
        Hide(false);
        _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.推送,
            SharjahEventProxy.WindowCloseType.关闭);
    }

    /// <summary>
    /// The _isShowing guard makes repeated calls no-ops. isFail true uses UI.Hide, false uses
    /// UI.Close, and both restore the map activity.
    /// </summary>
    private void Hide(bool isFail)
    {
        if (!_isShowing) return;
        _isShowing = false;
        _gameProxy.hasShowSpecialPush = true;
        _intervalTimeHandler?.Stop();
        _audioPlaybackInfo?.Stop(false, true);
        if (isFail)
        {
            AppCore.UI.Hide(UIs.WndSpecialuserPush);
        }
        else
        {
            AppCore.UI.Close(UIs.WndSpecialuserPush);
        }

        SendNotification("storymapcmds_show_map_activity");
        SendNotification("storymapcmds_check_learning_icon_state");
        if (ChineseCharacterUtility.IsOpenBackButton())
        {
            App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
        }

        }

        #endregion

        /// <summary>
        /// Listeners are added here and removed in OnRemoved.
        /// </summary>
        protected override void OnRegistered()
        { 
             _view.Close_Button.onClick.AddListener(OnClickClose); _view.Bg_Button.onClick.AddListener(OnClickVideo); _view.ConfirmButton_Button.onClick.AddListener(OnClickConfirmBtn); 
        }
    
        /// <summary>
        /// Repeats the escape unregistration because Hide may never have run, for example when the
        /// window is removed while still showing.
        /// </summary>
        protected override void OnRemoved()
        { 
            _view.Close_Button.onClick.RemoveAllListeners(); _view.Bg_Button.onClick.RemoveAllListeners(); _view.ConfirmButton_Button.onClick.RemoveAllListeners();
            _tweener?.Kill();
            if (_intervalTimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_intervalTimeHandler);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
    }
}
