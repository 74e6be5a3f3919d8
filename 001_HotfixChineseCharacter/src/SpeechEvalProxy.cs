/*
 * Proxy registered under NAME that sits between the game and a SoundEvaluation set through
 * SetEvaluation. It loads the recorded file as an AudioClip and scales its volume so the loudest
 * sample reaches full scale, keeps a server file path, and holds a table of service error codes
 * with user messages. GetResult reads the overall score from an evaluation JSON result and grades
 * it against a pass threshold chosen by the child's reading level in GetTestingScore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class SpeechEvalProxy : BaseProxy
    {
        public const string NAME = "SpeechEvalProxy";

        /// <summary>
        /// Must be set before GetSoundPath or GetCurrentRecordAudio, which call it without a null
        /// check.
        /// </summary>
        private SoundEvaluation _soundEvaluation;

        public void SetEvaluation(SoundEvaluation eval)
        {
            _soundEvaluation = eval;
        }

        private string _serverFilePath;

        public string GetSoundPath()
        {
            return _soundEvaluation.GetSoundPath();
        }

        /// <summary>
        /// Returns null when the path is empty, the file is missing or conversion yields no clip.
        /// </summary>
        public async UniTask<AudioClip> GetCurrentRecordAudio()
        {
            var filePath = _soundEvaluation.GetSoundPath();
            Log.Info($"跟读===获取的到音频链接: {filePath}", Color.green);
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                var bytes = WavUtility.AudioBytesFormPath(filePath);
                var audio = WavUtility.ToAudioClip(bytes, 0, "wav");
                if (audio != null)
                {
                    // AudioClip可能(录音时感知周围环境, 播放会变得声音非常小)
                    float[] samples = new float[audio.samples * audio.channels];
                    audio.GetData(samples, 0);
                    // Loudest absolute sample value, used to work out the gain.
                    float max = WavUtility.GetMax(samples, 0, samples.Length);
                    // A peak of 0.25 gives a gain of 4; a silent clip with peak 0 is left as it
                    // is.
                    if (max > 0 && max < 1)
                    {
                        bytes = WavUtility.AdjustVolume(bytes, 1 / max);
                        // The clip is rebuilt from the adjusted bytes rather than scaled in place.
                        audio = WavUtility.ToAudioClip(bytes, 0, "wav");
                    }
                    return audio;
                }
            }

            await UniTask.Delay(1).SuppressCancellationThrow();
            return null;
        }


        public void SetFilePath(string path)
        {
            _serverFilePath = path;
        }

        public string GetServerFilePath()
        {
            return _serverFilePath;
        }

        /// <summary>
        /// Holds its previous value when a result has no overall field, so GetResult then grades
        /// the old score.
        /// </summary>
        private int _lastScore;

        /// <summary>
        /// Service error codes mapped to messages shown to the user; codes not listed have no
        /// entry.
        /// </summary>
        public Dictionary<int, string> errorMsgDic = new()
        {
            {
                17409, "连接服务器失败"
            },
            {
                17418, "连接服务器失败"
            },
            {
                17419, "连接服务器失败"
            },
            {
                17420, "连接服务器超时"
            },
            {
                17422, "发送录音数据失败"
            },
            {
                17417, "接收结果超时"
            },
            {
                20489, "麦克风没有访问权限"
            },
            {
                18433, "录音文件不存在"
            },
            {
                421, "参数为空或者过长"
            },
            {
                613, "secretId错误"
            },
            {
                19470, "语音分片失败"
            },
            {
                17219, "请求协议错误"
            },
            {
                40092, "音频时长超限"
            },
        };


        public SpeechEvalProxy() : base(NAME)
        {
            _serverFilePath = string.Empty;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 跟读是否评测通过(注意这里是跟读的判断逻辑)
        /// </summary>
        /// <param name="jsonObject"></param>
        /// <returns></returns>
        public VoiceEvaluateResult GetResult(BBJsonObject jsonObject)
        {
            // A string-valued object is parsed again as JSON; a missing "result" key throws, is
            // logged and gives VoiceEvaluateResult.Null.
            try
            {
                if (jsonObject != null && !jsonObject.IsDictionary)
                    jsonObject = BBJson.Deserialize(jsonObject.AsString());
                if (jsonObject != null && jsonObject.IsDictionary)
                {
                    var jsonResult = jsonObject.AsDictionary()["result"].AsDictionary();
                    if (jsonResult != null && jsonResult.ContainsKey("overall"))
                    {
                        _lastScore = jsonResult["overall"].AsInt();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return VoiceEvaluateResult.Null;
            }

            // A score equal to the threshold fails: at level 2, 80 gives 差 and 81 gives 优.
            if (_lastScore <= GetTestingScore())
            {
                return VoiceEvaluateResult.差;
            }

            return VoiceEvaluateResult.优;
        }

        /// <summary>
        /// Levels 0, 1 and 2 give 30, 50 or 60, and 80, with level 1 at 50 on Android; any other
        /// level keeps the default of 5.
        /// </summary>
        public int GetTestingScore()
        {
            var score = 5;
            var level = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").ReadingLevel;
            switch (level)
            {
                case 0:
                    score = 30;
                    break;
                case 1:
                    score = Sys.Info.IsAndroidPlatform ? 50 : 60;
                    break;
                case 2:
                    score = 80;
                    break;
            }

            return score;
        }

        public int GetScore()
        {
            return _lastScore;
        }
    }
}
