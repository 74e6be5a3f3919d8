/*
 * Turns moments of the learning flow into calls on SharjahEventProxy, filling in the current
 * character, lesson index and learned flag from the CharacterLearningProxy given to the
 * constructor. Every public method checks _isConnectingCourse first. In that mode nearly every
 * report is suppressed: only entering the 学 state and finishing settlement send the school-Chinese
 * events keyed by GameProxy.curEntryCourseId. Outside it, enter and exit reports choose the
 * LearningStep from the proxy's CurrentState and, for every state but 认, add a common-game event
 * named by LearnStepProxy, WriteStepProxy or ReadStepProxy, so those proxies must be registered
 * while their state is active.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 学习每个环节工作
    /// </summary>
    public class CharacterLearningSharjah
    {
        private SharjahEventProxy _sharjahEventProxy;
        private CharacterLearningProxy _learningProxy;
        /// <summary>
        /// True when learning runs inside a connected course; most methods below then return
        /// without reporting.
        /// </summary>
        private bool _isConnectingCourse;

        public CharacterLearningSharjah(CharacterLearningProxy learningProxy, bool isConnectingCourse)
        {
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _learningProxy = learningProxy;
            _isConnectingCourse = isConnectingCourse;
        }

        #region 进入/退出学习状态

        public void SendEnterCharacterLearning()
        {
            if (_isConnectingCourse)
            {
                // In course mode only the 学 state sends an enter event; every other state sends
                // nothing and still returns here.
                if (_learningProxy.CurrentState == LearningState.学) 
                    _sharjahEventProxy.SendSchoolChineseEnter(AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).curEntryCourseId, SharjahEventProxy.SchoolChineseModule.字,_learningProxy?.GetCurrentCharacter());
                return;
            }
            // CurrentState picks the LearningStep value; a state not listed in the switch sends
            // nothing.
            switch (_learningProxy.CurrentState)
            {
                // For 认 only the character-learning event is sent, with no common-game event.
                case LearningState.认:
                    this._sharjahEventProxy.SendEnterCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),SharjahEventProxy.LearningStep.认字);
                    break;
                case LearningState.学:
                    this._sharjahEventProxy.SendEnterCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),SharjahEventProxy.LearningStep.学字);
                    // The common-game name comes from the step proxy of the active state, so
                    // LearnStepProxy must be registered while in 学.
                    this._sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.学,
                        AppCore.Facade.GetProxy<LearnStep.LearnStepProxy>(nameof(LearnStep.LearnStepProxy)).LearnTypeName);
                    break;
                case LearningState.写:
                    this._sharjahEventProxy.SendEnterCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),SharjahEventProxy.LearningStep.写字);
                    this._sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.写,
                        AppCore.Facade.GetProxy<WriteStep.WriteStepProxy>(nameof(WriteStep.WriteStepProxy))
                            .GetInteractionName());
                    break;
                case LearningState.读:
                    this._sharjahEventProxy.SendEnterCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),SharjahEventProxy.LearningStep.读字);
                    this._sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.读,
                        AppCore.Facade.GetProxy<ReadStepProxy>(nameof(ReadStepProxy))
                            .InteractionName);
                    break;
            }
        }

        /// <summary>
        /// Mirrors SendEnterCharacterLearning with the caller's FinishInfo, but in course mode it
        /// sends nothing for any state.
        /// </summary>
        public void SendExitCharacterLearning(SharjahEventProxy.FinishInfo info)
        {
            if (_isConnectingCourse) return;
            switch (_learningProxy.CurrentState)
            {
                case LearningState.认:
                    this._sharjahEventProxy.SendFinishCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),SharjahEventProxy.LearningStep.认字,info);
                    break;
                case LearningState.学:
                    this._sharjahEventProxy.SendFinishCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),
                        SharjahEventProxy.LearningStep.学字,info);
                    this._sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.学,
                        AppCore.Facade.GetProxy<LearnStep.LearnStepProxy>(nameof(LearnStep.LearnStepProxy))
                            .LearnTypeName,info);
                    break;
                case LearningState.写:
                    this._sharjahEventProxy.SendFinishCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),
                        SharjahEventProxy.LearningStep.写字,info);
                    this._sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.写,
                        AppCore.Facade.GetProxy<WriteStep.WriteStepProxy>(nameof(WriteStep.WriteStepProxy))
                            .GetInteractionName(),info);
                    break;
                case LearningState.读:
                    this._sharjahEventProxy.SendFinishCharacterLearning(_learningProxy.GetCurrentCharacter(),
                        _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),
                        SharjahEventProxy.LearningStep.读字,info);
                    this._sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.读,
                        AppCore.Facade.GetProxy<ReadStepProxy>(nameof(ReadStepProxy))
                            .InteractionName,info);
                    break;
            }
        }

        #endregion

        #region 完成每个环节

        /// <summary>
        /// Step-completion reports name their step explicitly instead of reading CurrentState, and
        /// always report FinishInfo.完成.
        /// </summary>
        public void SendFinishRecognizeStep()
        {
            if (_isConnectingCourse) return;
            SendFinishCharacterLearning(SharjahEventProxy.LearningStep.认字);
        }

        public void SendFinishLearnStep()
        {
            if (_isConnectingCourse) return;
            SendFinishCharacterLearning(SharjahEventProxy.LearningStep.学字);
            SendFinishCommonGame(SharjahEventProxy.ModuleType.学,
                AppCore.Facade.GetProxy<LearnStep.LearnStepProxy>(nameof(LearnStep.LearnStepProxy)).LearnTypeName);
        }

        public void SendFinishWriteStep()
        {
            if (_isConnectingCourse) return;
            SendFinishCharacterLearning(SharjahEventProxy.LearningStep.写字);
            SendFinishCommonGame(SharjahEventProxy.ModuleType.写,
                AppCore.Facade.GetProxy<WriteStep.WriteStepProxy>(nameof(WriteStep.WriteStepProxy))
                    .GetInteractionName());
        }

        /// <summary>
        /// The read step forwards its ReadStatus through the separate read-status event instead of
        /// the plain finish event.
        /// </summary>
        public void SendFinishReadStep(SharjahEventProxy.ReadStatus readStatus)
        {
            if (_isConnectingCourse) return;
            SendFinishCharacterLearningReadStatus(SharjahEventProxy.LearningStep.读字, readStatus);
            SendFinishCommonGame(SharjahEventProxy.ModuleType.读,
                AppCore.Facade.GetProxy<ReadStepProxy>(nameof(ReadStepProxy)).InteractionName);
        }

        /// <summary>
        /// Shared helper: fills in the current character, lesson index and learned flag, and fixes
        /// the result to 完成.
        /// </summary>
        private void SendFinishCharacterLearning(SharjahEventProxy.LearningStep type)
        {
            _sharjahEventProxy.SendFinishCharacterLearning(_learningProxy.GetCurrentCharacter(),
                _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),
                type, SharjahEventProxy.FinishInfo.完成);
        }

        private void SendFinishCharacterLearningReadStatus(SharjahEventProxy.LearningStep type,
            SharjahEventProxy.ReadStatus readStatus)
        {
            _sharjahEventProxy.SendFinishCharacterLearningReadStatus(_learningProxy.GetCurrentCharacter(),
                _learningProxy.CurLessonIndex, _learningProxy.CheckIsLearned(_learningProxy.CurCharacterIndex),
                type, SharjahEventProxy.FinishInfo.完成, readStatus);
        }

        private void SendFinishCommonGame(SharjahEventProxy.ModuleType type, string gameName)
        {
            _sharjahEventProxy.SendFinishCommonGame(type, gameName, SharjahEventProxy.FinishInfo.完成);
        }

        #endregion

        #region 汉字展示面板

        public void SendLeftChineseShow()
        {
            if (_isConnectingCourse) return;
            this._sharjahEventProxy.SendLeftChineseShow();
        }

        /// <summary>
        /// The index is turned into a character state by the learning proxy, so the event carries
        /// the state rather than the index.
        /// </summary>
        public void SendLeftChineseClick(int index)
        {
            if (_isConnectingCourse) return;
            this._sharjahEventProxy.SendLeftChineseClick(_learningProxy.GetCharacterState(index));
        }

        #endregion

        #region 返回/退出

        /// <summary>
        /// Going back is reported as the whole lesson finishing as a 课程 level with 退出.
        /// </summary>
        public void SendBack()
        {
            if (_isConnectingCourse) return;
            this._sharjahEventProxy.SendFinishLevel(_learningProxy.CurLessonIndex,
                SharjahEventProxy.LevelType.课程, SharjahEventProxy.FinishInfo.退出);
        }

        #endregion

        #region 解锁朗读环节提示

        /// <summary>
        /// Only the 读 step has lock reports; any other state is ignored.
        /// </summary>
        public void SendShowLockStep(LearningState state)
        {
            if (_isConnectingCourse) return;
            if (state == LearningState.读)
                _sharjahEventProxy.SendLockReadShow();
        }

        public void SendUnlockLockStep(LearningState state)
        {
            if (_isConnectingCourse) return;
            if (state == LearningState.读)
                _sharjahEventProxy.SendLockReadUnlock();
        }

        /// <summary>
        /// Reports the outcome of trying to unlock the read step, reading the microphone permission
        /// from a different source per platform.
        /// </summary>
        public void SendUnlockStepResult()
        {
            if (_isConnectingCourse) return;
            // On iOS the permission is asked directly from NativeProtocolProxy and reported as
            // "成功" or "失败".
            if (Sys.Info.IsIOSPlatform)
            {
                var hasPermission = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy))
                    .HasRecordPermission();
                _sharjahEventProxy.SendLockReadOpen(hasPermission ? "成功" : "失败");
            }
            else
            {
                // Elsewhere permissionState is read by sign: e.g. -1 sends "退出" and returns, 1
                // sends "成功", and 0 falls through to "失败".
                var result = AppCore.Facade.GetProxy<ReadStepProxy>(nameof(ReadStepProxy)).permissionState;
                if (result < 0)
                {
                    _sharjahEventProxy.SendLockReadOpen("退出");
                    return;
                }

                if (result > 0)
                {
                    _sharjahEventProxy.SendLockReadOpen("成功");
                    return;
                }

                _sharjahEventProxy.SendLockReadOpen("失败");
            }
        }

        #endregion
        /// <summary>
        /// Course-mode counterpart of the enter report: it sends the school-Chinese over event only
        /// when _isConnectingCourse is true.
        /// </summary>
        public void SendCharacterSettlementfinish()
        {
            if (_isConnectingCourse) {
                _sharjahEventProxy.SendSchoolChineseOver(AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).curEntryCourseId, SharjahEventProxy.SchoolChineseModule.字, SharjahEventProxy.FinishInfo.完成,_learningProxy?.GetCurrentCharacter());
            }
        }
    }
}
