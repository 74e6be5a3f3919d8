/*
 * Wraps a native speech evaluation service whose calls all go through Request.OpenProtocol with
 * "soundevaluation/..." paths. Three flags guard the calls: Initialize sets the initialized flag
 * once its protocol call succeeds, SetIsReady is called from outside once the service is ready,
 * and Start, Stop, Cancel and EvaluaError toggle the evaluating flag. CheckInit gates most calls
 * and returns false in the editor, so those calls do nothing there. Release resets all three flags
 * so Initialize can run again.
 */
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;
using XPI;


/// <summary>
/// Each value maps to a two-letter core type string in GetCoreType.
/// </summary>
public enum EvalType
{
    /// <summary> 单个汉字 </summary>
    ChineseWord,

    /// <summary> 一句话 </summary>
    ChineseSentence,

    /// <summary> 英文单词 </summary>
    EnglishWord,

    /// <summary> 英文句子 </summary>
    EnglishSentence
}

namespace Hotfix.ChineseCharacter
{
    public class SoundEvaluation
    {
        private bool _isInited;
        private bool _isReady;
        private bool _isEvaluating;
        
        public void SetIsReady()
        {         
            _isReady = true;
        }

        /// <summary>
        /// Clears the evaluating flag without sending stop or cancel to the service.
        /// </summary>
        public void EvaluaError()
        {
            _isEvaluating = false;
        }


        /// <summary>
        /// A repeat call after success does nothing; if the protocol call fails the flag stays
        /// false and a later call retries. Only the log switch is sent as 1 or 0; the other bools
        /// go as bools, keyed by the anonymous object's property names.
        /// </summary>
        public void Initialize(bool isLogEnable,bool isOutputLog = false,int logLevel = 3, string userId = "guest", bool isOpenVAD = false, int frontVADTime = 2000,
            int backVADTime = 2000, bool isOpenVolume = true, bool isOpenRealTimeMode = false, int serverTimeout = 5000, int connectTimeout = 5000, int sampleRate = 16000,
            int sampleBytes = 2, int channel = 1)
        {
            if (_isInited) return;
            var logEnable = isLogEnable ? 1 : 0;
            var param = new
            {
                userId, logEnable, logLevel, isOutputLog, isOpenVAD, frontVADTime, backVADTime, isOpenVolume, isOpenRealTimeMode, serverTimeout, connectTimeout, sampleRate, sampleBytes, channel
            };
            var (success, returnValue) = Request.OpenProtocol("soundevaluation/init", param);
            if (!success) return;
        

            _isInited = true;
        }

        /// <summary>
        /// When initialized but not ready it logs a warning yet returns true, so guarded calls
        /// still go through.
        /// </summary>
        private bool CheckInit()
        {
            if (Sys.Info.IsEditor) return false;
            if (!_isInited)
            {
                Log.Info("必须先初始化SpeechEval!", Color.red);
                return false;
            }

            if (!_isReady)
            {
                Log.Info("SpeechEval尚未初始化成功!", Color.red);
                return true;
            }

            return true;
        }

        public bool IsAvailable
        {
            get
            {
                // Skips the native query only when both flags are false; otherwise the answer
                // needs a successful call and a true, non-null value.
                if (!_isInited && !_isReady) return false;
                var (success, returnValue) = Request.OpenProtocol("soundevaluation/isEnable");
                return success && returnValue != null && returnValue.AsBool();
            }
        }

        public bool IsEvaluating
        {
            get
            {
                if (!CheckInit()) return false;
                return _isEvaluating;
            }
        }

      
        

      
        /// <summary>
        /// Most bools go as 1 or 0 but outputPhones is sent as a bool; phones is added only when
        /// non-empty, and the reference audio URL and compare flag only together when a URL is
        /// given.
        /// </summary>
        public void Start(EvalType evalType, string refText, int rank = 100, bool symbol = false,
            float precision = 1f, float rateScale = 1f, int typeThreshold = 4, bool phdet = false,
            bool feedback = false, bool syllable = false, bool syldet = false, string phones = null, bool outputPhones = false,int enableCompareAudio =0,string stdAudioUrl = null)
        {
            if (!CheckInit()) return;

            Dictionary<string, object> param = new Dictionary<string, object>
            {
                { "coreType", GetCoreType(evalType) },
                { "refText", refText },
                { "rank", rank },
                { "symbol", symbol ? 1 : 0 },
                { "precision", precision },
                { "rateScale", rateScale },
                { "typeThres", typeThreshold },
                { "phdet", phdet ? 1 : 0 },
                { "feedback", feedback ? 1 : 0 },
                { "syllable", syllable ? 1 : 0 },
                { "syldet", syldet ? 1 : 0 },
            };
            if (!string.IsNullOrEmpty(phones))
            {
                param.Add("phones",phones);
            }
            param.Add("outputPhones",outputPhones);
            if (!string.IsNullOrEmpty(stdAudioUrl))
            {
                param.Add("std_audio_url",stdAudioUrl);
                param.Add("enableCompareAudio",enableCompareAudio);
            }
                
            Request.OpenProtocol("soundevaluation/start", param);
            
            // Set whatever the protocol call returns, so Stop and Cancel will send their request
            // afterwards.
            _isEvaluating = true;
            
        }

        public string GetCoreType(EvalType t)
        {
            switch (t)
            {
                case EvalType.ChineseSentence:
                    return "cs";
                case EvalType.ChineseWord:
                    return "cw";
                case EvalType.EnglishSentence:
                    return "es";
                case EvalType.EnglishWord:
                    return "ew";
                default:
                    // Reached only for a value outside the four defined members.
                    throw new System.ArgumentException("wtf?");
            }
        }
        /// <summary>
        /// Stop and Cancel send their request only while evaluating and both clear the flag.
        /// </summary>
        public void Stop()
        {
            if (!CheckInit()) return;
            if (_isEvaluating)
            {
                Request.OpenProtocol("soundevaluation/stop");
                _isEvaluating = false;
            }
        }

        public void Cancel()
        {
            if (!CheckInit()) return;
            if (_isEvaluating)
            {
                Request.OpenProtocol("soundevaluation/cancel");
                _isEvaluating = false;
            }
        }

        /// <summary>
        /// Not guarded by CheckInit; returns an empty string when the call fails or returns
        /// nothing.
        /// </summary>
        public string GetSoundPath()
        {
            string returnStr = "";
            var (success, returnValue) = Request.OpenProtocol("soundevaluation/getSoundPath");
            if (success && returnValue != null)
            {
                returnStr =  returnValue.AsString();
            }
            return returnStr;
        }

        public void PlaybackSpeech(System.Action onComplete)
        {
            if (!CheckInit()) return;
            Request.OpenProtocol("soundevaluation/playBack");
        }

        public void StopPlaybackSpeech()
        {
            if (!CheckInit()) return;
            Request.OpenProtocol("soundevaluation/stopPlayBack");
        }



        /// <summary>
        /// Runs only when CheckInit passes, so in the editor or before Initialize the flags are
        /// left as they are.
        /// </summary>
        public void Release()
        {
            if (!CheckInit()) return;
            Request.OpenProtocol("soundevaluation/release");
            _isInited = false;
            _isReady = false;
            _isEvaluating = false;
        }
    }
}
