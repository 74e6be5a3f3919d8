/*
 * Runs the character-learning scene by reacting to app, join-part, learning-step and setting
 * notifications and sending new ones in turn. Start is gated. Once the join part is ready, and
 * either the first interaction is ready or a TV session has a start mode other than 0, it raises
 * the manager scene's READY event through AppCore.Caster. It then either starts learning at once
 * or plays the term show first. Skips are checked against a stored count of fully skipped lessons
 * and a count of cancelled warnings, which decide whether a skip goes straight through or asks
 * first. Settlement notifications end in CharacterLearningEnd, which records skip data, tears down
 * cameras and UI, and opens character-using.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningPremiumJoinBlock : SceneManagerBaseJoinBlock
    {
        /// <summary>
        /// Passed to the base constructor as this block's registration name.
        /// </summary>
        public const string NAME = "CharacterLearningJoinBlock";
        private CharacterLearningPremiumProxy _learningProxy;
        private SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// Times the skip warning was cancelled. It is reset to 0 on each UPDATE_LEARNING_STATE.
        /// Once it reaches 2, ClickSkip skips a new lesson without showing the warning again.
        /// </summary>
        private int _cancelSkipCount = 0;
        private UIProfile _characterSkipFrm;
        /// <summary>
        /// Becomes true once the skip button has been offered and is never set back, so
        /// join-part show and hide re-toggle the button only after that point.
        /// </summary>
        private bool _isCanSkip = false;
        /// <summary>
        /// True between JOIN_PART_SHOWED and JOIN_PART_HIDE. CheckShowSkip holds the skip button
        /// back while it is set.
        /// </summary>
        private bool _isJoinPartShowing = false;

        /// <summary>
        /// Set by FIRST_PREMIUM_INTERACTION_READY. CheckReady combines it with _isJoinPartReady,
        /// because the two signals may arrive in either order.
        /// </summary>
        private bool _isFirstInteractionReady = false;
        private bool _isJoinPartReady = false;

        /// <summary>
        /// Guards PauseGame and UnpauseGame. A second SHOW_VERIFICATION therefore cannot overwrite
        /// the saved camera depth with 99.
        /// </summary>
        private bool _isPausingGame;
        /// <summary>
        /// UI camera depth saved by PauseGame and restored by UnpauseGame.
        /// </summary>
        private float _oriUICameraDepth = 0;
        /// <summary>
        /// Set by StartLearning. It decides whether the back button returns when the join part
        /// hides, and it is sent, negated, with HIDE_BACK_BUTTON.
        /// </summary>
        private bool _isStartLearning = false;
        /// <summary>
        /// When true, state updates hide the remote cursor, ClickSkip skips without any warning,
        /// and CheckReady accepts a nonzero start mode in place of the first-interaction signal.
        /// </summary>
        private bool _isTv = false;
        /// <summary>
        /// Latches CheckReady, so READY, the skip-warning window and CheckStart happen once.
        /// </summary>
        private bool _isReady = false;
        /// <summary>
        /// 0, 1 or 2 as set by GetStartMode. Only CheckReady reads it, and only to compare it with
        /// 0.
        /// </summary>
        private int _startMode = 0;

        /// <summary>
        /// Looked up from the facade on each access. Callers check it for null before use.
        /// </summary>
        public ReadStepProxy ReadStepProxy
        {
            get
            {
                return AppCore.Facade.GetProxy<ReadStepProxy>(ReadStepProxy.NAME);
            }
        }

        public CharacterLearningPremiumJoinBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Names this block subscribes to. HandleNotices switches on the same constants.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                AppCmd.SKIP,
                AppCmd.BACK,
                AppCmd.SKIP_WARNING_CANCEL_SKIP,
                AppCmd.SKIP_WARNING_CONFIRM_SKIP,
                AppCmd.CLICK_PAUSE_BUTTON,
                AppCmd.CLICK_CONTINUE_BUTTON,

                AppCmd.OFFLINE_TIP_SHOWED,
                AppCmd.OFFLINE_TIP_HIDE,

                AppCmd.SHOW_VERIFICATION,
                AppCmd.HIDE_VERIFICATION,

                CharacterLearningPremiumCmds.FIRST_PREMIUM_INTERACTION_READY,
                CharacterLearningPremiumCmds.UPDATE_LEARNING_STATE,
                CharacterLearningPremiumCmds.PREMIUM_SETTING_BUTTON_TIP,
                CharacterLearningPremiumCmds.SHOW_LOCK_STEP,
                CharacterLearningPremiumCmds.UNLOCK_STEP,
                CharacterLearningPremiumCmds.ONE_CHARACTER_FINISH,
                CharacterLearningPremiumCmds.ALL_CHARACTER_FINISH,
                CharacterLearningPremiumCmds.SKIP_LEARNING_STEP,
                PremiumInteractionStepCmds.PREMIUM_INTERACTION_STEP_FINISH,
                CharacterLearningJoinPartCmds.JOIN_PART_READY,
                CharacterLearningJoinPartCmds.OPENING_FINISH,
                CharacterLearningJoinPartCmds.TERM_SETTLEMENT_FINISH,
                CharacterLearningJoinPartCmds.SHOW_TERM_FINISH,
                CharacterLearningJoinPartCmds.JOIN_PART_SHOWED,
                CharacterLearningJoinPartCmds.JOIN_PART_HIDE,
                CharacterLearningJoinPartCmds.FINAL_SETTLEMENT_FINISH,
                CharacterLearningJoinPartCmds.PLAY_SETTLEMENT_TO_CHARACTER_USING_FINISH,

                LearningSettingCmds.LEARNING_LINK_UPDATE,
                LearningSettingCmds.WRITE_STYLE_UPDATE,
                LearningSettingCmds.SETTING_BUTTON_CLICKED,
                LearningSettingCmds.SETTING_PANEL_OPENED,
                LearningSettingCmds.SETTING_PANEL_CLOSED,
            };

            return list;
        }

        /// <summary>
        /// Casts in the cases assume the sender's argument order. For example, ONE_CHARACTER_FINISH
        /// expects a string, then two bools.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.SKIP:
                    ClickSkip();
                    break;
                case AppCmd.BACK:
                    Back();
                    break;
                case AppCmd.SKIP_WARNING_CANCEL_SKIP:
                    CancelSkip();
                    break;
                case AppCmd.SKIP_WARNING_CONFIRM_SKIP:
                    // Confirming clears the stored skip history before skipping, so counting
                    // starts again from zero.
                    RestSkipData();
                    SendNotification(CharacterLearningPremiumCmds.SKIP_LEARNING);
                    break;
                // Pause and the offline tip send SET_UP_UI_CAMEAR_UNDER_UI, and continue and
                // tip-hide send the matching UP_UI. Each show is paired with its hide.
                case AppCmd.CLICK_PAUSE_BUTTON:
                    SendNotification(PremiumInteractionStepCmds.PAUSE_TIMELINE);
                    SendNotification(PremiumInteractionStepCmds.PAUSE_WRITE_PANEL_SOUND);
                    SendNotification(SceneCameraCmds.SET_UP_UI_CAMEAR_UNDER_UI);
                    break;
                case AppCmd.OFFLINE_TIP_SHOWED:
                    SendNotification(SceneCameraCmds.SET_UP_UI_CAMEAR_UNDER_UI);
                    break;
                case AppCmd.CLICK_CONTINUE_BUTTON:
                    SendNotification(PremiumInteractionStepCmds.UNPAUSE_TIMELINE);
                    SendNotification(PremiumInteractionStepCmds.UNPAUSE_WRITE_PANEL_SOUND);
                    SendNotification(SceneCameraCmds.SET_UP_UI_CAMEAR_UP_UI);
                    break;
                case AppCmd.OFFLINE_TIP_HIDE:
                    SendNotification(SceneCameraCmds.SET_UP_UI_CAMEAR_UP_UI);
                    break;
                case AppCmd.SHOW_VERIFICATION:
                    // PauseGame itself sends CLICK_PAUSE_BUTTON, so the pause case above also runs
                    // for verification.
                    PauseGame();
                    break;
                case AppCmd.HIDE_VERIFICATION:
                    UnpauseGame();
                    break;
                case CharacterLearningPremiumCmds.FIRST_PREMIUM_INTERACTION_READY:
                    _isFirstInteractionReady = true;
                    CheckReady();
                    break;
                case CharacterLearningPremiumCmds.UPDATE_LEARNING_STATE:
                    // A new learning state restarts the cancel count. Example: after two cancels
                    // in one state, a skip goes straight through; after the next state update, the
                    // warning shows again.
                    _cancelSkipCount = 0;
                    LearningState state = (LearningState)args[0];
                    // Called without isShowStep, so this only hides the write, read and permission
                    // tips.
                    CheckShowSettingTip(state);
                    if (_isTv)
                    {
                        // On TV each state change hides the remote cursor and resends the
                        // cursor-lock config for the default manifest.
                        RemoteControlManager.IsShowCursor = false;
                        SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, global::Babybus.Evo.RemoteControl.CursorLockConfig.InputModeAndKeyEvents);
                    }

                    break;
                case CharacterLearningPremiumCmds.PREMIUM_SETTING_BUTTON_TIP:
                    // args[1] is isShowStep, the only path that can show a tip.
                    CheckShowSettingTip((LearningState)args[0], (bool)args[1]);
                    break;

                case CharacterLearningPremiumCmds.SHOW_LOCK_STEP:
                    SendShowLockStep((LearningState)args[0]);

                    break;

                case CharacterLearningPremiumCmds.UNLOCK_STEP:
                    SendUnlockLockStep((LearningState)args[0]);
                    break;

                case CharacterLearningPremiumCmds.ONE_CHARACTER_FINISH:
                    ShowCharacterSettlement((string)args[0], (bool)args[1], (bool)args[2]);
                    break;

                case CharacterLearningPremiumCmds.ALL_CHARACTER_FINISH:
                    Log.Info("=============课程结束===============", Color.magenta);
                    // Settlement is flagged before the term settlement plays, and
                    // CharacterLearningEnd clears it. args is forwarded unchanged.
                    _learningProxy.SetIsInSettlement(true);
                    //词组结算
                    SendNotification(CharacterLearningJoinPartCmds.PLAY_TERM_SETTLEMENT, args);
                    break;
                case CharacterLearningJoinPartCmds.JOIN_PART_READY:
                    _isJoinPartReady = true;
                    CheckReady();
                    break;
                case CharacterLearningJoinPartCmds.OPENING_FINISH:
                    // After the opening, learning starts and skip is offered. SHOW_BACK is sent
                    // only in this path, not after SHOW_TERM_FINISH.
                    StartLearning();
                    CheckShowSkip();
                    SendNotification(AppCmd.SHOW_BACK);
                    break;

                case CharacterLearningJoinPartCmds.SHOW_TERM_FINISH:
                    StartLearning();
                    CheckShowSkip();
                    break;
                case CharacterLearningJoinPartCmds.TERM_SETTLEMENT_FINISH:
                    //横幅结算
                    Log.Info($"==词组 横幅结算 到 词句运用 ==============");
                    // Settlement chain: ALL_CHARACTER_FINISH, then PLAY_TERM_SETTLEMENT, then
                    // TERM_SETTLEMENT_FINISH, then this, whose _FINISH reply ends learning below.
                    SendNotification(CharacterLearningJoinPartCmds.PLAY_SETTLEMENT_TO_CHARACTER_USING);
                    break;
                case CharacterLearningJoinPartCmds.FINAL_SETTLEMENT_FINISH:
                    // Either finish notification leads to CharacterLearningEnd.
                    CharacterLearningEnd();
                    break;
                case CharacterLearningJoinPartCmds.PLAY_SETTLEMENT_TO_CHARACTER_USING_FINISH:
                    CharacterLearningEnd();
                    break;
                case CharacterLearningJoinPartCmds.JOIN_PART_SHOWED:
                    _isJoinPartShowing = true;
                    // The skip button is hidden only if it had been offered. The setting button is
                    // hidden but is not shown again on JOIN_PART_HIDE.
                    if (_isCanSkip)
                    {
                        SendNotification(AppCmd.HIDE_SKIP_BUTTON);
                    }

                    SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
                    SendNotification(AppCmd.HIDE_BACK_BUTTON, !_isStartLearning);
                    break;

                case CharacterLearningJoinPartCmds.JOIN_PART_HIDE:
                    _isJoinPartShowing = false;
                    if (_isCanSkip)
                    {
                        SendNotification(AppCmd.SHOW_SKIP_BUTTON);
                    }

                    // The back button returns only once learning has started.
                    if (_isStartLearning)
                    {
                        SendNotification(AppCmd.SHOW_BACK_BUTTON);
                    }

                    break;

                case LearningSettingCmds.LEARNING_LINK_UPDATE:
                    _learningProxy.UpdateLearningBarState();
                    break;

                case LearningSettingCmds.WRITE_STYLE_UPDATE:
                    // A write-style change is forwarded only while the current state is
                    // LearningState.写.
                    if (_learningProxy.CurrentState == LearningState.写)
                    {
                        SendNotification(WritingCharacterCmds.CHANGE_WRITING_TYPE);
                    }

                    break;

                case LearningSettingCmds.SETTING_BUTTON_CLICKED:
                    CheckSettingTipState();
                    break;
                case LearningSettingCmds.SETTING_PANEL_OPENED:
                    // 1 and 2 are the opened and closed codes that SettingSendToStep maps to
                    // read-step notifications.
                    SettingSendToStep(1);
                    break;
                case LearningSettingCmds.SETTING_PANEL_CLOSED:
                    SettingSendToStep(2);
                    break;
            }
        }

        /// <summary>
        /// Word-table entry gives 1. Otherwise a finished new-character task for the current lesson
        /// gives 0, lesson 1 gives 2 and any other lesson gives 1. Example: lesson 3 with the task
        /// unfinished gives 1. It runs in OnRegistered after _learningProxy is fetched.
        /// </summary>
        private void GetStartMode()
        {
            if (_learningProxy.IsFromWordTable)
            {
                _startMode = 1;
            }
            else
            {
                bool isOpenNewChinese =
               AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                   .IsFinishLessonTaskType(_learningProxy.CurLessonIndex, DailyTaskType.新字学习);
                if (isOpenNewChinese)
                {
                    _startMode = 0;
                }
                else
                {
                    if (_learningProxy.CurLessonIndex == 1)
                    {
                        _startMode = 2;
                    }
                    else
                    {
                        _startMode = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Same test as GetStartMode. Mode 0 starts learning at once. Word-table or unfinished-task
        /// cases play the term show first, and SHOW_TERM_FINISH then starts learning.
        /// </summary>
        private void CheckStart()
        {
            if (_learningProxy.IsFromWordTable)
            {
                SendNotification(CharacterLearningJoinPartCmds.PLAY_SHOW_TERM);
            }
            else
            {
                bool isOpenNewChinese =
               AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                   .IsFinishLessonTaskType(_learningProxy.CurLessonIndex, DailyTaskType.新字学习);
                if (isOpenNewChinese)
                {
                    StartLearning();
                    CheckShowSkip();
                }
                else
                {
                    //词组 
                    SendNotification(CharacterLearningJoinPartCmds.PLAY_SHOW_TERM);
                }
            }
        }

        private void StartLearning()
        {
            _isStartLearning = true;
            SendNotification(AppCmd.SHOW_BACK_BUTTON);
            SendNotification(CharacterLearningPremiumCmds.START_LEARNING);
        }

        /// <summary>
        /// Delays CharacterLearningEnd by one frame and drops it if the block was destroyed
        /// meanwhile.
        /// </summary>
        private async void WaitToEnd()
        {
            var isCanClose = await UniTask.DelayFrame(1).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            CharacterLearningEnd();
        }

        /// <summary>
        /// With isShowStep false every branch hides tips. In LearningState.读 the permission info
        /// wins first, and the read config tip needs record permission as well.
        /// </summary>
        private void CheckShowSettingTip(LearningState step, bool isShowStep = false)
        {
            switch (step)
            {
                case LearningState.写:
                    bool isShowChangeTip = _joinProxy.CheckIsShowChangeWriteTypeTip();
                    if (isShowChangeTip && isShowStep)
                    {
                        SendNotification(LearningSettingCmds.SHOW_WRITE_TIP);
                    }
                    else
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                    }

                    break;
                case LearningState.读:
                    if (ReadStepProxy != null && ReadStepProxy.IsShowPermissionTip() && isShowStep)
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                        SendNotification(CharacterLearningPremiumCmds.SHOW_READ_PERMISSION_INFO);
                        break;
                    }

                    if (_joinProxy.CheckIsShowReadConfigTip() && isShowStep && ReadStepProxy != null && ReadStepProxy.NativeProtocolProxy.HasRecordPermission())
                    {
                        SendNotification(LearningSettingCmds.SHOW_READ_TIP);
                    }
                    else
                    {
                        SendNotification(CharacterLearningPremiumCmds.HIDE_READ_PERMISSION_INFO);
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                    }

                    break;
                default:
                    SendNotification(CharacterLearningPremiumCmds.HIDE_READ_PERMISSION_INFO);
                    SendNotification(LearningSettingCmds.HIDE_TIP);
                    break;
            }
        }

        /// <summary>
        /// Clicking the setting button retires the tip for the current step kind, so later
        /// CheckShowSettingTip calls keep it hidden. The proxy is fetched by the literal name
        /// "PremiumInteractionProxy".
        /// </summary>
        private void CheckSettingTipState()
        {
            PremiumInteractionStepProxy proxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
            Log.Info($"CheckSettingTipState==={proxy != null}:t=======");
            if (proxy != null)
            {
                Log.Info($"CheckSettingTipState==={nameof(proxy.IsWriteStep)}:{proxy.IsWriteStep}==={nameof(proxy.IsReadStep)}:{proxy.IsReadStep}====");
                if (proxy.IsWriteStep)
                {
                    if (_joinProxy.CheckIsShowChangeWriteTypeTip())
                    {
                        _joinProxy.SetDontShowChangeWriteTypeTip();
                    }
                }
                else if (proxy.IsReadStep)
                {
                    if (_joinProxy.CheckIsShowReadConfigTip())
                    {
                        _joinProxy.SetDontShowReadConfigTip();
                    }
                }
            }
        }

        /// <summary>
        /// Forwards only during a read step. Codes other than 1 and 2 are ignored.
        /// </summary>
        private void SettingSendToStep(int state)
        {
            PremiumInteractionStepProxy proxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
            if (proxy != null && proxy.IsReadStep)
            {
                switch (state)
                {
                    case 1:
                        SendNotification("readstepcmd_read_step_config_opened");
                        break;
                    case 2:
                        SendNotification("appcmd_close_read_step_config_closed");
                        break;
                }
            }
        }

        /// <summary>
        /// Only new lessons record per-character skips.
        /// </summary>
        private void ShowCharacterSettlement(string character, bool isGetFlower, bool isAllStepSkip)
        {
            if (CheckIsNewLessen())
            {
                SetSkipData(character, isAllStepSkip);
            }
        }

        private void SendShowLockStep(LearningState state)
        {
            // Only LearningState.读 raises a lock event; the unlock method below follows the same
            // rule.
            if (state == LearningState.读)
            {
                _sharjahEventProxy.SendLockReadShow();
            }
        }

        private void SendUnlockLockStep(LearningState state)
        {
            if (state == LearningState.读)
            {
                _sharjahEventProxy.SendLockReadUnlock();
            }
        }

        /// <summary>
        /// A lesson counts as new when its index is at or past _commonDataProxy.CurrentLessonId.
        /// Example: index 5 with current 5 is new; index 4 is not.
        /// </summary>
        private bool CheckIsNewLessen()
        {
            return _learningProxy.CurLessonIndex >= _commonDataProxy.CurrentLessonId;
        }

        /// <summary>
        /// When skipping is not allowed the button is hidden. When it is allowed but the join part
        /// is showing, _isCanSkip lets JOIN_PART_HIDE show it later.
        /// </summary>
        private void CheckShowSkip()
        {
            if (_learningProxy.CheckIsCanSkip())
            {
                if (!_isJoinPartShowing)
                {
                    SendNotification(AppCmd.SHOW_SKIP_BUTTON);
                }

                _isCanSkip = true;
            }
            else
            {
                SendNotification(AppCmd.HIDE_SKIP_BUTTON);
            }
        }

        private void CheckReady()
        {
            if (_isReady)
            {
                return;
            }

            // Example: a TV session with _startMode 1 needs only the join part to be ready.
            if ((_isFirstInteractionReady || (_isTv && _startMode != 0)) && _isJoinPartReady)
            {
                _isReady = true;
                AppCore.Caster.Send(CharacterLearningPremiumManagerScene.READY);
                if (CheckIsNewLessen())
                {
                    AppCore.UI.ShowAsync(Main.UIs.WndSkipWarning);
                }

                CheckStart();
            }
        }

        /// <summary>
        /// The warning appears only when not in LearningState.开场动画, not on TV, in a new lesson,
        /// with at least 2 stored skipped lessons and fewer than 2 cancels. Example: count 3 and 1
        /// cancel shows it; after a second cancel the next click skips and resets the history.
        /// </summary>
        protected override void ClickSkip()
        {
            if (_learningProxy.CurrentState == LearningState.开场动画)
            {
                SendNotification(CharacterLearningPremiumCmds.SKIP_LEARNING);
            }
            else if (_isTv)
            {
                SendNotification(CharacterLearningPremiumCmds.SKIP_LEARNING);
            }
            else if (CheckIsNewLessen())
            {
                if (_storageProxy.AllSkipLessonCount >= 2)
                {
                    if (_cancelSkipCount >= 2)
                    {
                        SendNotification(CharacterLearningPremiumCmds.SKIP_LEARNING);
                        RestSkipData();
                    }
                    else
                    {
                        SendNotification(AppCmd.SHOW_SKIP_WARNING);
                    }
                }
                else
                {
                    SendNotification(CharacterLearningPremiumCmds.SKIP_LEARNING);
                }
            }
            else
            {
                SendNotification(CharacterLearningPremiumCmds.SKIP_LEARNING);
            }
        }

        /// <summary>
        /// 必须在  _learningProxy.CurLessonIndex == _commonDataProxy.CurrentLessonId  下选用
        /// </summary>
        /// <param name="curCharacter"></param>
        /// <param name="isAllStepSkip"></param>
        private void SetSkipData(string curCharacter, bool isAllStepSkip)
        {
            // A character with every step skipped joins the stored list. Any partial skip wipes
            // the whole history, so only consecutive full skips count.
            if (isAllStepSkip)
            {
                _storageProxy.AddAllSkipCharacterData(curCharacter);
            }
            else
            {
                RestSkipData();
            }
        }

        /// <summary>
        /// Zeroes the skipped-lesson count and empties the skipped-character list.
        /// </summary>
        private void RestSkipData()
        {
            _storageProxy.AllSkipLessonCount = 0;
            _storageProxy.ClearAllSkipCharacterData();
        }

        private void CancelSkip()
        {
            _cancelSkipCount++;
        }

        /// <summary>
        /// A lesson counts as fully skipped only if every one of its characters is in the stored
        /// list and it was not entered from a connected course. Example: characters {A,B} with list
        /// {A} resets. An empty character array leaves isAllSkip true and increments.
        /// </summary>
        private void SetSkipData()
        {
            string[] chars = _learningProxy.Characters;
            List<string> skipList = _storageProxy.AllSkipCharacterList;
            bool isAllSkip = true;
            for (int i = 0; i < chars.Length; i++)
            {
                if (!skipList.Contains(chars[i]))
                {
                    isAllSkip = false;
                    break;
                }
            }

            var isConnectCourse = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).isFromConnectCourse;
            if (isAllSkip && !isConnectCourse)
            {
                _storageProxy.AllSkipLessonCount += 1;
            }
            else
            {
                RestSkipData();
            }
        }

        public override List<IProxy> RegisterProxies()
        {
            // Registers no proxies of its own.
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Lets OPEN_LESSON_INFO run StoryMapOpenLessonInfoCmd while this block is registered.
            var dict = new Dictionary<string, Type>
            {
                {StoryMapCmds.OPEN_LESSON_INFO, typeof(StoryMapOpenLessonInfoCmd)}
            };
            return dict;
        }

        protected override void OnRegistered()
        {
            // Fetched first because GetStartMode below reads _learningProxy.
            _learningProxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(CharacterLearningPremiumProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            base.OnRegistered();
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.新字教学);
            GetStartMode();
        }

        protected override void ShowGameUI()
        {
            base.ShowGameUI();

            // Adds the learning-setting form on top of the base game UI.
            AppCore.UI.ShowAsync(Main.UIs.FrmLearningSetting);
        }

        protected override void Back()
        {
            // Flags learning as stopped before leaving for the word table or the map.
            _learningProxy.IsStopLearning = true;
            if (_learningProxy.IsFromWordTable)
            {
                AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME).BackToWordTable();
            }
            else
            {
                SendNotification(AppCmd.OPEN_MAP);
            }
        }

        /// <summary>
        /// Order: skip bookkeeping for new lessons, teardown, lesson record for non-word-table
        /// entry, open character-using with the lesson index, then clear the settlement flag.
        /// </summary>
        private void CharacterLearningEnd()
        {
            Log.Info("============新字教学结束================", Color.red);
            if (CheckIsNewLessen())
            {
                SetSkipData();
            }

            StopAndHide();
            if (!_learningProxy.IsFromWordTable)
            {
                AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).RecordBeforeEnterLearning(_learningProxy.CurLessonIndex);
            }

            SendNotification(AppCmd.OPEN_CHARACTER_USING, _learningProxy.CurLessonIndex);
            _learningProxy.SetIsInSettlement(false);
        }

        private void StopAndHide()
        {
            // Cameras are disabled only while the block is alive. UI closing and the BGM stop run
            // either way.
            if (!Destroyed)
            {
                SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
                SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            }

            AppCore.UI.Close(_characterSkipFrm);
            AppCore.UI.Close(Main.UIs.FrmBack);

            SendNotification(AudioPlayManagerCmds.STOP_BGM);
        }

        private void PauseGame()
        {
            if (_isPausingGame == false)
            {
                // A timeScale of 0 halts scaled time. The UI camera is raised to depth 99 after
                // its depth is saved, and the guard makes repeat calls no-ops.
                Time.timeScale = 0;
                SendNotification(PremiumInteractionStepCmds.PAUSE_TIMELINE);
                SendNotification(PremiumInteractionStepCmds.PAUSE_WRITE_PANEL_SOUND);
                SendNotification(AudioPlayManagerCmds.PAUSE_AUDIO);
                SendNotification(AppCmd.CLICK_PAUSE_BUTTON);
                if (null != AppCore.UI.UICamera)
                {
                    _oriUICameraDepth = AppCore.UI.UICamera.depth;
                    AppCore.UI.UICamera.depth = 99;
                }

                _isPausingGame = true;
            }
        }

        private void UnpauseGame()
        {
            if (_isPausingGame)
            {
                // Restores timeScale to 1, not to whatever value it had before the pause.
                Time.timeScale = 1;
                // Both AppCore.UI and UICamera are checked here, as PauseGame checks UICamera for
                // null.
                if (AppCore.UI != null && null != AppCore.UI.UICamera)
                {
                    AppCore.UI.UICamera.depth = _oriUICameraDepth;
                }

                SendNotification(PremiumInteractionStepCmds.UNPAUSE_TIMELINE);
                SendNotification(PremiumInteractionStepCmds.UNPAUSE_WRITE_PANEL_SOUND);
                SendNotification(AppCmd.CLICK_CONTINUE_BUTTON);
                SendNotification(AudioPlayManagerCmds.UNPAUSE_AUDIO);
                _isPausingGame = false;
            }
        }
    }
}
