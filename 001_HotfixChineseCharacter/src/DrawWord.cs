/*
 * Builds lists of distinct candidate words, usually with the correct word first, and tops them up
 * from wider and wider pools: recent lessons' words, then learned words, then the whole
 * WordLibrary table. Each filler draws entries from a working copy of its pool at random and
 * without replacement. It skips words already in the list, and in pinyin mode also any pinyin
 * already present. It stops when the list reaches sum or the pool runs out. Fillers append to a
 * list passed by ref, so callers chain them and check Count between calls. All fills share the
 * _tempWords buffer and the _index field, so two fills running on one instance at the same time
 * would overwrite each other's pool.
 */
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 文字抽取器
    /// </summary>
    public class DrawWord
    {
        /// <summary>
        /// 文字数据层
        /// </summary>
        private TableDataProxy _tableProxy;
        /// <summary>
        /// 随机索引
        /// </summary>
        private int _index;
        /// <summary>
        /// 临时集合
        /// </summary>
        private List<string> _tempWords = new List<string>();

        public DrawWord()
        {
            // Every word lookup in this class, including the pinyin and lesson of a word, goes
            // through this one table proxy.
            _tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
        }

        /// <summary>
        /// （图文）已学习且生字大于21之后的文字
        /// </summary>
        public List<string> GetSelectedWordsByLearned(string rightWord, int sum = 4, bool isPinyin = false)
        {
            // The fillers only append, so the correct word, when given, stays at index 0 of the
            // result.
            var words = new List<string>();
            if (rightWord != null)
            {
                words.Add(rightWord);
            }
            // The pinyin list records the pinyin of every chosen word, so no two options share a
            // pronunciation. The correct word's pinyin is seeded first, so no distractor can sound
            // like the answer.
            if (isPinyin)
            {
                var pinyins = new List<string>();
                if (rightWord != null)
                {
                    pinyins.Add(_tableProxy.GetWordData(rightWord).Pinyin);
                }
                // Learned words are tried first and the whole table tops up. Example: sum 4, with
                // the right word plus two usable learned words gives Count 3, so the table call
                // adds one more.
                FillWordList(sum, AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords, ref words, ref pinyins);
                if (words.Count < sum)
                {
                    FillWordList(sum, null, ref words, ref pinyins);
                }
            }
            else
            {
                // Passing false selects the plain FillWordList over learned words, with no
                // download check.
                FillWordListFromLearned(sum, false, ref words);
                if (words.Count < sum)
                {
                    FillWordList(sum, null, ref words);
                }
            }
            return words;
        }

        /// <summary>
        /// （图文）已学习最近5课的文字，生字大于21之前的正确文字
        /// </summary>
        public List<string> GetSelectedWordsBy5Recent(string rightWord, int sum = 4, bool isPinyin = false)
        {
            // Above the configured maxLesson, the recent-lesson pool is skipped and filling starts
            // from learned words.
            var isHighLevel = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId > AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
            var originalLessonWords = new List<string>();
            var words = new List<string>();
            if (rightWord != null)
            {
                words.Add(rightWord);
            }
            if (!isHighLevel)
            {
                var lesson = AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").LessonAccuracys;
                // Zero entries are removed so they do not count toward the five entries collected
                // below.
                lesson.RemoveAll(x => x == 0);
                int count = 0;
                //倒序取出5个课
                for (int i = lesson.Count - 1; i >= 0; i--)
                {
                    originalLessonWords.AddRange(_tableProxy.GetLessonWords(lesson[i]));
                    count++;
                    if (count >= 5)
                    {
                        break;
                    }
                }
            }
            if (isPinyin)
            {
                var pinyins = new List<string>();
                if (rightWord != null)
                {
                    pinyins.Add(_tableProxy.GetWordData(rightWord).Pinyin);
                }
                if (!isHighLevel)
                {
                    // The fallback order is recent-lesson words, then learned words, then the full
                    // table. Each later pool is used only while the list is still short.
                    FillWordList(sum, originalLessonWords, ref words, ref pinyins);
                }
                if (words.Count < sum)
                {
                    FillWordList(sum, AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords, ref words, ref pinyins);
                }
                if (words.Count < sum)
                {
                    FillWordList(sum, null, ref words, ref pinyins);
                }
            }
            else
            {
                if (!isHighLevel)
                {
                    FillWordList(sum, originalLessonWords, ref words);
                }
                if (words.Count < sum)
                {
                    FillWordListFromLearned(sum, false, ref words);
                }
                if (words.Count < sum)
                {
                    FillWordList(sum, null, ref words);
                }
            }
            return words;
        }

        /// <summary>
        /// （图文）整合包文字
        /// </summary>
        public void FillWordListFromPackage(int sum, ref List<string> words)
        {
            // Fills from the package word list, which is copied into a new list first, without any
            // pinyin check.
            FillWordList(sum, new List<string>(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetWordsInPackage()), ref words);
        }

        /// <summary>
        /// 从已学习的文字中获取
        /// </summary>
        public void FillWordListFromLearned(int sum, bool isDownload, ref List<string> words)
        {
            // The download variant accepts a learned word only if its lesson segment is already
            // downloaded.
            if (isDownload)
            {
                FillWordListByDownload(sum, AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords, ref words);
            }
            else
            {
                FillWordList(sum, AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords, ref words);
            }
        }

        /// <summary>
        /// 填充字词集合
        /// </summary>
        /// <param name="sum">填充数量</param>
        /// <param name="rangeWords">范围集合之内的文字，如果为null，则会从文字表里随机抽取</param>
        /// <param name="words">要填的集合，必须重之前清理</param>
        public void FillWordList(int sum, List<string> rangeWords, ref List<string> words)
        {
            if (words == null)
            {
                // Because words is passed by ref, the caller receives this new list when it passed
                // null.
                words = new List<string>();
            }
            if (rangeWords == null)
            {
                // The table rows are copied so each drawn row can be removed. Every row is then
                // considered at most once, and the loop ends when the table is used up, even if
                // sum was not reached.
                var wordTable = new List<WordLibrary>(Finder.All<WordLibrary>());
                while (wordTable.Count != 0)
                {
                    _index = UnityEngine.Random.Range(0, wordTable.Count);
                    // A word is added only if it is not already present, so repeated table words
                    // never produce duplicate options.
                    if (!words.Contains(wordTable[_index].WORD))
                    {
                        words.Add(wordTable[_index].WORD);
                    }
                    wordTable.RemoveAt(_index);
                    if (words.Count >= sum)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Copying into _tempWords leaves rangeWords untouched. Duplicates inside
                // rangeWords are harmless because of the Contains check.
                _tempWords.Clear();
                _tempWords.AddRange(rangeWords);

                while (_tempWords.Count != 0)
                {
                    _index = UnityEngine.Random.Range(0, _tempWords.Count);
                    if (!words.Contains(_tempWords[_index]))
                    {
                        words.Add(_tempWords[_index]);
                    }
                    _tempWords.RemoveAt(_index);
                    if (words.Count >= sum)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 填充字词集合,带回拼音
        /// </summary>
        /// <param name="sum">填充数量</param>
        /// <param name="rangeWords">范围集合之内的文字，如果为null，则会从文字表里随机抽取</param>
        /// <param name="words">要填的集合，必须重之前清理</param>
        public void FillWordList(int sum, List<string> rangeWords, ref List<string> words, ref List<string> pinyins)
        {
            if (words == null)
            {
                words = new List<string>();
            }
            if (pinyins == null)
            {
                pinyins = new List<string>();
            }
            WordLibrary data;
            if (rangeWords == null)
            {
                var wordTable = new List<WordLibrary>(Finder.All<WordLibrary>());
                while (wordTable.Count != 0)
                {
                    _index = UnityEngine.Random.Range(0, wordTable.Count);
                    data = wordTable[_index];
                    // A row is accepted only if both its word and its pinyin are new. A homophone
                    // of any chosen word is discarded even when the word itself differs.
                    if (!words.Contains(data.WORD) && !pinyins.Contains(data.Pinyin))
                    {
                        words.Add(data.WORD);
                        pinyins.Add(data.Pinyin);
                    }
                    wordTable.RemoveAt(_index);
                    if (words.Count >= sum)
                    {
                        break;
                    }
                }
            }
            else
            {
                _tempWords.Clear();
                _tempWords.AddRange(rangeWords);

                while (_tempWords.Count != 0)
                {
                    _index = UnityEngine.Random.Range(0, _tempWords.Count);
                    // Range words are resolved through the table proxy. Words with no table data
                    // are skipped, and the list stores data.WORD rather than the raw range string.
                    data = _tableProxy.GetWordData(_tempWords[_index]);
                    if (data != null)
                    {
                        if (!words.Contains(data.WORD) && !pinyins.Contains(data.Pinyin))
                        {
                            words.Add(data.WORD);
                            pinyins.Add(data.Pinyin);
                        }
                    }
                    _tempWords.RemoveAt(_index);
                    if (words.Count >= sum)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 填充下载课的字词集合
        /// </summary>
        /// <param name="sum">填充数量</param>
        /// <param name="rangeWords">范围集合之内的文字，如果为null，则会从文字表里随机抽取</param>
        /// <param name="words">要填的集合，必须重之前清理</param>
        public void FillWordListByDownload(int sum, List<string> rangeWords, ref List<string> words)
        {
            if (rangeWords == null)
            {
                // With a null range the method returns before the null check on words, so words
                // can still be null afterward.
                return;
            }
            if (words == null)
            {
                words = new List<string>();
            }
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            SegmentDownloadProxy downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _tempWords.Clear();
            _tempWords.AddRange(rangeWords);
            int count = 0;
            // Holds lessons whose segment was found missing, so later words from the same lesson
            // skip the download check.
            var missingLessons = new List<int>();
            while (_tempWords.Count != 0)
            {
                _index = UnityEngine.Random.Range(0, _tempWords.Count);
                WordLibrary data = _tableProxy.GetWordData(_tempWords[_index]);
                if (data != null && !words.Contains(data.WORD) && !missingLessons.Contains(data.Lesson))
                {
                    // The segment catalog name is derived from the word's lesson. Only words whose
                    // lesson segment the download proxy reports as present are accepted.
                    if (downloadProxy.CheckHasSegment(segmentProxy.GetLessonSegmentCatalogName(data.Lesson)))
                    {
                        words.Add(data.WORD);
                    }
                    else
                    {
                        missingLessons.Add(data.Lesson);
                    }
                }
                _tempWords.RemoveAt(_index);
                if (words.Count >= sum)
                {
                    break;
                }
                // Counts every draw, including rejected ones, and stops after 100. A large pool
                // can therefore end with fewer than sum words even when more would qualify.
                count++;
                if (count >= 100)
                {
                    break;
                }
            }
        }
    }
}
