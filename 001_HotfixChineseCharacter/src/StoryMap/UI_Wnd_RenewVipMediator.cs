/*
 * Drives a pop-up window that, on its first show, reads a pop-up config from GameProxy and picks
 * one of three boards: a downloaded server picture, a video widget, or the built-in default board
 * with learning stats. It then sets up a confirm button, plays a voice clip and reports appearance
 * and close results through SharjahEventProxy. SetInfo and InitPanel rely on the proxies fetched
 * in OnInitData. OnShowed starts ContentShow, which runs InitPanel once (guarded by _isInit);
 * later shows only rebind TV buttons and restart the title timer. The async loaders, the
 * one-second timeout and the click handlers share the _isShowDefault and button flags, so the
 * default board can pre-empt a slow download. Closing goes through OnClickCloseBtn, which hides
 * the window, pauses the tween and timer, and unregisters remote-control and escape handlers.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;
using App.Main;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Registered under NAME, which is also the key for the remote-control manifest and the TV
    /// button list.
    /// </summary>
    public class UI_Wnd_RenewVipMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_RenewVipMediator);

        /// <summary>
        /// Null if the constructor receives another view type, and most methods dereference it
        /// without a check.
        /// </summary>
        private readonly UI_Wnd_RenewVipView _view;

        /// <summary>
        /// Created in OnInitData, and supplies the title text on each timer tick.
        /// </summary>
        private ShowingBuyInfo _showingBuyInfo;
        /// <summary>
        /// Counts at maxLesson + 1, which SetInfo uses as the fixed denominator for each star
        /// ratio.
        /// </summary>
        private LessonClassifyData _classifyData;
        /// <summary>
        /// Notification name read from the view's first data item in OnShowed; OpenDefaultLink
        /// sends it and does nothing when it is null or empty.
        /// </summary>
        private string _confirmCmd;
        private SharjahEventProxy _sharjahEvent;
        private StorageCommonDataProxy _commonDataProxy;
        private GameProxy _gameProxy;
        private TableDataProxy _tableDataProxy;
        /// <summary>
        /// Set at the start of InitPanel, before any await, so a re-show during loading takes the
        /// re-show branch instead of starting a second load.
        /// </summary>
        private bool _isInit;
        private string _buttonLink;
        private string _picLink;
        private string _videoLink;
        private string _audioUrl;
        /// <summary>
        /// Once ShowDefaultBoard runs this stays true; InitPanel and ShowPopVideo check it after
        /// their awaits so that a late picture or video is dropped.
        /// </summary>
        private bool _isShowDefault;
        /// <summary>
        /// Read by BindTvButtons to choose which confirm button gets initial remote focus.
        /// </summary>
        private bool _isShowDefaultButton;
        /// <summary>
        /// Starts false and is set false when the button config has Switch off; ShowDefaultButton
        /// sets it true.
        /// </summary>
        private bool _isShowBuyButton;
        /// <summary>
        /// True between OnShowed and OnDisable; async continuations check it to skip audio and
        /// analytics if the window was hidden meanwhile.
        /// </summary>
        private bool _isShowing;
        private bool _isShowVideo;
        /// <summary>
        /// Set false before the picture download and true after it; WaitPictureLoaded checks it one
        /// second later to decide on the fallback.
        /// </summary>
        private bool _isConfigPicReady;

        private Tweener _tweener;
        /// <summary>
        /// Three-second interval created in OnInitWidget; started only once a board is visible,
        /// paused on close and removed in OnRemoved.
        /// </summary>
        private ITimeHandler _timeHandler;
        /// <summary>
        /// Manifest key captured on a remote press and compared on release.
        /// </summary>
        private string _currentManifestName;

        public UI_Wnd_RenewVipMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_RenewVipView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();

            // HandleNotices switches on exactly these two names.
            noticeList.Add("shareinformationcmds_show_share");
            noticeList.Add("appcmd_open_link_fail");

            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "shareinformationcmds_show_share":
                    if (Destroyed)
                        return;

                    // args[0] is cast directly, so the sender must put a ShareType in the first
                    // slot; only ShareType.续费 is acted on.
                    ShareType shareType = (ShareType) args[0];
                    if (shareType != ShareType.续费)
                        return;

                    ShowShare();

                    break;
                case "appcmd_open_link_fail":
                    // Only a failure for LoginSource.续费 falls back to _confirmCmd through
                    // OpenDefaultLink.
                    LoginSource loginSource = (LoginSource) args[0];
                    if (loginSource == LoginSource.续费)
                    {
                        OpenDefaultLink();
                    }

                    break;
            }
        }

        public override void OnInitData()
        {
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy));
            _showingBuyInfo = new ShowingBuyInfo();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy));
            _sharjahEvent = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            // These counts are read once here and reused by every SetInfo call.
            _classifyData = _tableDataProxy.GetLessonClassifyCount(_gameProxy.Config.maxLesson + 1);
        }

        public override void OnInitWidget()
        {
            _view.Title.SetActive(false);
            // Pulses ButtonScale up to 1.1 and back forever (-1 loops, Yoyo) with an elastic ease
            // after a 0.2 s delay; SetLink ties the tween's lifetime to that GameObject.
            _tweener = _view.ButtonScale.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.8f).SetEase(Ease.OutElastic)
                .SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo).SetLink(_view.ButtonScale);

            // Calls ShowTitle every 3 seconds once started.
            _timeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, ShowTitle, 3);
        }

        private void ShowTitle()
        {
            // If _showingBuyInfo is null the title text becomes null.
            _view.Title_Text.text = _showingBuyInfo?.GetShowingStr();
        }

        protected override void OnRegistered()
        {
            // Close and mask share one handler; confirm and board listeners are attached later by
            // whichever board is chosen, since their targets depend on the config.
            _view.Close_Button.onClick.AddListener(OnClickCloseBtn);
            _view.NorLoginBtn.onClick.AddListener(OnClickLoginButton);
            _view.Mask_Button.onClick.AddListener(OnClickCloseBtn);
        }

        protected override void OnRemoved()
        {
            // Unity's overloaded comparison treats a destroyed GameObject as null, so listeners
            // are cleared only while the view still exists.
            if (null != _view.gameObject)
            {
                _view.Close_Button.onClick.RemoveAllListeners();
                _view.Confirm_Button.onClick.RemoveAllListeners();
                _view.DefaultBoard_Button.onClick.RemoveAllListeners();
                _view.DefaultConfirm_Button.onClick.RemoveAllListeners();
                _view.NorLoginBtn.onClick.RemoveAllListeners();
                _view.Mask_Button.onClick.RemoveAllListeners();
            }

            // Withdraws the 续费 share that OnShowed initialised.
            SendNotification("shareinformationcmds_give_up_share", ShareType.续费);

            _tweener?.Kill();
            if (_timeHandler != null)
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
        }

        async UniTask InitPanel()
        {
            _isInit = true;
            // The login button is visible only when no account is logged in.
            _view.NorLoginBtn.gameObject.SetActive(!_gameProxy.IsLoginAccount());

            PopUpConfig popUpConfig = _gameProxy.GetPopUpConfig(PopUpType.续费);

            // With no config or DisplaySwitch off, the default board is shown and the method
            // returns before the button config is read.
            if (popUpConfig == null || popUpConfig.DisplaySwitch == false)
            {
                ShowDefaultBoard();
                return;
            }

            ResourceUtilityProxy res = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));

            // Only the first picture entry is considered; without a usable one, a VideoConfig
            // selects the video board, otherwise the default board is shown.
            if ((null == popUpConfig.PopUpPics || popUpConfig.PopUpPics.Count <= 0 || popUpConfig.PopUpPics[0] == null))
            {
                if (popUpConfig.VideoConfig == null)
                {
                    ShowDefaultBoard();
                }
                else
                {
                    await ShowPopVideo(popUpConfig.VideoConfig);
                }
            }
            else
            {
                string url = popUpConfig.PopUpPics[0].PicUrl;
                if (url.IsNullOrEmpty())
                {
                    ShowDefaultBoard();
                }
                else
                {
                    _isConfigPicReady = false;

                    // Runs unawaited: if the download below takes longer than one second the
                    // default board appears, and the late texture is then dropped by the
                    // _isShowDefault check.
                    WaitPictureLoaded();

                    // SuppressCancellationThrow yields a (canceled, value) tuple; Item2 is the
                    // texture.
                    Texture2D texture2D = (await res.LoadServerTexture(url, Token).SuppressCancellationThrow()).Item2;

                    _isConfigPicReady = true;

                    if (Destroyed || _isShowDefault)
                        return;

                    // A missing texture or one narrower than 50 px counts as failed; for example,
                    // a 32 px wide texture falls back to the default board.
                    if (null == texture2D || texture2D.width < 50)
                    {
                        ShowDefaultBoard();
                    }
                    else
                    {
                        // DefaultBoard stays active and SetInfo still fills its stats, while
                        // DefaultView is swapped for ConfigView showing the picture; board clicks
                        // go to OnClickBoardBtn with _picLink.
                        SetInfo();
                        _view.DefaultBoard.SetActive(true);
                        _view.DefaultView.SetActive(false);
                        _view.ConfigView_RawImage.texture = texture2D;
                        _view.ConfigView.SetActive(true);
                        _picLink = popUpConfig.PopUpPics[0].Link;
                        _view.DefaultBoard_Button.onClick.RemoveAllListeners();
                        _view.DefaultBoard_Button.onClick.AddListener(OnClickBoardBtn);
                        _view.VideoPopWidget.gameObject.SetActive(false);
                        _view.Title.SetActive(true);
                        _timeHandler?.Start();
                    }
                }
            }

            // Skipped whenever any branch ended on the default board, because ShowDefaultBoard has
            // already set up the default button.
            if (!_isShowDefault)
            {
                ShowConfirmButton(popUpConfig.ButtonConfig, res);
                // Consumed by ContentShow after InitPanel returns.
                _audioUrl = popUpConfig.AudioUrl;
            }
        }

        private async void WaitPictureLoaded()
        {
            // Fires once, one second after the picture download starts.
            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            
            if(Destroyed)
                return;
            
            if (!_isConfigPicReady)
            {
                ShowDefaultBoard();
            }
        }

        private async UniTask ShowPopVideo(PopUpVideoConfig config)
        {
            _isShowVideo = true;
            _videoLink = config.VideoLink;
            _view.VideoPopWidget.gameObject.SetActive(true);
            bool isSuc = false;
            // Passes ShowDefaultBoard, ClickVideo and a lambda that sets isSuc; the loop below
            // ends once that lambda has run.
            _view.VideoPopWidget.Init(config.FirstVideoUrl, config.VideoUrl, true,
                SharjahEventProxy.WindowType.续费弹窗, ShowDefaultBoard, ClickVideo, () => { isSuc = true; });

            // Polls every 0.1 s for about 2 s (20 steps) at most, leaving early when destroyed or
            // once the default board has replaced the video; after that InitPanel moves on to the
            // button setup.
            float time = 0;
            while (!isSuc && time < 2f)
            {
                await UniTask.DelaySeconds(0.1f);
                time += 0.1f;

                if (Destroyed)
                    break;

                if (_isShowDefault)
                    break;
            }
        }

        private async void ShowConfirmButton(PopUpButtonConfig config, ResourceUtilityProxy res)
        {
            if (config == null)
            {
                ShowDefaultButton();
                return;
            }

            // Switch off: no buy button. On TV, BindTvButtons then falls back to
            // ShowDefaultButton; off TV nothing is shown.
            if (config.Switch == false)
            {
                _isShowBuyButton = false;
                BindTvButtons();
                return;
            }

            // Stored before the picture check, so the default button's OnClickConfirmBtn still
            // uses config.Link.
            _buttonLink = config.Link;
            if (config.PicUrl.IsNullOrEmpty())
            {
                ShowDefaultButton();
                return;
            }

            Sprite sprite = (await res.LoadServerSprite(config.PicUrl, Token).SuppressCancellationThrow()).Item2;

            if (Destroyed)
                return;

            // The same 50 px width rule as the board picture applies to the button sprite.
            if (null == sprite || null == sprite.texture || sprite.texture.width < 50)
            {
                ShowDefaultButton();
            }
            else
            {
                var image = _view.Confirm.GetComponent<Image>();
                image.sprite = sprite;
                // Resizes the Image to the sprite's pixel size.
                image.SetNativeSize();

                _view.Confirm.SetActive(true);
                _view.Confirm_Button.onClick.AddListener(OnClickConfirmBtn);
                _isShowDefaultButton = true;
                BindTvButtons();
            }
        }

        private void ClickVideo()
        {
            // Passes false, so an empty _videoLink makes the tap do nothing.
            OnClickBtn(_videoLink, false);
        }

        private void ShowDefaultBoard()
        {
            // Reached from missing config, failed picture, the one-second timeout and the video
            // widget; it replaces listeners and sets flags, so calling it again yields the same
            // state.
            SetInfo();

            _view.ConfigView.SetActive(false);
            _view.VideoPopWidget.gameObject.SetActive(false);
            _view.DefaultBoard.SetActive(true);
            _view.DefaultView.SetActive(true);
            _view.DefaultBoard_Button.onClick.RemoveAllListeners();
            _view.DefaultBoard_Button.onClick.AddListener(OnClickConfirmBtn);
            _isShowDefault = true;
            // Clearing this stops OnClickCloseBtn from stopping the video and ContentShow from
            // replaying it.
            _isShowVideo = false;

            ShowDefaultButton();

            _view.Title.SetActive(true);
            _timeHandler?.Start();
        }

        /// <summary>
        /// The click listener is replaced each time this runs. It is reachable from several paths and from
        /// each BindTvButtons fallback, so repeated calls keep a single listener.
        /// </summary>
        private void ShowDefaultButton()
        {
            _view.DefaultConfirm.SetActive(true);
            _view.DefaultConfirm_Button.onClick.RemoveAllListeners();
            _view.DefaultConfirm_Button.onClick.AddListener(OnClickConfirmBtn);
            _isShowDefaultButton = true;
            // Setting this true first means the BindTvButtons call below takes its set-focus
            // branch rather than calling back into this method, so the two do not recurse.
            _isShowBuyButton = true;
            BindTvButtons();
        }

        public override void OnShowed()
        {
            base.OnShowed();
            _isShowing = true;
            SendNotification("appcmd_close_waiting_ui");
            SendNotification("appcmd_hide_guide");
            // The view must carry at least one data item; its string form is the command
            // OpenDefaultLink sends.
            _confirmCmd = _view.data[0].ToString();

            OpenTvManifest();
            
            // Not awaited, so the rest of OnShowed runs while InitPanel may still be loading.
            ContentShow();
            _view.ShareButtonWidget.Hide();
            SendNotification("shareinformationcmds_init_share", ShareType.续费);

            SendNotification("screenadaptivecmds_adapt_ui",
                _view.Close.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            // Resumes the pulse that OnClickCloseBtn paused.
            _tweener?.Play();
        }

        private void OnClickLoginButton()
        {
            // Closing first also sends the 关闭 result, so a login click reports both 关闭 and 登录.
            OnClickCloseBtn();
            SendNotification("appcmd_open_login", LoginSource.续费.ToString());
            _sharjahEvent.SendMapPopResults(SharjahEventProxy.WindowType.续费弹窗, SharjahEventProxy.WindowCloseType.登录);
        }


        public override void OnDisable()
        {
            base.OnDisable();
            _isShowing = false;
            // Unregisters remote and escape handlers even when the window is hidden by other means
            // than its close button.
            CloseTvManifest();
        }

        async void ContentShow()
        {
            bool isReshow = true;
            if (!_isInit)
            {
                isReshow = false;
                await InitPanel();

                if(Destroyed)
                    return;

                // If hidden while InitPanel awaited, audio and analytics are skipped; the next
                // show goes to the else branch because _isInit is already set.
                if (!_isShowing)
                    return;
            }
            else
            {
                BindTvButtons();
                _timeHandler?.Start();
            }
            
            SendNotification("appcmd_hide_guide");
            SendNotification("storymapcmds_hide_map_activity");
            _sharjahEvent.SendShowMember(MemberSource.续费);
            _sharjahEvent.SendMapPopAppears(SharjahEventProxy.WindowType.续费弹窗);
            
            // The bundled voice clip plays for the default board and for a missing or non-URL
            // _audioUrl; otherwise the downloaded clip is used, with the bundled one as fallback.
            if (_isShowDefault)
            {
                Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token);
            }
            else if (_audioUrl.IsNullOrEmpty() || !ChineseCharacterUtility.IsUrl(_audioUrl))
            {
                Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token);
            }
            else
            {
                AudioClip audioClip = await XPI.DL.GetAudioAsync(_audioUrl);
                // Re-checked after the download so that a clip is not played on a hidden or
                // destroyed window.
                if (Destroyed || !_isShowing)
                    return;

                if (null == audioClip)
                {
                    Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token);
                }
                else
                {
                    Audio.Voice.Play(audioClip.name, audioClip);
                }
            }

            // Replay only on later shows, where the video widget is already set up.
            if (isReshow && _isShowVideo)
            {
                _view.VideoPopWidget.Replay();
            }
        }

        private void SetInfo()
        {
            var babyInfo = _gameProxy.GetSelectedBaby();

            var learnedWord = 0;

            // Takes the larger of the baby's count and the stored count, and zero if neither is
            // positive.
            if (babyInfo != null && babyInfo.LearnedWordCount > 0)
            {
                learnedWord = babyInfo.LearnedWordCount;
            }

            if (_commonDataProxy.GetLearnedWordsCount() > learnedWord)
            {
                learnedWord = _commonDataProxy.GetLearnedWordsCount();
            }

            _view.LearnedWord_Text.text = learnedWord.ToString();

            // Example: 100 words gives 100/1440*100 = 6.94, rounded up to 7; 1430 gives 99.3,
            // rounded up to 100, then clamped to 99, so 100 is never shown.
            var percent = Mathf.CeilToInt(learnedWord * 1f / 1440 * 100);

            if (percent >= 99)
            {
                percent = 99;
            }

            _view.Percent_Text.text = percent.ToString();
            // Text depends only on whether learnedWord is below 1440.
            _view.TipInfo_Text.text = learnedWord < 1440
                ? "继续学习可达小学<color=#FF7C08><b><size=35>二年级</size></b></color>水平\n中断学习遗忘率上升<color=#FF7C08><b><size=35>37%</size></b></color>"
                : "中断学习遗忘率上升<color=#FF7C08><b><size=35>37%</size></b></color>";

            var classifyData = _tableDataProxy.GetLessonClassifyCount(_commonDataProxy.CurrentLessonId);
            // Each ratio is 100 minus the current count's percentage of the maxLesson + 1 count,
            // truncated; for example, 30 of 120 gives 25, so the weight is 75. The five weights
            // drive blend shapes 0 to 4.
            var simpleStarRatio = 100 - (int) (classifyData.type1 * 1f / _classifyData.type1 * 100);
            var wordStarRatio = 100 - (int) (classifyData.type2 * 1f / _classifyData.type2 * 100);
            var phraseStarRatio = 100 - (int) (classifyData.type3 * 1f / _classifyData.type3 * 100);
            var sentenceStarRatio = 100 - (int) (classifyData.type4 * 1f / _classifyData.type4 * 100);
            var paragraphStarRatio = 100 - (int) (classifyData.type5 * 1f / _classifyData.type5 * 100);

            _view.FiveStar_SkinnedMeshRenderer.SetBlendShapeWeight(0, simpleStarRatio);
            _view.FiveStar_SkinnedMeshRenderer.SetBlendShapeWeight(1, wordStarRatio);
            _view.FiveStar_SkinnedMeshRenderer.SetBlendShapeWeight(2, phraseStarRatio);
            _view.FiveStar_SkinnedMeshRenderer.SetBlendShapeWeight(3, sentenceStarRatio);
            _view.FiveStar_SkinnedMeshRenderer.SetBlendShapeWeight(4, paragraphStarRatio);
        }

        private void OnClickConfirmBtn()
        {
            // Passes true, so an empty _buttonLink falls through to OpenDefaultLink.
            OnClickBtn(_buttonLink, true);
        }

        private void OnClickBoardBtn()
        {
            // On the default board an empty link opens the default target; on the picture board an
            // empty _picLink makes the click do nothing.
            OnClickBtn(_picLink, _isShowDefault);
        }

        private void OnClickBtn(string url, bool isGoDefaultLink)
        {
            if (!isGoDefaultLink && string.IsNullOrEmpty(url))
            {
                return;
            }

            // The window is closed before any navigation is sent.
            OnClickCloseBtn();

            if (string.IsNullOrEmpty(url))
            {
                OpenDefaultLink();
            }
            else
            {
                SendNotification("appcmd_open_link", LoginSource.续费, url);
                // Only links that are actually opened report 跳转.
                _sharjahEvent.SendMapPopResults(SharjahEventProxy.WindowType.续费弹窗, SharjahEventProxy.WindowCloseType.跳转);
            }
        }

        private void OpenDefaultLink()
        {
            if (string.IsNullOrEmpty(_confirmCmd)) return;

            SendNotification(_confirmCmd, MemberSource.续费);
            _sharjahEvent.SendMapPopResults(SharjahEventProxy.WindowType.续费弹窗, SharjahEventProxy.WindowCloseType.跳转);
        }

        private void OnClickCloseBtn()
        {
            // Cancels any pending share, hides the window, restores the map activity and reports
            // 关闭.
            _view.ShareButtonWidget.Cancel();
            AppCore.UI.Hide(UIs.WndRenewVip);
            SendNotification("storymapcmds_show_map_activity");
            SendNotification("storymapcmds_check_learning_icon_state");
            _sharjahEvent.SendMapPopResults(SharjahEventProxy.WindowType.续费弹窗, SharjahEventProxy.WindowCloseType.关闭);
            if (_isShowVideo)
            {
                // The video is stopped only while the video board is in use.
                _view.VideoPopWidget.Stop();
            }

            CloseTvManifest();

            // Pause rather than Kill, so OnShowed and ContentShow can resume them on the next
            // show.
            _tweener?.Pause();
            _timeHandler?.Pause();
        }

        private void ShowShare()
        {
            if (_view.ShareButtonWidget != null)
            {
                _view.ShareButtonWidget.InitButton(LoginSource.续费);
            }
        }

        private void BindTvButtons()
        {
            if (ChineseCharacterUtility.IsTV() == false)
            {
                return;
            }
            
            var remoteControlManifest = Babybus.Evo.RemoteControl.RemoteControlManager
                .GetManifest<Babybus.Evo.RemoteControl.RemoteControlListManifest>(NAME);
            if (remoteControlManifest != null)
            {
                // Keeps the cursor visible when Enter is pressed while this manifest is active.
                remoteControlManifest.isHideCursorWhenPressEnter = false;
            }

            // All four buttons are registered, including hidden ones.
            SendNotification("tvremotecontrollercmds_add_buttons", NAME,
                new[] {_view.DefaultConfirm, _view.Confirm, _view.NorLoginBtn.gameObject, _view.Close});
            if (_isShowBuyButton)
            {
                if (_isShowDefaultButton)
                {
                    SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.DefaultConfirm);
                }
                else
                {
                    SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.Confirm);
                }
            }
            else
            {
                // ShowDefaultButton re-enters BindTvButtons, which now finds _isShowBuyButton set
                // and sets focus; this line then sets the same focus again.
                ShowDefaultButton();
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.DefaultConfirm);
            }
        }

        private void RemoveTvButtons()
        {
            if (ChineseCharacterUtility.IsTV() == false)
            {
                return;
            }
            
            SendNotification("tvremotecontrollercmds_remove_buttons", NAME,
                new[] {_view.DefaultConfirm, _view.Confirm, _view.NorLoginBtn.gameObject, _view.Close});
        }

        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                // Added on each show and removed in CloseTvManifest.
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            // The escape handler is registered on TV or whenever the back button is enabled.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Hides the remote cursor as the manifest closes.
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                RemoveTvButtons();
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Records which manifest was current when the press began.
            _currentManifestName = Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            // A release whose press began under another manifest is ignored; the stored key is
            // cleared either way.
            if (_currentManifestName != NAME)
            {
                _currentManifestName = null;
                return;
            }

            _currentManifestName = null;
            Babybus.Evo.RemoteControl.RemoteControlButton button =
                (Babybus.Evo.RemoteControl.RemoteControlButton) buttonObject;
            // Only the B button closes the window.
            if (button == Babybus.Evo.RemoteControl.RemoteControlButton.B)
            {
                OnClickCloseBtn();
            }
        }

        private bool OnPressEscape()
        {
            // On TV the escape press is taken without closing, since B closes there through
            // OnReleaseTVButton; it returns true in every case.
            if (ChineseCharacterUtility.IsTV() == false && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickCloseBtn();
            }

            return true;
        }
    }
}
