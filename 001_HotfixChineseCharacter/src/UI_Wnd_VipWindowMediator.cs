/*
 * Runs a membership prompt window. On first setup, and on each "appcmd_open_vip_window" notice, it
 * looks up a pop-up config for the current MemberSource and shows a server picture or video with
 * an optional custom buy button and voice clip, or falls back to a default layout. Picture loads
 * race a one-second timer, and the _isShowDefault flag decides which result stays on screen.
 * Buttons lead to the member center, to a configured link, or to login. After a member-center
 * callback, a one-second timer polls VIP status until the caller's buy command can be sent. On TV
 * builds, remote-control manifests, buttons and key listeners are opened with each showing and
 * torn down on close or removal.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.Product;
using Babybus.Evo.ScreenAdapter;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// The mediator is created with its view and first filled by OnInitData. Later openings arrive
    /// as notices, so one instance serves repeated showings and switches between entry types.
    /// </summary>
    public class UI_Wnd_VipWindowMediator : ViewMediator
    {
        /// <summary>
        /// The mediator name is also the key for the TV manifest, the item config and the button
        /// notices. OnReleaseTVButton compares the current manifest key against it.
        /// </summary>
        public const string NAME = "UI_Wnd_VipWindowMediator";
        /// <summary>
        /// The "as" cast yields null if the component is another type, and every later member
        /// dereferences _view without a check.
        /// </summary>
        private readonly UI_Wnd_VipWindowView _view;

        private GameProxy _gameProxy;
        private NativeProtocolProxy _nativeProtocolProxy;
        /// <summary>
        /// Current entry point of the window. It selects the pop-up config, the login source, the
        /// analytics window type and the member-center arguments. HandleNotices compares it to
        /// decide between ShowAgain and a full rebuild.
        /// </summary>
        private MemberSource _vipType;
        /// <summary>
        /// Links taken from the config. A null or empty value makes OnClickButton either do nothing
        /// or fall back to the default buy flow.
        /// </summary>
        private string _configBuyButtonLink;
        private string _configPicLink;
        private string _configVideoLink;
        /// <summary>
        /// Source recorded when a configured link is opened. The link fail and complete notices act
        /// only when their first argument equals it, and InitShowInfo resets it to null.
        /// </summary>
        private LoginSource? _openLinkSource;
        /// <summary>
        /// True while the window is visible. Async continuations check it before playing audio or
        /// revealing the configured buy image.
        /// </summary>
        private bool _isShowing = false;
        /// <summary>
        /// Downloaded config voice clip. ShowAgain replays it, or plays the default voice path when
        /// it is null.
        /// </summary>
        private AudioClip _audioClip;
        /// <summary>
        /// Set by either ShowPopVideo overload. It makes OnCloseUI stop the video widget and
        /// ShowAgain replay it.
        /// </summary>
        private bool _isShowVideo = false;
        /// <summary>
        /// Set by ShowDefault and cleared at the start of Show. While true, a late picture result
        /// is ignored, the default buy button gets TV focus, ClickPicture falls back to buying, and
        /// CloseTvManifest removes the item config.
        /// </summary>
        private bool _isShowDefault = false;
        /// <summary>
        /// Set when a picture load finishes without cancellation, even with a null sprite. The
        /// one-second watchdog then does not call the failure callback a second time.
        /// </summary>
        private bool _isConfigPicReady = false;
        private IAudioPlaybackInfo _audioInfo;
        private SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// Notification names taken from notice arguments 2 and 1. An empty string means nothing is
        /// sent, and OnCloseUI and BuySuccess clear both.
        /// </summary>
        private string _closeCmd;
        private string _buyCmd;
        /// <summary>
        /// Timeout from the current scene's timer that re-checks VIP status. It is removed before a
        /// new one is added, so at most one stays pending through this field.
        /// </summary>
        private ITimeHandler _timeHandler;
        /// <summary>
        /// Manifest key captured on a TV key press. The release only counts if this window's
        /// manifest was current when the key went down.
        /// </summary>
        private string _currentManifestKey;

        private Tweener _buyTween;
        private Tweener _configTween;

        /// <summary>
        /// The base class receives the fixed NAME, so this mediator is looked up by that name.
        /// </summary>
        public UI_Wnd_VipWindowMediator(object viewComponent) : base(NAME,
            viewComponent)
        {
            this._view = viewComponent as UI_Wnd_VipWindowView;
        }

        /// <summary>
        /// Proxies are fetched first because Show and SendShowMember use them. OpenTvManifest runs
        /// before Show so the button bindings made during Show go to an open manifest. InitShowInfo
        /// clears old state before CheckArgs reads the commands.
        /// </summary>
        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _nativeProtocolProxy =
                AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));

            OpenTvManifest();

            // Unboxing throws if data[0] is not a MemberSource, and data must hold at least one
            // element.
            InitShowInfo((MemberSource) _view.data[0]);
            CheckArgs(_view.data);
            Show();
            SendShowMember();
        }

        /// <summary>
        /// The mask and the close button both close the window. The default picture and the
        /// configured picture both route to ClickPicture, which uses _isShowDefault to choose its
        /// fallback.
        /// </summary>
        protected override void OnRegistered()
        {
            _view.MaskButton.onClick.AddListener(OnClickCloseButton);
            _view.CloseButton.onClick.AddListener(OnClickCloseButton);
            _view.BuyButton.onClick.AddListener(OnClickBuyButton);
            _view.ConfigBuyButton.onClick.AddListener(ClickConfigBuyButton);
            _view.NorLoginBtn.onClick.AddListener(OnClickLoginButton);
            _view.DefaultButton.onClick.AddListener(ClickPicture);
            _view.ConfigSetButton.onClick.AddListener(ClickPicture);
            // The native layer calls this handler after the member center, and
            // MemberCenterCallback starts the VIP check from there.
            NativeCallbackInterface.RegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);

            // Each tween scales toward 1.1 on x and y over 0.8 s with an elastic ease after a 0.2
            // s delay. Loops of -1 with Yoyo repeat forever, going out in 0.8 s and back in 0.8 s.
            // SetLink kills the tween when the linked GameObject is destroyed.
            _buyTween = _view.BuyScale.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.8f).SetEase(Ease.OutElastic)
                .SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo).SetLink(_view.BuyScale);

            _configTween = _view.ConfigScale.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.8f).SetEase(Ease.OutElastic)
                .SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo).SetLink(_view.ConfigScale);
        }

        /// <summary>
        /// Undoes everything OnRegistered and the last showing set up: listeners, the native
        /// handler, any pending VIP timeout, the TV manifest and both tweens. The scene lookups use
        /// null-conditionals because the scene may already be gone during removal.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.MaskButton.onClick.RemoveAllListeners();
            _view.CloseButton.onClick.RemoveAllListeners();
            _view.BuyButton.onClick.RemoveAllListeners();
            _view.ConfigBuyButton.onClick.RemoveAllListeners();
            _view.NorLoginBtn.onClick.RemoveAllListeners();
            _view.DefaultButton.onClick.RemoveAllListeners();
            _view.ConfigSetButton.onClick.RemoveAllListeners();

            NativeCallbackInterface.UnRegisterHandler("MEMBER_CENTER_CALLBACK", MemberCenterCallback);
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }
            CloseTvManifest();
            _buyTween?.Kill();
            _configTween?.Kill();
        }

        /// <summary>
        /// These notices reach HandleNotices only while the mediator is registered.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "appcmd_open_vip_window",
                "appcmd_vip_window_to_store",
                "appcmd_open_link_fail",
                "appcmd_open_link_complete",
            };
        }

        /// <summary>
        /// Argument layouts follow the notice: the open notice carries the MemberSource and
        /// optional commands, while the link notices carry a LoginSource in args[0].
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Reopening adds the TV manifest again, which the previous close removed. If the
                // type matches the last one, for example 识字表_跳字 twice, ShowAgain reuses the loaded
                // content. A different type clears the view and rebuilds it.
                case "appcmd_open_vip_window":
                    OpenTvManifest();
                    CheckArgs(args);
                    var vipType = (MemberSource) args[0];
                    if (vipType == _vipType)
                    {
                        ShowAgain();
                    }
                    else
                    {
                        InitShowInfo(vipType);
                        Show();
                    }

                    SendShowMember();
                    break;
                // OnClickBuyButton passes this notice name to "appcmd_open_verification". When it
                // comes back, the window closes and the member center opens with the same
                // arguments as the direct path.
                case "appcmd_vip_window_to_store":
                    OnCloseUI();
                    _gameProxy.ToMemberCenter(_vipType.ToString(), "VIP内容", _vipType.ToString(), -1, GetName());
                    break;
                // A failed link open falls back to the default buy flow. A completed one just
                // closes the window, and both act only for the source this window opened.
                case "appcmd_open_link_fail":
                    if (_isShowing && (LoginSource) args[0] == _openLinkSource)
                    {
                        OnClickBuyButton();
                    }

                    break;
                case "appcmd_open_link_complete":
                    if (_isShowing && (LoginSource) args[0] == _openLinkSource)
                    {
                        OnCloseUI();
                    }

                    break;
            }
        }

        /// <summary>
        /// Positional arguments are type, buy command and close command. With args of length 2,
        /// _buyCmd becomes args[1] and _closeCmd stays empty. Both are reset first, so a reopen
        /// without them drops the earlier commands.
        /// </summary>
        private void CheckArgs(object[] args)
        {
            _closeCmd = "";
            _buyCmd = "";
            if (args.Length > 1)
            {
                _buyCmd = args[1].ToString();
            }

            if (args.Length > 2)
            {
                _closeCmd = args[2].ToString();
            }
        }

        /// <summary>
        /// Hides every layout so Show starts from a blank window. It re-enables ConfigSet_Image,
        /// which the config video path disables, and forgets the old links and link source.
        /// </summary>
        private void InitShowInfo(MemberSource vipType)
        {
            _view.NorLoginBtn.gameObject.SetActive(false);
            _view.ConfigSet.SetActive(false);
            _view.Default.SetActive(false);
            _view.ConfigPageImage.gameObject.SetActive(false);
            _view.ConfigSet_Image.enabled = true;
            _vipType = vipType;
            _configBuyButtonLink = null;
            _configPicLink = null;
            _configVideoLink = null;
            _openLinkSource = null;
        }

        /// <summary>
        /// The three 拓展_ types are reported under one MemberSource by checking the enum name. For
        /// example, 拓展_古诗 gives the string "拓展_古诗", which contains "拓展_" and so is sent as 课外拓展.
        /// </summary>
        private void SendShowMember()
        {
            if (_vipType.ToString().Contains("拓展_"))
            {
                _sharjahProxy.SendShowMember(MemberSource.课外拓展);
            }
            else
            {
                _sharjahProxy.SendShowMember(_vipType);
            }
        }

        /// <summary>
        /// Maps the entry type to a PopUpType. Types without a case, such as 家长中心_离线缓存 or AR字卡,
        /// keep config null and get the default layout, as does a null result from GetPopUpConfig.
        /// _isShowDefault is cleared first so a new load can take the window.
        /// </summary>
        private void Show()
        {
            _isShowDefault = false;
            _isShowing = true;
            _audioClip = null;
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            var isLogin = gameProxy.IsLoginAccount();
            PopUpConfig config = null;
            switch (_vipType)
            {
                case MemberSource.家长中心_学习设置:
                    config = gameProxy.GetPopUpConfig(PopUpType.家长中心_学习设置VIP弹窗);
                    break;
                case MemberSource.家长中心_账户中心:
                    config = gameProxy.GetPopUpConfig(PopUpType.家长中心_二宝VIP弹窗);
                    break;
                case MemberSource.识字表_跳字:
                    config = gameProxy.GetPopUpConfig(PopUpType.跳字VIP弹窗);
                    break;
                case MemberSource.识字表_专属练习:
                    config = gameProxy.GetPopUpConfig(PopUpType.专属练习VIP弹窗);
                    break;
                case MemberSource.识字表_打印:
                    config = gameProxy.GetPopUpConfig(PopUpType.打印字卡VIP弹窗);
                    break;
                case MemberSource.识字表_字表:
                    config = gameProxy.GetPopUpConfig(PopUpType.识字表VIP弹窗);
                    break;
                case MemberSource.汉字复习:
                    config = gameProxy.GetPopUpConfig(PopUpType.汉字复习);
                    break;
                case MemberSource.拓展_绘本:
                case MemberSource.拓展_故事:
                case MemberSource.拓展_古诗:
                    config = gameProxy.GetPopUpConfig(PopUpType.课外拓展);
                    break;
                case MemberSource.分龄阅读:
                    config = gameProxy.GetPopUpConfig(PopUpType.分龄阅读);
                    break;
                case MemberSource.幼小衔接:
                    config = gameProxy.GetPopUpConfig(PopUpType.幼小衔接);
                    break;
                case MemberSource.汉字复习_自选复习:
                    config = gameProxy.GetPopUpConfig(PopUpType.汉字复习_自选复习);
                    break;
                case MemberSource.汉字复习_专题练习:
                    config = gameProxy.GetPopUpConfig(PopUpType.汉字复习_专题练习);
                    break;
                case MemberSource.识字表_自选复习:
                    config = gameProxy.GetPopUpConfig(PopUpType.识字表_自选复习);
                    break;
                case MemberSource.识字表_错字复习:
                    config = gameProxy.GetPopUpConfig(PopUpType.识字表_错字复习);
                    break;
            }

            if (config == null)
            {
                ShowDefault(isLogin);
            }
            else
            {
                ShowConfigSet(config, isLogin);
            }

            // The window is activated only after a layout is chosen. Then the safe-area container
            // holding the close button is passed for adaptation.
            _view.gameObject.SetActive(true);
            SendNotification("screenadaptivecmds_adapt_ui", _view.CloseButton.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            OnShowWindow();
        }

        /// <summary>
        /// Fixes the type to 识字表_跳字 and plays the config video through the plain overload. Only the
        /// failure path leads anywhere: it shows the default layout. No buttons, audio or analytics
        /// are set up here.
        /// </summary>
        public void ShowForTest()
        {
            _isShowing = true;
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            var isLogin = gameProxy.IsLoginAccount();
            PopUpConfig config = null;
            _vipType = MemberSource.识字表_跳字;
            config = gameProxy.GetPopUpConfig(PopUpType.跳字VIP弹窗);
            ShowPopVideo(config.VideoConfig.FirstVideoUrl, config.VideoConfig.VideoUrl, () =>
            {
                ShowDefault(isLogin);
            });
            _view.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reuses what was already loaded. It replays the config clip if one arrived, or the
        /// default voice otherwise. Login visibility is refreshed because the account state may
        /// have changed, and TV buttons are bound again because the last close removed them.
        /// </summary>
        private void ShowAgain()
        {
            _view.gameObject.SetActive(true);
            _isShowing = true;
            if (_audioClip == null)
            {
                _audioInfo = Audio.CharacterVoice.Play("_com/audio/voice/vhzty00001.ogg");
            }
            else
            {
                _audioInfo = Audio.CharacterVoice.Play(_audioClip.name, _audioClip);
            }

            if (_isShowVideo)
            {
                _view.VideoPopWidget.Replay();
            }

            BindTvButtons();
            _view.NorLoginBtn.gameObject.SetActive(
                !AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).IsLoginAccount());
            OnShowWindow();
        }

        private void OnShowWindow()
        {
            _sharjahProxy.SendMapPopAppears(GetWindowType());
        }

        /// <summary>
        /// Order of preference: a disabled config goes to default, then the first picture, then the
        /// video only when no usable picture exists, then default. Picture and video share the same
        /// failure and success callbacks.
        /// </summary>
        private void ShowConfigSet(PopUpConfig config, bool isLogin)
        {
            if (!config.DisplaySwitch)
            {
                ShowDefault(isLogin);
                return;
            }

            if (!ShowPicture(config.PopUpPics, () => { ShowDefault(isLogin); },
                    () => { ShowWhenConfigSuccess(config, isLogin); }))
            {
                if (config.VideoConfig == null)
                {
                    ShowDefault(isLogin);
                }
                else
                {
                    ShowPopVideo(config.VideoConfig, () => { ShowDefault(isLogin); },
                        () => { ShowWhenConfigSuccess(config, isLogin); });
                }
            }
        }

        /// <summary>
        /// Runs from async callbacks, so it stops if the mediator is destroyed. The config audio
        /// plays only while visible, but the button layout is still applied.
        /// </summary>
        private void ShowWhenConfigSuccess(PopUpConfig config, bool isLogin)
        {
            if (Destroyed)
            {
                return;
            }

            if (_isShowing)
            {
                LoadConfigAudio(config.AudioUrl);
            }

            ShowButton(config.ButtonConfig, isLogin);
        }

        /// <summary>
        /// Returning true means a load has started and its result will come through the callbacks.
        /// False tells the caller to try the video. Only the first picture entry is used, and the
        /// video widget is hidden in favour of the picture.
        /// </summary>
        private bool ShowPicture(List<PopUpPictureConfig> config, Action failCallback, Action successCallback)
        {
            if (config == null || config.Count <= 0)
            {
                return false;
            }

            var current = config[0];
            if (current == null)
            {
                return false;
            }

            var picUrl = current.PicUrl;
            if (picUrl.IsNullOrEmpty())
            {
                return false;
            }

            _configPicLink = current.Link;
            LoadPicture(picUrl, failCallback, successCallback);
            _view.VideoPopWidget.gameObject.SetActive(false);
            return true;
        }

        /// <summary>
        /// Starts the one-second watchdog before awaiting the sprite. Cancellation or destruction
        /// ends silently. For example, if the load takes 1.5 s, the watchdog calls the failure
        /// callback at 1 s and ShowDefault sets _isShowDefault. At 1.5 s the result is then
        /// ignored. A null sprite within the second calls the failure callback once.
        /// </summary>
        private async void LoadPicture(string picUrl, Action failCallback, Action successCallback)
        {
            _isConfigPicReady = false;
            WaitPictureLoaded(failCallback);
            var (result, sprite) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy))
                .LoadServerSprite(picUrl, Token).SuppressCancellationThrow();
            if (Destroyed || result)
            {
                return;
            }

            _isConfigPicReady = true;
            if (_isShowDefault)
            {
                return;
            }

            if (null == sprite)
            {
                failCallback();
                return;
            }

            _view.ConfigPageImage.sprite = sprite;
            _view.ConfigPageImage.SetNativeSize();
            _view.ConfigPageImage.gameObject.SetActive(true);
            successCallback();
        }

        /// <summary>
        /// Fire-and-forget timer. After one second it calls the callback only if no picture result
        /// has arrived.
        /// </summary>
        private async void WaitPictureLoaded(Action callback)
        {
            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (!_isConfigPicReady)
            {
                callback();
            }
        }

        /// <summary>
        /// Child 0 of the config buy button is its built-in look and child 1 is an Image for a
        /// server sprite. With no button config, the built-in look is used. With the switch on, the
        /// sprite replaces it only if it loads. With the switch off, the button stays visible on TV
        /// and is hidden elsewhere. The link is stored before any await.
        /// </summary>
        private async void ShowButton(PopUpButtonConfig config, bool isLogin)
        {
            var buttonTransform = _view.ConfigBuyButton.transform;
            if (config == null)
            {
                var child0 = buttonTransform.GetChild(0);
                child0.gameObject.SetActive(true);
                var child1 = buttonTransform.GetChild(1);
                child1.gameObject.SetActive(false);
                _view.ConfigSet.SetActive(true);
                _view.NorLoginBtn.gameObject.SetActive(!isLogin);
                BindTvButtons();
                return;
            }

            _configBuyButtonLink = config.Link;

            var resourceUtilityProxy =
                AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            if (config.Switch)
            {
                if (string.IsNullOrEmpty(config.PicUrl))
                {
                    var child0 = buttonTransform.GetChild(0);
                    child0.gameObject.SetActive(true);
                    var child1 = buttonTransform.GetChild(1);
                    child1.gameObject.SetActive(false);
                }
                else
                {
                    var (result, sprite) =
                        await resourceUtilityProxy.LoadServerSprite(config.PicUrl, Token).SuppressCancellationThrow();
                    if (Destroyed || result)
                    {
                        return;
                    }

                    // If the window closed during the sprite load, it resets to the built-in look
                    // and returns without revealing ConfigSet or binding TV buttons.
                    if (!(_isShowing))
                    {
                        if (buttonTransform != null)
                        {
                            var child0 = buttonTransform.GetChild(0);
                            child0.gameObject.SetActive(true);
                            var child1 = buttonTransform.GetChild(1);
                            child1.gameObject.SetActive(false);
                        }
                        return;
                    }

                    if (null == sprite)
                    {
                        var child0 = buttonTransform.GetChild(0);
                        child0.gameObject.SetActive(true);
                        var child1 = buttonTransform.GetChild(1);
                        child1.gameObject.SetActive(false);
                    }
                    else
                    {
                        var image = buttonTransform.GetChild(1).GetComponent<Image>();
                        image.sprite = sprite;
                        image.SetNativeSize();
                        var child0 = buttonTransform.GetChild(0);
                        child0.gameObject.SetActive(false);
                        var child1 = buttonTransform.GetChild(1);
                        child1.gameObject.SetActive(true);
                    }
                }

                // The scale is reset to 1 before showing, since the looping pulse tween changes
                // it.
                buttonTransform.localScale = Vector3.one;
                buttonTransform.gameObject.SetActive(true);
            }
            else
            {
                if (ChineseCharacterUtility.IsTV())
                {
                    var child0 = buttonTransform.GetChild(0);
                    child0.gameObject.SetActive(true);
                    var child1 = buttonTransform.GetChild(1);
                    child1.gameObject.SetActive(false);
                    buttonTransform.localScale = Vector3.one;
                    buttonTransform.gameObject.SetActive(true);
                }
                else
                {
                    buttonTransform.gameObject.SetActive(false);
                }
            }

            _view.ConfigSet.SetActive(true);
            BindTvButtons();
            _view.NorLoginBtn.gameObject.SetActive(!isLogin);
        }

        /// <summary>
        /// Remembers the video link for ClickVideo and turns off ConfigSet_Image behind the video.
        /// Unlike the test overload, it passes true and a success callback to Init.
        /// </summary>
        private void ShowPopVideo(PopUpVideoConfig config, Action failCallback, Action successCallback)
        {
            _isShowVideo = true;
            _configVideoLink = config.VideoLink;
            _view.VideoPopWidget.gameObject.SetActive(true);
            _view.ConfigSet_Image.enabled = false;
            _view.VideoPopWidget.Init(config.FirstVideoUrl, config.VideoUrl, true, GetWindowType(),
                failCallback, ClickVideo, successCallback);
        }

        private void ShowPopVideo(string url0, string url1, Action failCallback)
        {
            _isShowVideo = true;
            _view.VideoPopWidget.gameObject.SetActive(true);
            _view.VideoPopWidget.Init(url0, url1, false, GetWindowType(), failCallback, ClickVideo);
        }

        /// <summary>
        /// Passes false, so a video without a link does nothing when clicked.
        /// </summary>
        private void ClickVideo()
        {
            OnClickButton(_configVideoLink, false);
        }

        /// <summary>
        /// Only a non-empty string accepted by IsUrl is downloaded. The clip is stored even if the
        /// window has closed, so ShowAgain can replay it, but it plays immediately only while
        /// visible.
        /// </summary>
        private async void LoadConfigAudio(string audioUrl)
        {
            if (!string.IsNullOrEmpty(audioUrl) && ChineseCharacterUtility.IsUrl(audioUrl))
            {
                var audioClip = await XPI.DL.GetAudioAsync(audioUrl, true);
                if (Destroyed)
                {
                    return;
                }

                if (audioClip != null)
                {
                    _audioClip = audioClip;
                    if (_isShowing)
                    {
                        _audioInfo = Audio.CharacterVoice.Play(_audioClip.name, _audioClip);
                    }
                }
            }
        }

        /// <summary>
        /// Fallback for every failure path and the watchdog, so it can run more than once. The
        /// default voice starts only if nothing is playing, so a repeat call does not restart it.
        /// Setting _isShowDefault blocks any late picture result.
        /// </summary>
        private void ShowDefault(bool isLogin)
        {
            if (Destroyed)
            {
                return;
            }

            if (_isShowing)
            {
                if (_audioInfo == null || _audioInfo.IsPlaying == false)
                {
                    _audioInfo =
                        Audio.CharacterVoice.Play("_com/audio/voice/vhzty00001.ogg");
                }
            }

            _view.NorLoginBtn.gameObject.SetActive(!isLogin);
            _view.Default.SetActive(true);
            _view.BuyButton.transform.localScale = Vector3.one;
            _view.VideoPopWidget.gameObject.SetActive(false);
            _view.ConfigSet.SetActive(false);
            _isShowDefault = true;
            BindTvButtons();
        }

        /// <summary>
        /// Shared by every exit: it stops audio and video, sends the close command if one is set,
        /// and drops the VIP polling timer. Both commands are cleared so later callbacks cannot
        /// fire them, and the TV manifest is closed.
        /// </summary>
        private void OnCloseUI()
        {
            _view.gameObject.SetActive(false);
            _isShowing = false;
            if (_audioInfo != null && _audioInfo.IsPlaying)
            {
                _audioInfo.Stop();
            }

            if (_isShowVideo)
            {
                _view.VideoPopWidget.Stop();
            }

            if (!string.IsNullOrEmpty(_closeCmd))
            {
                SendNotification(_closeCmd);
            }

            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }

            _closeCmd = "";
            _buyCmd = "";
            CloseTvManifest();
        }

        /// <summary>
        /// Acts only while the window is showing and a buy command is pending, and the JSON
        /// argument is not read. A VIP account completes the purchase. Otherwise any earlier
        /// timeout is replaced by a new one-second one, which keeps a single poll pending.
        /// </summary>
        private void MemberCenterCallback(BBJsonObject jsonObject)
        {
            if (_isShowing && !string.IsNullOrEmpty(_buyCmd))
            {
                if (_timeHandler != null)
                {
                    SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
                }
                if (_gameProxy.IsVip())
                {
                    BuySuccess();
                }
                else
                {
                    _timeHandler = SGlobal.CurrentScene?.Time?.AddTimeout(SGlobal.CurrentScene, CheckVipTimeOut, 1f, true);
                }
            }
        }

        /// <summary>
        /// Polling step. If the account is still not VIP, re-entering MemberCenterCallback
        /// schedules the next check one second later, as long as its conditions still hold.
        /// </summary>
        private void CheckVipTimeOut()
        {
            if (_gameProxy.IsVip())
            {
                BuySuccess();
            }
            else
            {
                MemberCenterCallback(null);
            }
        }

        /// <summary>
        /// Sends the buy command before clearing it. _closeCmd is cleared first, so OnCloseUI does
        /// not also send the close command after a purchase.
        /// </summary>
        private void BuySuccess()
        {
            _view.gameObject.SetActive(false);
            SendNotification(_buyCmd);
            _buyCmd = "";
            _closeCmd = "";
            OnCloseUI();
        }

        /// <summary>
        /// Closes before reporting the close to analytics.
        /// </summary>
        private void OnClickCloseButton()
        {
            OnCloseUI();
            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.关闭);
        }

        /// <summary>
        /// When the audit state is on, voice stops and a verification step opens, carrying the
        /// notice that later leads to the store. Otherwise the window closes, parent-center types
        /// notify the native side with state 0, and the member center opens with the type name. In
        /// the editor BuySuccess runs at once. Both branches report a jump to analytics.
        /// </summary>
        private void OnClickBuyButton()
        {
            var isOpen = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).GetAuditState();
            if (isOpen)
            {
                if (_audioInfo != null && _audioInfo.IsPlaying)
                {
                    _audioInfo.Stop();
                }

                AppCore.Facade.SendNotification("appcmd_open_verification",
                    "appcmd_vip_window_to_store");
            }
            else
            {
                if (!string.IsNullOrEmpty(_buyCmd) && _timeHandler != null)
                {
                    SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
                }

                OnCloseUI();
                if (IsParentCenter())
                {
                    _nativeProtocolProxy.GameParentCenterState(0);
                }

                _gameProxy.ToMemberCenter(_vipType.ToString(), "VIP内容", _vipType.ToString(), -1, GetName());
                if (Application.isEditor)
                {
                    BuySuccess();
                }
            }

            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.跳转);
        }

        /// <summary>
        /// Passes true, so a config button without a link falls back to the default buy flow.
        /// </summary>
        private void ClickConfigBuyButton()
        {
            OnClickButton(_configBuyButtonLink, true);
        }

        /// <summary>
        /// In the default layout a picture without a link acts as a buy button. In the config
        /// layout it does nothing.
        /// </summary>
        private void ClickPicture()
        {
            OnClickButton(_configPicLink, _isShowDefault);
        }

        /// <summary>
        /// An empty URL either falls back to buying or is ignored, depending on the flag. Otherwise
        /// the login source is recorded so the link result notices can be matched, the window
        /// closes, and the link is opened with that source.
        /// </summary>
        private void OnClickButton(string url, bool isGoDefaultLink)
        {
            if (string.IsNullOrEmpty(url))
            {
                if (isGoDefaultLink)
                {
                    OnClickBuyButton();
                }
                return;
            }

            _openLinkSource = GetSource();
            if (_openLinkSource == null)
            {
                OnClickBuyButton();
                return;
            }

            OnCloseUI();
            SendNotification("appcmd_open_link", _openLinkSource.Value, url);
            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.跳转);
        }

        /// <summary>
        /// The three parent-center types share one label for the member center, and every other
        /// type sends an empty string.
        /// </summary>
        private string GetName()
        {
            if (_vipType == MemberSource.家长中心_账户中心 || _vipType == MemberSource.家长中心_离线缓存 ||
                _vipType == MemberSource.家长中心_学习设置)
            {
                return "家长中心内入口";
            }

            return string.Empty;
        }

        private void OnClickLoginButton()
        {
            OnCloseUI();
            SendNotification("appcmd_open_login", GetSource().ToString());
            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.登录);
        }

        /// <summary>
        /// Same three types as GetName. For these, OnClickBuyButton informs the native side before
        /// leaving.
        /// </summary>
        private bool IsParentCenter()
        {
            if (_vipType == MemberSource.家长中心_学习设置 || _vipType == MemberSource.家长中心_离线缓存 ||
                _vipType == MemberSource.家长中心_账户中心)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlisted types use the VIP弹窗 default, for example 汉字复习 and the 拓展_ types. 识字表_专属练习 and
        /// 识字表_字表 share 识字表.
        /// </summary>
        private LoginSource GetSource()
        {
            LoginSource loginSource = LoginSource.VIP弹窗;
            switch (_vipType)
            {
                case MemberSource.家长中心_学习设置:
                    loginSource = LoginSource.家长中心学习设置弹窗;
                    break;
                case MemberSource.家长中心_离线缓存:
                    loginSource = LoginSource.家长中心离线缓存弹窗;
                    break;
                case MemberSource.家长中心_账户中心:
                    loginSource = LoginSource.家长中心账户中心;
                    break;
                case MemberSource.识字表_专属练习:
                case MemberSource.识字表_字表:
                    loginSource = LoginSource.识字表;
                    break;
                case MemberSource.识字表_打印:
                    loginSource = LoginSource.识字表字卡打印;
                    break;
                case MemberSource.识字表_跳字:
                    loginSource = LoginSource.识字表跳字弹窗;
                    break;
                case MemberSource.分龄阅读:
                    loginSource = LoginSource.分龄阅读;
                    break;
                case MemberSource.AR字卡:
                    loginSource = LoginSource.AR字卡;
                    break;
                case MemberSource.汉字复习_专题练习:
                    loginSource = LoginSource.汉字复习_专题练习;
                    break;
                case MemberSource.汉字复习_自选复习:
                    loginSource = LoginSource.汉字复习_自选复习;
                    break;
                case MemberSource.识字表_自选复习:
                    loginSource = LoginSource.识字表_自选复习;
                    break;
                case MemberSource.识字表_错字复习:
                    loginSource = LoginSource.识字表_错字复习;
                    break;
            }

            return loginSource;
        }

        /// <summary>
        /// Unlisted types fall back to 学习设置, the same value as 家长中心_学习设置. Examples are 汉字复习,
        /// 识字表_专属练习 and the 拓展_ types.
        /// </summary>
        private SharjahEventProxy.WindowType GetWindowType()
        {
            var windowType = SharjahEventProxy.WindowType.学习设置;
            switch (_vipType)
            {
                case MemberSource.家长中心_学习设置:
                    windowType = SharjahEventProxy.WindowType.学习设置;
                    break;
                case MemberSource.家长中心_离线缓存:
                    windowType = SharjahEventProxy.WindowType.离线缓存;
                    break;
                case MemberSource.家长中心_账户中心:
                    windowType = SharjahEventProxy.WindowType.二宝;
                    break;
                case MemberSource.识字表_字表:
                    windowType = SharjahEventProxy.WindowType.字表;
                    break;
                case MemberSource.识字表_打印:
                    windowType = SharjahEventProxy.WindowType.打印字卡;
                    break;
                case MemberSource.识字表_跳字:
                    windowType = SharjahEventProxy.WindowType.跳字;
                    break;
                case MemberSource.分龄阅读:
                    windowType = SharjahEventProxy.WindowType.分龄阅读;
                    break;
                case MemberSource.AR字卡:
                    windowType = SharjahEventProxy.WindowType.AR字卡;
                    break;
                case MemberSource.汉字复习_专题练习:
                    windowType = SharjahEventProxy.WindowType.汉字复习_专题练习;
                    break;
                case MemberSource.汉字复习_自选复习:
                    windowType = SharjahEventProxy.WindowType.汉字复习_自选复习;
                    break;
                case MemberSource.识字表_自选复习:
                    windowType = SharjahEventProxy.WindowType.识字表_自选复习;
                    break;
                case MemberSource.识字表_错字复习:
                    windowType = SharjahEventProxy.WindowType.识字表_错字复习;
                    break;
            }

            return windowType;
        }

        #region tv

        /// <summary>
        /// TV only. Each call adds a new item config component that lists the close, login and both
        /// buy buttons with the UI camera. The buy buttons use their FingerPos child as the anchor.
        /// Default focus goes to the buy button of whichever layout is showing, so this must run
        /// after _isShowDefault is settled.
        /// </summary>
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
            }

            var itemConfig = _view.gameObject.AddComponent<RemoteControlItemConfig>();
            var itemConfigInfo = new RemoteControlItemConfigInfo
            {
                item = _view.CloseButton.gameObject,
                camera = AppCore.UI.UICamera
            };
            itemConfig.configs.Add(itemConfigInfo);

            itemConfigInfo = new RemoteControlItemConfigInfo
            {
                item = _view.NorLoginBtn.gameObject,
                camera = AppCore.UI.UICamera
            };
            itemConfig.configs.Add(itemConfigInfo);

            itemConfigInfo = new RemoteControlItemConfigInfo
            {
                item = _view.BuyButton.gameObject,
                anchor = _view.BuyButton.transform.Find("FingerPos").gameObject,
                camera = AppCore.UI.UICamera
            };
            itemConfig.configs.Add(itemConfigInfo);

            itemConfigInfo = new RemoteControlItemConfigInfo
            {
                item = _view.ConfigBuyButton.gameObject,
                anchor = _view.ConfigBuyButton.transform.Find("FingerPos").gameObject,
                camera = AppCore.UI.UICamera
            };
            itemConfig.configs.Add(itemConfigInfo);

            SendNotification("tvremotecontrollercmds_add_item_config", NAME, itemConfig);
            SendNotification("tvremotecontrollercmds_add_buttons", NAME,
                new GameObject[] {_view.BuyButton.gameObject, _view.ConfigBuyButton.gameObject, _view.CloseButton.gameObject, _view.NorLoginBtn.gameObject});
            if (_isShowDefault)
            {
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.BuyButton.gameObject);
            }
            else
            {
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.ConfigBuyButton.gameObject);
            }
        }

        /// <summary>
        /// Removes the same four buttons that BindTvButtons adds.
        /// </summary>
        private void RemoveTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification("tvremotecontrollercmds_remove_buttons", NAME,
                new GameObject[] {_view.BuyButton.gameObject, _view.ConfigBuyButton.gameObject, _view.CloseButton.gameObject, _view.NorLoginBtn.gameObject});
        }

        /// <summary>
        /// The escape handler depends on the back-button setting and is registered even off TV. On
        /// TV, the manifest opens and press and release listeners are added. Each call must be
        /// paired with CloseTvManifest, which OnCloseUI and OnRemoved call.
        /// </summary>
        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }

            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification("tvremotecontrollercmds_open_manifest", NAME);
            RemoteControlManager.Caster.Add("HandlePress", new Action<object>(OnPressTVButton));
            RemoteControlManager.Caster.Add("HandleRelease", new Action<object>(OnReleaseTVButton));
        }

        /// <summary>
        /// Mirror of OpenTvManifest. It also hides the cursor and removes the buttons. The item
        /// config is removed only when the default layout was shown, and the listeners are removed
        /// by passing delegates built from the same methods.
        /// </summary>
        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }

            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            RemoteControlManager.IsShowCursor = false;
            RemoveTvButtons();
            if (_isShowDefault)
            {
                SendNotification("tvremotecontrollercmds_remove_item_config", NAME);
            }

            SendNotification("tvremotecontrollercmds_close_manifest", NAME);

            RemoteControlManager.Caster.Remove("HandlePress", new Action<object>(OnPressTVButton));
            RemoteControlManager.Caster.Remove("HandleRelease", new Action<object>(OnReleaseTVButton));
        }

        /// <summary>
        /// Records which manifest was current when the key went down, so OnReleaseTVButton can
        /// ignore presses that began in another window.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        /// <summary>
        /// Only a press that began under this window's manifest counts, and the stored key is
        /// cleared in both paths. Of those presses, only Back does anything, and it closes like the
        /// close button.
        /// </summary>
        private void OnReleaseTVButton(object buttonObject)
        {
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }

            _currentManifestKey = null;
            if ((RemoteControlButton) buttonObject == RemoteControlButton.Back)
            {
                OnClickCloseButton();
            }
        }

        /// <summary>
        /// Off TV the escape key closes the window. On TV the back key is left to
        /// OnReleaseTVButton. The method returns true in both cases.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                OnClickCloseButton();
            }

            return true;
        }

        #endregion
    }
}
