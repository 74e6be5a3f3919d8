/*
 * Runs the read-aloud step by reacting to notifications about the rest switch, microphone
 * permission and speech evaluation, keeping flags in the shared ReadStepProxy and sending
 * follow-up notifications. For permission, CHECK_MICROPHONE_PERMISSION shows a prompt while
 * GameProxy's tip flag is unset, and the prompt's confirm and cancel notices lead to
 * AutoReQuestPermission or CancelRequestPermission. REQUEST_PERMISSION_RESULT then either starts
 * reading or reports that there is no permission. For speech, ON_RESULT queues a WordAudioData,
 * RESULT_FILENAME fills index 0 with the local file path and asks for an upload, and
 * UPLOAD_SUCCESS or UPLOAD_FAIL consume index 0. Because entries are matched only by queue
 * position, these events must arrive in that order for each recording. OnRegister must run before
 * any notice, because every handler reads _readStepProxy.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.CharacterLearning;
using PureMVC.Core;

namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public class ReadStepExtensionBlock : BlockMediator
    {
        public const string NAME = "ReadStepExtensionBlock";

        /// <summary>
        /// Set in OnRegister. It holds the step flags (IsShowStep, IsInReading, IsPausing,
        /// IsFollowReading) and gives access to the other proxies this mediator uses.
        /// </summary>
        private ReadStepProxy _readStepProxy;
        /// <summary>
        /// 等待后台上传后的wordaudiodatas
        /// </summary>
        private List<WordAudioData> _waittingWordAudioDatas = new List<WordAudioData>();
        private string _speechEvalBlock;

        public ReadStepExtensionBlock() : base(NAME)
        {
        }

        /// <summary>
        /// A notice listed here has an effect only if HandleNotices also has a case for it.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(ReadStepCmds.CLOSE_REST_SYS);
            notices.Add(ReadStepCmds.OPEN_REST_SYS);
            notices.Add(ReadStepCmds.PRECHECK);
            notices.Add(ReadStepCmds.CHECK_MICROPHONE_PERMISSION);
            notices.Add(AppCmd.REQUEST_PERMISSION_RESULT);
            notices.Add(AppCmd.SHOW_VERIFICATION);
            notices.Add(AppCmd.HIDE_VERIFICATION);
            //speechevalcmds
            notices.Add(SpeechEvalCmds.RESULT_FILENAME);
            notices.Add(SpeechEvalCmds.ON_END);
            notices.Add(SpeechEvalCmds.ON_RESULT);
            notices.Add(SpeechEvalCmds.UPLOAD_SUCCESS);
            notices.Add(SpeechEvalCmds.UPLOAD_FAIL);
            notices.Add(ReadStepCmds.AUTO_SEND_REQUEST_PERMISSION);
            notices.Add(ReadStepCmds.CANCEL_REQUEST_PERMISSION);
            notices.Add(ReadStepCmds.CLICK_READ_PERMISSION_TIP);
            notices.Add(ReadStepCmds.SHOW_READ_PERMISSION_SETTING);
            return notices;
        }

        /// <summary>
        /// Arguments are cast without checks, so senders must match these shapes. ON_RESULT needs
        /// at least four arguments: the score at index 1, the AsrResultType at index 2 and the JSON
        /// at index 3, with index 0 ignored. ON_END carries an int code and a string message.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case ReadStepCmds.CLOSE_REST_SYS:
                    // Turning the native rest switch off here is undone in OnRemoved, which turns
                    // it back on.
                    _readStepProxy.NativeProtocolProxy.SetRestSwitch(false);
                    break;    
                case ReadStepCmds.OPEN_REST_SYS:
                    _readStepProxy.NativeProtocolProxy.SetRestSwitch(true);
                    break;
                case ReadStepCmds.PRECHECK:
                    PreCheck();
                    break;
                case ReadStepCmds.CHECK_MICROPHONE_PERMISSION:
                    CheckMicrophonePermission();
                    break;
                case AppCmd.REQUEST_PERMISSION_RESULT:
                    RequestPermissionResult((bool)args[0]);
                    break;
                case SpeechEvalCmds.RESULT_FILENAME:
                    OnResultFileName((string)args[0]);
                    break;
                case SpeechEvalCmds.ON_END:
                    this.RecognizeFail((int)args[0],(string)args[1]);
                    break;
                case SpeechEvalCmds.ON_RESULT:
                    this.RecognizeComplete((int)args[1], (AsrResultType)args[2], (string) args[3]);
                    break;
                case SpeechEvalCmds.UPLOAD_SUCCESS:
                    UploadSuccess((BBJsonObject)args[0]);
                    break;
                case SpeechEvalCmds.UPLOAD_FAIL:
                    UploadFail();
                    break;
                case ReadStepCmds.AUTO_SEND_REQUEST_PERMISSION:
                    AutoReQuestPermission();
                    break;
                case ReadStepCmds.CANCEL_REQUEST_PERMISSION:
                    CancelRequestPermission();
                    break;
                case ReadStepCmds.CLICK_READ_PERMISSION_TIP:
                    ShowVerification();
                    break;
                case ReadStepCmds.SHOW_READ_PERMISSION_SETTING:
                    OpenReadPermissionSetting();
                    break;
                // The verification notices only record in the proxy whether the verification UI is
                // showing.
                case AppCmd.SHOW_VERIFICATION:
                    _readStepProxy.IsShowVerification = true;
                    break;
                case AppCmd.HIDE_VERIFICATION:
                    _readStepProxy.IsShowVerification = false;
                    break;
            }
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // Fetched after base registration. Every handler dereferences this field, so any
            // notice handled before registration would fail.
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>(ReadStepProxy.NAME);
        }

        /// <summary>
        /// Acts only when ConfigProxy.isTianMao is true and there is a network status other than 0
        /// or an offline resource. In that case it shows the same permission prompt, with the same
        /// confirm and cancel notices, as CheckMicrophonePermission. Otherwise it does nothing.
        /// </summary>
        private void PreCheck()
        {
            if (_readStepProxy.ConfigProxy.isTianMao)
            {
                if ((int)_readStepProxy.NetworkStatusProxy.CurrentStatus != 0 || _readStepProxy.NativeProtocolProxy.HasOffLineResource())
                {
                    AppCore.UI.Show(Main.UIs.WndSettingView,
                        "跟读汉字，需要<color=#EF9714>录音权限</color>哦。快去开启吧！",
                        ReadStepCmds.AUTO_SEND_REQUEST_PERMISSION,
                        ReadStepCmds.CANCEL_REQUEST_PERMISSION,
                        false,
                        "开启");
                }                
            }
        }
        /// <summary>
        /// Opens verification with SHOW_READ_PERMISSION_SETTING as the argument. This mediator
        /// handles that notice in OpenReadPermissionSetting.
        /// </summary>
        private void ShowVerification()
        {
            AppCore.Facade.SendNotification(AppCmd.OPEN_VERIFICATION, new object[] { ReadStepCmds.SHOW_READ_PERMISSION_SETTING });
        }

        /// <summary>
        /// Hides both read-permission info banners, the normal one and the premium one. If reading
        /// is in progress it records that the window was opened mid-read. It then sends
        /// AUTO_SEND_REQUEST_PERMISSION, which this mediator handles by requesting the permission.
        /// </summary>
        private void OpenReadPermissionSetting()
        {
            SendNotification(CharacterLearningCmds.HIDE_READ_PERMISSION_INFO);
            SendNotification(CharacterLearningPremiumCmds.HIDE_READ_PERMISSION_INFO);
            if (_readStepProxy.IsInReading)
            {
                _readStepProxy.IsOpenPermissionWindow = true;
            }
            SendNotification(ReadStepCmds.AUTO_SEND_REQUEST_PERMISSION);
        }

        /// <summary>
        /// 检查麦克风权限
        /// </summary>
        private void CheckMicrophonePermission()
        {
            XPI.Log.Info($"跟读====是否处于跟读步骤中：{_readStepProxy.IsShowStep}=========",
                Color.green);
            // Outside the read step the check is ignored, and the permission state is left
            // unchanged.
            if (!_readStepProxy.IsShowStep)
            {
                return;
            }
            // The prompt appears only while GameProxy's tip flag is false, and this branch sets
            // the flag. Setting IsAutoOpenPermissionWindow lets RequestPermissionResult act even
            // when reading has not started or is paused.
            if (!_readStepProxy.GameProxy.isReadPermissionTipShowed)
            {
                //先显示提示窗口
                _readStepProxy.IsAutoOpenPermissionWindow = true;
                _readStepProxy.GameProxy.isReadPermissionTipShowed = true;
                if (_readStepProxy.IsInReading)
                {
                    _readStepProxy.IsOpenPermissionWindow = true;
                }
                SendNotification(CharacterLearningCmds.HIDE_READ_PERMISSION_INFO);
                SendNotification(CharacterLearningPremiumCmds.HIDE_READ_PERMISSION_INFO);
                AppCore.UI.Show(Main.UIs.WndSettingView,
                    "跟读汉字，需要<color=#EF9714>录音权限</color>哦。快去开启吧！",
                    ReadStepCmds.AUTO_SEND_REQUEST_PERMISSION,
                    ReadStepCmds.CANCEL_REQUEST_PERMISSION,
                    false,
                    "开启");
            }
            else
            {
                //提示过但是没有授权还在发送检查权限
                _readStepProxy.IsWaitingCheckPermission = false;
                // An earlier prompt was already shown, so the user is not asked again. The state
                // becomes unapply and the step is told it cannot read.
                _readStepProxy.permissionState = (int)READSTEP_PERMISSION_STATE.unapply;
                SendNotification(ReadStepCmds.HAS_NO_PREMISSION_TO_READ_WORD);
            }
        }

        /// <summary>
        /// 自动重新请求权限
        /// </summary>
        private void AutoReQuestPermission()
        {
            Log.Warning($"跟读======开启录音权限：{_readStepProxy.PermissionProxy.microphonePermission}==={_readStepProxy.ConfigProxy.isTianMao}==");
            // The second flag passed with the microphone permission is true only outside the
            // TianMao configuration.
            SendNotification(AppCmd.REQUEST_PERMISSION, _readStepProxy.PermissionProxy.microphonePermission,
                !_readStepProxy.ConfigProxy.isTianMao,true);
        }

        private void CancelRequestPermission()
        {
            var permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME);
            var cameraPermission = permissionProxy.microphonePermission;
            // Reports the cancelled request to the permission-check flow, passing the microphone
            // permission as the only argument.
            SendNotification(PermissionCheckCmds.CANCEL_PERMISSION_SET, new object[] { cameraPermission });
        }

        private void RequestPermissionResult(bool isHasPermission)
        {
            XPI.Log.Info($"跟读====RequestPermissionResult===={isHasPermission}===IsShowStep:{_readStepProxy.IsShowStep}"+
                         $"===IsInReading:{_readStepProxy.IsInReading}===IsPausing：{_readStepProxy.IsPausing}==IsAutoOpenPermissionWindow：{_readStepProxy.IsAutoOpenPermissionWindow}",
                Color.green);
            _readStepProxy.IsWaitingCheckPermission = false;
            // The outcome is stored before the IsShowStep check, so the permission state is kept
            // even when the step is not showing.
            _readStepProxy.permissionState = isHasPermission ? (int)READSTEP_PERMISSION_STATE.apply : (int)READSTEP_PERMISSION_STATE.unapply;

            if (!_readStepProxy.IsShowStep)
            {
                return;
            }
            // A denial shows the read-permission info banners only when the proxy's
            // IsShowPermissionTip allows it, and this happens regardless of the gating below.
            if (!isHasPermission && _readStepProxy.IsShowPermissionTip())
            {
                SendNotification(LearningSettingCmds.HIDE_TIP);
                SendNotification(CharacterLearningCmds.SHOW_READ_PERMISSION_INFO);
                SendNotification(CharacterLearningPremiumCmds.SHOW_READ_PERMISSION_INFO);
            }
            // When the prompt was not opened automatically, the result is acted on only while
            // reading and not paused. An automatically opened prompt clears its flag and always
            // goes on.
            if (!_readStepProxy.IsAutoOpenPermissionWindow)
            {
                if (!_readStepProxy.IsInReading || _readStepProxy.IsPausing)
                {
                    return;
                }
            }
            else
            {
                _readStepProxy.IsAutoOpenPermissionWindow = false;
            }
            if (isHasPermission)
            {
                // Permission alone is not enough. Reading is refused if singsound reading is
                // closed, or if the network status is 0 with no offline resource. For example,
                // status 0 with an offline resource present still reaches START_TALK_AND_READ.
                if (ChineseCharacterUtility.IsCloseSingsoundRead() || ((int)_readStepProxy.NetworkStatusProxy.CurrentStatus == 0 && !_readStepProxy.NativeProtocolProxy.HasOffLineResource()))
                {
                    SendNotification(AppCmd.SHOW_SIMPLE_TOAST,"网络中断，请检查网络稍后再试");
                    SendNotification(ReadStepCmds.HAS_NO_PREMISSION_TO_READ_WORD);
                    return;
                }
                //有权限，修复跟读时不能录音问题
                Audio.Voice.StopAll();
                SendNotification(ReadStepCmds.START_TALK_AND_READ);
            }
            else
            {
                SendNotification(ReadStepCmds.HAS_NO_PREMISSION_TO_READ_WORD);
            }
        }
        
        private void OnResultFileName(string str)
        {
            XPI.Log.Info($"跟读====OnResultFileName===={str}==={_readStepProxy.IsShowStep}:t=={_readStepProxy.IsPausing}:f",
                Color.green);
            // Both early returns leave the queue untouched.
            if (_readStepProxy.GameProxy.isFromConnectCourse)
            {
                XPI.Log.Info("幼小衔接不需要上报语料");
                return;
            }
            if (!_readStepProxy.GameProxy.IsLoginBaby())
            {
                XPI.Log.Info("未登录不需要上报语料");
                return;
            }
            // While the step is active and not paused, the file path belongs to index 0. Otherwise
            // index 0 is discarded, so paused or hidden recordings are never uploaded.
            if (_readStepProxy.IsShowStep && !_readStepProxy.IsPausing)
            {
                if (_waittingWordAudioDatas.Count == 0)
                {
                    XPI.Log.Error("返回本地文件路径时_waittingWordAudioDatas.Count == 0");
                    return;
                } 
                WordAudioData data = _waittingWordAudioDatas[0];
                 // Index 0 is replaced with a new WordAudioData that keeps the word, score and
                 // timestamp and takes the local path as AudioUrl.
                 _waittingWordAudioDatas[0] = new WordAudioData{
                    AudioUrl = str,
                    Word = data.Word,
                    Score = data.Score,
                    AudioTimestamp = data.AudioTimestamp
                };
                 
                // The entry stays queued after the upload request. An upload result is what
                // removes it.
                SendNotification("speechevalcmds_upload_file", _waittingWordAudioDatas[0].Word, _waittingWordAudioDatas[0].AudioUrl);
            }
            else if (_waittingWordAudioDatas.Count > 0)
            {
                _waittingWordAudioDatas.RemoveAt(0);
            }
        }

        private void UploadFail()
        {
            Log.Info("跟读=======UploadFail======",Color.green);
            // Drops index 0 without posting anything. This needs a queued entry, since RemoveAt(0)
            // on an empty list throws ArgumentOutOfRangeException.
            _waittingWordAudioDatas.RemoveAt(0);            
        }
        
        private void UploadSuccess(BBJsonObject result)
        {
            Log.Info("跟读=======UploadSuccess======",Color.green);
            GetServerFilePathCallback(result);
        }

        /// <summary>
        /// Only the score is used from the result. When the step is showing and not paused,
        /// recognition ends and an entry with an empty URL is queued for the current Character. In
        /// every other case recognition is stopped and IsFollowReading is reset.
        /// </summary>
        private void RecognizeComplete(int score,AsrResultType type,string resultJson)
        {
            SendNotification(ReadStepCmds.HIDE_PROGRESS);
            XPI.Log.Info("跟读==RecognizeComplete====IsShowStep:" + _readStepProxy.IsShowStep + "===IsPausing:" + _readStepProxy.IsPausing +
                         "=====IsFollowReading:" + _readStepProxy.IsFollowReading,Color.green);
            if (_readStepProxy.IsShowStep)
            {
                if (_readStepProxy.IsPausing)
                {
                    StopCurrentResult(true);
                }
                else
                {
                    RecognizeEnd(score);
                    WordAudioData data = new WordAudioData
                    {
                        AudioUrl = "",
                        Word = _readStepProxy.Character,
                        Score = score,
                        AudioTimestamp = ChineseCharacterUtility.GetCurrentDateTimeInt()
                    };
                    // Queued even when RecognizeEnd sent no READ_WORD_END, so every completed,
                    // unpaused result waits for a file name.
                    _waittingWordAudioDatas.Add(data);
                } 
            }
            else
            {
                StopCurrentResult(true);
            }
        }

        private void RecognizeFail(int errorCode,string msg)
        {
            XPI.Log.Info($"跟读=======RecognizeFail======{errorCode}", Color.green);
            SendNotification(ReadStepCmds.HIDE_PROGRESS);
            // Code 0 only hides the progress. A nonzero code forces a skip unless Unity's
            // Time.timeScale is 0, meaning game time is frozen.
            if (errorCode != 0)
            {
                //只有识别错误停止识别
                if (Time.timeScale != 0)
                {
                    SendNotification(ReadStepCmds.FORCE_SKIP);
                }
            }
        }

        /// <summary>
        /// Each call consumes exactly one queued entry. Success removes index 0 after posting,
        /// every logged failure falls through to the RemoveAt at the end, and exceptions remove it
        /// in the catch block.
        /// </summary>
        private void GetServerFilePathCallback(BBJsonObject bJsonObject)
        {
            if (_waittingWordAudioDatas.Count == 0)
            {
                XPI.Log.Info("解析_waittingWordAudioDatas.Count==0",Color.red);
                return;
            }
            try
            {
                if (bJsonObject != null)
                {
                    var dataJson = BBJson.Deserialize(bJsonObject.AsString());
                    if (dataJson != null && dataJson.IsDictionary)
                    {
                        var dataDic = dataJson.AsDictionary();
                        WordAudioData data = _waittingWordAudioDatas[0];
                        // The key is the first character's code as at least four uppercase hex
                        // digits. For example, the word "一" (U+4E00) gives "HZ_Record_4E00". An
                        // empty Word throws here and ends in the catch block.
                        string wordKey = String.Format("HZ_Record_{0:X4}", (int)data.Word[0]);
                        if (dataDic != null && dataDic.ContainsKey(wordKey))
                        {
                            var wordDic = dataDic[wordKey].AsDictionary();
                            if (wordDic != null && wordDic.ContainsKey("url"))
                            {
                                if (wordDic.ContainsKey("isSuccess"))
                                {
                                    // The upload counts only when the entry for that word has both
                                    // "url" and "isSuccess", with "isSuccess" true.
                                    if (wordDic["isSuccess"].AsBool())
                                    {
                                        // The URL is set on the local data that is passed to
                                        // PostResultJsonData, and index 0 is removed right after.
                                        data.AudioUrl = wordDic["url"].AsString();
                                        PostResultJsonData(data);
                                        _waittingWordAudioDatas.RemoveAt(0);
                                        return;
                                    }
                                    else
                                    {
                                        Debug.LogError("isSuccess失败");
                                    }
                                }
                                else
                                {
                                    Debug.LogError("wordDic没有isSuccess");
                                }
                            }
                            else
                            {
                                if (wordDic != null) Debug.LogError("wordDic没有url");
                                else Debug.LogError("wordDic为空");
                            }
                        }
                        else
                        {
                            if (dataDic != null) Debug.LogError("dataDic没有" + wordKey);
                            else Debug.LogError("dataDic为空");
                        }
                    }
                    else
                    {
                        if (dataJson != null)
                        {
                            Debug.LogError(String.Format("dataJson是否是字典:{0}",dataJson.IsDictionary));
                        }
                        else
                        {
                            Debug.LogError("dataJson为空");
                        }
                    }
                }
                else
                {
                    Debug.LogError("传进来的bJsonObject为空");
                }
                _waittingWordAudioDatas.RemoveAt(0);
            }
            catch (Exception e)
            {
                _waittingWordAudioDatas.RemoveAt(0);
                Debug.LogException(e);
            }
        }

        private void PostResultJsonData(WordAudioData data)
        {
            // Login is checked again when posting, not only when the file name arrived.
            if (!_readStepProxy.GameProxy.IsLoginBaby())
            {
                return;
            }
            //跟读上传新协议
            UploadVoiceEvaluationData uploadVoiceEvaluationData = new UploadVoiceEvaluationData();
            uploadVoiceEvaluationData.babyID = _readStepProxy.GameProxy.ChooseBabyId;
            // Each message carries exactly one recording for the chosen baby.
            uploadVoiceEvaluationData.wordAudioDatas = new[] { data };
            // The success callback does nothing. Errors are only logged, and nothing is retried or
            // re-queued.
            _readStepProxy.NetworkMessageProxy.SendGameMessage(uploadVoiceEvaluationData, (result) =>
            {
            }, delegate (string code, string msg)
            {
                Log.Info(code);
                Log.Info(msg);
            });
        }

        //暂停或者弹窗的时候停止识别
        private void StopCurrentResult(bool isResetReading = true)
        {
            // The manual stop is always sent. Follow-read state is touched only when
            // IsFollowReading is true, and the flag is cleared only when isResetReading is true;
            // both callers shown pass true.
            SendNotification("speechevalcmds_manual_stop");
            if (_readStepProxy.IsFollowReading)
            {
                if(isResetReading)_readStepProxy.IsFollowReading = false;
                SendNotification(ReadStepCmds.INTERRUPT_TWEEN_COROUTINE);
            }
        }

        /// <summary>
        /// Like StopCurrentResult, but it also sends READ_WORD_END with the score. This happens
        /// only if follow-reading was still active and the step is showing, so a late result
        /// produces no READ_WORD_END.
        /// </summary>
        private void RecognizeEnd(int score)
        {
            SendNotification("speechevalcmds_manual_stop");
            if (_readStepProxy.IsFollowReading)
            {
                if(_readStepProxy.IsFollowReading)_readStepProxy.IsFollowReading = false;
                SendNotification(ReadStepCmds.INTERRUPT_TWEEN_COROUTINE);
                if (_readStepProxy.IsShowStep)
                {
                    SendNotification(ReadStepCmds.READ_WORD_END,score);
                }
            }
        }

        protected override void OnRemoved()
        {
            // Turns the rest switch back on before base removal, so closing the step never leaves
            // it off.
            _readStepProxy.NativeProtocolProxy.SetRestSwitch(true);
            base.OnRemoved();
        }

        public override List<IProxy> RegisterProxies()
        {
            // This mediator registers no proxies of its own and reuses ReadStepProxy from the
            // facade.
            List<IProxy> protoList = new List<IProxy>();
            return protoList;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Stays null and is returned as null, since no command types are added between the
            // markers.
            Dictionary<string, Type> ret = null;
            /********协议请加在这里begin**********/
            /********协议请加在这里end*************/
            return ret;
        }
    }
}
