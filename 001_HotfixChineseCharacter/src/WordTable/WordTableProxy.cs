using System;
using System.Collections.Generic;
using System.Linq;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.WordTable
{
    /// <summary>
    /// Central state for the word chart: the grade classification cache, TV click gating and click
    /// debouncing.
    /// </summary>
    public class WordTableProxy : BaseProxy
    {
        public const string NAME = "WordTableProxy";
        public readonly string tvName = "WordTable";

        public bool isTV;
        public bool isVip;
        public bool isDownloading;
        public GradeType currentGrade;
        public WordTablePageType currentPageType = WordTablePageType.字表;
        public string autoWord; //自播的字
        public GradeType studyingGradeType;
        public string studyingWord; // 当前正在学习的字

        public List<string> learnedWordsList = new List<string>();
        public List<string> wrongWordsList = new List<string>();
        public List<string> unLearnedWordsList = new List<string>();
        public List<string> skipWordList = new List<string>();
        public List<string> freeWords = new List<string>();

        private Dictionary<GradeType, GradeWord> _gradeWordDic = new Dictionary<GradeType, GradeWord>();

        private float _clickTime;

        private bool _isNeedShowDownloadAllTips;

        private bool _isCanClickOnTV = true; // TV设备上能否点击

        public WordTableProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            isVip = AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsVip();
            isTV = ChineseCharacterUtility.IsTV();
            var num = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetFreeMaxCheckpointNum();
            for (var i = 1; i <= num; i++)
            {
                // Free words are the words of lessons 1 through the free checkpoint count,
                // collected once at registration.
                freeWords.AddRange(AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLesson(i).Words);
            }
        }

        protected override void OnRemoved()
        {
        }

        public enum WordTablePageType
        {
            字表,
            跳字表,
            自选复习,
            错字练习
        }

        public void OpenMask()
        {
            if (isTV)
            {
                // On TV the mask also blocks remote-control clicks until CloseMask runs, so every
                // OpenMask needs a matching CloseMask.
                _isCanClickOnTV = false;
            }

            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
        }

        public void CloseMask()
        {
            if (isTV)
            {
                _isCanClickOnTV = true;
            }

            AppCore.Facade.SendNotification("appcmd_close_mask_ui");
        }

        public bool IsCanClickOnTV()
        {
            // 总开关不支持点击
            if (isTV)
            {
                if (!_isCanClickOnTV)
                {
                    return false;
                }

                // 单字介绍页打开状态下不可点击
                if (AppCore.UI.IsShowing(UIs.WndWtStudyPage)) return false;
            }

            return true;
        }

        public void SetNeedShowDownloadAllTips(bool isNeedShow)
        {
            _isNeedShowDownloadAllTips = isNeedShow;
        }

        public bool CheckNeedShowDownloadAllTips()
        {
            return _isNeedShowDownloadAllTips;
        }

        public bool IsInClickTime(float durTime)
        {
            // Returns true and restarts the window only when durTime seconds have passed since the
            // last accepted click; rejected clicks do not extend the window.
            if (UnityEngine.Time.realtimeSinceStartup - _clickTime < durTime)
            {
                return false;
            }

            _clickTime = UnityEngine.Time.realtimeSinceStartup;
            return true;
        }

        /// <summary>
        /// Rebuilds the source lists and empties the grade cache, so GetGradeWord reclassifies from
        /// fresh data. Precedence: skipped beats wrong, and wrong beats learned.
        /// </summary>
        public void SetWordList()
        {
            learnedWordsList.Clear();
            wrongWordsList.Clear();
            unLearnedWordsList.Clear();
            skipWordList.Clear();
            _gradeWordDic.Clear();
            var wordTableEntity = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
            var commonDataEntity = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            skipWordList.AddRange(commonDataEntity.SkipWordsList);
            wrongWordsList.AddRange(wordTableEntity.GetAllWrongWord());
            learnedWordsList.AddRange(commonDataEntity.LearnedWords);
            // 学会的字表过滤（学会字表中不包含错字和跳过的字）
            if (wrongWordsList.Count > 0)
            {
                // A word marked wrong is removed from learned even if it was learned earlier.
                learnedWordsList.RemoveAll(x => wrongWordsList.Contains(x));
            }

            if (skipWordList.Count > 0)
            {
                learnedWordsList.RemoveAll(x => skipWordList.Contains(x));
                wrongWordsList.RemoveAll(x => skipWordList.Contains(x));
            }
        }

        /// <summary>
        /// 创建每个年级的分类
        /// </summary>
        public void SetGradeWordDic()
        {
            for (var i = GradeType.识字启蒙; i <= GradeType.识字拓展; i++)
            {
                GetGradeWord(i);
            }
        }

        /// <summary>
        /// Classification per character follows this order: learned, then wrong, then skipped,
        /// otherwise unlearned. Results are cached until SetWordList clears them.
        /// </summary>
        public GradeWord GetGradeWord(GradeType grade)
        {
            // 0 识字测试使用
            if (grade == GradeType.识字启蒙)
            {
                // Grade 0 is used by the literacy test and always gets a fresh, empty, uncached
                // result.
                return new GradeWord();
            }

            if (_gradeWordDic == null)
            {
                _gradeWordDic = new Dictionary<GradeType, GradeWord>();
            }
            else if (_gradeWordDic.ContainsKey(grade))
            {
                return _gradeWordDic[grade];
            }

            var result = new GradeWord();
            var stageWordsNumLimit = Finder.Get<StageWordsNumLimit>((int)grade);
            // allSum is the length of the Words field, while classification iterates
            // GetWords(grade), so the two counts can differ.
            result.allSum = stageWordsNumLimit.Words.Length;
            var words = stageWordsNumLimit.GetWords((int)grade).ToCharArray();
            for (int i = 0; i < words.Length; i++)
            {
                var word = words[i].ToString();
                if (learnedWordsList.Contains(word))
                {
                    result.learnedWords.Add(word);
                    continue;
                }

                if (wrongWordsList.Contains(word))
                {
                    result.wrongWords.Add(word);
                    continue;
                }

                if (skipWordList.Contains(word))
                {
                    result.skipWords.Add(word);
                    continue;
                }

                result.unLearnedWords.Add(word);
            }

            _gradeWordDic.Add(grade, result);
            return result;
        }

        /// <summary>
        /// Flattens the cached per-grade classification back into the proxy lists in grade order.
        /// It must run after SetWordList, otherwise GetGradeWord may serve stale cache entries.
        /// </summary>
        public void SetWordOrderList()
        {
            learnedWordsList.Clear();
            wrongWordsList.Clear();
            unLearnedWordsList.Clear();
            skipWordList.Clear();
            for (var i = GradeType.识字启蒙; i <= GradeType.识字拓展; i++)
            {
                learnedWordsList.AddRange(GetGradeWord(i).learnedWords);
                wrongWordsList.AddRange(GetGradeWord(i).wrongWords);
                unLearnedWordsList.AddRange(GetGradeWord(i).unLearnedWords);
                skipWordList.AddRange(GetGradeWord(i).skipWords);
            }
        }

        /// <summary>
        /// 获取需排除的训练片段和字片段
        /// </summary>
        /// <param name="items">训练项</param>
        /// <param name="words">字</param>
        /// <param name="isContainLearnedWords">是否包含已学字片段</param>
        public List<string> GetExclusiveExerciseSegs(List<TrainingItemType> items, List<string> words,
            bool isContainLearnedWords = true)
        {
            var list = new List<string>();
            var proxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            list.AddRange(proxy.GetSpriteTrainSegmentName(items.ToArray()));
            list.AddRange(proxy.GetWordSegmentName(words.ToArray(), false));
            if (isContainLearnedWords)
            {
                list.AddRange(proxy.GetWordSegmentName(AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords.ToArray(), false));
            }

            return list;
        }
    }

    public class GradeWord
    {
        public int allSum;

        public List<string> learnedWords;
        public List<string> wrongWords;
        public List<string> unLearnedWords;
        public List<string> skipWords;

        public GradeWord()
        {
            allSum = 0;
            learnedWords = new List<string>();
            wrongWords = new List<string>();
            unLearnedWords = new List<string>();
            skipWords = new List<string>();
        }
    }
}
