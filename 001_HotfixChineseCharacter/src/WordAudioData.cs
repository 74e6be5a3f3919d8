/*
 * Holds one follow-read recording: its audio URL, the word, a score and an audio timestamp.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 跟读录音数据
    /// </summary>
    public struct WordAudioData
    {
        public string AudioUrl;
        public string Word;
        public int Score;
        public int AudioTimestamp;
    }
}
