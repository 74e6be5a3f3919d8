/*
 * Connects the app's PureMVC notifications to a native speech-evaluation engine that scores single
 * Chinese words. Incoming notices start or stop an evaluation, upload a recorded file, or toggle
 * the parent-center flag. OnRegistered creates the SoundEvaluation, hands it to SpeechEvalProxy
 * and registers native callback handlers; OnRemoved unregisters the same handlers before releasing
 * the engine. Native callbacks for ready, begin, timeout, result, end, error, file name and upload
 * are turned back into speechevalcmds_* notifications. _isReady and _isProcessing gate
 * ManualStart, and _isOpenParentCenter silences upload results while the parent center is open.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Product;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{ 
    public class SpeechEvalBlock : BlockMediator
    {
        public const string NAME = "SpeechEvalBlock";
        /// <summary>
        /// Engine instance created in OnRegistered and shared with SpeechEvalProxy, then released
        /// and set to null in OnRemoved; the callbacks reach it through ?. for that reason.
        /// </summary>
        SoundEvaluation _soundEvaluation;
        private SpeechEvalProxy _speechEvalProxy;
        private NativeProtocolProxy _protocolProxy;
        private ComUtilityPorxy _utilityPorxy;
        /// <summary>
        /// Set when ManualStart launches an evaluation and cleared by ManualStop or by OnEnd
        /// (except for code 70012); while it is set, further start requests are ignored.
        /// </summary>
        bool _isProcessing;
        /// <summary>
        /// Set by the native ready callback and never cleared here; until it is set, ManualStart
        /// re-runs Init and reports a failure instead of recording.
        /// </summary>
        bool _isReady;
        string _currentWord;
        /// <summary>
        /// Set on entering the parent center and cleared on exit or forced logout;
        /// UploadFileCallback drops every upload result while it is set.
        /// </summary>
        bool _isOpenParentCenter;

        /// <summary>
        /// The same key is passed to UploadFile and to CheckUploadFileCallback, so the callback is
        /// matched against this block's upload request.
        /// </summary>
        private string _callbackKey = "HZRecordData";

        public SpeechEvalBlock() : base(NAME)
        {


        }

        /// <summary>
        /// OnRegistered later fetches a proxy of this type from the facade under the name
        /// "SpeechEvalProxy".
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new SpeechEvalProxy());
            return list;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null, not an empty dictionary, because this block registers no commands.
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>()
            {
                ("speechevalcmds_manual_stop"),
                ("speechevalcmds_manual_start"),
                ("speechevalcmds_upload_file"),
                ("appcmd_enter_parent_center"),
                ("appcmd_exit_parent_center"),
                ("appcmd_force_logout"),
            };
            return list;
        }

        /// <summary>
        /// The start notice needs the word in args[0], and the upload notice needs the word in
        /// args[0] and the local audio path in args[1]; missing arguments throw, and names not
        /// listed are ignored.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                
                case("speechevalcmds_manual_stop"):
                    XPI.Log.Info("manualstop!!!!!!!", Color.green);
                    ManualStop();
                    return;  
                case ("speechevalcmds_manual_start"):
                {
                    string word = args[0].ToString();
                    ManualStart(word);
                    return;
                }
                case ("speechevalcmds_upload_file"):
                {
                    string word = args[0].ToString();
                    string audioUrl = args[1].ToString();
                    UploadAsrAudioFile(word, audioUrl);
                    return;
                }
                case ("appcmd_enter_parent_center"):
                {
                    _isOpenParentCenter = true;
                    return;
                }
                case ("appcmd_exit_parent_center"):
                case ("appcmd_force_logout"):
                {
                    _isOpenParentCenter = false;
                    return;
                }
                default:
                    
                    return;
            }
        }

        /// <summary>
        /// The engine must exist before SetEvaluation and Init use it; Init runs last, so every
        /// handler is already in place when initialization begins.
        /// </summary>
        protected override void OnRegistered()
        {
            _soundEvaluation = new SoundEvaluation();
            _speechEvalProxy = AppCore.Facade.GetProxy<SpeechEvalProxy>("SpeechEvalProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
            _speechEvalProxy.SetEvaluation(_soundEvaluation);
            NativeCallbackInterface.RegisterHandler("SOUNDEVALUATION_CALLBACK_ONREADY", OnReady);
            NativeCallbackInterface.RegisterHandler("SOUNDEVALUATION_CALLBACK_ONBEGIN", OnBegin);
            NativeCallbackInterface.RegisterHandler("SOUNDEVALUATION_CALLBACK_ONRECORDLENGTHOUT", OnRecordTimeOut);
            NativeCallbackInterface.RegisterHandler(("SOUNDEVALUATION_CALLBACK_ONRESULT"), OnResult);
            NativeCallbackInterface.RegisterHandler(("SOUNDEVALUATION_CALLBACK_ONEND"), OnEnd);
            NativeCallbackInterface.RegisterHandler(("SOUNDEVALUATION_CALLBACK_ONAUDIOERROR"), OnError);
            NativeCallbackInterface.RegisterHandler(("SOUNDEVALUATION_CALLBACK_REQUESTPERMISSION"),
                OnRecordPermissionCallback);
            NativeCallbackInterface.RegisterHandler(("SOUNDEVALUATION_CALLBACK_ONRESULTFILENAME"),
                OnResultFileName);
            NativeCallbackInterface.RegisterHandler("UploadFileCallback", UploadFileCallback);
            Init();
        }

        /// <summary>
        /// Unregisters the same nine handlers that OnRegistered added, then releases the engine.
        /// </summary>
        protected override void OnRemoved()
        {
            NativeCallbackInterface.UnRegisterHandler("SOUNDEVALUATION_CALLBACK_ONREADY", OnReady);
            NativeCallbackInterface.UnRegisterHandler("SOUNDEVALUATION_CALLBACK_ONBEGIN", OnBegin);
            NativeCallbackInterface.UnRegisterHandler("SOUNDEVALUATION_CALLBACK_ONRECORDLENGTHOUT", OnRecordTimeOut);
            NativeCallbackInterface.UnRegisterHandler(("SOUNDEVALUATION_CALLBACK_ONRESULT"), OnResult);
            NativeCallbackInterface.UnRegisterHandler(("SOUNDEVALUATION_CALLBACK_ONEND"), OnEnd);
            NativeCallbackInterface.UnRegisterHandler(("SOUNDEVALUATION_CALLBACK_ONAUDIOERROR"), OnError);
            NativeCallbackInterface.UnRegisterHandler(("SOUNDEVALUATION_CALLBACK_REQUESTPERMISSION"),
                OnRecordPermissionCallback);
            NativeCallbackInterface.UnRegisterHandler(("SOUNDEVALUATION_CALLBACK_ONRESULTFILENAME"),
                OnResultFileName);
            NativeCallbackInterface.UnRegisterHandler("UploadFileCallback", UploadFileCallback);
            _soundEvaluation.Release();
            _soundEvaluation = null;
        }

        void OnReady(BBJsonObject jsonObject)
        {
            _isReady = true;
            _soundEvaluation?.SetIsReady();
        }

        void OnBegin(BBJsonObject jsonObject)
        {
            XPI.Log.Info("跟读===speechEvalBlock===OnBegin===", UnityEngine.Color.red);
            SendNotification("speechevalcmds_onbegin");
        }
        /// <summary>
        /// Reports a 差 result with score 0 and type 识别错误; it does not clear _isProcessing, which is
        /// left to OnEnd or ManualStop.
        /// </summary>
        void OnRecordTimeOut(BBJsonObject jsonObject)
        {
            XPI.Log.Error($"bblog 语音识别超时结束");
            SendNotification("speechevalcmds_onresult",VoiceEvaluateResult.差, 0,AsrResultType.识别错误,"超时失败");
        }

        /// <summary>
        /// The proxy grades the raw JSON; 差 is sent as 识别错误 and any other grade as 识别正确, together
        /// with the proxy's score and the raw JSON text.
        /// </summary>
        void OnResult(BBJsonObject jsonObject)
        {
            _soundEvaluation?.Stop();
            XPI.Log.Info("语音识别结果：" + jsonObject.AsString());
            var result = _speechEvalProxy.GetResult(jsonObject);
            XPI.Log.Info($"跟读=====OnResult=：{result}===", UnityEngine.Color.green);
            if (result == VoiceEvaluateResult.差)
            {
                SendNotification("speechevalcmds_onresult", result, _speechEvalProxy.GetScore(),AsrResultType.识别错误,jsonObject.AsString());
            }
            else
            {
                SendNotification("speechevalcmds_onresult", result, _speechEvalProxy.GetScore(),AsrResultType.识别正确,jsonObject.AsString());
            }
        }
        /// <summary>
        /// The payload may arrive as a JSON string, so it is parsed again. If the result is not a
        /// dictionary or lacks a key, code stays 999 and msg keeps the default text. Example:
        /// {"code":0} stops the engine, clears _isProcessing, shows no toast and sends onend(0,
        /// msg); {"code":123} with no entry in errorMsgDic also shows an internal-error toast and
        /// reports "123" to SharjahEventProxy.
        /// </summary>
        void OnEnd(BBJsonObject jsonObject)
        {
            XPI.Log.Info("bblog 测试结束：" + jsonObject.AsString());
            if (!jsonObject.IsDictionary)
            {
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }

            var code = 999;
            var msg = "应用层返回错误的json信息";
            if (jsonObject is not null && jsonObject.IsDictionary)
            {
                var endDic = jsonObject.AsDictionary();
                code = (endDic.ContainsKey("code")) ? endDic["code"].AsInt() : 999;
                msg = (endDic.ContainsKey("msg")) ? endDic["msg"].AsString() : "应用层返回错误的json信息";
            }
            if (code == 70012)
            {
                //【频繁开启和关闭测评】手动取消统计时会有延迟回调过来，同时xpi会弹出提示，无需业务层手动关闭
                XPI.Log.Info($"频繁开启和关闭评测, 直接过", UnityEngine.Color.green);
                // Returning here leaves _isProcessing and the engine untouched, so the evaluation
                // still running is not marked finished.
                return;
            }
            _soundEvaluation?.Stop();
            _isProcessing = false;
            // Codes found in errorMsgDic show their mapped message. Any other nonzero code,
            // including the default 999, shows a generic toast and is also reported as a read
            // error.
            if (code != 0)
            {
                if (_speechEvalProxy.errorMsgDic.ContainsKey(code))
                {
                    SendNotification("appcmd_skip_show_toast" ,$"测评失败，{_speechEvalProxy.errorMsgDic[code]}");
                }
                else
                {
                    SendNotification("appcmd_skip_show_toast",$"测评内部错误：" + code.ToString());
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendReadErrors(code.ToString());
                }
            }

            // Sent for every code except 70012, including success (0) and the parse-failure
            // default 999.
            SendNotification("speechevalcmds_onend",code,msg);
        }

        void OnError(BBJsonObject jsonObject)
        {
            _soundEvaluation?.EvaluaError();
        }
        
        /// <summary>
        /// The proxy keeps the file path, and listeners receive the same name through the
        /// notification.
        /// </summary>
        void OnResultFileName(BBJsonObject jsonObject)
        {
            string fileName = jsonObject.AsString();
            XPI.Log.Info("跟读===SpeechEval=== OnResultFileName: " + fileName, UnityEngine.Color.green);
            _speechEvalProxy.SetFilePath(fileName);
            SendNotification("speechevalcmds_result_file_name",fileName);
        }

        void OnRecordPermissionCallback(BBJsonObject jsonObject)
        {
            
        }
  
        /// <summary>
        /// Builds the user key from the baby id: an id of 42 gives "chinese_characters_42", and an
        /// empty string gives "chinese_characters_guest".
        /// </summary>
        void Init()
        {
            var babyId = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").BabyId.ToString();
            if (string.IsNullOrEmpty(babyId))
            {
                babyId = $"chinese_characters_guest";
            }
            else
            {
                babyId = $"chinese_characters_{babyId}";
            }
            
            // Both branches pass identical arguments, so as written the platform check does not
            // change the call.
            if (XPI.Sys.Info.IsAndroidPlatform)
            {
                _soundEvaluation.Initialize(true, XPI.Sys.Info.IsDebugBuild, 3, babyId, true, 5000, 500, true, false, 5000, 5000, 16000,2,1);
            }
            else
            {
                _soundEvaluation.Initialize(true, XPI.Sys.Info.IsDebugBuild, 3, babyId, true, 5000, 500, true, false, 5000, 5000, 16000,2,1);
            }
        }

        /// <summary>
        /// Stops the engine only while an evaluation is running; otherwise the notice has no
        /// effect.
        /// </summary>
        void ManualStop()
        {
            if (_isProcessing)
            {
                _soundEvaluation.Stop();
                _isProcessing = false;
            }
        }

        /// <summary>
        /// _currentWord is overwritten even when an evaluation is already running and this call
        /// returns early.
        /// </summary>
        void ManualStart(string word)
        {
            _currentWord = word;
            if (_isProcessing)
            {
                return;
            }
            XPI.Log.Info($"跟读=====ManualStart===={_isReady}:f", UnityEngine.Color.green);

            // When the engine is not ready, Init is retried and the caller at once receives a 差
            // result with score 0, followed by onend with code 0 and 初始化失败. _isProcessing stays
            // false, so the next start tries again.
            if (!_isReady)
            {
                //重新初始化
                Init();              
                SendNotification("speechevalcmds_onresult",VoiceEvaluateResult.差, 0,AsrResultType.识别错误,"初始化失败");
                SendNotification("speechevalcmds_onend",0,"初始化失败");
                XPI.Log.Info($"跟读=====SpeechEvalCmds.ON_RESULT====差，识别错误", UnityEngine.Color.green);

            }
            else
            {
              
                XPI.Log.Info($"跟读=====ManualStart====_isProcessing：{_isProcessing}", UnityEngine.Color.green);
                _isProcessing = true;
                _soundEvaluation.Start(EvalType.ChineseWord, word);
            }
        }
        
        /// <summary>
        /// 上传录音文件
        /// </summary>
        void UploadAsrAudioFile(string word, string audioUrl)
        {
            // Describes the single file entry: its local path and the WAV media type.
            Dictionary<string, object> uploadFileData = new Dictionary<string, object>();
            uploadFileData["filePath"] = audioUrl;
            uploadFileData["mediaType"] = "audio/x-wav";

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The key comes from the first character's UTF-16 code as four uppercase hex digits,
            // for example "人" (U+4EBA) gives HZ_Record_4EBA. A longer word is keyed only by its
            // first character, and an empty word throws.
            string fileName = $"HZ_Record_{(int)word[0]:X4}";
            parameters[fileName] = uploadFileData;
            
            _protocolProxy.UploadFile(parameters, _callbackKey);
        }

        /// <summary>
        /// A null payload is passed to CheckUploadFileCallback unchanged. A failed check is dropped
        /// silently; a passing check with null data sends upload_fail, and otherwise upload_success
        /// carries the data.
        /// </summary>
        private void UploadFileCallback(BBJsonObject jsonObject)
        {
            XPI.Log.Info("bblog + UploadFileCallback:" + _isOpenParentCenter + " - " + jsonObject?.AsString());
            // 打开家长中心时，不统计
            if (_isOpenParentCenter)
            {
                return;
            }
            if (jsonObject is not null && !jsonObject.IsDictionary)
            {
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            var (success, data) = _utilityPorxy.CheckUploadFileCallback(jsonObject, _callbackKey);
            if (!success)
            {
                return;
            }
            if (data is null)
            {
                SendNotification("speechevalcmds_upload_fail");
            }
            else
            {
                SendNotification("speechevalcmds_upload_success",data);
            }
        }
    }
}
