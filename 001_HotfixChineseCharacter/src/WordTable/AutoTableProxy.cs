/*
 * Holds the word lists a word-table session works from: the full table plus the skipped, wrong,
 * learned, unlearned and selected subsets. Each setter replaces its list wholesale and keeps the
 * caller's reference rather than a copy, so later edits by the caller show through here. The
 * registration hooks are empty, so every list stays null until its setter runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class AutoTableProxy : BaseProxy
    {
        public const string NAME = "AutoTableProxy";

        public int Max6LineSum { get; private set; }

        /// <summary>
        /// 字表缓存数据
        /// </summary>
        public List<string> WordList { get; private set; }

        /// <summary>
        ///自播跳字缓存的跳过的字
        /// </summary>
        public List<string> SkipWords { get; private set; }

        /// <summary>
        /// 错字
        /// </summary>
        public List<string> WrongWords { get; private set; }

        /// <summary>
        /// 已学会
        /// </summary>
        public List<string> LearnedWords { get; private set; }

        /// <summary>
        /// 已选择
        /// </summary>
        public List<string> SelectedWords { get; private set; }

        /// <summary>
        /// 未学会
        /// </summary>
        public List<string> UnLearnedWords { get; private set; }

        public AutoTableProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void SetWordList(List<string> words)
        {
            WordList = words;
            // Rounding up makes a partial last row count as a row. For example, 13 words give 13 /
            // 6f ≈ 2.17, which becomes 3. Dividing by 6f keeps the fraction that integer division
            // would drop. The words argument must not be null, because Count is read here.
            Max6LineSum = Mathf.CeilToInt(WordList.Count / 6f);
        }

        public void SetSkipWords(List<string> words)
        {
            SkipWords = words;
        }

        public void SetWrongWords(List<string> words)
        {
            WrongWords = words;
        }

        public void SetLearnedWords(List<string> words)
        {
            LearnedWords = words;
        }

        public void SetUnLearnedWords(List<string> words)
        {
            UnLearnedWords = words;
        }

        public void SetSelectedWords(List<string> words)
        {
            SelectedWords = words;
        }
    }
}
