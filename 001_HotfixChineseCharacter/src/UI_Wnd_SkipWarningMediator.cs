/*
 * Runs a modal skip-warning pop-up that pauses the game until the player chooses Yes or No. A
 * SHOW_SKIP_WARNING notice makes it visible, restarts its flower animation and sound, and sets
 * Time.timeScale to 0. It also loads an optional server title image and registers back-key and TV
 * remote-control handling. Either button resumes the game, sends a confirm or cancel notice,
 * reports the close type to the event proxy and unregisters input. The _isShowing, _isTitleReady
 * and _titleImageUrl fields let an image that finishes loading late still appear while the pop-up
 * is open.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using Cysharp.Threading.Tasks;
using App.Main;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Sys;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_SkipWarningMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_SkipWarningMediator";
        private readonly UI_Wnd_SkipWarningView _view;
        private ButtonGestureEvent _yesWidget;
        private ButtonGestureEvent _noWidget;
        private AudioSource _audioSource;

        private GameProxy _gameProxy;
        private SharjahEventProxy _sharjahProxy;
        private string _titleImageUrl;
        /// <summary>
        /// Set only after a sprite is loaded, so later shows can display the title without
        /// reloading it.
        /// </summary>
        private bool _isTitleReady;
        /// <summary>
        /// True between ShowWarning and a button click; a late image load checks it before showing
        /// the title.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// Records that the TV manifest and buttons were registered once, so later opens only
        /// reopen the manifest.
        /// </summary>
        private bool _isBindButton;

        public UI_Wnd_SkipWarningMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SkipWarningView;
        }
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                AppCmd.SHOW_SKIP_WARNING,
            };
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.SHOW_SKIP_WARNING:
                    ShowWarning();
                    break;
            }
        }
        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _view.TitleImage.gameObject.SetActive(false);
            _view.Bg.SetActive(false);
            _isShowing = false;
        }
        protected override void OnRegistered()
        {
            var transform = _view.transform;
            var pos = transform.localPosition;
            // A z of -500 moves the window toward the camera, in front of content at z 0.
            pos.z = -500;
            transform.localPosition = pos;
            _view.Yes_Button.onClick.AddListener(ClickYes);
            _view.No_Button.onClick.AddListener(ClickNo);
            _yesWidget = AddWidget<ButtonGestureEvent>(_view.Yes.transform);
            _yesWidget.Init();
            _noWidget = AddWidget<ButtonGestureEvent>(_view.No.transform);
            _noWidget.Init();
        }

        private void ShowWarning()
        {
            _sharjahProxy.SendMapPopAppears(SharjahEventProxy.WindowType.新字连续跳过弹窗);
            _view.Bg.SetActive(true);
            _isShowing = true;
            //从第二次开始，小红花放到另一个地方，需要把anim关掉重开
            _view.FlowerAnim.enabled = false;
            _view.FlowerAnim.enabled = true;
            _noWidget.BreathScaleSelf();
            if (null == _audioSource)
            {
                _audioSource = _view.Bg.GetComponent<AudioSource>();
            }
            _audioSource.Play();
            // Moving the window to last sibling makes it draw above its siblings.
            _view.transform.SetAsLastSibling();
            PauseGame();
            try
            {
                // The image is loaded while _titleImageUrl is still empty. LoadTitlePicture sets
                // the URL before its switch check, so a resolved URL stops later reloads, while a
                // null URL (no pictures) retries on each show.
                if (_titleImageUrl.IsNullOrEmpty())
                {
                    SetTitleImage();
                }
                else if (_isTitleReady)
                {
                    _view.TitleImage.gameObject.SetActive(true);
                }
            }
            catch (Exception e)
            {
                XPI.Log.Error(e);
            }
            // Escape and TV input are registered after the pause, so the back key maps to No only
            // while the pop-up is shown.
            OpenTvManifest();
        }

        /// <summary>
        /// Fire-and-forget wrapper: cancellation of the load is swallowed rather than thrown.
        /// </summary>
        private async void SetTitleImage()
        {
            await LoadTitlePicture().SuppressCancellationThrow();
        }

        private void ClickYes()
        {
            ContinueGame();
            base.SendNotification(AppCmd.SKIP_WARNING_CONFIRM_SKIP);
            // The order matters: resume the game and notify first, then hide the pop-up and clear
            // _isShowing so a late title load stays hidden.
            _view.Bg.SetActive(false);
            _isShowing = false;
            _view.TitleImage.gameObject.SetActive(false);
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.新字连续跳过弹窗, SharjahEventProxy.WindowCloseType.跳转);
            CloseTvManifest();
        }
        private void ClickNo()
        {
            ContinueGame();
            base.SendNotification(AppCmd.SKIP_WARNING_CANCEL_SKIP);
            _view.Bg.SetActive(false);
            _isShowing = false;
            _view.TitleImage.gameObject.SetActive(false);
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.新字连续跳过弹窗, SharjahEventProxy.WindowCloseType.关闭);
            CloseTvManifest();
        }
        private void PauseGame()
        {
            // A timeScale of 0 freezes scaled-time gameplay; the pause notices also stop managed
            // audio and trigger the game's pause handling.
            Time.timeScale = 0;
            base.SendNotification(AudioPlayManagerCmds.PAUSE_AUDIO);
            base.SendNotification(AppCmd.CLICK_PAUSE_BUTTON);
        }
        private void ContinueGame()
        {
            base.SendNotification(AppCmd.CLICK_CONTINUE_BUTTON);
            // ResetProperty restores timeScale 1 and unpauses audio; OnRemoved also calls it, so
            // removing the mediator never leaves the game frozen.
            ResetProperty();
        }
        private void ResetProperty()
        {
            Time.timeScale = 1;
            base.SendNotification(AudioPlayManagerCmds.UNPAUSE_AUDIO);
            if (null != _audioSource)
            {
                _audioSource.Stop();
            }
        }

        private async UniTask LoadTitlePicture()
        {
            var popUpConfig = _gameProxy.GetPopUpConfig(PopUpType.新字学习跳过);
            // The pattern matches a non-null config whose PopUpPics list has at least one entry;
            // the URL is that first picture's PicUrl, and in the editor a constant URL is used
            // instead.
            _titleImageUrl = Sys.Info.IsEditor ? "https://images.example/popup/title.png" : popUpConfig is {PopUpPics: {Count: > 0}} ? popUpConfig.PopUpPics[0]?.PicUrl : null;
            // A missing config or an off DisplaySwitch ends the load here, even though the URL was
            // already set.
            if(popUpConfig == null || !popUpConfig.DisplaySwitch) return;
            var utilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // Both the load result and any cancellation are absorbed; only a non-null sprite from
            // a live mediator is applied.
            var (_, sprite) = await utilityProxy.LoadServerSprite(_titleImageUrl,Token).SuppressCancellationThrow();
            if (!Destroyed && null != sprite)
            {
                _view.TitleImage.sprite = sprite;
                _view.TitleImage.SetNativeSize();
                if(_isShowing)
                {
                    _view.TitleImage.gameObject.SetActive(true);
                }
                // The panel is moved to anchored y -82 only when a title sprite arrives, so the
                // layout without an image keeps its default position.
                _view.Panel.GetComponent<RectTransform>().AnchorPositionY(-82);
                _isTitleReady = true;
                if (_isShowing)
                {
                    // When the image arrives while the pop-up is visible, the TV manifest is
                    // closed and reopened so remote navigation picks up the changed layout.
                    UpdateButton();
                }
            }
        }
        protected override void OnRemoved()
        {
            ResetProperty();
            CloseTvManifest();
        }
        /// <summary>
        /// Runs only on TV and only once per mediator: it registers a manifest under NAME, keeps
        /// the cursor visible on Enter, adds the Yes and No buttons, and makes No the default.
        /// </summary>
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            _isBindButton = true;
            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, NAME);
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null) manifest.isHideCursorWhenPressEnter = false;
            SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, NAME, new GameObject[] { _view.Yes, _view.No });
            SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, NAME, _view.No);
        }

        private void UpdateButton()
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            // Closing before reopening also unregisters the escape handler, so OpenTvManifest does
            // not register it twice.
            CloseTvManifest();
            OpenTvManifest();
        }

        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
            if (!ChineseCharacterUtility.IsTV()) return;
            // After the first bind, a reopen only reactivates the manifest and resets the focus to
            // No.
            if(_isBindButton)
            {
                SendNotification(TVRemoteControllerCmds.OPEN_MANIFEST, NAME);
                SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, NAME, _view.No);
            }
            else
            {
                BindTvButtons();
            }
        }

        private void CloseTvManifest()
        {
            // This mirrors OpenTvManifest's escape registration, so the handler is active only
            // while the pop-up is open.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            if (!ChineseCharacterUtility.IsTV()) return;
            SendNotification(TVRemoteControllerCmds.CLOSE_MANIFEST, NAME);
        }

        private bool OnPressEscape()
        {
            // A back-key press behaves like No: it resumes the game and cancels the skip.
            ClickNo();
            return true;
        }
    }
}
