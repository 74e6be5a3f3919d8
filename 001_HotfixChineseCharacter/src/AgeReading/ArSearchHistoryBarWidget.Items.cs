using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public partial class ArSearchHistoryBarWidget
    {
        /// <summary>
        /// Builds one item per stored search word from the hidden template, newest first.
        /// </summary>
        public override void InitBarState(Vector2 sizeDelta)
        {
            base.InitBarState(sizeDelta);
            _itemPrefab.SetActive(false);
            _items = new List<ArSearchHistoryItemWidget>();
            _currentWord = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").GetSearchHistory();
            // Oldest first, as each item moves itself to the front when set.
            for (int i = 0; i < _currentWord.Count; i++)
            {
                CreateItem().InitItemData(_currentWord[i]);
            }

            UpdateItemsWidth();
        }

        /// <summary>
        /// Stores a new search and puts it at the front: a word already listed moves forward, a new
        /// one gets a new item until the list is full, after that the oldest item takes it.
        /// </summary>
        public void UpdateHistoryItem(string word)
        {
            var ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            ageReadingProxy.AddSearchHistory(word);
            int index = _currentWord.IndexOf(word);
            if (index >= 0)
            {
                _items[index].Update(word);
                _currentWord.RemoveAt(index);
                _items.Add(_items[index]);
                _items.RemoveAt(index);
            }
            else if (_items.Count < AgeReadingProxy.MAX_SEARCH_SHOW_COUNT)
            {
                CreateItem().InitItemData(word);
            }
            else
            {
                var oldest = _items[0];
                _items.RemoveAt(0);
                _currentWord.RemoveAt(0);
                _items.Add(oldest);
                oldest.Update(word);
            }

            _currentWord.Add(word);
            UpdateItemsWidth();
        }

        private ArSearchHistoryItemWidget CreateItem()
        {
            var itemObj = Object.Instantiate(_itemPrefab, _moveContent);
            itemObj.SetActive(true);
            var item = AddWidget<ArSearchHistoryItemWidget>(itemObj.transform);
            _items.Add(item);
            return item;
        }

        private void UpdateItemsWidth()
        {
            _tempMoveContentWidth = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                _tempMoveContentWidth += _items[i].GetItemRectTransSizeDelta().x + _itemSpacing;
            }

            UpdateBarRectTrans();
        }
    }
}
