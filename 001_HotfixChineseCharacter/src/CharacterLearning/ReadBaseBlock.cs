/*
 * Runs the read-aloud step of character learning as a PureMVC mediator. It reacts to app and
 * read-step notices, records the child either through the speech-evaluation notices or locally
 * through the Unity microphone, and turns the score into the good or not-good branch that
 * subclasses fill in. State is split between its own flags and the shared ReadStepProxy, whose
 * IsShowStep, IsPausing, IsRealRead, IsFakeRead and IsFollowReading flags gate pausing, skipping
 * and restarting. Coroutines and timers are started with RefSObject as owner, so ResetRead, pause
 * handling and OnRemoved can cancel them in bulk. ResetParameter clears a round's state,
 * RecordFromSDK or RecordNotFromSDK start recording, and ReadWordEnd scores it.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Aud;

#endregion

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Base mediator for the read step; subclasses supply the behaviour of the empty virtual hooks
    /// while this class handles recording, scoring, pausing and cleanup.
    /// </summary>
    public class ReadBaseBlock : BlockMediator
    {
        protected bool _isTv;
        protected List<string> _listenNotices;
        protected ReadStepProxy _readStepProxy;

        /// <summary>
        /// Set when the app goes to the background while the game is already paused, so the
        /// matching resume event leaves the pause in place instead of unpausing.
        /// </summary>
        private bool _isUndealApplicationPause;
        /// <summary>
        /// True while the read-step config window is open; OnApplicationPause ignores background
        /// and foreground events during that time.
        /// </summary>
        protected bool _isOpenSettingPause;
        /// <summary>
        /// Set when a pause starts while the permission window was opened automatically, so the
        /// next unpause only clears the pause and does not restart reading.
        /// </summary>
        private bool _isTriggerPermissionAutoPause;

        protected bool _isReadAgain;

        /// <summary>
        /// Handle for a local-record coroutine started by subclasses; RemoveLocalRecordCor stops it
        /// and clears it.
        /// </summary>
        protected CoroutineID _localRecordCoroutine;
        /// <summary>
        /// Coroutine polling the microphone level; StartLocalRecord replaces it and Interrupt stops
        /// it.
        /// </summary>
        private CoroutineID _recordCoroutine;

        protected ITimeHandler _readCor;
        protected CoroutineID _readCoroutineID;
        /// <summary>
        /// Timer that calls EndRead once _maxReadTime has passed; EndRead and Interrupt cancel it
        /// so a manual end does not fire a second time.
        /// </summary>
        private ITimeHandler _stopEndTimeHandler;

        protected CoroutineID _feedBackCor;

        /// <summary>
        /// True when the score comes from the speech-evaluation notices, false when the Unity
        /// microphone is recorded locally; it decides which audio is replayed, which score is
        /// stored and whether the microphone is stopped on skip or break.
        /// </summary>
        private bool _isResultFromSDK;
        private AudioClip _currentAudio;
        /// <summary>
        /// Becomes VoiceEvaluateResult.优 once any loud enough sample is heard while recording
        /// locally; StartLocalRecord resets it to Null.
        /// </summary>
        private VoiceEvaluateResult _localReadResult;
        protected int _level;

        /// <summary>
        /// Recording length in seconds, used for the progress bar, the EndRead timer and the
        /// local-record wait.
        /// </summary>
        protected float _maxReadTime = 5f;
        protected int _score;

        protected bool _isForceSkip;
        /// <summary>
        /// Tracks only background pauses from OnApplicationPause, so repeated pause or resume
        /// events from the platform are handled once; the game pause itself is
        /// ReadStepProxy.IsPausing.
        /// </summary>
        private bool _isPaused;

        protected CancellationTokenSource _voiceTokenSource;
        protected CancellationTokenSource _fakeReadTokenSource;

        protected SharjahEventProxy.ReadStatus _readStatus;

        /// <summary>
        /// Owner object for every coroutine and timer started here; it is created once in
        /// OnRegistered and disposed in OnRemoved.
        /// </summary>
        public ISObject RefSObject { get; private set; }

        public ReadBaseBlock(string mediatorName) : base(mediatorName)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxy = new List<IProxy>();
            proxy.Add(new ReadStepProxy());
            return proxy;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// The list is rebuilt on each call and also kept in _listenNotices; HandleNotices only
        /// acts on these names.
        /// </summary>
        public override List<string> ListenNotices()
        {
            _listenNotices = new List<string>
            {
                "appcmd_back",
                "appcmd_click_pause_button",
                "appcmd_click_continue_button",
                "appcmd_application_pause",

                "readstepcmd_read_step_config_opened",
                "appcmd_close_read_step_config_closed",

                "readstepcmds_skip_read_step",
                "readstepcmd_force_skip",
                "readstepcmd_interrupt_tween_coroutine",
                "readstepcmd_read_word_end",
                "readstepcmd_break_read",

                "readstepcmd_has_no_permission_to_read_word",
                "readstepcmd_start_talk_and_read"
            };
            return _listenNotices;
        }

        /// <summary>
        /// Dispatches notices to the handlers below; args[0] must be a bool for the
        /// application-pause notice and an int score for the read-word-end notice, or the casts
        /// throw.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                    SendNotification("speechevalcmds_manual_stop");
                    break;
                case "appcmd_application_pause":
                    OnApplicationPause((bool)args[0]);
                    break;
                case "appcmd_click_pause_button":
                    OnPauseGame();
                    break;
                case "appcmd_click_continue_button":
                    OnUnPauseGame();
                    break;
                case "readstepcmd_read_step_config_opened":
                    OnConfigPause();
                    break;
                case "appcmd_close_read_step_config_closed":
                    OnConfigUnPause();
                    break;
                case "readstepcmd_break_read":
                    CancelReadCor();
                    break;
                case "readstepcmds_skip_read_step":
                    Skip();
                    break;
                // After the subclass's ForceSkip, a local recording is stopped here because no
                // speech-evaluation stop notice covers the Unity microphone.
                case "readstepcmd_force_skip":
                    ForceSkip();
                    if (!_isResultFromSDK)
                        Microphone.End(null);
                    break;
                case "readstepcmd_interrupt_tween_coroutine":
                    Interrupt();
                    break;
                case "readstepcmd_read_word_end":
                    ReadWordEnd((int)args[0]);
                    break;
                // Both permission-related notices first tear down any running read with ResetRead,
                // so the hook that follows starts from cleared flags and cancelled tokens.
                case "readstepcmd_has_no_permission_to_read_word":
                    ResetRead();
                    HasNoPermissionPlay();
                    break;
                case "readstepcmd_start_talk_and_read":
                    ResetRead();
                    PlayStartTalkAndStartRead();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The ??= keeps an existing owner if OnRegistered runs again, so coroutines started
            // earlier stay linked to the same object.
            RefSObject ??= new SObjectInternal();

            RegisterBlock<ReadStepExtensionBlock>();

            _isTv = ChineseCharacterUtility.IsTV();
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
        }

        /// <summary>
        /// Clears the per-round state before a new read: cancels the feedback coroutine and the
        /// fake-read token without creating a new one, clears the local flags, and puts the proxy
        /// back into "step shown, not reading, waiting for the permission check". It then sets the
        /// checkpoint report and sends the precheck notice, so listeners see the cleared state.
        /// Because IsWaitingCheckPermission starts true, a resume without record permission does
        /// not close popups until the check has run.
        /// </summary>
        protected void ResetParameter()
        {
            RemoveFeedBackCor();
            ResetFakeReadToken(false);

            _isForceSkip = false;
            _isReadAgain = false;
            _isPaused = false;
            _isUndealApplicationPause = false;

            _readStepProxy.IsShowStep = true;
            _readStepProxy.IsInReading = false;
            _readStepProxy.IsRealRead = false;
            _readStepProxy.IsFollowReading = false;
            _readStepProxy.IsFakeRead = false;
            _readStepProxy.IsWaitingCheckPermission = true;
            _readStepProxy.IsReadingSuccess = false;

            _readStepProxy.SetCheckpointReadingReport();
            SendNotification("readstepcmd_precheck");
        }

        protected virtual void PlayStartTalkAndStartRead()
        {
        }

        /// <summary>
        /// Records locally for _maxReadTime seconds, then scores the take. If IsCloseSingsoundRead
        /// is true, the level detector decides: a sample above 0.1 gives 80, silence gives 20.
        /// Otherwise the proxy's defaultScore is used. IsFollowReading is true only for the
        /// recording window.
        /// </summary>
        protected IEnumerator RecordNotFromSDK()
        {
            _isResultFromSDK = false;
            _readStepProxy.IsFollowReading = true;
            StartLocalRecord();
            SendNotification("readstepcmds_show_progress", _maxReadTime);
            yield return Coro.Wait(_maxReadTime);
            SendNotification("readstepcmds_hide_progress");
            _readStepProxy.IsFollowReading = false;
            // The microphone was started in looping mode, so it is stopped here explicitly before
            // scoring.
            Microphone.End(null);
            if (ChineseCharacterUtility.IsCloseSingsoundRead())
                ReadWordEnd(_localReadResult == VoiceEvaluateResult.优 ? 80 : 20);
            else
                ReadWordEnd(_readStepProxy.defaultScore);
        }

        /// <summary>
        /// Starts a read scored by the speech-evaluation notices. The read is treated as
        /// unavailable only when the network is disconnected and no offline resource exists; then a
        /// no-network tip is shown and HasPermissionButNoNet runs instead of StartRead.
        /// </summary>
        protected void RecordFromSDK()
        {
            _isResultFromSDK = true;
            var isOffLine = _readStepProxy.NetworkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected &&
                !_readStepProxy.NativeProtocolProxy.HasOffLineResource();
            Log.Info(
                $"跟读===是否有网络：{isOffLine}=======" +
                $"{_readStepProxy.NetworkStatusProxy.CurrentStatus}===" +
                $"{_readStepProxy.NativeProtocolProxy.HasOffLineResource()}",
                Color.green);
            if (isOffLine)
            {
                SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                HasPermissionButNoNet();
            }
            else
                StartRead();
        }

        /// <summary>
        /// Does nothing once the step is hidden. Otherwise it shows the progress bar and schedules
        /// EndRead after _maxReadTime. On non-TV devices it then sends the manual-start notice with
        /// the current character; on TV it waits for the remote's A button release, which can end
        /// the read early.
        /// </summary>
        private void StartRead()
        {
            if (!_readStepProxy.IsShowStep)
                return;
            _readStepProxy.IsFollowReading = true;
            SendNotification("readstepcmds_show_progress", _maxReadTime);
            _stopEndTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, EndRead, _maxReadTime);
            if (!_isTv)
            {
                Log.Info("manualstart!!!!!!!", Color.green);
                SendNotification("speechevalcmds_manual_start", _readStepProxy.Character);
            }
            else
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
        }

        /// <summary>
        /// Ends a follow read, either from the timer or from the TV button. It cancels the pending
        /// timer, stops speech evaluation and hides the progress bar. Only on TV does it score
        /// directly with a fixed 90; elsewhere ReadWordEnd is reached through the
        /// readstepcmd_read_word_end notice.
        /// </summary>
        private void EndRead()
        {
            Log.Info("跟读=====结束跟读====", Color.green);
            if (_stopEndTimeHandler != null)
                ChineseCharacterUtility.CancelInvoke(_stopEndTimeHandler);
            SendNotification("speechevalcmds_manual_stop");
            SendNotification("readstepcmds_hide_progress");
            if (_isTv)
            {
                _readStepProxy.IsFollowReading = false;
                ReadWordEnd(90);
            }
        }

        /// <summary>
        /// Stops any running capture first, because the default device can only record one clip,
        /// then starts a looping 5-second clip at 16000 Hz (80000 samples) and restarts the
        /// level-polling coroutine.
        /// </summary>
        protected void StartLocalRecord()
        {
            Microphone.End(null);
            _localReadResult = VoiceEvaluateResult.Null;
            _currentAudio = Microphone.Start(null, true, 5, 16000);
            if (_recordCoroutine != null)
                ChineseCharacterUtility.RemoveCor(_recordCoroutine);
            _recordCoroutine = ChineseCharacterUtility.StartCor(RefSObject, OnRecording());
        }

        /// <summary>
        /// Polls the input level each frame while the microphone records. The result is never
        /// lowered back, so one loud frame marks the whole take as VoiceEvaluateResult.优. When
        /// recording stops, it clears IsFollowReading.
        /// </summary>
        private IEnumerator OnRecording()
        {
            Log.Info($"=OnRecording======{Microphone.IsRecording(null)}=======", Color.cyan);
            while (Microphone.IsRecording(null))
            {
                if (LevelMax() > 0.1f)
                    _localReadResult = VoiceEvaluateResult.优;
                yield return null;
            }

            _readStepProxy.IsFollowReading = false;
        }

        /// <summary>
        /// Returns the peak absolute amplitude of the last 128 samples before the write position.
        /// The extra 1 keeps the window behind the sample still being written. Example: at position
        /// 1000 it reads samples 871 to 998. Before 129 samples exist, the start would be negative,
        /// so 0 is returned.
        /// </summary>
        private float LevelMax()
        {
            float levelMax = 0;
            float[] waveData = new float[128];
            int micPosition = Microphone.GetPosition(null) - (128 + 1);
            if (micPosition < 0)
                return 0;
            _currentAudio.GetData(waveData, micPosition);
            for (int i = 0; i < 128; i++)
            {
                float wavePeak = Mathf.Abs(waveData[i]);
                if (levelMax < wavePeak)
                    levelMax = wavePeak;
            }

            return levelMax;
        }

        /// <summary>
        /// Scores a finished read and picks the branch. On TV the pass threshold stays at -100, so
        /// every score passes. Elsewhere the threshold comes from SpeechEvalProxy.GetTestingScore.
        /// The stored result is the raw score on TV, the score and sound path for speech-evaluation
        /// reads, and -1 with an empty path for local reads. Example: threshold 60 with score 45
        /// runs FollowReadNotGood and marks 读错. A score of 0 also fails but leaves _readStatus
        /// unchanged.
        /// </summary>
        protected virtual void ReadWordEnd(int score)
        {
            // The TV A-button handler is removed first, so a late button release cannot call
            // EndRead after scoring.
            UnBindTvButton();
            _readStepProxy.IsRealRead = false;
            //跟读阈值
            int passScore = -100;
            Log.Info("跟读==当前跟读分数====" + score, Color.green);
            if (!_isTv)
                passScore = AppCore.Facade.GetProxy<SpeechEvalProxy>("SpeechEvalProxy").GetTestingScore();

            if (_isTv)
                _readStepProxy.SetReadingResult(score, "");
            else
            {
                var speechEvalProxy = _readStepProxy.SpeechEvalProxy;
                _readStepProxy.SetReadingResult(_isResultFromSDK ? score : -1,
                    _isResultFromSDK ? speechEvalProxy.GetSoundPath() : "");
            }

            _score = score;
            Log.Info($"跟读=======分数：{_score}===={passScore}===", Color.green);
            if (score >= passScore)
                FollowReadGood();
            else
            {
                _level = -1;
                if (score != 0)
                    _readStatus = SharjahEventProxy.ReadStatus.读错;
                FollowReadNotGood();
            }
        }

        protected virtual void FollowReadGood()
        {
        }

        protected virtual void FollowReadNotGood()
        {
        }

        /// <summary>
        /// For VIP users, the first failure plays a prompt, waits its length plus 0.2 s, marks
        /// _isReadAgain and calls ReadAgain. It then returns false, telling the caller not to
        /// continue. Non-VIP users, or a second failure, get true. _voiceTokenSource must already
        /// exist, and cancelling it surfaces as an exception to the awaiting caller.
        /// </summary>
        protected async UniTask<bool> CheckReadAgain()
        {
            if (_readStepProxy.GameProxy.IsVip())
            {
                SendNotification("readstepcmds_play_effect_hide");
                if (!_isReadAgain)
                {
                    var playInfo = await Audio.Voice.PlayAsync("readstep.seg/audio/voice/vxzty1206.ogg",
                        _voiceTokenSource.Token, false);
                    await UniTask.DelaySeconds(playInfo.Length + 0.2f, false, PlayerLoopTiming.Update,
                        _voiceTokenSource.Token);
                    // The block may have been removed during the wait; returning here keeps
                    // ReadAgain from running on a destroyed mediator.
                    if (Destroyed) return false;
                    _isReadAgain = true;
                    ReadAgain();
                    return false;
                }
            }

            return true;
        }

        protected virtual void ReadAgain()
        {
        }

        /// <summary>
        /// Replays the child's recording: the speech-evaluation recording when _isResultFromSDK,
        /// otherwise the local microphone clip. Volume is doubled for playback. It returns false
        /// when the wait was cancelled (for example by ResetRead) or the block was destroyed. It
        /// returns true after full playback, or at once when no clip exists.
        /// </summary>
        protected async UniTask<bool> VoiceReadBySelf()
        {
            var speechEvalProxy = _readStepProxy.SpeechEvalProxy;
            var audio = _isResultFromSDK ? await speechEvalProxy.GetCurrentRecordAudio() : _currentAudio;
            Log.Info($"跟读==={_isResultFromSDK}=跟读语音资源是否为空：{audio == null}", Color.cyan);
            if (audio != null)
            {
                var playInfo = Audio.Voice.Play(audio.name, audio);
                Log.Info("跟读====" + audio.name + "=当前音量为：" + playInfo.Volume, Color.cyan);
                playInfo.Volume *= 2;
                SendNotification("readstepcmds_play_effect_show");
                // A fresh token is created here, so only a reset during this playback cancels the
                // wait; SuppressCancellationThrow turns that cancel into a true result instead of
                // an exception.
                ResetVoiceToken();
                var ret = await UniTask.Delay(TimeSpan.FromSeconds(audio.length), false, PlayerLoopTiming.Update,
                        _voiceTokenSource.Token)
                    .SuppressCancellationThrow();
                if (Destroyed || ret)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Terminates and drops the current voice token; pass false to stop pending voice waits
        /// without starting a new source.
        /// </summary>
        protected void ResetVoiceToken(bool isCreateToken = true)
        {
            _voiceTokenSource?.Terminate();
            _voiceTokenSource = null;
            if (isCreateToken)
                _voiceTokenSource = AppCore.CreateTokenSource();
        }

        protected virtual void FinishStep(bool isSkip = false)
        {
        }

        /// <summary>
        /// Stores the reading score through the storage proxy only when IsLoginBaby is false.
        /// </summary>
        protected void SaveData()
        {
            if (!_readStepProxy.GameProxy.IsLoginBaby())
                _readStepProxy.StroageKeyProxy.SetWordReadScore(_readStepProxy.ReadingScore);
        }

        /// <summary>
        /// Stops only the level-polling coroutine and the EndRead timer; unlike ResetRead it leaves
        /// the microphone, flags and tokens alone.
        /// </summary>
        private void Interrupt()
        {
            if (_recordCoroutine != null)
                ChineseCharacterUtility.RemoveCor(_recordCoroutine);

            if (_stopEndTimeHandler != null)
                ChineseCharacterUtility.CancelInvoke(_stopEndTimeHandler);
        }

        /// <summary>
        /// Same pattern as ResetVoiceToken for the fake-read token: cancel the current source, then
        /// create a new one only when asked.
        /// </summary>
        protected void ResetFakeReadToken(bool isCreatToken = true)
        {
            _fakeReadTokenSource?.Terminate();
            _fakeReadTokenSource = null;
            if (isCreatToken)
                _fakeReadTokenSource = AppCore.CreateTokenSource();
        }

        protected void RemoveFeedBackCor()
        {
            if (_feedBackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_feedBackCor);
                _feedBackCor = null;
            }
        }

        /// <summary>
        /// Cancels the subclass read timer and read coroutine, nulling each so a second call is
        /// harmless. It ends the microphone only for local recording.
        /// </summary>
        protected void CancelReadCor()
        {
            if (_readCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_readCor);
                _readCor = null;
            }

            if (_readCoroutineID != null)
            {
                ChineseCharacterUtility.RemoveCor(_readCoroutineID);
                _readCoroutineID = null;
            }

            if (!_isResultFromSDK)
                Microphone.End(null);
        }

        /// <summary>
        /// Ignored once the step is hidden; otherwise it sends the skip-permission notice and
        /// finishes the step as skipped.
        /// </summary>
        protected virtual void Skip()
        {
            if (!_readStepProxy.IsShowStep)
                return;
            SendNotification("audioplaymanagercmds_skip_permission");
            FinishStep(true);
        }

        protected virtual void ForceSkip()
        {
        }

        /// <summary>
        /// Maps background and foreground events onto the game pause. Events are ignored while the
        /// step is hidden, the parent verification is showing, or the config window paused things.
        /// _isPaused drops repeated events. If the game was already paused when backgrounding, the
        /// resume is swallowed so the user's pause stays. On resume without record permission,
        /// after the permission check, conflicting windows are closed before unpausing.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            if (!_readStepProxy.IsShowStep)
                return;
            Log.Warning($"跟读====OnApplicationPause====家长验证：{_readStepProxy.IsShowVerification}" +
                $"=======_isOpenSettingPause：{_isOpenSettingPause}");
            if (_readStepProxy.IsShowVerification || _isOpenSettingPause)
                return;
            if (isPause)
            {
                //暂停时接收到退后台
                if (_isPaused)
                    return;
                _isPaused = true;
                if (_readStepProxy.IsPausing)
                {
                    _isUndealApplicationPause = true;
                    Log.Info($"跟读===退后台时已经暂停游戏了，不处理！！", Color.green);
                    return;
                }

                OnPauseGame();
            }
            else
            {
                if (!_isPaused)
                    return;
                _isPaused = false;
                if (_isUndealApplicationPause)
                {
                    _isUndealApplicationPause = false;
                    Log.Info($"跟读===退后台回来时，不处理，重置参数！！", Color.green);
                    return;
                }

                var isNoPermission = !_readStepProxy.NativeProtocolProxy.HasRecordPermission() &&
                    !_readStepProxy.IsWaitingCheckPermission;
                Log.Info($"跟读====" +
                    $"HasPermission：{_readStepProxy.NativeProtocolProxy.HasRecordPermission()}=====" +
                    $"IsWaitingCheckPermission：{_readStepProxy.IsWaitingCheckPermission}", Color.green);
                if (isNoPermission)
                    CheckPopWindowState();
                OnUnPauseGame();
            }
        }

        /// <summary>
        /// 检查弹窗状态
        /// </summary>
        private void CheckPopWindowState()
        {
            //开启权限弹窗时，关闭设置弹窗
            if (AppCore.UI.IsShowing(ChineseCharacter.Main.UIs.WndSettingView))
            {
                Log.Info($"开启自身设置权限提示", Color.green);
                AppCore.UI.Close(ChineseCharacter.Main.UIs.WndSettingView);
            }

            //关闭密码验证界面
            if (AppCore.UI.IsShowing(ChineseCharacter.Main.UIs.WndChangeVerifyPassword))
            {
                Log.Info($"密码验证外部调用关闭", Color.green);
                AppCore.UI.Close(ChineseCharacter.Main.UIs.WndChangeVerifyPassword);
            }

            if (AppCore.UI.IsShowing(ChineseCharacter.Main.UIs.WndOfflineTip))
            {
                Log.Info($"离线弹窗", Color.green);
                SendNotification("appcmd_simulate_click_close_window");
            }
        }

        /// <summary>
        /// Pauses at most once, guarded by IsPausing. A real read is cancelled outright:
        /// coroutines, timers, microphone and speech evaluation are all stopped. A fake read only
        /// has its token cancelled. Nothing is resumed here; OnUnPauseGame restarts the read.
        /// </summary>
        private void OnPauseGame()
        {
            Log.Info($"跟读===OnPauseGame===isShowStep：{_readStepProxy.IsShowStep}：true===IsFakeRead：{_readStepProxy.IsFakeRead}" +
                $"===IsReading：{_readStepProxy.IsRealRead}===IsFollowReading:{_readStepProxy.IsFollowReading}" +
                $"===IsAutoOpenPermissionWindow:{_readStepProxy.IsAutoOpenPermissionWindow}====", Color.green);
            if (!_readStepProxy.IsShowStep)
                return;
            if (_readStepProxy.IsPausing)
            {
                Log.Info($"跟读===IsPause:{_readStepProxy.IsPausing}:true,已经暂停了", Color.green);
                return;
            }
            _readStepProxy.IsPausing = true;
            if (_readStepProxy.IsAutoOpenPermissionWindow)
                _isTriggerPermissionAutoPause = true;
            if (_readStepProxy.IsRealRead)
                CancelAndStopSpeech();
            if (_readStepProxy.IsFakeRead)
                ResetFakeReadToken(false);
        }

        /// <summary>
        /// Undoes one pause. A pause caused by the automatic permission window is cleared without
        /// any restart. Otherwise an interrupted fake or real read restarts when permission exists
        /// and the network is not disconnected. If not, it is reset and HasNoPermissionPlay runs.
        /// </summary>
        private void OnUnPauseGame()
        {
            Log.Info($"跟读===OnUnPauseGame===isShowStep：{_readStepProxy.IsShowStep}：true===IsFakeRead:{_readStepProxy.IsFakeRead}" +
                $"===IsReading：{_readStepProxy.IsRealRead}===IsFollowReading:{_readStepProxy.IsFollowReading}" +
                $"===_isTriggerPermissionAutoPause:{_isTriggerPermissionAutoPause}====", Color.green);
            if (!_readStepProxy.IsShowStep)
                return;
            if (!_readStepProxy.IsPausing)
            {
                Log.Info($"跟读===IsPause:{_readStepProxy.IsPausing}:false，已经继续游戏", Color.green);
                return;
            }
            _readStepProxy.IsPausing = false;
            if (_isTriggerPermissionAutoPause)//权限自动弹窗触发的暂停恢复
            {
                _isTriggerPermissionAutoPause = false;
                return;
            }
            if (_readStepProxy.IsFakeRead || _readStepProxy.IsRealRead)
            {
                if (_readStepProxy.NativeProtocolProxy.HasRecordPermission() && _readStepProxy.NetworkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
                    RestartRead();
                else
                {
                    ResetRead();
                    HasNoPermissionPlay();
                }
            }
        }

        protected void RemoveLocalRecordCor()
        {
            if (_localRecordCoroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_localRecordCoroutine);
                _localRecordCoroutine = null;
            }
        }

        protected virtual void HasPermissionButNoNet()
        {
        }

        protected virtual void HasNoPermissionPlay()
        {
        }

        protected virtual void RestartRead()
        {
        }

        /// <summary>
        /// Fully stops any read in progress: cancels both tokens without creating new ones, stops
        /// speech and timers, hides the progress and effect, and clears the three reading flags.
        /// </summary>
        protected void ResetRead()
        {
            ResetFakeReadToken(false);
            ResetVoiceToken(false);
            CancelAndStopSpeech();
            SendNotification("readstepcmds_hide_progress");
            SendNotification("readstepcmds_play_effect_hide");
            _readStepProxy.IsFakeRead = false;
            _readStepProxy.IsFollowReading = false;
            _readStepProxy.IsRealRead = false;
        }

        private void CancelAndStopSpeech()
        {
            // These remove every coroutine and timer owned by RefSObject, including the EndRead
            // timer, the level poller and subclass coroutines, not only those of the current read.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            Microphone.End(null);
            SendNotification("speechevalcmds_manual_stop");
        }

        /// <summary>
        /// Opening the config freezes time and audio, then sends the same pause-button notice this
        /// block listens for, so the normal pause path runs as well.
        /// </summary>
        private void OnConfigPause()
        {
            _isOpenSettingPause = true;
            Time.timeScale = 0;
            SendNotification("audioplaymanagercmds_pause_audio");
            SendNotification("appcmd_click_pause_button");
        }

        private void OnConfigUnPause()
        {
            _isOpenSettingPause = false;
            Time.timeScale = 1;
            SendNotification("audioplaymanagercmds_unpause_audio");
            SendNotification("appcmd_click_continue_button");
        }

        /// <summary>
        /// Bound only on TV during a follow read; releasing A ends the read early and unbinds
        /// itself, so a second press does nothing.
        /// </summary>
        private void OnReleaseTVButton(object buttonObject)
        {
            if ((RemoteControlButton)buttonObject == RemoteControlButton.A)
            {
                ClickEnterButton();
                UnBindTvButton();
            }
        }

        private void UnBindTvButton()
        {
            if (_isTv)
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
        }

        /// <summary>
        /// Ends the read only while follow reading is active, stopping any subclass local-record
        /// coroutine before EndRead.
        /// </summary>
        private void ClickEnterButton()
        {
            if (_readStepProxy.IsFollowReading)
            {
                //发送结束跟读
                RemoveLocalRecordCor();
                EndRead();
            }
        }

        /// <summary>
        /// Coroutines and timers are cancelled before RefSObject is disposed, so nothing still
        /// running refers to the disposed owner. It then cancels tokens, restores background music,
        /// unbinds the TV button and notifies that the rest system can open.
        /// </summary>
        protected override void OnRemoved()
        {
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            ((IDisposable)RefSObject)?.Dispose();
            ResetVoiceToken(false);
            ResetFakeReadToken(false);
            SendNotification("audioplaymanagercmds_unpause_bgm");
            UnBindTvButton();
            SendNotification("readstepcmd_open_rest_sys");
        }
    }
}
