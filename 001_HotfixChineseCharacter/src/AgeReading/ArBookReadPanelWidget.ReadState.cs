namespace Hotfix.ChineseCharacter.AgeReading
{
    public partial class ArBookReadPanelWidget
    {
        /// <summary>
        /// Lays out the current page for reading: one text item and one tip mark per line, the
        /// strip at the first line, the page number, and reading starts on that line. A hand turn
        /// also moves the audio to the page's first line.
        /// </summary>
        private void GenerateReadState(bool isHandle = false)
        {
            var page = _pageDataLists[_currentPage];
            _contentCount = page.content.Count;
            _currentContentIndex = 0;
            // Each line takes the width of the visible strip; the strip slides one width per line.
            _contentItemMove = _containerRect.rect.width;
            _contentItemPrefab.SetActive(false);
            _contentTipPrefab.SetActive(false);
            _moveContentDic.Clear();
            for (int i = 0; i < _contentCount; i++)
            {
                if (i >= _contentItemWidgets.Count)
                {
                    var itemObj = UnityEngine.Object.Instantiate(_contentItemPrefab, _moveContentRect);
                    _contentItemWidgets.Add(AddWidget<ArBookContentItemWidget>(itemObj.transform));
                }

                if (i >= _contentTipLists.Count)
                {
                    var tipObj = UnityEngine.Object.Instantiate(_contentTipPrefab, _contentTipPrefab.transform.parent);
                    _contentTipLists.Add(AddWidget<ArBookContentTipWidget>(tipObj.transform));
                }

                var item = _contentItemWidgets[i];
                item.InitItemRect(_contentItemMove, _keyWord);
                item.ShowText(page.content[i]);
                item.UpdateReadSpeed(_readSpeed);
                item.GetItemRectTrans().anchoredPosition = new UnityEngine.Vector2((i + 0.5f) * _contentItemMove, 0);
                _contentTipLists[i].ShowItem(i);
                _moveContentDic[i] = new UnityEngine.Vector2(-i * _contentItemMove, _moveContentRect.anchoredPosition.y);
            }

            for (int i = _contentCount; i < _contentItemWidgets.Count; i++)
            {
                if (_contentItemWidgets[i].gameObject.activeSelf)
                {
                    _contentItemWidgets[i].HideItem();
                }
            }

            for (int i = _contentCount; i < _contentTipLists.Count; i++)
            {
                _contentTipLists[i].HideItem();
            }

            _moveContentRect.sizeDelta = new UnityEngine.Vector2(_contentCount * _contentItemMove, _moveContentRect.sizeDelta.y);
            if (_contentCount == 0)
            {
                return;
            }

            _moveContentRect.anchoredPosition = _moveContentDic[0];
            _containerScrollRect.enabled = _contentCount > 1;
            SetPageText();
            if (isHandle)
            {
                HandleSetFixTime();
            }

            ContinueRead();
            CheckContentTipIsSelect();
            CheckKeyWordIsContains();
            _curReadingItem = _contentItemWidgets[0];
            _curReadingItem.StartReading(_readSpeed);
        }
    }
}
