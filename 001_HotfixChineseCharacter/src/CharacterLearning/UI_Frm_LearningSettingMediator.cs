/*
 * Runs the learning-settings overlay: a settings button and tip that slide in and out, and a panel
 * for write style and reading evaluation level. A click passes several busy-state guards, then
 * sets _isWaitingVerification and asks the app to open verification. Only an open-setting or
 * close-verification notice arriving while that flag is set opens or unwinds the panel. Opening
 * pauses time, audio and timeline, and moves the UI camera. Closing saves changed values, locally
 * when no baby is logged in and otherwise to the server, then undoes the pause. The flags
 * _isShowing and _isShowingSettingPanel keep repeated show and hide notices from running twice.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using App.Main;
using XPI;
using static XPI.Res;
using System.Collections.Generic;
using Babybus.Uno;
using Object = System.Object;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class UI_Frm_LearningSettingMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_LearningSettingMediator";

        /// <summary>
        /// Set with an as-cast, so a view component of another type leaves this null, and
        /// OnRegistered then fails on first use.
        /// </summary>
        private readonly UI_Frm_LearningSettingView _view;

        private WriteStyleSettingWidget _writeStyleSettingWidget;

        private ReadEvaluationSettingWidget _readEvaluationSettingWidget;

        private StorageBabyInfoProxy _babyInfoProxy;

        private StroageKeyProxy _storageKeyProxy;

        private StorageGameDataProxy _storageGameDataProxy;

        private GameProxy _gameProxy;

        private NetworkStatusProxy _networkStatusProxy;

        /// <summary>
        /// Set only by ShowVerification and cleared by whichever of the open-setting or
        /// close-verification notices arrives first. Verification replies meant for other screens
        /// are therefore ignored.
        /// </summary>
        private bool _isWaitingVerification;

        /// <summary>
        /// True while the settings button is shown or sliding in. ShowButton and HideButton use it
        /// to skip repeated calls, and ShowTip refuses to show a tip while it is false.
        /// </summary>
        private bool _isShowing;

        /// <summary>
        /// True between ShowSettingPanel and HideSettingPanel. The hide-panel notice only closes
        /// the panel when this is set, so no save or unpause runs while the panel is closed.
        /// </summary>
        private bool _isShowingSettingPanel;

        /// <summary>
        /// The button's resting Y, captured at registration. The hidden position is always 200
        /// above it, for both the settings button and the tip.
        /// </summary>
        private float _oriAnchoredPosY;

        private GameObject _openReadInfo;
        private GameObject _writeInfo;
        private GameObject _readInfo;

        /// <summary>
        /// Which tip section is showing: 0, 1 or 2, or -1 when none is.
        /// </summary>
        private int _tipType = -1;

        /// <summary>
        /// Chooses which widget bar ShowSettingPanel reveals. It changes only through the
        /// set-current-step-state notice.
        /// </summary>
        private LearningState _learningState = LearningState.初始;

        /// <summary>
        /// Looked up on every access and may be null, so ShowTip checks it before use.
        /// </summary>
        public ReadStepProxy ReadStepProxy => AppCore.Facade.GetProxy<ReadStepProxy>(ReadStepProxy.NAME);

        public UI_Frm_LearningSettingMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_LearningSettingView;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("learningsettingcmds_open_setting");
            notices.Add("learningsettingcmds_hide_setting_panel");
            notices.Add("learningsettingcmds_show_setting_vip");
            notices.Add("learningsettingcmds_show_setting_button");
            notices.Add("learningsettingcmds_hide_setting_button");
            notices.Add("learningsettingcmds_set_current_step_state");
            notices.Add("learningsettingcmds_save_setting_data");
            notices.Add("learningsettingcmds_show_read_tip");
            notices.Add("learningsettingcmds_show_write_tip");
            notices.Add("learningsettingcmds_hide_tip");
            notices.Add("appcmd_close_verification");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Only a reply to this mediator's own verification request opens the panel.
                case "learningsettingcmds_open_setting":
                    if (_isWaitingVerification)
                    {
                        _isWaitingVerification = false;
                        ShowSettingPanel();
                    }

                    break;
                case "learningsettingcmds_show_setting_vip":
                    // A true argument opens the member centre, and false opens the login flow
                    // instead.
                    if ((bool)args[0])
                    {
                        _gameProxy.ToMemberCenter(MemberSource.新字学习_学习设置.ToString(), "VIP中心", null);
                    }
                    else
                    {
                        SendNotification("appcmd_open_login", LoginSource.新字学习_学习设置.ToString());
                    }

                    break;
                case "learningsettingcmds_hide_setting_button":
                    // The argument is optional. When it is missing or false, the button slides out
                    // with a tween instead of snapping.
                    HideButton(args.Length > 0 && (bool)args[0]);
                    break;
                case "learningsettingcmds_show_setting_button":
                    ShowButton(args.Length > 0 && (bool)args[0]);
                    break;
                case "learningsettingcmds_set_current_step_state":
                    // args[0] must be a boxed LearningState, or the cast throws.
                    _learningState = (LearningState)args[0];
                    break;
                case "learningsettingcmds_save_setting_data":
                    // Expects two ints, write style then reading level. They go through the same
                    // compare-and-save path as closing the panel.
                    SaveConfig((int)args[0], (int)args[1]);
                    break;
                case "learningsettingcmds_hide_setting_panel":
                    if (_isShowingSettingPanel)
                    {
                        ClickClose();
                    }

                    break;
                case "learningsettingcmds_show_read_tip":
                    {
                        // Foreign channels get no read tip, and the settings button slides away as
                        // well.
                        if (ChineseCharacterUtility.IsForeignChannel())
                        {
                            HideTip();
                            HideButton(false);
                        }
                        else
                        {
                            ShowTip(2);
                        }
                    }

                    break;
                case "learningsettingcmds_show_write_tip":
                    ShowTip(1);
                    break;
                case "learningsettingcmds_hide_tip":
                    HideTip();
                    break;
                // A closed verification while waiting runs HideSettingPanel, which sets timeScale
                // back to 1, sends the unpause notices and hides both bars.
                case "appcmd_close_verification" :
                    if (_isWaitingVerification)
                    {
                        _isWaitingVerification = false;
                        HideSettingPanel();
                    }
                    break;
            }
        }

        public override void OnInitData() { }

        public override void OnInitWidget() { }

        /// <summary>
        /// Proxies and widgets are created here, so no notice may reach ShowSettingPanel or
        /// SaveConfig before registration. Both the settings button and the tip start the same
        /// click flow.
        /// </summary>
        protected override void OnRegistered()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _writeStyleSettingWidget = AddWidget<WriteStyleSettingWidget>(_view.WriteStyleSetting.transform);
            _readEvaluationSettingWidget = AddWidget<ReadEvaluationSettingWidget>(_view.ReadEvaluationSetting.transform);
            _view.SettingBtn_Button.onClick.AddListener(ClickSetting);
            _view.Tip_Button.onClick.AddListener(ClickSetting);
            _view.Close_Button.onClick.AddListener(ClickClose);
            SendNotification("screenadaptivecmds_adapt_ui",
                _view.SettingBtn.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            // The resting Y is read after the safe-area adapt notice has been sent.
            _oriAnchoredPosY = _view.SettingBtn_RectTransform.anchoredPosition.y;
        }

        protected override void OnRemoved()
        {
            if (null != _view.Close_Button)
            {
                _view.Close_Button.onClick.RemoveAllListeners();
            }

            if (null != _view.SettingBtn_Button)
            {
                _view.SettingBtn_Button.onClick.RemoveAllListeners();
            }

            if (null != _view.Tip_Button)
            {
                _view.Tip_Button.onClick.RemoveAllListeners();
            }

            // The escape handler is removed only under the same back-button condition that
            // registered it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        //UI
        private void ClickSetting()
        {
            // The click is dropped silently while a book is playing, while either learning proxy
            // is in settlement or switching, or while a premium write character is loading.
            var bookModule = AppCore.Facade.GetProxy<BookProxy>(BookProxy.NAME);
            if (null != bookModule && bookModule.isBookPlaying)
            {
                return;
            }

            var characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            if (null != characterLearningProxy)
            {
                if (characterLearningProxy.IsInSettlement)
                {
                    return;
                }

                if (characterLearningProxy.IsSwitching)
                {
                    return;
                }
            }

            var characterLearningPremiumProxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(
                CharacterLearningPremiumProxy.NAME);
            if (null != characterLearningPremiumProxy)
            {
                if (characterLearningPremiumProxy.IsInSettlement)
                {
                    return;
                }

                // Looked up by a literal name and used without a null check.
                var premiumProxy =
                    AppCore.Facade.GetProxy<PremiumInteractionStep.PremiumInteractionStepProxy>("PremiumInteractionProxy");

                if (premiumProxy.IsLoadingWriteCharacter)
                {
                    return;
                }
            }

            ShowVerification();
        }

        /// <summary>
        /// Passes the open-setting notice name along with the verification request; that notice is
        /// the one the open-setting case handles.
        /// </summary>
        private void ShowVerification()
        {
            _isWaitingVerification = true;
            SendNotification("learningsettingcmds_setting_button_clicked");
            AppCore.Facade.SendNotification("appcmd_open_verification", "learningsettingcmds_open_setting");
        }

        /// <summary>
        /// The widgets are re-initialised from the stored values on every open, so edits made
        /// before an earlier close are not carried over. In the starting state neither bar is
        /// shown.
        /// </summary>
        private void ShowSettingPanel()
        {
            _isShowingSettingPanel = true;
            _writeStyleSettingWidget.Init(_babyInfoProxy.WriteStyle);
            _readEvaluationSettingWidget.Init(_babyInfoProxy.ReadingLevel);
            if (_learningState == LearningState.写)
            {
                _writeStyleSettingWidget.ShowBar();
            }
            else if (_learningState == LearningState.读)
            {
                _readEvaluationSettingWidget.ShowBar();
            }

            // Moves the view last among its siblings so it draws above them.
            _view.transform.SetAsLastSibling();
            HideTip();
            PauseGame();
            SendNotification("learningsettingcmds_setting_panel_opened");
            // Registered on every open and removed in HideSettingPanel under the same condition.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void HideSettingPanel()
        {
            _isShowingSettingPanel = false;
            _writeStyleSettingWidget.HideBar();
            _readEvaluationSettingWidget.HideBar();
            UnPauseGame();
            SendNotification("learningsettingcmds_setting_panel_closed");
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Escape behaves like the close button, so the settings are saved before the panel hides.
        /// </summary>
        private bool OnPressEscape()
        {
            ClickClose();
            return true;
        }

        private void ClickClose()
        {
            // The widget values are saved first, and only then is the panel hidden and the game
            // unpaused.
            SaveConfig(_writeStyleSettingWidget.WriteStyle, _readEvaluationSettingWidget.EvaluationLevel);
            HideSettingPanel();
        }

        /// <summary>
        /// Only changed fields go into the payload. For example, with stored WriteStyle 1 and
        /// ReadingLevel 2, the call (1, 3) adds just ReadingConfig with Level 3 and sends only the
        /// read-level notice. With no changes it returns at once. Without a logged-in baby the
        /// proxy saves locally. When logged in but disconnected, the new values stay in memory
        /// only. Otherwise a SaveBabyConfigRequest carrying BabyID is sent, and success shows a
        /// toast.
        /// </summary>
        private void SaveConfig(int writeStyle, int readingLevel)
        {
            Dictionary<string, Object> data = new Dictionary<string, Object>();
            if (writeStyle != _babyInfoProxy.WriteStyle)
            {
                _babyInfoProxy.WriteStyle = writeStyle;
                data["WriteStyle"] = writeStyle;
                SendNotification("learningsettingcmds_write_style_update");
            }

            if (readingLevel != _babyInfoProxy.ReadingLevel)
            {
                _babyInfoProxy.ReadingLevel = readingLevel;
                // The reading level is sent wrapped in an object with a Level field, not as a bare
                // int.
                var config = new { Level = readingLevel };
                data["ReadingConfig"] = config;
                SendNotification("learningsettingcmds_read_level_update");
            }

            if (data.Count == 0)
            {
                return;
            }

            if (_gameProxy.IsLoginBaby() == false)
            {
                _babyInfoProxy.Save();
                return;
            }

            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                Log.Info("没有网络了", Color.cyan);
                return;
            }

            data["BabyID"] = _babyInfoProxy.BabyId;
            var request = new SaveBabyConfigRequest();
            request.body = data;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendGameMessage(request, SaveConfigSuccess);
        }

        private void SaveConfigSuccess(BBJsonObject jsonObject)
        {
            SendNotification("appcmd_skip_show_toast", "更新宝宝信息成功");
        }

        /// <summary>
        /// Has four paths. If the button is already active, it either snaps to the resting Y or
        /// tweens there over 0.3s from wherever it is. If it is inactive, it is activated and then
        /// either snapped into place or started 200 above and tweened down. In every tweened path
        /// the buttons stay disabled until their tween completes. The tip shares the same Y but is
        /// only activated by ShowTip.
        /// </summary>
        private void ShowButton(bool isSnap = false)
        {
            if (_isShowing)
            {
                return;
            }

            _isShowing = true;
            if (_view.SettingBtn.activeSelf)
            {
                if (isSnap)
                {
                    _view.SettingBtn_Button.enabled = true;
                    var anchoredPos = _view.SettingBtn_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY;
                    _view.SettingBtn_RectTransform.anchoredPosition = anchoredPos;
                    _view.Tip_Button.enabled = true;
                    anchoredPos = _view.Tip_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY;
                    _view.Tip_RectTransform.anchoredPosition = anchoredPos;
                }
                else
                {
                    _view.SettingBtn_Button.enabled = false;
                    // SetLink ties the tween's lifetime to the button GameObject.
                    _view.SettingBtn_RectTransform.DOAnchorPosY(_oriAnchoredPosY, 0.3f).SetLink(_view.SettingBtn)
                        .OnComplete(() => { _view.SettingBtn_Button.enabled = true; });
                    _view.Tip_Button.enabled = false;
                    _view.Tip_RectTransform.DOAnchorPosY(_oriAnchoredPosY, 0.3f).SetLink(_view.Tip)
                        .OnComplete(() => { _view.Tip_Button.enabled = true; });
                }
            }
            else
            {
                _view.SettingBtn.SetActive(true);
                if (isSnap)
                {
                    _view.SettingBtn_Button.enabled = true;
                    var anchoredPos = _view.SettingBtn_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY;
                    _view.SettingBtn_RectTransform.anchoredPosition = anchoredPos;
                    _view.Tip_Button.enabled = true;
                    anchoredPos = _view.Tip_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY;
                    _view.Tip_RectTransform.anchoredPosition = anchoredPos;
                }
                else
                {
                    var anchoredPos = _view.SettingBtn_RectTransform.anchoredPosition;
                    // For example, a resting Y of -50 starts the button at 150 and tweens it back
                    // to -50.
                    anchoredPos.y = _oriAnchoredPosY + 200f;
                    _view.SettingBtn_RectTransform.anchoredPosition = anchoredPos;
                    _view.SettingBtn_Button.enabled = false;
                    _view.SettingBtn_RectTransform.DOAnchorPosY(_oriAnchoredPosY, 0.3f).SetLink(_view.SettingBtn)
                        .OnComplete(() => { _view.SettingBtn_Button.enabled = true; });

                    anchoredPos = _view.Tip_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY + 200f;
                    _view.Tip_RectTransform.anchoredPosition = anchoredPos;
                    _view.Tip_Button.enabled = false;
                    _view.Tip_RectTransform.DOAnchorPosY(_oriAnchoredPosY, 0.3f).SetLink(_view.Tip)
                        .OnComplete(() => { _view.Tip_Button.enabled = true; });
                }
            }
        }

        /// <summary>
        /// Acts only while the button is shown. Both buttons are disabled at once and stay disabled
        /// until ShowButton runs. Both move to 200 above the resting Y, snapped or tweened over
        /// 0.3s, with both tweens linked to the tip.
        /// </summary>
        private void HideButton(bool isSnap = false)
        {
            if (_isShowing)
            {
                _isShowing = false;
                _view.SettingBtn_Button.enabled = false;
                _view.Tip_Button.enabled = false;
                if (isSnap)
                {
                    var anchoredPos = _view.SettingBtn_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY + 200f;
                    _view.SettingBtn_RectTransform.anchoredPosition = anchoredPos;

                    anchoredPos = _view.Tip_RectTransform.anchoredPosition;
                    anchoredPos.y = _oriAnchoredPosY + 200f;
                    _view.Tip_RectTransform.anchoredPosition = anchoredPos;
                }
                else
                {
                    _view.SettingBtn_RectTransform.DOAnchorPosY(_oriAnchoredPosY + 200f, 0.3f).SetLink(_view.Tip);
                    _view.Tip_RectTransform.DOAnchorPosY(_oriAnchoredPosY + 200f, 0.3f).SetLink(_view.Tip);
                }
            }
        }

        /// <summary>
        /// Needs the button to be showing. The read tip (type 2) is skipped while ReadStepProxy
        /// reports its permission tip. The three sections are found by name on first use and
        /// cached, and exactly one is activated. An unknown type clears _tipType and leaves the tip
        /// object as it was.
        /// </summary>
        private void ShowTip(int type)
        {
            if (!_isShowing)
            {
                return;
            }

            if (type == 2 && ReadStepProxy != null && ReadStepProxy.IsShowPermissionTip())
            {
                return;
            }

            if (null == _openReadInfo)
            {
                _openReadInfo = _view.Tip.transform.Find("openReadInfo").gameObject;
            }

            if (null == _writeInfo)
            {
                _writeInfo = _view.Tip.transform.Find("writeInfo").gameObject;
            }

            if (null == _readInfo)
            {
                _readInfo = _view.Tip.transform.Find("readInfo").gameObject;
            }

            switch (type)
            {
                case 0:
                    _openReadInfo.SetActive(true);
                    _writeInfo.SetActive(false);
                    _readInfo.SetActive(false);
                    _tipType = 0;
                    break;
                case 1:
                    _openReadInfo.SetActive(false);
                    _writeInfo.SetActive(true);
                    _readInfo.SetActive(false);
                    _tipType = 1;
                    break;
                case 2:
                    _openReadInfo.SetActive(false);
                    _writeInfo.SetActive(false);
                    _readInfo.SetActive(true);
                    _tipType = 2;
                    break;
                default:
                    _tipType = -1;
                    return;
            }

            _view.Tip.SetActive(true);
        }

        private void HideTip()
        {
            _tipType = -1;
            _view.Tip.SetActive(false);
        }

        /// <summary>
        /// A timeScale of 0 freezes everything driven by scaled time. Audio, the premium timeline
        /// and the UI camera placement are handled through notices.
        /// </summary>
        private void PauseGame()
        {
            Time.timeScale = 0f;
            SendNotification("audioplaymanagercmds_pause_audio");
            SendNotification("premiuminteractionstepcmds_pause_timeline");
            AppCore.Facade.SendNotification("scenecameracmds_set_up_ui_camera_under_ui");
        }

        private void UnPauseGame()
        {
            // Sets timeScale to 1 unconditionally, whatever value it had before the pause.
            Time.timeScale = 1f;
            SendNotification("audioplaymanagercmds_unpause_audio");
            SendNotification("premiuminteractionstepcmds_unpause_timeline");
            AppCore.Facade.SendNotification("scenecameracmds_set_up_ui_camera_up_ui");
        }
    }
}
