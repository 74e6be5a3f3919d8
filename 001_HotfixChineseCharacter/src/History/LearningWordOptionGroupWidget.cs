/*
 * Manages a row of word items built from Content's children. Init fills as many items as there are
 * data rows and hides the rest, and Show resets all items to unselected. Selection goes through
 * ItemOnClick, which keeps one item selected and reports its WordLibrary row to the selected
 * callback, but only while control is enabled. PlayNextWord steps through the visible items in
 * order, wrapping to the start. If a different item was picked by hand, it selects the current
 * item again instead of advancing.
 */
using System;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class LearningWordOptionGroupWidget : BaseWidget
    {
        public GameObject Background { get; private set; }

        public Image Background_Image { get; private set; }
        public RectTransform Background_RectTransform { get; private set; }

        public GameObject Content { get; private set; }

        private LearningWordItemWidget[] _wordItems;
        /// <summary>
        /// The item currently shown as selected; ItemOnClick unselects it when another item is
        /// picked, and SetLastItemNull clears it.
        /// </summary>
        private LearningWordItemWidget _lastSelectedItem;
        /// <summary>
        /// Slot of the word reached by PlayNextWord in _wordItems; Show sets it to -1, meaning no
        /// word has been played yet.
        /// </summary>
        private int _currentLearningIndex;

        private System.Action<WordLibrary> _selectedCallback;

        /// <summary>
        /// Checked by ItemOnClick for both user clicks and PlayNextWord, so while it is false
        /// neither one changes the selection.
        /// </summary>
        private bool _canControl;

        protected LearningWordOptionGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Background = BaseView.FindObject("Background", transform);
            Background_Image = Background.GetComponent<Image>();
            Background_RectTransform = Background.GetComponent<RectTransform>();
            Content = BaseView.FindObject("内容", transform);
        }

        protected override void Initialize()
        {
            var contentTrans = Content.transform;
            var count        = contentTrans.childCount;
            // The item count is fixed by the prefab's child count; Init never creates more, so
            // data rows beyond it are ignored.
            _wordItems = new LearningWordItemWidget[count];

            for (int i = 0; i < count; i++)
            {
                _wordItems[i] = AddWidget<LearningWordItemWidget>(contentTrans.GetChild(i));
            }
        }

        public void Init(WordLibrary[] dataArray)
        {
            for (int i = 0; i < _wordItems.Length; i++)
            {
                if (i < dataArray.Length)
                {
                    _wordItems[i].gameObject.SetActive(true);
                    _wordItems[i].Init(dataArray[i]);
                    _wordItems[i].SetClickCallback(ItemOnClick);
                    // The separator line is hidden only on the last filled item: with 3 rows,
                    // items 0 and 1 show a line and item 2 does not.
                    if (i == dataArray.Length-1)
                    {
                        _wordItems[i].Line.SetActive(false);
                    }
                    else
                    {
                        _wordItems[i].Line.SetActive(true);
                    }
                }
                else
                {
                    _wordItems[i].gameObject.SetActive(false);
                }
            }
            
            // Width shrinks by 70 units for each item below six, using the prefab's item count
            // rather than the data count: 4 children give subNum 2 and a width of 450 - 140 = 310,
            // and the height is kept.
            int subNum = 6 - _wordItems.Length;
            Background_RectTransform.sizeDelta = new Vector2(450 - (subNum * 70), Background_RectTransform.sizeDelta.y);
        }

        public void Show()
        {
            for (int i = 0; i < _wordItems.Length; i++)
            {
                _wordItems[i].UnSelectedStatus();
            }

            _currentLearningIndex = -1;
        }

        public void EnableControl()
        {
            _canControl = true;
        }

        public void DisableControl()
        {
            _canControl = false;
        }

        public void PlayNextWord()
        {
            // Before the last slot it either returns to the current item or advances; at the last
            // slot it sets the index to 0 and recurses, so the step runs again from the first
            // slot.
            if (_currentLearningIndex < _wordItems.Length - 1)
            {
                // When the index is -1, this path always advances to the first shown word.
                if (_currentLearningIndex >= 0 && _lastSelectedItem != null && _lastSelectedItem != _wordItems[_currentLearningIndex])
                {
                    // Reached when a different item was selected since the last step: the current
                    // slot is selected again instead of moving on.
                    ItemOnClick(_wordItems[_currentLearningIndex]);
                }
                else
                {
                    _currentLearningIndex++;
                    //如果该对象被隐藏则跳过
                    while (!_wordItems[_currentLearningIndex].gameObject.activeSelf)
                    {
                        // Skips hidden items and wraps at the end: with 6 items and only 0 to 3
                        // shown, an index stepping onto 4 moves to 5, wraps to 0 at 6, and stops
                        // there.
                        _currentLearningIndex++;
                        if (_currentLearningIndex == _wordItems.Length)
                        {
                            _currentLearningIndex = 0;
                        }
                    }
                    ItemOnClick(_wordItems[_currentLearningIndex]);
                }
            }
            else
            {
                _currentLearningIndex = 0;
                PlayNextWord();
            }
        }

        public void SetSelectedCallback(System.Action<WordLibrary> callback)
        {
            _selectedCallback = callback;
        }

        private void ItemOnClick(LearningWordItemWidget item)
        {
            if (!_canControl)
            {
                return;
            }

            // Only a different earlier item is unselected, so picking the same item twice keeps it
            // selected and reports it to the callback again.
            if (_lastSelectedItem != null && _lastSelectedItem != item)
            {
                _lastSelectedItem.UnSelectedStatus();
            }

            

            item.SelectedStatus();
            _selectedCallback?.Invoke(item.WordLibraryData);
            _lastSelectedItem = item;
        }

        public void SetLastItemNull()
        {
            // After this, the next ItemOnClick unselects nothing, and PlayNextWord's re-select
            // branch is skipped until an item is picked again.
            _lastSelectedItem = null;
        }
    }
}
