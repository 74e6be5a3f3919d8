/*
 * One cell of the selected-words grid. It shows a word and keeps the list index that word came
 * from. It reports delete clicks with that index and moves itself through the list when its owner
 * broadcasts a scroll direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class SelectedTableWordWidget : BaseWidget
    {
        private string _word;
        private Action<int, string> _clickCallback;
        /// <summary>
        /// Index into SkipWordList of the word on display. SetWord, OnDelWord and the scroll
        /// callback keep it in step.
        /// </summary>
        private int _tempIndex;
        private Vector2 _posIndex;

        private SkipTableProxy _skipTableProxy;
        
        public RectTransform tran;
        private TMP_Text _wordText;
        private Button _delButton;
        
        protected SelectedTableWordWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            _delButton.onClick.AddListener(OnClickDelButton);
        }

        protected override void OnDispose()
        {
            if (this.gameObject == null) return;
            _delButton?.onClick.RemoveAllListeners();
        }

        public void Init(SkipTableProxy proxy, Action<int, string> clickcallback)
        {
            _skipTableProxy = proxy;
            _clickCallback = clickcallback;
        }

        public void SetActive(bool isActive) {
            if (gameObject.activeSelf != isActive) {
                gameObject.SetActive(isActive);
            }
        }
        
        public void SetWord(string word, Vector2 posIndex)
        {
            _word = word;
            _wordText.text = word;
            _posIndex = posIndex;
            // The index is row times words-per-row plus column. Example: column 2, row 3 and 5 per
            // row give 17.
            _tempIndex = (int) (_posIndex.y * _skipTableProxy.lineWordSum + posIndex.x);
        }

        public void OnClickDelButton() {
            _clickCallback?.Invoke(_tempIndex, _word);
        }

        /// <summary>
        /// After a deletion at index, each active widget at or past that index reloads the word now
        /// at its own index, because later words have shifted down by one. A widget whose index is
        /// now past the end hides itself.
        /// </summary>
        public void OnDelWord(int index, string word) {
            if (_tempIndex < index)
                return;
            if(!gameObject.activeSelf)
                return;
            if (_tempIndex < _skipTableProxy.SkipWordList.Count)
            {
                _word = _skipTableProxy.SkipWordList[_tempIndex];
                _wordText.text = _word;
            }
            else {
                SetActive(false);
            }
        }
        
        /// <summary>
        /// When scrolling up, a widget that has risen above upperPos jumps forward by wordTextSum
        /// and becomes the last sibling. When scrolling down, one whose lower edge is below
        /// bottomPos jumps back and becomes the first sibling. Jumps that would leave the list are
        /// skipped. Example: with a stride of 81, index 5 moves to 86 only if at least 87 words
        /// exist.
        /// </summary>
        public void OnScrollChangeCallBack(bool isUp,int wordTextSum, GridLayoutGroup gridLayout, Transform upperPos, Transform bottomPos) {
            if (isUp)
            {
                if (tran.position.y <=upperPos.position.y)
                {
                    return;
                }

                if (_tempIndex + wordTextSum >= _skipTableProxy.SkipWordList.Count)
                {
                    return;
                }

                _tempIndex += wordTextSum;
                tran.SetAsLastSibling();
            }
            else {
                if (tran.position.y - tran.sizeDelta.y >= bottomPos.position.y)
                {
                    return;
                }

                if (_tempIndex - wordTextSum < 0)
                {
                    return;
                }

                _tempIndex -= wordTextSum;
                tran.SetAsFirstSibling();
            }
            // Column and row are rebuilt from the new index, and the widget is placed with the
            // same grid formula that ShowContent uses.
            _posIndex = new Vector2(_tempIndex % _skipTableProxy.lineWordSum,
                _tempIndex / _skipTableProxy.lineWordSum);
            _word = _skipTableProxy.SkipWordList[_tempIndex];
            _wordText.text = _skipTableProxy.SkipWordList[_tempIndex];
            tran.anchoredPosition3D = new Vector3(
                _posIndex.x * (gridLayout.cellSize.x + gridLayout.spacing.x) + gridLayout.padding.left,
                -_posIndex.y * (gridLayout.cellSize.y + gridLayout.spacing.y) - gridLayout.padding.top, 0);
            SetActive(true);
        }
        protected override void InitFinder()
        {
            tran = transform.GetComponent<RectTransform>();
            _delButton = transform.GetComponentInChildren<Button>();
            _wordText = transform.GetComponentInChildren<TMP_Text>();
        }
    }
}
