/*
 * Lays out one row of up to six words in a recycled, scrolling word table. Rows are linked through
 * lastLine and nextLine. When a scroll callback finds this row on screen, it may refill a
 * neighbour row with the adjacent row number and move it one item height above or below. Data
 * comes from the proxy's word list for the selected WordType. Init must run before Refresh or the
 * scroll callback, because both read _proxy and the content bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class AutoTableWordLineWidget : BaseWidget
    {
        /// <summary>
        /// Neighbouring rows in the chain; a scrolled-away row can be reused through these links.
        /// </summary>
        public AutoTableWordLineWidget lastLine;
        public AutoTableWordLineWidget nextLine;
        public AutoTableWordWidget[] words;
        public int index;

        private AutoTableProxy _proxy;
        private Transform _contentUpperPos;
        private Transform _contentBottomPos;
        /// <summary>
        /// Vertical distance between rows; it becomes the offset when a neighbour row is
        /// repositioned.
        /// </summary>
        private float _itemHeight = 0;
        /// <summary>
        /// Scratch offset vector: only y is ever set, so x and z stay zero and rows keep their
        /// column.
        /// </summary>
        private Vector3 _addPos = Vector3.zero;
        /// <summary>
        /// Row numbers that the neighbours should show, kept in step with index by Refresh.
        /// </summary>
        private int _lastIndex;
        private int _nextIndex;
        public RectTransform rect;

        private TMP_Text _courseIndex;
        private Transform _upperPos;
        private Transform _bottomPos;
        protected override void Initialize()
        {
            // Creates one word widget per child of "Words", so the row's capacity follows the
            // prefab.
            Transform wordsTrans = FindObject("Words", transform).transform;
            words = new AutoTableWordWidget[wordsTrans.childCount];
            for (int i = 0; i < wordsTrans.childCount; i++)
            {
                words[i] = AddWidget<AutoTableWordWidget>(wordsTrans.GetChild(i));
            }
        }
        public void Init(AutoTableProxy proxy, Transform contentUpperPos, Transform contentBottomPos, float itemHeight)
        {
            _proxy = proxy;
            _contentUpperPos = contentUpperPos;
            _contentBottomPos = contentBottomPos;
            _itemHeight = itemHeight;
        }

        public void SetWordStyle(WordStyle style)
        {
            for (int i = 0; i < this.words.Length; i++)
            {
                this.words[i].SetStyle(style);
            }
        }

        List<string> _wordStrList = new List<string>();
        /// <summary>
        /// Row numbers are 1-based: row 3 takes entries 12 to 17 of the chosen list. Entries past
        /// the end of the list are skipped, so the last row may be short.
        /// </summary>
        public void Refresh(int divitionIdex, WordType type)
        {
            index = divitionIdex;
            _lastIndex = index - 1;
            _nextIndex = index + 1;
            _wordStrList.Clear();
            if (type == WordType.全部)
            {
                // Unlike the other types, WordType.全部 reads from WordList.
                for (int i = 0; i < 6; i++)
                {
                    if ((index - 1) * 6 + i < _proxy.WordList.Count)
                    {
                        _wordStrList.Add(_proxy.WordList[(index - 1) * 6 + i]);
                    }
                }
            }
            else
            {
                for (int i = (divitionIdex - 1) * 6; i < divitionIdex * 6; i++)
                {
                    if (type == WordType.学错字)
                    {
                        if (i < _proxy.WrongWords.Count)
                            _wordStrList.Add(_proxy.WrongWords[i]);
                    }
                    else if (type == WordType.已学习)
                    {
                        if (i < _proxy.LearnedWords.Count)
                            _wordStrList.Add(_proxy.LearnedWords[i]);
                    }
                    else if (type == WordType.未学习)
                    {
                        if (i < _proxy.UnLearnedWords.Count)
                            _wordStrList.Add(_proxy.UnLearnedWords[i]);
                    }
                    else if (type == WordType.已跳过)
                    {
                        if (i < _proxy.SkipWords.Count)
                            _wordStrList.Add(_proxy.SkipWords[i]);
                    }
                }
            }
            for (int i = 0; i < this.words.Length; i++)
            {
                // Slots with no word are deactivated.
                if (i < _wordStrList.Count)
                {
                    this.words[i].Refresh(_wordStrList[i], type, _proxy);
                }
                else
                {
                    words[i].gameObject.SetActive(false);
                }
            }
            _courseIndex.text = index.ToString();
        }
        public void OnScrollChangeCallBack(WordType wordType)
        {
            // Returns when this row's bottom marker is at or above the content's top marker, or
            // its top marker is at or below the content's bottom marker; only rows still
            // overlapping the view go on to reposition neighbours.
            if (_bottomPos.position.y >= _contentUpperPos.position.y) return;
            if (_upperPos.position.y <= _contentBottomPos.position.y) return;
            CompareLastItem(wordType);
            CompareNextItem(wordType);
        }

        private void CompareLastItem(WordType wordType)
        {
            // The first row has no previous row. If lastLine is already above this row, it is in
            // place; otherwise it has been reused below and is brought back up.
            if (_lastIndex < 1)
                return;
            if (lastLine.rect.position.y > rect.position.y)
                return;

            FillLastItem(wordType);
        }

        private void CompareNextItem(WordType wordType)
        {
            // Stops when the next row would begin past the end of the list. For a list of 13 with
            // _nextIndex 3, 12 < 13 and the row is filled; with _nextIndex 4, 18 >= 13 and nothing
            // happens. WordType.全部 uses Max6LineSum as the row limit instead.
            if (wordType == WordType.全部)
            {
                if (_nextIndex > _proxy.Max6LineSum)
                    return;
            }
            else if (wordType == WordType.学错字)
            {
                if ((_nextIndex - 1) * 6 >= _proxy.WrongWords.Count)
                    return;
            }
            else if (wordType == WordType.已学习)
            {
                if ((_nextIndex - 1) * 6 >= _proxy.LearnedWords.Count)
                    return;
            }
            else if (wordType == WordType.未学习)
            {
                if ((_nextIndex - 1) * 6 >= _proxy.UnLearnedWords.Count)
                    return;
            }
            else if (wordType == WordType.已跳过)
            {
                if ((_nextIndex - 1) * 6 >= _proxy.SkipWords.Count)
                    return;
            }
            // The next row is only moved if it is not already below this one.
            if (nextLine.rect.position.y < rect.position.y)
                return;

            FillNextItem(wordType);
        }

        private void FillLastItem(WordType wordType)
        {
            lastLine.Refresh(_lastIndex, wordType);
            _addPos.y = _itemHeight;
            // Places the previous row one item height above. SetAsFirstSibling keeps the hierarchy
            // order matching the on-screen order.
            lastLine.rect.anchoredPosition3D = rect.anchoredPosition3D + _addPos;
            lastLine.rect.SetAsFirstSibling();
        }

        private void FillNextItem(WordType wordType)
        {
            nextLine.Refresh(_nextIndex, wordType);
            _addPos.y = -_itemHeight;
            // Places the next row one item height below and moves it to the end of the sibling
            // list.
            nextLine.rect.anchoredPosition3D = rect.anchoredPosition3D + _addPos;
            nextLine.rect.SetAsLastSibling();
        }

        protected AutoTableWordLineWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // Looks up the row's RectTransform, the row-number label and the two bound markers
            // used by the scroll check.
            rect = transform.GetComponent<RectTransform>();
            _courseIndex = FindObject("NumIndex", transform).GetComponent<TMP_Text>();
            _upperPos = FindObject("upperPos", transform).transform;
            _bottomPos = FindObject("bottomPos", transform).transform;
        }
    }
}
