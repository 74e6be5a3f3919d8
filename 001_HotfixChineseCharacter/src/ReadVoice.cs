/*
 * Holds one read-aloud result: the reported character, its score and an audio URL. It is built
 * either from values or from a JSON dictionary.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class ReadVoice : IServerResult
    {
        /// <summary>
        /// 上报字符
        /// </summary>
        public string word;
        /// <summary>
        /// 分数
        /// </summary>
        public int score;
        /// <summary>
        /// 音频地址
        /// </summary>
        public string audioUrl;

        public ReadVoice(){ }
        
        
        public ReadVoice(string word, int score, string audioUrl)
        {
            this.word = word;
            this.score = score;
            this.audioUrl = audioUrl;
        }

        public ReadVoice(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // Only null is guarded. The input must already be a dictionary, and all three keys are
            // read without presence checks. ReportDataResult builds one of these per wordAudio
            // element.
            if (jsonObject == null) return;
            var result = jsonObject.AsDictionary();
            
            word = result["word"].AsString();
            score = result["score"].AsInt();
            audioUrl = result["audioUrl"].AsString();
        }
    }
}
