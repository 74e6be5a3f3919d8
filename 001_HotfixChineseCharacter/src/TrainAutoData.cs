/*
 * Holds one auto-selected training round: items whose word arrays SetData fills, a cursor over
 * those items, and the result of each answered question. Callers fill autoTrainingItems first and
 * then call SetData. For each item they read GetCurrentItem, report every answer through
 * FinishQuestion and advance with FinishItem. GetRightSum and WrongWords then summarize the
 * answers collected so far.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class TrainAutoData
    {
        public List<TrainAutoItemData> autoTrainingItems;
        /// <summary>
        /// Gets one entry per FinishQuestion call, in call order; the getter creates the list on
        /// first use, so readers never get null.
        /// </summary>
        private List<bool> _isWordRights;

        public List<bool> IsWordRights
        { 
            get
            { 
                if (_isWordRights == null) _isWordRights = new();
                return _isWordRights;
            }
        }

        /// <summary>
        /// Words answered wrong at least once, each stored a single time however often it was
        /// missed.
        /// </summary>
        private List<string> _wrongWords;
        public List<string> WrongWords 
        { 
            get
            { 
                if (_wrongWords == null) _wrongWords = new();
                return _wrongWords;
            }
        }

        /// <summary>
        /// Position of the current item in autoTrainingItems; only FinishItem moves it, and nothing
        /// here moves it back.
        /// </summary>
        int _index;

        public TrainAutoData() {
            autoTrainingItems = new();
            _isWordRights = new();
            _wrongWords = new();
            _index = 0;
        }


        /// <summary>
        /// Counts the true entries; e.g. [true, false, true] gives 2, and an empty list gives 0.
        /// </summary>
        public int GetRightSum()
        {
            if (_isWordRights == null || _isWordRights.Count == 0)
                return 0;
            int res = 0;
            for (int i = 0; i < _isWordRights.Count; i++)
            {
                if (_isWordRights[i])
                {
                    res++;
                }
            }
            return res;
        }



        /// <summary>
        /// Total number of word slots across all items, skipping items whose words array is null;
        /// e.g. arrays of length 2 and 3 give 5.
        /// </summary>
        public int GetWordSum()
        {
            if (autoTrainingItems == null || autoTrainingItems.Count == 0)
                return 0;
            int res = 0;
            for (int i = 0; i < autoTrainingItems.Count; i++)
            {
                if(autoTrainingItems[i].words != null)
                    res += autoTrainingItems[i].words.Length;
            }
            return res;
        }

        /// <summary>
        /// Fits the given words to the slot count and writes them into the items' arrays in item
        /// order. The caller's list itself is reordered and resized, not copied.
        /// </summary>
        public void SetData(List<string> words)
        {
            if (words == null || words.Count == 0)
                return;
            if (autoTrainingItems == null || autoTrainingItems.Count == 0)
                return;

            words.OutOfOrder();
            int count = GetWordSum();
            // Too few words: repeats from the front. With 3 words and 5 slots, words[0] and
            // words[1] are appended; the list grows while it is read, so wordIndex stays in range.
            if (words.Count < count)
            {
                int addDelCount = count - words.Count;
                int wordIndex = 0;
                for (int i = 0; i < addDelCount; i++)
                {
                    words.Add(words[wordIndex]);
                    wordIndex++;
                }
            }
            else if (words.Count > count)
            {
                // Too many words: drops random entries until exactly count remain; the int
                // overload of Random.Range excludes its upper bound, so each index is valid.
                int addDelCount = words.Count - count;
                for (int i = 0; i < addDelCount; i++)
                {
                    words.RemoveAt(Random.Range(0, words.Count));
                }
            }

            // nextWord runs across all items, so the second item continues where the first one
            // stopped.
            int nextWord = 0;
            for (int i = 0; i < autoTrainingItems.Count; i++)
            {
                for (int j = 0; j < autoTrainingItems[i].words.Length; j++)
                {
                    if (nextWord < words.Count)
                    {
                        autoTrainingItems[i].words[j] = words[nextWord];
                        nextWord++;
                    }
                    else
                    {
                        // Reached only if the list is shorter than the slot count; it repeats the
                        // last word. With a non-empty list nextWord is at least 1, so nextWord-1 stays in
                        // range.
                        autoTrainingItems[i].words[j] = words[nextWord-1];
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns null once FinishItem has moved past the last item, so null also marks that every
        /// item is finished.
        /// </summary>
        public TrainAutoItemData GetCurrentItem()
        {
            if (autoTrainingItems == null || autoTrainingItems.Count == 0)
                return null;
            if (_index < autoTrainingItems.Count)
                return autoTrainingItems[_index];
            return null;
        }
        /// <summary>
        /// Every call adds one right/wrong entry; a wrong word goes into WrongWords only if it is
        /// not already there.
        /// </summary>
        public void FinishQuestion(string word,bool isRight)
        {
            if (_isWordRights == null)
                _isWordRights = new();
            _isWordRights.Add(isRight);
            if (_wrongWords == null)
                _wrongWords = new();
            if (!isRight && !_wrongWords.Contains(word))
            {
                _wrongWords.Add(word);
            }
        }

        public void FinishItem() {
            _index++;
        }

        /// <summary>
        /// True until the first FinishItem call.
        /// </summary>
        public bool IsFirstItem()
        {
            return _index == 0;
        }

    }
}
