/*
 * Runs a paid-membership popup window. On each show it reads a popup kind from the view data and
 * gets that kind's config from GameProxy. CheckShowInfo then picks a long-picture, picture, video
 * or default layout, and falls back to the default layout when config is missing or a load fails
 * or is too slow. Clicks go through OpenLink, which hides the window, reports the result through
 * _sharjahProxy and sends either a link notification or the default-link notification.
 * OpenTvManifest on show and CloseTvManifest on hide or removal add and remove the TV remote and
 * escape handlers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using XPI.Impl;
using Object = UnityEngine.Object;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_SuperVipMediator : ViewMediator
    {
        /// <summary>
        /// Passed to the base mediator and also used as the remote-control manifest key;
        /// OnReleaseTVButton compares the pressed manifest's key against it.
        /// </summary>
        public const string NAME = "UI_Wnd_SuperVipMediator";

        private readonly UI_Wnd_SuperVipView _view;
        private SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// Read from view data[0] in OnShowed and used as a notification name, not a URL, in
        /// OpenDefaultLink.
        /// </summary>
        private string _defaultLink;
        private string _buttonLink;
        private string _picLink;
        private string _videoLink;

        /// <summary>
        /// Set only when the video layout is chosen; ShowAgain replays and Hide stops the video
        /// widget only while it is true.
        /// </summary>
        private bool _isShowVideo;
        /// <summary>
        /// Cleared by Hide so an audio download that finishes after the window closes does not
        /// start playing.
        /// </summary>
        private bool _isShowing;
        private PopUpType _curType;
        private AudioClip _audioClip;
        private XPI.Aud.IAudioPlaybackInfo _audioPlaybackInfo;
        /// <summary>
        /// Set by ShowDefault. LoadPicture checks it so a picture that arrives after the fallback
        /// is dropped, and OnClickPicture uses it to allow the default link.
        /// </summary>
        private bool _isShowDefault;
        private bool _isShowDefaultButton;
        private GameProxy _gameProxy;
        /// <summary>
        /// Cleared when a picture load starts and set when it returns; WaitPictureLoaded reads it
        /// after one second to decide on the fallback.
        /// </summary>
        private bool _isConfigPicReady;
        /// <summary>
        /// Together with _isShowDefaultButton, picks which button BindTvButtons gives default
        /// focus.
        /// </summary>
        private bool _isShowBuyButton;

        private Tweener _tweener;

        private LocalLongWidget _longWidget;
        private PopUpConfig _popUpConfig;
        /// <summary>
        /// Manifest key captured on remote press, so a release only acts when this window's
        /// manifest was current at press time.
        /// </summary>
        private string _currentManifestKey;

        public UI_Wnd_SuperVipMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The `as` cast yields null for a different view type, and every later member
            // dereferences _view without a check.
            _view = viewComponent as UI_Wnd_SuperVipView;
        }

        public override List<string> ListenNotices()
        {
            List<string> notifiers = new List<string>();
            notifiers.Add("shareinformationcmds_show_share");
            notifiers.Add("shareinformationcmds_hide_share");
            notifiers.Add("appcmd_open_link_fail");

            return notifiers;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "shareinformationcmds_show_share":
                    // Only the show notice checks Destroyed. Both share notices assume args[0] is
                    // a ShareType and act only for this window's current share type.
                    if (!Destroyed && (ShareType)args[0] == GetShareType())
                    {
                        ShowShare();
                    }

                    break;
                case "shareinformationcmds_hide_share":
                    if ((ShareType)args[0] == GetShareType())
                    {
                        HideShare();
                    }

                    break;
                case "appcmd_open_link_fail":
                    // A failed link open for this window's login source falls back to the
                    // default-link notification.
                    if ((LoginSource)args[0] == GetLoginSource())
                    {
                        OpenDefaultLink();
                    }

                    break;
            }
        }

        public override void OnInitData()
        {
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        public override void OnInitWidget()
        {
            // Scales to 1.1 over 0.8 s after a 0.2 s delay and yoyos forever. SetLink ties the
            // tween's life to ButtonScale, and the show and hide paths only Play or Pause it.
            _tweener = _view.ButtonScale.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.8f)
                .SetEase(Ease.OutElastic).SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo).SetLink(_view.ButtonScale);
        }

        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickCloseButton);
            _view.Back_Button.onClick.AddListener(OnClickCloseButton);
            _view.Login_Button.onClick.AddListener(OnClickLoginButton);
            _view.ConfirmButton_Button.onClick.AddListener(OnClickBuyButton);
            _view.DefultLongBtn_Button.onClick.AddListener(OnClickBuyButton);
            _view.Bg_Button.onClick.AddListener(OnClickPicture);
            _view.Mask_Button.onClick.AddListener(OnClickCloseButton);
            // Starting type; CheckShowInfo rebuilds the panel only when the requested type differs
            // from this value.
            _curType = PopUpType.首充付费;
        }

        protected override void OnRemoved()
        {
            // Listeners are removed only while the view's GameObject still exists.
            if (null != _view.gameObject)
            {
                _view.Close_Button.onClick.RemoveAllListeners();
                _view.Back_Button.onClick.RemoveAllListeners();
                _view.Login_Button.onClick.RemoveAllListeners();
                _view.ConfirmButton_Button.onClick.RemoveAllListeners();
                _view.DefultLongBtn_Button.onClick.RemoveAllListeners();
                _view.Bg_Button.onClick.RemoveAllListeners();
                _view.Mask_Button.onClick.RemoveAllListeners();
            }

            // Called without isRemove, so the remove_manifest notice is not sent on removal.
            CloseTvManifest();
            if (_tweener != null)
            {
                _tweener.Kill();
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            _isShowing = true;
            // Reset on every show so a fallback from an earlier show does not make LoadPicture
            // drop a new picture.
            _isShowDefault = false;
            OpenTvManifest();
            // data[1] true selects 首充家长, anything else or a missing entry selects 首充付费; 首充小朋友 is
            // never chosen here.
            PopUpType type = _view.data.Length > 1 && (bool)_view.data[1] ? PopUpType.首充家长 : PopUpType.首充付费;
            // Must come before CheckShowInfo, which reads _popUpConfig for the layout choice.
            _popUpConfig = _gameProxy.GetPopUpConfig(type);
            CheckShowInfo(type);
            _sharjahProxy.SendMapPopAppears(GetWindowType());
            SendNotification("appcmd_close_waiting_ui");
            // data[0] is required; the default link is only read on clicks, so setting it after
            // the layout starts is enough.
            _defaultLink = _view.data[0].ToString();

            SendNotification("storymapcmds_hide_map_activity");
            SendNotification("appcmd_hide_guide");
            _sharjahProxy.SendShowMember(GetMemberSource());
            _view.ShareButton_Widget.Hide();
            // Passes the SafeAreaAdaptiveContainer on each button's parent so Close and Back are
            // moved into the screen's safe area.
            SendNotification("screenadaptivecmds_adapt_ui", _view.Close.transform.parent
                .GetComponent<SafeAreaAdaptiveContainer>());
            SendNotification("screenadaptivecmds_adapt_ui", _view.Back.transform.parent
                .GetComponent<SafeAreaAdaptiveContainer>());
        }

        private void InitShare()
        {
            SendNotification("shareinformationcmds_init_share", GetShareType());
        }

        /// <summary>
        /// A valid URL is downloaded first. If the window was destroyed or hidden in the meantime
        /// nothing plays, and a null clip falls back to the bundled voice. A null, empty or non-URL
        /// value plays the bundled voice at once, without the _isShowing check.
        /// </summary>
        private async void LoadConfigAudio(string audioUrl)
        {
            AudioClip clip = null;
            if (!string.IsNullOrEmpty(audioUrl) && ChineseCharacterUtility.IsUrl(audioUrl))
            {
                clip = await XPI.DL.GetAudioAsync(audioUrl, true);
                if (!Destroyed && _isShowing)
                {
                    if (clip != null)
                    {
                        _audioClip = clip;
                        // The clip is cached so ShowAgain can replay it without downloading again.
                        _audioPlaybackInfo = Audio.Voice.Play(clip.name, clip, null);
                    }
                    else
                    {
                        _audioPlaybackInfo = Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", false);
                    }
                }
            }
            else
            {
                _audioPlaybackInfo = Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", false);
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();
            // Tells the share system to drop this window's share type whenever the view is
            // disabled.
            SendNotification("shareinformationcmds_give_up_share", GetShareType());
        }

        private void CheckShowInfo(PopUpType type)
        {
            // Same type as the last show: keep the existing layout and only restart audio, video,
            // focus and tween.
            if (_curType == type)
            {
                ShowAgain();

                return;
            }

            _view.Login.SetActive(!_gameProxy.IsLoginAccount());
            // Clears every layout part first; the branches below only turn on what they need.
            ResetPanel();
            _curType = type;
            // Order of choice: config missing or switched off gives default; long-picture switch
            // on gives long picture; first usable picture gives picture; a video config gives
            // video; otherwise default.
            if (_popUpConfig == null || !_popUpConfig.DisplaySwitch)
            {
                ShowDefault();
            }
            else
            {
                PopLongPicConfig longPicConfig = _popUpConfig.LongPicConfig;
                if (longPicConfig != null && longPicConfig.ShowSwitch)
                {
                    ShowLongConfig();
                }
                else if (!ShowPicture(_popUpConfig.PopUpPics, ShowWhenConfigSuccess))
                {
                    if (_popUpConfig.VideoConfig != null)
                    {
                        ShowVideo(_popUpConfig.VideoConfig, ShowWhenConfigSuccess);
                    }
                    else
                    {
                        ShowDefault();
                    }
                }
            }
        }

        private void ShowLongConfig()
        {
            _view.VideoPop_Widget.gameObject.SetActive(false);
            // The long-picture widget is made once under ConfigLong and reused on later shows.
            if (_longWidget == null)
            {
                GameObject obj = Object.Instantiate(_view.LocalLong, _view.ConfigLong.transform);
                _longWidget = AddWidget<LocalLongWidget>(obj.transform);
            }

            _picLink = _popUpConfig.LongPicConfig?.LongPicLink;
            // LoadLongConfigCallback receives the load result and chooses between the long picture
            // and the default layout.
            _longWidget.Init(_curType, _popUpConfig.LongPicConfig, OnClickPicture, LoadLongConfigCallback);
        }

        private void LoadLongConfigCallback(bool isSuc)
        {
            if (Destroyed)
            {
                return;
            }

            // On failure the default layout is shown; on success the long picture is shown with
            // Back top-left (isLeftUp true), audio and the configured button.
            if (!isSuc)
            {
                ShowDefault();
            }
            else
            {
                _longWidget?.Show();
                LoadConfigBtn(true);
                _tweener?.Play();
            }
        }

        private void ShowAgain()
        {
            // Both the built-in and the made long widget are reset to their start position on a
            // repeat show.
            _view.LocalLong_Widget.ReSetPos();
            _longWidget?.ReSetPos();
            if (_isShowVideo)
            {
                _view.VideoPop_Widget.Replay();
            }

            // Replays the cached downloaded clip, or the bundled voice when none was downloaded.
            if (null == _audioClip)
            {
                _audioPlaybackInfo = Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", false);
            }
            else
            {
                _audioPlaybackInfo = Audio.Voice.Play(_audioClip.name, _audioClip, null);
            }

            BindTvButtons();
            _view.Login.SetActive(!_gameProxy.IsLoginAccount());
            _tweener?.Play();
        }

        private void ShowWhenConfigSuccess()
        {
            // Success path for the picture and video layouts: sets up sharing and shows Close
            // instead of Back (isLeftUp false).
            InitShare();
            LoadConfigBtn(false);
        }

        private void LoadConfigBtn(bool isLeftUp)
        {
            ShowCloseBtn(isLeftUp);
            LoadConfigAudio(_popUpConfig.AudioUrl);
            ShowButton(_popUpConfig.ButtonConfig);
        }

        /// <summary>
        /// Reached from several paths: config off, too-small or failed picture, one-second timeout,
        /// video failure callback and long-picture failure. Every call sets the same final state.
        /// </summary>
        private void ShowDefault()
        {
            _view.LocalLong_Widget.InitDefault(OnClickPicture);
            _view.DefaultLong.SetActive(true);
            _view.VideoPop_Widget.gameObject.SetActive(false);
            _isShowVideo = false;
            _isShowDefault = true;
            ShowCloseBtn(true);
            ShowDefaultButton();
            // A null URL makes LoadConfigAudio play the bundled voice.
            LoadConfigAudio(null);
        }

        private void ShowCloseBtn(bool isLeftUp)
        {
            // Exactly one of Close and Back is active after this call.
            _view.Close.SetActive(!isLeftUp);
            _view.Back.SetActive(isLeftUp);
        }

        private void ShowDefaultButton()
        {
            _view.ButtonScale.SetActive(true);
            _tweener?.Play();
            _view.DefultLongBtn.SetActive(true);
            _isShowDefaultButton = true;
            _isShowBuyButton = true;
            BindTvButtons();
        }

        private bool ShowPicture(List<PopUpPictureConfig> config, System.Action successcallback)
        {
            // Only the first entry of the list is used; the other entries are ignored.
            if (config == null || config.Count <= 0)
            {
                return false;
            }

            if (config[0] == null)
            {
                return false;
            }

            string picUrl = config[0].PicUrl;
            if (picUrl.IsNullOrEmpty())
            {
                return false;
            }

            // The first picture entry's link is the one used on picture clicks.
            _picLink = config[0].Link;
            LoadPicture(picUrl, successcallback);
            _view.VideoPop_Widget.gameObject.SetActive(false);

            return true;
        }

        private async void LoadPicture(string picUrl, System.Action successcallback)
        {
            // Starts a one-second race with WaitPictureLoaded. If the sprite arrives at 1.5 s, the
            // timer has already seen the flag false at 1 s and called ShowDefault, so
            // _isShowDefault is true and the sprite is dropped.
            _isConfigPicReady = false;
            WaitPictureLoaded();
            ResourceUtilityProxy resourceProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            (bool, Sprite) result = await resourceProxy.LoadServerSprite(picUrl, Token).SuppressCancellationThrow();
            Sprite sprite = result.Item2;
            if (Destroyed)
            {
                return;
            }

            _isConfigPicReady = true;
            if (_isShowDefault)
            {
                return;
            }

            // Missing sprites and textures under 50 px wide are treated as failed; for example, a
            // 40 px wide image gives the default layout.
            if (sprite == null || null == sprite.texture || sprite.texture.width < 50)
            {
                ShowDefault();
            }
            else
            {
                _view.BgImg_Image.sprite = sprite;
                _view.BgImg_Image.SetNativeSize();
                _view.Bg.SetActive(true);
                successcallback();
            }
        }

        private async void WaitPictureLoaded()
        {
            // Cancellation is suppressed, so the Destroyed check below is what stops work after
            // teardown.
            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (!_isConfigPicReady)
            {
                ShowDefault();
            }
        }

        private void ShowVideo(PopUpVideoConfig config, System.Action successCallback)
        {
            _isShowVideo = true;
            _videoLink = config.VideoLink;
            _view.VideoPop_Widget.gameObject.SetActive(true);
            // ShowDefault is the failure callback, OnClickVideo handles clicks on the video, and
            // successCallback runs once the video is ready.
            _view.VideoPop_Widget.Init(config.FirstVideoUrl, config.VideoUrl, true, GetWindowType(), ShowDefault,
                OnClickVideo, successCallback);
        }

        private async void ShowButton(PopUpButtonConfig config)
        {
            // No button config gives the default buy button.
            if (config == null)
            {
                ShowDefaultButton();
                return;
            }

            // Switch off: no buy button is shown and Close is turned on whatever isLeftUp chose.
            // On TV, BindTvButtons still shows the default button because _isShowBuyButton is
            // false.
            if (!config.Switch)
            {
                BindTvButtons();
                _view.Close.SetActive(true);
                return;
            }

            // Stored before the picture check, so the default button also opens this link.
            _buttonLink = config.Link;
            if (config.PicUrl.IsNullOrEmpty())
            {
                ShowDefaultButton();
                return;
            }

            ResourceUtilityProxy resourceProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            (bool, Sprite) result = await resourceProxy.LoadServerSprite(config.PicUrl, Token).SuppressCancellationThrow();

            Sprite sprite = result.Item2;
            if (Destroyed)
            {
                return;
            }

            // The same 50 px width rule as the background picture; failure falls back to the
            // default button.
            if (sprite == null || null == sprite.texture || sprite.texture.width < 50)
            {
                ShowDefaultButton();
                return;
            }

            _view.ConfirmButton_Image.sprite = sprite;
            _view.ConfirmButton_Image.SetNativeSize();
            _view.ConfirmButton.SetActive(true);
            _view.ButtonScale.SetActive(true);
            _tweener?.Play();
            // Marks the configured button as shown so BindTvButtons gives it default focus.
            _isShowBuyButton = true;
            BindTvButtons();
        }

        private void ShowShare()
        {
            if (_view.ShareButton_Widget == null || null == _view.ShareButton)
            {
                return;
            }

            // Turns off the share button's fallback display before setting it up for the current
            // type and login source.
            _view.ShareButton_Widget.isFailShowDefault = false;
            _view.ShareButton_Widget.InitButton(_curType, GetLoginSource(), null, null, null);
        }

        private void HideShare()
        {
            if (null != _view.ShareButton)
            {
                _view.ShareButton.SetActive(false);
            }
        }

        private void Hide()
        {
            _view.ShareButton_Widget.Cancel();
            _isShowing = false;
            if (_isShowVideo)
            {
                _view.VideoPop_Widget.Stop();
            }

            // Only audio that is still playing is stopped.
            if (_audioPlaybackInfo != null && _audioPlaybackInfo.IsPlaying)
            {
                _audioPlaybackInfo.Stop(false, true);
            }

            AppCore.UI.Hide(UIs.WndSuperVip);
            // An optional third data entry names a notification sent after the window hides.
            if (_view.data.Length > 2)
            {
                SendNotification((string)_view.data[2]);
            }

            // Hide also releases the TV remote and escape hooks, so every close path drops them.
            CloseTvManifest();
            _tweener?.Pause();
        }

        private void OnClickCloseButton()
        {
            Hide();
            // Restores the map activity that OnShowed hid, and reports a close result.
            SendNotification("storymapcmds_show_map_activity");
            SendNotification("storymapcmds_check_learning_icon_state");
            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.关闭);
        }

        private void OnClickBuyButton()
        {
            // The buy button always allows the default link: an empty _buttonLink opens the
            // default-link notification.
            OpenLink(_buttonLink, true);
        }

        private void OnClickPicture()
        {
            // A picture with no link goes to the default link only while the default layout is
            // shown; otherwise the click is ignored.
            OpenLink(_picLink, _isShowDefault);
        }

        private void OnClickVideo()
        {
            // Passes false for the default link, so a video with no link ignores the click.
            OpenLink(_videoLink, false);
        }

        private void OpenLink(string link, bool isGoDefaultLink)
        {
            // An early return leaves the window open and sends no report.
            if (!isGoDefaultLink && string.IsNullOrEmpty(link))
            {
                return;
            }

            Hide();
            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.跳转);
            if (string.IsNullOrEmpty(link))
            {
                OpenDefaultLink();
            }
            else
            {
                SendNotification("appcmd_open_link", GetLoginSource(), link);
            }
        }

        private void OpenDefaultLink()
        {
            // Sends the default link as a notification name with the member source for the current
            // type.
            SendNotification(_defaultLink, GetMemberSource());
        }

        private void OnClickLoginButton()
        {
            Hide();
            SendNotification("appcmd_open_login", LoginSource.大地图提示文字.ToString());
            _sharjahProxy.SendMapPopResults(GetWindowType(), SharjahEventProxy.WindowCloseType.登录);
        }

        /// <summary>
        /// Hides every layout part and clears the button, video and audio state. The video widget
        /// is made active here, and each layout that does not use it turns it off again.
        /// </summary>
        private void ResetPanel()
        {
            _view.LocalLong_Widget.Hide();
            _longWidget?.Hide();
            _view.VideoPop_Widget.gameObject.SetActive(true);
            _view.DefaultLong.SetActive(false);
            _view.Bg.SetActive(false);
            _view.ShareButton.SetActive(false);
            _view.ButtonScale.SetActive(false);
            _view.DefultLongBtn.SetActive(false);
            _view.ConfirmButton.SetActive(false);
            _view.Back.SetActive(false);
            _view.Close.SetActive(false);
            _audioClip = null;
            _isShowVideo = false;
            _isShowBuyButton = false;
            _isShowDefaultButton = false;
        }

        /// <summary>
        /// Types other than the two named ones fall back to 首充家长 here, while the login, member and
        /// window mappers below fall back to 首充付费.
        /// </summary>
        private ShareType GetShareType()
        {
            if (_curType == PopUpType.首充家长)
            {
                return ShareType.首充家长;
            }

            if (_curType == PopUpType.首充小朋友)
            {
                return ShareType.首充小朋友;
            }

            return ShareType.首充家长;
        }

        private LoginSource GetLoginSource()
        {
            if (_curType == PopUpType.首充家长)
            {
                return LoginSource.首充家长;
            }

            if (_curType == PopUpType.首充小朋友)
            {
                return LoginSource.首充小朋友;
            }

            return LoginSource.首充付费;
        }

        private MemberSource GetMemberSource()
        {
            if (_curType == PopUpType.首充家长)
            {
                return MemberSource.首充家长;
            }

            if (_curType == PopUpType.首充小朋友)
            {
                return MemberSource.首充小朋友;
            }

            return MemberSource.首充付费;
        }

        private SharjahEventProxy.WindowType GetWindowType()
        {
            if (_curType == PopUpType.首充家长)
            {
                return SharjahEventProxy.WindowType.首充家长付费弹窗;
            }

            if (_curType == PopUpType.首充小朋友)
            {
                return SharjahEventProxy.WindowType.首充小朋友付费弹窗;
            }

            return SharjahEventProxy.WindowType.首冲付费弹窗;
        }

        /// <summary>
        /// TV only. The four buttons are added to this window's manifest, and focus goes to the
        /// configured buy button, the default button, or, when no buy button is shown, a newly
        /// shown default button.
        /// </summary>
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            RemoteControlListManifest manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
            }

            SendNotification("tvremotecontrollercmds_add_buttons", NAME,
                new GameObject[]
                {
                    _view.DefultLongBtn, _view.ConfirmButton, _view.Login, _view.Close
                });
            if (_isShowBuyButton)
            {
                if (_isShowDefaultButton)
                {
                    SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.DefultLongBtn);
                }
                else
                {
                    SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.ConfirmButton);
                }
            }
            else
            {
                // ShowDefaultButton sets both flags and calls back into this method once, so the
                // nesting ends after one level and the focus is set twice to the same button.
                ShowDefaultButton();
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.DefultLongBtn);
            }
        }

        private void RemoveTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification("tvremotecontrollercmds_remove_buttons", NAME,
                new GameObject[]
                {
                    _view.DefultLongBtn, _view.ConfirmButton, _view.Login, _view.Close
                });
        }

        /// <summary>
        /// Remote hooks are added only on TV; the escape handler is also registered on non-TV
        /// devices with the back button turned on.
        /// </summary>
        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                RemoteControlManager.IsShowCursor = false;
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Mirrors OpenTvManifest; isRemove defaults to false and no caller passes true.
        /// </summary>
        private void CloseTvManifest(bool isRemove = false)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
                RemoveTvButtons();
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
                if (isRemove)
                {
                    SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
                }
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }

            _currentManifestKey = null;
            // Of all remote buttons released while this manifest is current, only BACK is handled,
            // and it closes the window.
            switch ((RemoteControlButton)buttonObject)
            {
                case RemoteControlButton.BACK:
                    OnClickCloseButton();
                    break;
            }
        }

        /// <summary>
        /// On TV this does nothing but return true, since the remote BACK release already closes
        /// the window; elsewhere, with the back button turned on, it closes the window.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV() &&
                ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickCloseButton();
            }

            return true;
        }
    }
}
