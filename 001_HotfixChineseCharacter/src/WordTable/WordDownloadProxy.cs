/*
 * Tracks per-word download progress in a dictionary keyed by the word. The dictionary is created
 * only in OnRegistered, so every method here needs the proxy registered first. Callers write
 * progress with SetDownloadValue and read it with GetDownloadValue. They drop words with
 * RemoveWord or ClearDownload, and check whether anything is still tracked with
 * IsWordDownloadStateNone.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WordDownloadProxy : BaseProxy
    {
        public const string NAME = "WordDownloadProxy";

        /// <summary>
        /// 单字下载进度缓存
        /// </summary>
        private Dictionary<string, float> _wordDownloadState;

        public WordDownloadProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            _wordDownloadState = new Dictionary<string, float>();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 判断是否字卡下载过程完全为不在处理状态
        /// </summary>
        /// <returns></returns>
        public bool IsWordDownloadStateNone()
        {
            // A word stored at 1 (finished) still counts as tracked, so this is true only after
            // every word has been removed or cleared.
            return _wordDownloadState.Count == 0;
        }

        /// <summary>
        /// 根据字获取字卡下载状态（-1 未知 0 失败 0-1 下载进度 1 下载完成）
        /// </summary>
        public float GetDownloadValue(string word)
        {
            if (_wordDownloadState.ContainsKey(word))
            {
                return _wordDownloadState[word];
            }

            // -1 marks a word that was never set or was already removed. It cannot be confused
            // with 0 (failed) or a 0–1 progress value.
            return -1;
        }

        public void RemoveWord(string word)
        {
            if (_wordDownloadState.ContainsKey(word))
            {
                _wordDownloadState.Remove(word);
            }
        }

        public void ClearDownload()
        {
            _wordDownloadState.Clear();
        }

        public void SetDownloadValue(string word, float value)
        {
            // Indexer assignment adds a new word or overwrites the old value, so repeated progress
            // updates for the same word never throw.
            _wordDownloadState[word] = value;
        }
    }
}
