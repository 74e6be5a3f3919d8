/*
 * Parses a report's wordAudio array into ReadVoice entries, one per element, in order.
 */
using System;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ReportDataResult : IServerResult
    {
        public ReadVoice[] wordAudio;
        /// <summary>
        /// The parameterless constructor starts with an empty array. With a null input, the JSON
        /// constructor leaves wordAudio null, because Format only logs and returns.
        /// </summary>
        public ReportDataResult(){
            wordAudio = Array.Empty<ReadVoice>();
        }
        
        public ReportDataResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                Log.Info("ReportDataResult: 数据为空无法解析");
                return;
            }
            
            var result = jsonObject.AsDictionary();
            var wordAudio1 = result["wordAudio"].AsArray();   //第一层的音频信息
            
            wordAudio = new ReadVoice[wordAudio1.Length];
            for (int i = 0; i < wordAudio1.Length; i++)
            {
                var read = new ReadVoice(wordAudio1[i]);
                wordAudio[i] = read;
            }
        }
    }
}
