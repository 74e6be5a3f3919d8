/*
 * Sorts every word from the table word list into four lists: skipped, wrong, learned and
 * unlearned. It uses stored progress from the common-data and learning-data storage proxies, and
 * does all of this once, in the constructor. The checks run in a fixed order: skip wins over
 * wrong, and wrong wins over learned, so each word lands in exactly one list. SelectedWords is
 * created empty and is not filled here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainAutoProxy : BaseProxy
    {
        public const string NAME = "TrainAutoProxy";

        public int Max6LineSum { get; private set; }

        /// <summary>
        /// 所有的字
        /// </summary>
        public List<string> WordList { get; private set; }
        
        /// <summary>
        /// 跳过的字
        /// </summary>
        public List<string> SkipWords { get; private set; }
        
        /// <summary>
        /// 错误的字
        /// </summary>
        public List<string> WrongWords { get; private set; }
        
        /// <summary>
        /// 学过的但是没错过的字
        /// </summary>
        public List<string> LearnedWords { get; private set; }

        /// <summary>
        /// 已经选择的字
        /// </summary>
        public List<string> SelectedWords { get; private set; }
        
        /// <summary>
        /// 所有没学过的字
        /// </summary>
        public List<string> UnLearnedWords { get; private set; }

        /// <summary>
        /// The constructor fetches the table and storage proxies, so they must already be
        /// registered with AppCore.Facade when this proxy is constructed.
        /// </summary>
        public TrainAutoProxy() : base(NAME)
        {
            SetWordData();
        }
        
        #region Overridden
        
        protected override void OnRegistered(){}

        protected override void OnRemoved(){}

        #endregion

        private void SetWordData()
        {
            SelectedWords = new List<string>();
            UnLearnedWords = new List<string>();
            LearnedWords = new List<string>();
            WrongWords = new List<string>();
            SkipWords = new List<string>();
            
            WordList = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetWordList(null);
            
            // Float division keeps the remainder before rounding up. For example, 20 words gives
            // 20 / 6f = 3.33, which rounds to 4; an empty list gives 0.
            Max6LineSum = Mathf.CeilToInt(WordList.Count / 6f);
            
            var storageLearningData =
                AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME);
            StorageCommonDataProxy storageCommonData =
                AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            List<string> learnedWords = storageCommonData.LearnedWords;
            List<string> skipWordsList = storageCommonData.SkipWordsList;
            List<string> wrongWord = storageLearningData.GetAllWrongWord();
            
            // Each List.Contains call is a linear scan, so the cost grows with word count times
            // stored-list size. Because the branches are ordered, a word that is both skipped and
            // wrong ends up only in SkipWords.
            for (int i = 0; i < WordList.Count; i++)
            {
                if (skipWordsList.Contains(WordList[i]))
                {
                    SkipWords.Add(WordList[i]);
                }
                else if (wrongWord.Contains(WordList[i]))
                {
                    WrongWords.Add(WordList[i]);
                }
                else if (learnedWords.Contains(WordList[i]))
                {
                    LearnedWords.Add(WordList[i]);
                }
                else
                {
                    UnLearnedWords.Add(WordList[i]);
                }
            }
        }
    }
}
