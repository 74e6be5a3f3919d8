using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SkipTable
{
    /// <summary>
    /// State of the skip table page while it is open: the edited skip list beside the saved one,
    /// the learned and wrong words that colour the cells, the table's layout figures, and the
    /// rows sorted by where they sit against the visible range.
    /// </summary>
    public class SkipTableProxy : BaseProxy
    {
        public const string NAME = "SkipTableProxy";

        /// <summary>
        /// The skip list being edited; the saved one is kept apart so the edits can be undone.
        /// </summary>
        public List<string> SkipWordList { get; private set; } = new List<string>();
        public List<string> learnedWordsList = new List<string>();
        public List<string> wrongWordsList = new List<string>();

        /// <summary>
        /// Filled by IsChangeSkipTable: the words added to and removed from the saved list.
        /// </summary>
        public List<string> addwords = new List<string>();
        public List<string> deletewords = new List<string>();

        public bool isVip;
        public bool isParentCenter;
        public bool hasChangeTable;

        /// <summary>
        /// Drag-select: point 1 is where the drag began, point 2 the cell it has reached, both as
        /// (line, place in line). isSlidableAdd says whether the drag adds skips or removes them.
        /// </summary>
        public bool IsSlidableChoice;
        public bool isSlidableAdd;
        public Vector2 slidablePoint1;
        public Vector2 slidablePoint2;

        public ScrollRect contentScrollRect;

        /// <summary>
        /// Layout: lines and chapters in the sheets, the line and chapter-header heights, and how
        /// many rows and chapter headers the page pools (a recycled one jumps by that many).
        /// </summary>
        public int maxLine;
        public int maxChapter;
        public float itemHeight;
        public float chapterLinrHeight;
        public int itemPreSum;
        public int itemChapterPreSum;
        /// <summary>
        /// Cells a line in the skipped list: its pool of 81 cells is nine lines of nine.
        /// </summary>
        public int lineWordSum = 9;

        public List<Transform> InRangeItems { get; } = new List<Transform>();
        public List<Transform> OnUpRangeItems { get; } = new List<Transform>();
        public List<Transform> OnDownRangeItems { get; } = new List<Transform>();

        private readonly List<string> _originSkipWords = new List<string>();

        public SkipTableProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            var lines = Finder.All<SkipTableLine>();
            var chapters = Finder.All<Hotfix.ChineseCharacter.Table.SkipTableChapter>();
            maxLine = lines.Count;
            maxChapter = chapters.Count;
            // Lines of one chapter follow each other by one line height, so the smallest gap
            // between two lines is that height; the first line sits one header below its chapter.
            itemHeight = 0;
            for (int i = 1; i < lines.Count; i++)
            {
                float gap = Mathf.Abs(lines[i].PosY - lines[i - 1].PosY);
                if (gap > 0 && (itemHeight == 0 || gap < itemHeight))
                {
                    itemHeight = gap;
                }
            }
            chapterLinrHeight = lines.Count > 0 && chapters.Count > 0 ? Mathf.Abs(lines[0].PosY - chapters[0].PosY) : 0;
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Reloads the saved skip list and the learned and wrong words of the chosen baby.
        /// </summary>
        public void SetWord()
        {
            var commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            var learningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME);
            _originSkipWords.Clear();
            _originSkipWords.AddRange(commonDataProxy.SkipWordsList);
            learnedWordsList.Clear();
            learnedWordsList.AddRange(commonDataProxy.LearnedWords);
            wrongWordsList.Clear();
            wrongWordsList.AddRange(learningDataProxy.GetAllWrongWord());
            learnedWordsList.RemoveAll(x => wrongWordsList.Contains(x));
            ResetSkipWordList();
        }

        /// <summary>
        /// Drops every edit: the list becomes the saved one again.
        /// </summary>
        public void ResetSkipWordList()
        {
            SkipWordList.Clear();
            SkipWordList.AddRange(_originSkipWords);
            addwords.Clear();
            deletewords.Clear();
        }

        /// <summary>
        /// Compares the edited list with the saved one and keeps the difference in addwords and
        /// deletewords.
        /// </summary>
        public bool IsChangeSkipTable()
        {
            addwords.Clear();
            deletewords.Clear();
            for (int i = 0; i < SkipWordList.Count; i++)
            {
                if (!_originSkipWords.Contains(SkipWordList[i]))
                {
                    addwords.Add(SkipWordList[i]);
                }
            }
            for (int i = 0; i < _originSkipWords.Count; i++)
            {
                if (!SkipWordList.Contains(_originSkipWords[i]))
                {
                    deletewords.Add(_originSkipWords[i]);
                }
            }
            return addwords.Count > 0 || deletewords.Count > 0;
        }

        /// <summary>
        /// Menu, refresh and back wait while a drag-select is running.
        /// </summary>
        public bool CanClick()
        {
            return !IsSlidableChoice;
        }

        /// <summary>
        /// Loads the pronunciation catalog when that segment is on the device, so tapped words can
        /// be read aloud.
        /// </summary>
        public async void CheckPronunciationSeg()
        {
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            if (segmentDownloadProxy.CheckNeedUpdateSegment(segmentProxy.pronunciation, false))
            {
                return;
            }
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                .LoadSegmentCatalog(segmentProxy.pronunciation, ProjectID.WordAsset);
        }

        public void AddInRangeItems(Transform item)
        {
            MoveItem(item, InRangeItems);
        }

        public void AddOnUpRangeItems(Transform item)
        {
            MoveItem(item, OnUpRangeItems);
        }

        public void AddOnDownRangeItems(Transform item)
        {
            MoveItem(item, OnDownRangeItems);
        }

        private void MoveItem(Transform item, List<Transform> target)
        {
            InRangeItems.Remove(item);
            OnUpRangeItems.Remove(item);
            OnDownRangeItems.Remove(item);
            target.Add(item);
        }
    }
}
