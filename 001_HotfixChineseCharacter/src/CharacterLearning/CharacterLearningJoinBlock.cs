/*
 * Runs the character-learning scene by reacting to scene notices. It waits until both the scene
 * and the join part report ready, then starts in one of three ways: the opening, a show-character
 * animation, or straight into learning. While learning it forwards step events to _learningSharjah
 * and shows or hides the setting, skip and back buttons based on the current LearningState and on
 * whether the join part is visible. After each character's settlement it moves to the next
 * character, the final settlement, or a delayed end. Skip history kept in _storageProxy, together
 * with _cancelSkipCount, decides whether pressing skip brings up a warning. OnRegistered must run
 * before any notice is handled, because it fills the proxies every handler reads.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using PureMVC.Interfaces;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningJoinBlock : SceneManagerBaseJoinBlock
    {
        /// <summary>
        /// Name passed to the base constructor when the block is registered.
        /// </summary>
        public const string NAME = "CharacterLearningJoinBlock";
        /// <summary>
        /// Looked up again on every access and may be null, so CheckShowSettingTip checks it before
        /// each use.
        /// </summary>
        public ReadStepProxy ReadStepProxy => AppCore.Facade.GetProxy<ReadStepProxy>(ReadStepProxy.NAME);
        /// <summary>
        /// Assigned in OnRegistered and read by nearly every handler afterwards.
        /// </summary>
        private CharacterLearningProxy _learningProxy;
        private GameProxy _gameProxy;
        private CharacterLearningSharjah _learningSharjah;
        /// <summary>
        /// Counts how many times the skip warning was cancelled. It is reset on every
        /// UPDATE_LEARNING_STATE, so the threshold of two in ClickSkip applies within one learning
        /// state only.
        /// </summary>
        private int _cancelSkipCount;
        private UIProfile _characterSkipFrm;
        /// <summary>
        /// Set only when CheckShowSkip offered the skip button, so join-part show and hide toggle
        /// the button only if it was offered.
        /// </summary>
        private bool _isCanSkip;
        /// <summary>
        /// Set when the next character's show animation is requested after a settlement.
        /// SHOW_CHARACTER_FINISH tests it first, so learning continues instead of starting over.
        /// </summary>
        private bool _isWaitingShowCharacter;
        /// <summary>
        /// Set by CheckStart when the scene begins with a show-character animation, so the end of
        /// that animation calls StartLearning.
        /// </summary>
        private bool _isWaitingShowCharacterToStart;
        /// <summary>
        /// True between JOIN_PART_SHOWED and JOIN_PART_HIDE. CheckShowSkip does not show the skip
        /// button while it is true.
        /// </summary>
        private bool _isJoinPartShowing;
        /// <summary>
        /// One of the two signals CheckReady waits for; SCENE_OPEN_READY sets it.
        /// </summary>
        private bool _isFirstInteractionReady;
        /// <summary>
        /// The other readiness signal; JOIN_PART_READY sets it.
        /// </summary>
        private bool _isJoinPartReady;
        /// <summary>
        /// Guards PauseGame and UnpauseGame against repeat calls. Without it, a second pause would
        /// overwrite the saved camera depth with 99.
        /// </summary>
        private bool _isPausingGame;
        /// <summary>
        /// The UI camera depth saved before PauseGame raises it, so UnpauseGame can put it back.
        /// </summary>
        private float _oriUICameraDepth;
        /// <summary>
        /// Set on UNLOCK_STEP and cleared when SendUnlockStepResult is called from Back or
        /// CharacterLearningEnd, so the result is sent at most once.
        /// </summary>
        private bool _isNeedSendLockStepResult;
        /// <summary>
        /// Becomes true in StartLearning. JOIN_PART_SHOWED and JOIN_PART_HIDE read it to decide
        /// what to do with the back button.
        /// </summary>
        private bool _isStartLearning;
        /// <summary>
        /// When true, the TV path is used: the cursor is hidden on each state change, skips never
        /// show a warning, and CheckReady may proceed without the first-interaction signal.
        /// </summary>
        private bool _isTv;
        /// <summary>
        /// Latches once the scene has started, so CheckStart runs only once even if both ready
        /// notices arrive again.
        /// </summary>
        private bool _isReady;
        /// <summary>
        /// Set once by GetStartMode. 0 means learning starts directly, 2 means the opening plays,
        /// and 1 means a show-character animation plays. Only CheckReady reads it.
        /// </summary>
        private int _startMode;
        public CharacterLearningJoinBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Lists the notices this block subscribes to. HandleNotices switches over the same names,
        /// so a notice added in one place needs a matching entry in the other.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("appcmd_skip");
            notices.Add("appcmd_back");
            notices.Add(AppCmd.SKIP_WARNING_CANCEL_SKIP);
            notices.Add(AppCmd.SKIP_WARNING_CONFIRM_SKIP);
            notices.Add(AppCmd.CLICK_PAUSE_BUTTON);
            notices.Add(AppCmd.CLICK_CONTINUE_BUTTON);
            notices.Add(AppCmd.OFFLINE_TIP_SHOWED);
            notices.Add(AppCmd.OFFLINE_TIP_HIDE);
            notices.Add(AppCmd.SHOW_VERIFICATION);
            notices.Add(AppCmd.HIDE_VERIFICATION);
            notices.Add(CharacterLearningCmds.SCENE_OPEN_READY);
            notices.Add(CharacterLearningCmds.UPDATE_LEARNING_STATE);
            notices.Add(CharacterLearningCmds.UNLOCK_STEP);
            notices.Add(CharacterLearningCmds.SHOW_LOCK_STEP);
            notices.Add(CharacterLearningCmds.ONE_CHARACTER_FINISH);
            notices.Add(CharacterLearningCmds.SKIP_LEARNING_STEP);
            notices.Add(CharacterLearningCmds.CHOSE_CHARACTER_PROGRESS_BAR_ITEM);
            notices.Add(InteractionStepCmds.INTERACTION_COMPLETE);
            notices.Add(LearnStepCmds.LEARN_STEP_OVER);
            notices.Add(WriteStepCmds.WRITE_STEP_FINISH);
            notices.Add(ReadStepCmds.READ_STEP_FINISH);
            notices.Add(CharacterLearningJoinPartCmds.JOIN_PART_READY);
            notices.Add(CharacterLearningJoinPartCmds.OPENING_FINISH);
            notices.Add(CharacterLearningJoinPartCmds.CHARACTER_SETTLEMENT_FINISH);
            notices.Add(CharacterLearningJoinPartCmds.SHOW_CHARACTER_FINISH);
            notices.Add(CharacterLearningJoinPartCmds.FINAL_SETTLEMENT_FINISH);
            notices.Add(CharacterLearningJoinPartCmds.JOIN_PART_SHOWED);
            notices.Add(CharacterLearningJoinPartCmds.JOIN_PART_HIDE);
            notices.Add(LearningSettingCmds.LEARNING_LINK_UPDATE);
            notices.Add(LearningSettingCmds.WRITE_STYLE_UPDATE);
            notices.Add(LearningSettingCmds.SETTING_BUTTON_CLICKED);
            notices.Add(LearningSettingCmds.SETTING_PANEL_OPENED);
            notices.Add(LearningSettingCmds.SETTING_PANEL_CLOSED);
            return notices;
        }

        /// <summary>
        /// Arguments are cast by position without checks, so each sender must pass the expected
        /// types in order. For example, ONE_CHARACTER_FINISH expects two bools.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "appcmd_skip":
                    ClickSkip();
                    break;
                case "appcmd_back":
                    Back();
                    break;
                case CharacterLearningCmds.ONE_CHARACTER_FINISH:
                    // args[0] is isGetFlower and args[1] is isAllStepSkip.
                    ShowCharacterSettlement((bool)args[0], (bool)args[1]);
                    break;
                case CharacterLearningCmds.SCENE_OPEN_READY:
                    _isFirstInteractionReady = true;
                    CheckReady();
                    break;
                case CharacterLearningCmds.UPDATE_LEARNING_STATE:
                    // A new step starts with a fresh cancel count, so a warning cancelled in an
                    // earlier step does not count here.
                    _cancelSkipCount = 0;
                    var learnStep = (LearningState)args[0];
                    CheckShowSettingButton(learnStep);
                    CheckShowSettingTip(learnStep);
                    // Sent on every state update, so each step entry is reported.
                    _learningSharjah.SendEnterCharacterLearning();
                    if (_isTv)
                    {
                        // On TV, each state change hides the cursor and applies the cursor lock
                        // config again.
                        RemoteControlManager.IsShowCursor = false;
                        SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockConfig.Faux);
                    }
                    break;
                case CharacterLearningCmds.SHOW_LOCK_STEP:
                    _learningSharjah.SendShowLockStep((LearningState)args[0]);
                    break;
                case CharacterLearningCmds.UNLOCK_STEP:
                    var finishState = (LearningState)args[0];
                    _learningSharjah.SendUnlockLockStep(finishState);
                    // Remembers that a step was unlocked, so the unlock result is sent when the
                    // scene is left or ends.
                    _isNeedSendLockStepResult = true;
                    // Unlocking LearningState.读 also hides that step's lock info.
                    if (finishState == LearningState.读)
                    {
                        SendNotification(CharacterLearningCmds.HIDE_LOCK_STEP_INFO, LearningState.读);
                    }
                    break;
                case CharacterLearningCmds.CHOSE_CHARACTER_PROGRESS_BAR_ITEM:
                    _learningSharjah.SendLeftChineseClick((int)args[0]);
                    break;
                case AppCmd.SKIP_WARNING_CANCEL_SKIP:
                    CancelSkip();
                    break;
                case AppCmd.SKIP_WARNING_CONFIRM_SKIP:
                    // Confirming clears the whole skip history before skipping, so the warning
                    // count starts again from zero.
                    RestSkipData();
                    SendNotification(CharacterLearningCmds.SKIP_LEARNING);
                    break;
                case AppCmd.CLICK_PAUSE_BUTTON:
                case AppCmd.OFFLINE_TIP_SHOWED:
                    // Pause and the offline tip both move the UI camera under the UI; continue and
                    // tip hide move it back up.
                    SendNotification("scenecameracmds_set_up_ui_camera_under_ui");
                    break;
                case AppCmd.CLICK_CONTINUE_BUTTON:
                case AppCmd.OFFLINE_TIP_HIDE:
                    SendNotification("scenecameracmds_set_up_ui_camera_up_ui");
                    break;
                case AppCmd.SHOW_VERIFICATION:
                    PauseGame();
                    break;
                case AppCmd.HIDE_VERIFICATION:
                    UnpauseGame();
                    break;
                case CharacterLearningCmds.SKIP_LEARNING_STEP:
                    // A true args[0] reports the exit as 失败; otherwise it is reported as 跳过.
                    if ((bool)args[0])
                    {
                        _learningSharjah.SendExitCharacterLearning(SharjahEventProxy.FinishInfo.失败);
                    }
                    else
                    {
                        _learningSharjah.SendExitCharacterLearning(SharjahEventProxy.FinishInfo.跳过);
                    }
                    // On TV, skipping while in LearningState.读 also hides the setting tip.
                    if (_isTv && _learningProxy.CurrentState == LearningState.读)
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                    }
                    break;
                case InteractionStepCmds.INTERACTION_COMPLETE:
                    // Only an interaction reported as successful is sent as a finished recognise
                    // step.
                    if ((bool)args[0])
                    {
                        _learningSharjah.SendFinishRecognizeStep();
                    }
                    break;
                case LearnStepCmds.LEARN_STEP_OVER:
                    _learningSharjah.SendFinishLearnStep();
                    break;
                case WriteStepCmds.WRITE_STEP_FINISH:
                    _learningSharjah.SendFinishWriteStep();
                    break;
                case ReadStepCmds.READ_STEP_FINISH:
                    _learningSharjah.SendFinishReadStep((SharjahEventProxy.ReadStatus)args[0]);
                    if (_isTv)
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                    }
                    break;
                case CharacterLearningJoinPartCmds.JOIN_PART_READY:
                    _isJoinPartReady = true;
                    CheckReady();
                    break;
                case CharacterLearningJoinPartCmds.OPENING_FINISH:
                    // The opening only plays when _startMode is 2; its end starts learning, offers
                    // the skip button and shows back.
                    StartLearning();
                    CheckShowSkip();
                    SendNotification(AppCmd.SHOW_BACK);
                    break;
                case CharacterLearningJoinPartCmds.CHARACTER_SETTLEMENT_FINISH:
                    _learningSharjah.SendCharacterSettlementfinish();
                    // A negative index means the lesson has no further character.
                    var nextCharacterIndex = _learningProxy.GetNextCharacterIndex();
                    if (nextCharacterIndex < 0)
                    {
                        // Lesson data is saved before either ending path.
                        _learningProxy.SaveLessonData();
                        if (_learningProxy.IsFromWordTable)
                        {
                            // Word-table entry skips the final settlement and ends after a short
                            // delay; the return has the same effect as break here.
                            WaitToEnd();
                            return;
                        }
                        else
                        {
                            RemoteControlManager.IsShowCursor = false;
                            SendNotification(CharacterLearningJoinPartCmds.PLAY_FINAL_SETTLEMENT);
                        }
                    }
                    else
                    {
                        // Marks the coming SHOW_CHARACTER_FINISH as a move to the next character
                        // rather than a first start.
                        _isWaitingShowCharacter = true;
                        RemoteControlManager.IsShowCursor = false;
                        SendNotification(CharacterLearningJoinPartCmds.PLAY_SHOW_CHARACTER, nextCharacterIndex);
                    }
                    break;
                case CharacterLearningJoinPartCmds.SHOW_CHARACTER_FINISH:
                    if (_isWaitingShowCharacter)
                    {
                        _isWaitingShowCharacter = false;
                        SendNotification(CharacterLearningCmds.MOVE_ON_LEARNING);
                        _learningProxy.SetIsInSettlement(false);
                    }
                    else if (_isWaitingShowCharacterToStart)
                    {
                        StartLearning();
                        CheckShowSkip();
                    }
                    break;
                case CharacterLearningJoinPartCmds.FINAL_SETTLEMENT_FINISH:
                    CharacterLearningEnd();
                    break;
                case CharacterLearningJoinPartCmds.JOIN_PART_SHOWED:
                    // While the join part covers the screen, the skip button is hidden only if it
                    // was offered. The setting button is hidden, and HIDE_BACK_BUTTON gets true
                    // until learning has started.
                    _isJoinPartShowing = true;
                    if (_isCanSkip)
                    {
                        SendNotification(AppCmd.HIDE_SKIP_BUTTON);
                    }

                    SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
                    SendNotification(AppCmd.HIDE_BACK_BUTTON, !_isStartLearning);
                    break;
                case CharacterLearningJoinPartCmds.JOIN_PART_HIDE:
                    _isJoinPartShowing = false;
                    // Restores the skip button only if it was offered and the back button only
                    // once learning has started; the setting button is not restored here.
                    if (_isCanSkip)
                    {
                        SendNotification(AppCmd.SHOW_SKIP_BUTTON);
                    }

                    if (_isStartLearning)
                    {
                        SendNotification(AppCmd.SHOW_BACK_BUTTON);
                    }

                    // When the lesson's first step is LearningState.学, the progress bar is hidden
                    // again after the join part.
                    if (_learningProxy.LearningSteps[0] == LearningState.学)
                    {
                        SendNotification(CharacterLearningCmds.HIDE_CHARACTER_PROGRESS_BAR);
                    }
                    break;
                case LearningSettingCmds.LEARNING_LINK_UPDATE:
                    // Received but deliberately ignored.
                    break;
                case LearningSettingCmds.WRITE_STYLE_UPDATE:
                    // A write-style change only reaches the writing view while the current state
                    // is LearningState.写.
                    if (_learningProxy.CurrentState == LearningState.写)
                    {
                        SendNotification(WritingCharacterCmds.CHANGE_WRITING_TYPE);
                    }
                    break;
                case LearningSettingCmds.SETTING_BUTTON_CLICKED:
                    CheckSettingTipState();
                    break;
                case LearningSettingCmds.SETTING_PANEL_OPENED:
                    SettingSendToStep(1);
                    break;
                case LearningSettingCmds.SETTING_PANEL_CLOSED:
                    SettingSendToStep(2);
                    break;
            }
        }

        /// <summary>
        /// The setting button appears only for LearningState.读 and LearningState.写, and for 读 not
        /// on a foreign channel. For example, 写 sends SET_CURRENT_STEP_STATE and then
        /// SHOW_SETTING_BUTTON, while every other state hides the button.
        /// </summary>
        private void CheckShowSettingButton(LearningState learnStep)
        {
            switch (learnStep)
            {
                case LearningState.读:
                case LearningState.写:
                    SendNotification(LearningSettingCmds.SET_CURRENT_STEP_STATE, learnStep);
                    if (learnStep == LearningState.读 && ChineseCharacterUtility.IsForeignChannel())
                    {
                        SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
                    }
                    else
                    {
                        SendNotification(LearningSettingCmds.SHOW_SETTING_BUTTON);
                    }

                    break;
                default:
                    SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
                    break;
            }
        }

        /// <summary>
        /// Shows at most one tip per state. For LearningState.读 the order of priority is the
        /// permission info, then the read tip, which needs the join-proxy flag and record
        /// permission, and otherwise no tip.
        /// </summary>
        private void CheckShowSettingTip(LearningState step)
        {
            switch (step)
            {
                case LearningState.写:
                    SendNotification(CharacterLearningCmds.HIDE_READ_PERMISSION_INFO);
                    // When the write tip is shown and reading is locked, the read lock info is
                    // hidden, presumably so the two do not appear together.
                    if (_joinProxy.CheckIsShowChangeWriteTypeTip())
                    {
                        SendNotification(LearningSettingCmds.SHOW_WRITE_TIP);
                        if (_learningProxy.IsLockRead)
                        {
                            SendNotification(CharacterLearningCmds.HIDE_LOCK_STEP_INFO, LearningState.读);
                        }
                    }
                    else
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                    }

                    break;
                case LearningState.读:
                    if (ReadStepProxy != null && ReadStepProxy.IsShowPermissionTip())
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                        SendNotification(CharacterLearningCmds.SHOW_READ_PERMISSION_INFO);
                    }
                    else if (_joinProxy.CheckIsShowReadConfigTip() && ReadStepProxy != null &&
                             ReadStepProxy.NativeProtocolProxy.HasRecordPermission())
                    {
                        SendNotification(LearningSettingCmds.SHOW_READ_TIP);
                    }
                    else
                    {
                        SendNotification(LearningSettingCmds.HIDE_TIP);
                    }

                    break;
                default:
                    // Any other state shows the read lock info if reading is locked and clears
                    // both the read permission info and the setting tip.
                    if (_learningProxy.IsLockRead)
                    {
                        SendNotification(CharacterLearningCmds.SHOW_LOCK_STEP_INFO, LearningState.读);
                    }
                    SendNotification(CharacterLearningCmds.HIDE_READ_PERMISSION_INFO);
                    SendNotification(LearningSettingCmds.HIDE_TIP);
                    break;
            }
        }

        /// <summary>
        /// Opening the settings from LearningState.写 or LearningState.读 records through _joinProxy
        /// that the tip for that step should not be shown again; other states do nothing.
        /// </summary>
        private void CheckSettingTipState()
        {
            switch (_learningProxy.CurrentState)
            {
                case LearningState.写:
                    if (_joinProxy.CheckIsShowChangeWriteTypeTip())
                    {
                        _joinProxy.SetDontShowChangeWriteTypeTip();
                    }

                    break;
                case LearningState.读:
                    if (_joinProxy.CheckIsShowReadConfigTip())
                    {
                        _joinProxy.SetDontShowReadConfigTip();
                    }

                    break;
            }
        }

        /// <summary>
        /// state 1 means the panel opened and 2 means it closed. The event is passed to the read
        /// step only in LearningState.读, and any other value is ignored.
        /// </summary>
        private void SettingSendToStep(int state)
        {
            if (_learningProxy.CurrentState == LearningState.读)
            {
                switch (state)
                {
                    case 1:
                        SendNotification(ReadStepCmds.READ_STEP_CONFIG_OPENED);
                        break;
                    case 2:
                        SendNotification(ReadStepCmds.READ_STEP_CONFIG_CLOSED);
                        break;
                }
            }
        }

        /// <summary>
        /// Must match the branches of CheckStart. Word-table and connect-course entries give 1. A
        /// lesson whose 新字学习 task is already finished gives 0. Lesson index 1 gives 2, and any
        /// other lesson gives 1.
        /// </summary>
        private void GetStartMode()
        {
            if (_learningProxy.IsFromWordTable)
            {
                _startMode = 1;
            }
            else if (_gameProxy.isFromConnectCourse)
            {
                _startMode = 1;
            }
            else
            {
                var isOpened = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                    .IsFinishLessonTaskType(_learningProxy.CurLessonIndex, DailyTaskType.新字学习);

                if (isOpened)
                {
                    // 跳过开场动画，直接学习第一个生字
                    _startMode = 0;
                }
                else if (_learningProxy.CurLessonIndex == 1)
                {
                    _startMode = 2;
                }
                else
                {
                    _startMode = 1;
                }
            }
        }

        /// <summary>
        /// Called once from CheckReady. It picks the same branch as GetStartMode and sends the
        /// matching start: a show-character animation, StartLearning directly, or the opening.
        /// </summary>
        private void CheckStart()
        {
            if (_learningProxy.IsFromWordTable)
            {
                _isWaitingShowCharacterToStart = true;
                SendNotification(CharacterLearningJoinPartCmds.PLAY_SHOW_CHARACTER, _learningProxy.CurCharacterIndex);
            }
            else if (_gameProxy.isFromConnectCourse)
            {
                _isWaitingShowCharacterToStart = true;
                SendNotification(CharacterLearningJoinPartCmds.PLAY_SHOW_CHARACTER, _learningProxy.CurCharacterIndex);
            }
            else
            {
                var isOpened = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                    .IsFinishLessonTaskType(_learningProxy.CurLessonIndex, DailyTaskType.新字学习);

                if (isOpened)
                {
                    StartLearning();
                    CheckShowSkip();
                }
                else if (_learningProxy.CurLessonIndex == 1)
                {
                    SendNotification(CharacterLearningJoinPartCmds.PLAY_OPENING);
                }
                else
                {
                    _isWaitingShowCharacterToStart = true;
                    SendNotification(CharacterLearningJoinPartCmds.PLAY_SHOW_CHARACTER, _learningProxy.CurCharacterIndex);
                }
            }
        }

        /// <summary>
        /// Reached from CheckStart, OPENING_FINISH or the first SHOW_CHARACTER_FINISH. It sets
        /// _isStartLearning so later join-part hides bring back the back button.
        /// </summary>
        private void StartLearning()
        {
            _isStartLearning = true;
            SendNotification(AppCmd.SHOW_BACK_BUTTON);
            SendNotification(CharacterLearningCmds.START_LEARNING);
            _learningSharjah.SendLeftChineseShow();
        }

        /// <summary>
        /// Updates skip history only for a new lesson. Settlement is flagged on _learningProxy
        /// before the settlement animation is requested, and the flag is cleared again once the
        /// next character is shown.
        /// </summary>
        private void ShowCharacterSettlement(bool isGetFlower, bool isAllStepSkip)
        {
            if (CheckIsNewLessen())
            {
                SetSkipData(_learningProxy.GetCurrentCharacter(), isAllStepSkip);
            }

            _learningProxy.SetIsInSettlement(true);
            SendNotification(CharacterLearningJoinPartCmds.PLAY_CHARACTER_SETTLEMENT, isGetFlower);
            SendNotification(CharacterLearningCmds.HIDE_READ_PERMISSION_INFO);
        }

        /// <summary>
        /// From a connecting course, the back button is replaced by the connecting-courses flow;
        /// otherwise the base behaviour is used.
        /// </summary>
        protected override void ShowBackButton()
        {
            if (_gameProxy.isFromConnectCourse)
            {
                ConnectBack();
            }
            else
            {
                base.ShowBackButton();
            }
        }

        /// <summary>
        /// Loads the connectingcourses catalog first. A cancelled load returns silently. A
        /// successful load shows FrmConnectingCoursesBack, with its second flag taken from
        /// RepeatPlay. A failed load falls back to FrmBack.
        /// </summary>
        private async void ConnectBack()
        {
            var (isCanceled, beSuccess) = await AppCore
                .Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses", ProjectID.Main).SuppressCancellationThrow();
            if (isCanceled)
            {
                return;
            }

            if (beSuccess)
            {
                if (_gameProxy.RepeatPlay())
                {
                    await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, true, SharjahEventProxy.SchoolChineseModule.字, true);
                }
                else
                {
                    await AppCore.UI.ShowAsync(Main.UIs.FrmConnectingCoursesBack, true, false, SharjahEventProxy.SchoolChineseModule.字, true);
                }
            }
            else
            {
                await AppCore.UI.ShowAsync(Main.UIs.FrmBack, true, true); // 降级处理
            }
        }

        /// <summary>
        /// A lesson counts as new when its index is at or beyond CurrentLessonId. For example,
        /// index 5 with CurrentLessonId 5 is new, while index 4 is not.
        /// </summary>
        private bool CheckIsNewLessen()
        {
            return _learningProxy.CurLessonIndex >= _commonDataProxy.CurrentLessonId;
        }

        private void CheckShowSkip()
        {
            // _isCanSkip is set even while the join part is showing, so the later JOIN_PART_HIDE
            // can show the button.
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

        /// <summary>
        /// Called from both ready notices, so they may arrive in either order. The scene starts
        /// once the join part is ready and either the first interaction is ready or the device is a
        /// TV with _startMode not 0. For example, on TV with _startMode 2, JOIN_PART_READY alone is
        /// enough. When ready it broadcasts CharacterLearning_Ready, shows the skip warning window
        /// for new lessons, and starts the scene.
        /// </summary>
        private void CheckReady()
        {
            if (_isReady)
            {
                return;
            }

            if (_isFirstInteractionReady || (_isTv && _startMode != 0))
            {
                if (_isJoinPartReady)
                {
                    _isReady = true;
                    AppCore.Caster.Send("CharacterLearning_Ready", null);
                    if (CheckIsNewLessen())
                    {
                        AppCore.UI.ShowAsync(Main.UIs.WndSkipWarning).AsVoid();
                    }

                    CheckStart();
                }
            }
        }

        /// <summary>
        /// Skips at once during the opening, on TV, or from a connecting course. A new lesson after
        /// at least two fully skipped lessons needs a confirmation instead. With AllSkipLessonCount
        /// 2, the first click shows the warning; after two cancels, _cancelSkipCount is 2, so the
        /// next click skips and resets the history.
        /// </summary>
        protected override void ClickSkip()
        {
            if (_learningProxy.CurrentState == LearningState.开场动画)
            {
                SendNotification(CharacterLearningCmds.SKIP_LEARNING);
            }
            else if (_isTv)
            {
                SendNotification(CharacterLearningCmds.SKIP_LEARNING);
            }
            else if (_gameProxy.isFromConnectCourse)
            {
                SendNotification(CharacterLearningCmds.SKIP_LEARNING);
            }
            else if (CheckIsNewLessen() && _storageProxy.AllSkipLessonCount >= 2)
            {
                if (_cancelSkipCount >= 2)
                {
                    SendNotification(CharacterLearningCmds.SKIP_LEARNING);
                    RestSkipData();
                }
                else
                {
                    SendNotification(AppCmd.SHOW_SKIP_WARNING);
                }
            }
            else
            {
                SendNotification(CharacterLearningCmds.SKIP_LEARNING);
            }
        }

        /// <summary>
        /// A character whose steps were all skipped is added to the stored list. Any character with
        /// a step actually done resets the whole history, so the streak needs every step of every
        /// character skipped.
        /// </summary>
        private void SetSkipData(string curCharacter, bool isAllStepSkip)
        {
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
        /// Clears both the lesson counter and the character list, so the next warning threshold
        /// starts from zero.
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
        /// Runs at lesson end. If every character of the lesson is in the stored skip list,
        /// AllSkipLessonCount goes up by one, except when coming from a connecting course;
        /// otherwise the history is reset. With no characters the loop never runs, so the lesson
        /// counts as all skipped.
        /// </summary>
        private void SetSkipData()
        {
            var characters = _learningProxy.Characters;
            var skipList = _storageProxy.AllSkipCharacterList;
            var isAllSkip = true;

            for (var i = 0; i < characters.Length; i++)
            {
                if (!skipList.Contains(characters[i]))
                {
                    isAllSkip = false;
                    break;
                }
            }

            if (isAllSkip && !_gameProxy.isFromConnectCourse)
            {
                _storageProxy.AllSkipLessonCount += 1;
            }
            else
            {
                RestSkipData();
            }
        }

        /// <summary>
        /// The block registers no proxies of its own; it uses proxies it looks up from the facade.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Maps OPEN_LESSON_INFO to StoryMapOpenLessonInfoCmd for this scene.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            var types = new Dictionary<string, Type>();

            types.Add(StoryMapCmds.OPEN_LESSON_INFO, typeof(StoryMapOpenLessonInfoCmd));

            return types;
        }

        /// <summary>
        /// The proxies are fetched before base.OnRegistered, and _learningSharjah is built with
        /// isFromConnectCourse as it is at this moment. GetStartMode runs after the lookups because
        /// it reads both proxies.
        /// </summary>
        protected override void OnRegistered()
        {
            _learningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _learningSharjah = new CharacterLearningSharjah(_learningProxy, _gameProxy.isFromConnectCourse);
            base.OnRegistered();
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.新字教学);
            GetStartMode();
            AddTvOperation();
        }

        /// <summary>
        /// Adds the learning setting frame on top of the base game UI.
        /// </summary>
        protected override void ShowGameUI()
        {
            base.ShowGameUI();
            AppCore.UI.ShowAsync(Main.UIs.FrmLearningSetting).AsVoid();
        }

        /// <summary>
        /// From a connecting course, only the course scene is loaded and no exit events are sent.
        /// Otherwise learning is stopped, the exit as 退出, any pending unlock result and the back
        /// event are sent in that order, and the player returns to the word table or the map.
        /// </summary>
        protected override void Back()
        {
            if (_gameProxy.isFromConnectCourse)
            {
                _gameProxy.LoadConnectingCourseScene();
                return;
            }

            _learningProxy.IsStopLearning = true;
            _learningSharjah.SendExitCharacterLearning(SharjahEventProxy.FinishInfo.退出);
            if (_isNeedSendLockStepResult)
            {
                _isNeedSendLockStepResult = false;
                _learningSharjah.SendUnlockStepResult();
            }

            _learningSharjah.SendBack();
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
        /// Reached from FINAL_SETTLEMENT_FINISH or WaitToEnd. A new lesson first updates its skip
        /// streak. Then any pending unlock result is sent. Word-table entry adds a review and
        /// returns to the table; any other entry opens the exercise for the current lesson.
        /// </summary>
        private void CharacterLearningEnd()
        {
            if (CheckIsNewLessen())
            {
                SetSkipData();
            }

            StopAndHide();
            if (_isNeedSendLockStepResult)
            {
                _isNeedSendLockStepResult = false;
                _learningSharjah.SendUnlockStepResult();
            }

            if (_learningProxy.IsFromWordTable)
            {
                AppCore.Facade.GetProxy<StorageExtensionDataProxy>(StorageExtensionDataProxy.NAME).AddReviewTimes();
                AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME).BackToWordTable();
            }
            else
            {
                SendNotification(AppCmd.OPEN_EXERCISE, _learningProxy.CurLessonIndex);
            }
        }

        /// <summary>
        /// Waits one second with cancellation suppressed, then ends only if the block has not been
        /// destroyed in the meantime.
        /// </summary>
        private async void WaitToEnd()
        {
            await UniTask.DelaySeconds(1).SuppressCancellationThrow();
            if (!Destroyed)
            {
                CharacterLearningEnd();
            }
        }

        /// <summary>
        /// The camera notices are sent only while the block is alive, but the frames are closed and
        /// the background music stopped in every case.
        /// </summary>
        private void StopAndHide()
        {
            if (!Destroyed)
            {
                SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
                SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            }

            AppCore.UI.Close(_characterSkipFrm);
            AppCore.UI.Close(Main.UIs.FrmBack);
            SendNotification(AudioPlayManagerCmds.STOP_BGM);
        }

        /// <summary>
        /// timeScale 0 freezes scaled-time updates. The UI camera depth is saved, then raised to 99
        /// so the UI camera draws after lower-depth cameras.
        /// </summary>
        private void PauseGame()
        {
            if (!_isPausingGame)
            {
                Time.timeScale = 0;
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

        /// <summary>
        /// Sets timeScale back to 1 rather than any earlier value and restores the saved depth,
        /// first checking that both AppCore.UI and its camera exist.
        /// </summary>
        private void UnpauseGame()
        {
            if (_isPausingGame)
            {
                Time.timeScale = 1;
                if (AppCore.UI != null && null != AppCore.UI.UICamera)
                {
                    AppCore.UI.UICamera.depth = _oriUICameraDepth;
                }

                SendNotification(AppCmd.CLICK_CONTINUE_BUTTON);
                SendNotification(AudioPlayManagerCmds.UNPAUSE_AUDIO);
                _isPausingGame = false;
            }
        }
    }
}
