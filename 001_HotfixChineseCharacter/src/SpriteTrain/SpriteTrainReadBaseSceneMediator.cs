/*
 * Drives the read-aloud step of sprite training: the protected coroutines CheckNetwork and
 * CheckMicrophonePermission wait until recording can start, then RecognizerVoice records for
 * _recordTime seconds and answers through HasRespond with RightAnswerID for a correct read or -1
 * otherwise. Recognition runs either through speech-eval notifications, answered by the onresult
 * or onend notices, or, when IsCloseSingsoundRead() is true, through a local microphone recording
 * scored only by loudness. _isReading and _isWaitingAnswer together let only the first of a
 * result, failure, timeout or cheat button settle an attempt. Timers, cheats, microphone and the
 * native rest switch are released in OnRemoved.
 */
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Cheat;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainReadBaseSceneMediator : SpriteTrainBaseSceneMediator
    {
        /// <summary>
        /// Copied from ConfigProxy.isTianMao in OnInitData; when set, no permission request is sent
        /// at registration and CheckMicrophonePermission takes the native answer without waiting.
        /// </summary>
        protected bool _isC006;
        /// <summary>
        /// Set by PlayErrorAudioFeedback: false on the third wrong answer, true on any other count.
        /// </summary>
        protected bool _isLastError;
        /// <summary>
        /// Timeout for the current recording; removed when a result, failure or cheat settles the
        /// answer, and replaced on each RecognizerVoice call.
        /// </summary>
        protected ITimeHandler _recognizeITimeHandler;
        /// <summary>
        /// Recording window in seconds, used for both the timeout and the microphone-show notice.
        /// </summary>
        protected readonly float _recordTime = 4.0f;
        /// <summary>
        /// True from the start of recognition until the first result, failure, cheat or editor
        /// timeout; RecognizeComplete ignores results while it is false.
        /// </summary>
        protected bool _isReading;
        protected bool _isConnected;
        /// <summary>
        /// Polled each frame by CheckMicrophonePermission; cleared by the permission-result notice,
        /// which also sets _isAllowMicrophonePermission.
        /// </summary>
        protected bool _isWaitMicrophonePermission;
        protected bool _isAllowMicrophonePermission;

        private Entry _successCheat;
        private Entry _failCheat;

        /// <summary>
        /// Local-mode result: reset to Null when recording starts and raised to 优 by OnRecording
        /// once the sound is loud enough.
        /// </summary>
        private VoiceEvaluateResult _localReadResult;
        /// <summary>
        /// Clip from Microphone.Start in local mode, handed out by GetCurrentAsrRecord.
        /// </summary>
        private AudioClip _currentAudio;

        private PermissionProxy _permissionProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private NativeProtocolProxy _nativeProtocolProxy;
        private SpeechEvalProxy _speechEvalProxy;

        public SpriteTrainReadBaseSceneMediator(string mediatorName, object viewComponent = null) : base("Mediator", viewComponent)
        {
        }

        public override void OnInitData()
        {
            base.OnInitData();
            _isC006 = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").isTianMao;
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();

            // The speech evaluation block is not registered on lower-performance iOS devices or on
            // TV.
            if (!(Sys.Info.IsIOSPlatform && Sys.Perf.Overall == Sys.PerfLevel.Lower))
            {
                if (!ChineseCharacterUtility.IsTV())
                {
                    this.RegisterBlock<SpeechEvalBlock>();
                }
            }

            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _speechEvalProxy = AppCore.Facade.GetProxy<SpeechEvalProxy>("SpeechEvalProxy");
            _permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy");
            // Requests the microphone up front unless _isC006 is set or permission is already
            // held; the answer arrives later as appcmd_application_request_permission_result.
            if (_isC006 == false)
            {
                if (_nativeProtocolProxy.HasRecordPermission() == false)
                {
                    SendNotification("appcmd_application_request_permission", _permissionProxy.microphonePermission, true, false);
                }
            }
            // Switched off here and back on in OnRemoved, so the two calls pair over the
            // mediator's lifetime.
            _nativeProtocolProxy.SetRestSwitch(false);
        }

        private void AutoReQuestPermission()
        {
            Log.Info("------调用消息-------", Color.magenta);
            // Sent when the settings window raises spritetraincommoncmds_auto_send_permission; the
            // second flag is the inverse of _isC006, unlike the registration request, which passes
            // true.
            SendNotification("appcmd_application_request_permission", _permissionProxy.microphonePermission, _isC006 == false, true);
        }

        public override void OnFinalCall()
        {
            base.OnFinalCall();
            CheatButton();
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();

            // Only local-recording mode starts the microphone here, so only it ends it.
            if (ChineseCharacterUtility.IsCloseSingsoundRead())
            {
                Microphone.End(null);
            }

            if (_successCheat != null)
            {
                AppCore.CheatGroup.RemoveCheat(_successCheat);
            }

            if (_failCheat != null)
            {
                AppCore.CheatGroup.RemoveCheat(_failCheat);
            }

            if (_recognizeITimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_recognizeITimeHandler);
            }

            // Sent unconditionally, whether or not an evaluation was started.
            SendNotification("speechevalcmds_manual_stop");
            _nativeProtocolProxy.SetRestSwitch(true);
        }


        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add("appcmd_application_request_permission_result");
            result.Add("speechevalcmds_onresult");
            result.Add("speechevalcmds_onend");
            result.Add("spritetraincommoncmds_auto_send_permission");
            // Base notices are appended so the base handler still receives them.
            result.AddRange(base.ListenNotices());
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Base handling runs first for every notice; arguments are cast by position, so
            // senders must keep this order and these types.
            base.HandleNotices(name, args);
            switch (name)
            {
                case "appcmd_application_request_permission_result":
                    _isWaitMicrophonePermission = false;
                    _isAllowMicrophonePermission = (bool)args[0];
                    break;
                case "speechevalcmds_onresult":
                    RecognizeComplete((VoiceEvaluateResult)args[0], (int)args[1], (AsrResultType)args[2], (string)args[3]);
                    break;
                case "speechevalcmds_onend":
                    RecognizeFail((int)args[0], (string)args[1]);
                    break;
                case "spritetraincommoncmds_auto_send_permission":
                    AutoReQuestPermission();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 作弊按钮
        /// </summary>
        private void CheatButton()
        {
            // Registered from OnFinalCall; both entries are removed in OnRemoved.
            _successCheat = Entry.Button("跟读正确", CheatSuccess);
            _failCheat = Entry.Button("跟读错误", CheatFail);
            AppCore.CheatGroup.AddCheat(_successCheat);
            AppCore.CheatGroup.AddCheat(_failCheat);
        }

        protected virtual void CheatSuccess()
        {
            // Ignored unless an answer is pending; clearing _isReading makes RecognizeComplete
            // drop any late recognition result.
            if (!_isWaitingAnswer) { return; }
            _isReading = false;
            _isWaitingAnswer = false;
            if (_recognizeITimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_recognizeITimeHandler);
            }
            HasRespond(_spriteTrainCommonProxy.RightAnswerID);
        }

        protected virtual void CheatFail()
        {
            // Same guard as CheatSuccess, but answers -1, the wrong-answer id.
            if (!_isWaitingAnswer) { return; }
            _isReading = false;
            _isWaitingAnswer = false;
            HasRespond(-1);
            if (_recognizeITimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_recognizeITimeHandler);
            }
        }

        /// <summary>
        /// 检测网络
        /// </summary>
        protected IEnumerator CheckNetwork()
        {
            // Local mode needs no network; otherwise only a disconnected state with no offline
            // resource blocks, and the loop below then polls each frame until the status is no
            // longer Disconnected, without rechecking offline resources.
            _isConnected = false;
            //检测网络状态
            if (ChineseCharacterUtility.IsCloseSingsoundRead())
            {
                _isConnected = true;
            }
            else if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected && _nativeProtocolProxy.HasOffLineResource() == false)
            {
                //无网络
                SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示, false);
            }
            else
            {
                _isConnected = true;
            }

            while (_isConnected == false)
            {
                yield return null;
                //检测网络状态
                if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
                {
                    _isConnected = true;
                }
            }
        }

        protected IEnumerator CheckMicrophonePermission()
        {
            Log.Info("------检查麦克风-------", Color.magenta);

            // In the editor with cheat on, permission is assumed granted.
            if (Sys.Info.IsEditor && _spriteTrainCommonProxy.isCheat)
            {
                _isWaitMicrophonePermission = false;
                _isAllowMicrophonePermission = true;
            }
            else
            {
                _isAllowMicrophonePermission = false;
                _isWaitMicrophonePermission = true;

                // For _isC006 the native permission is read once with no wait; a denial leaves
                // _isAllowMicrophonePermission false.
                if (_isC006)
                {
                    _isWaitMicrophonePermission = false;
                    _isAllowMicrophonePermission = _nativeProtocolProxy.HasRecordPermission();
                }
                else if (_nativeProtocolProxy.HasRecordPermission())
                {
                    _isWaitMicrophonePermission = false;
                    _isAllowMicrophonePermission = true;
                }
                else
                {
                    // Shows the settings prompt; its confirm notice leads to
                    // AutoReQuestPermission, and this coroutine keeps waiting until a permission
                    // result clears the wait flag.
                    AppCore.UI.Show(UIs.WndSettingView, "跟读汉字，需要<color=#EF9714>录音权限</color>哦。快去开启吧！", "spritetraincommoncmds_auto_send_permission", "audioplaymanagercmds_cancel_permission_set", false, "开启");
                }
            }

            while (_isWaitMicrophonePermission)
            {
                yield return null;
            }
            Log.Info("------检查麦克风结束-------", Color.magenta);
        }

        /// <summary>
        /// 开启识别
        /// </summary>
        protected void RecognizerVoice()
        {
            Audio.Voice.StopAll(false, true);
            if (_isAllowMicrophonePermission)
            {
                _isReading = true;
                // With editor cheat on, no recording or evaluation starts, but the microphone
                // notice and timeout below still run.
                if (!(Sys.Info.IsEditor && _spriteTrainCommonProxy.isCheat))
                {

                    if (ChineseCharacterUtility.IsCloseSingsoundRead())
                    {
                        StartLocalRecord();
                    }
                    else
                    {
                        // The WORD of the CurrentTestList entry at RightAnswerID is sent as the
                        // text to evaluate.
                        SendNotification("speechevalcmds_manual_start", _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD);
                    }
                }

                SendNotification("spritetraincommoncmds_microphone_show", _recordTime);
                SendNotification("audioplaymanagercmds_pause_bgm");

                // Any earlier timeout is removed first so only one is active.
                if (_recognizeITimeHandler != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_recognizeITimeHandler);
                }
                // After _recordTime seconds: local mode stops the microphone and scores at once,
                // while remote mode sends a manual stop and leaves the answer to the onresult or
                // onend notice.
                _recognizeITimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    if (ChineseCharacterUtility.IsCloseSingsoundRead())
                    {
                        Microphone.End(null);
                        // Local scoring only checks for loud enough sound: 优 gives 80 and a
                        // correct read, anything else 20 and a wrong read.
                        RecognizeComplete(_localReadResult, _localReadResult == VoiceEvaluateResult.优 ? 80 : 20, _localReadResult == VoiceEvaluateResult.优 ? AsrResultType.识别正确 : AsrResultType.识别错误, null);
                    }
                    else
                    {
                        SendNotification("speechevalcmds_manual_stop");
                    }
                    SendNotification("audioplaymanagercmds_unpause_bgm");

                    // Only in the editor without cheat does the timeout itself answer -1, and only
                    // if nothing settled the attempt first.
                    if (Sys.Info.IsEditor && _spriteTrainCommonProxy.isCheat == false)
                    {
                        if (!_isWaitingAnswer || !_isReading) { return; }
                        HasRespond(-1);
                        _isWaitingAnswer = false;
                        _isReading = false;
                    }
                }, _recordTime, true);
            }
            else
            {
                // Without microphone permission the attempt counts as wrong at once.
                if (_isWaitingAnswer)
                {
                    HasRespond(-1);
                }
                _isWaitingAnswer = false;
            }
        }

        private void RecognizeComplete(VoiceEvaluateResult result, int score, AsrResultType type, string resultJson)
        {
            Log.Info("测评结果：" + result.ToString() + " 分数：" + score.ToString() + " - " + type.ToString());
            // Only the first result after a recording start counts.
            if (!_isReading) { return; }
            _isReading = false;
            if (_recognizeITimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_recognizeITimeHandler);
            }

            if (_isWaitingAnswer)
            {
                // Only the ASR type decides; grade and score are just logged. Local mode maps 优 to
                // 识别正确, so a loud enough recording is a correct answer.
                if (type == AsrResultType.识别正确)
                {
                    HasRespond(_spriteTrainCommonProxy.RightAnswerID);
                }
                else
                {
                    HasRespond(-1);
                }
            }
            _isWaitingAnswer = false;
        }

        private void RecognizeFail(int errorCode, string msg)
        {
            // Error code 0 is ignored; any other code answers -1 if an answer is pending.
            if (errorCode != 0)
            {
                _isReading = false;
                if (_recognizeITimeHandler != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_recognizeITimeHandler);
                }

                if (_isWaitingAnswer)
                {
                    HasRespond(-1);
                }
                _isWaitingAnswer = false;
            }
        }

        public IEnumerator PlayErrorAudioFeedback()
        {
            yield return null;
            _audioWidget.PlayReadErrorAudioFeedback(_currentWrongCount);
            if (_currentWrongCount == (int)WrongCountWithGuide.THIRD)
            {
                _isLastError = false;
            }
            else
            {
                _isLastError = true;
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it; the callback gets the local clip directly, or
        /// the speech-eval recording once fetched, and is skipped if the mediator was destroyed
        /// meanwhile.
        /// </summary>
        protected async void GetCurrentAsrRecord(Action<AudioClip> callback)
        {
            if (ChineseCharacterUtility.IsCloseSingsoundRead())
            {
                callback(_currentAudio);
            }
            else
            {
                AudioClip audioClip = await _speechEvalProxy.GetCurrentRecordAudio();
                if (Destroyed)
                {
                    return;
                }
                callback(audioClip);
            }
        }

        private void StartLocalRecord()
        {
            // Ends any previous recording and resets the result, so each attempt starts at Null.
            Microphone.End(null);
            _localReadResult = VoiceEvaluateResult.Null;
            // Default device, looping 5-second clip at 16000 Hz, longer than the 4-second
            // _recordTime window.
            _currentAudio = Microphone.Start(null, true, 5, 16000);
            StartCor("OnRecording", OnRecording());
        }

        IEnumerator OnRecording()
        {
            // Once any frame's peak exceeds 0.1 the result stays 优 until the next
            // StartLocalRecord; the loop ends when Microphone.End stops the device.
            while (Microphone.IsRecording(null))
            {
                if (LevelMax() > 0.1f)
                {
                    _localReadResult = VoiceEvaluateResult.优;
                }
                yield return null;
            }
        }

        float LevelMax()
        {
            float levelMax = 0f;
            float[] waveData = new float[128];
            // Reads the 128 samples ending one before the write position: at position 1000 the
            // window starts at 871 and covers 871 to 998. With fewer than 129 recorded samples, or
            // right after the looping clip wraps, the start is negative and 0 is returned.
            int micPosition = Microphone.GetPosition(null) - (128 + 1);
            if (micPosition < 0)
            {
                return 0f;
            }
            _currentAudio.GetData(waveData, micPosition);
            for (int i = 0; i < 128; i++)
            {
                // Keeps the peak absolute amplitude of the window, in the clip's -1 to 1 sample
                // range.
                float wavePeak = Mathf.Abs(waveData[i]);
                if (levelMax < wavePeak)
                {
                    levelMax = wavePeak;
                }
            }
            return levelMax;
        }
    }
}
