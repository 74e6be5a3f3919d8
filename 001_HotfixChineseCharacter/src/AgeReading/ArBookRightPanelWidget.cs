/*
 * The right panel of the picture-book page titles the current book and lays out the album's books
 * as ArBookAlbumItemWidget items in a scrolling grid. When the album changes, UpdatePanel hides
 * every item and calls GenerateAlbumLists; when only the book changes, it updates the id. Either
 * way it then marks the selected item. LoadItemState sizes the grid for two or three columns, can
 * scroll to the selected book's row, and loads the item contents one at a time.
 * OnClickLeftPanelToRightPanel passes a start-read request on to the item whose id matches.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public partial class ArBookRightPanelWidget : BaseWidget
    {
        private string _albumId;
        private string _id;

        private int _itemSpaceX = 18;
        private int _itemSpaceY = 18;
        private int _currentLength;
        private List<ArBookAlbumItemWidget> _items;
        private bool _isAutoLocate;

        protected override void Initialize()
        {
            base.Initialize();


            _items = new List<ArBookAlbumItemWidget>();
        }

        private TMP_Text _titleText;
        private GameObject _detailObj;
        private RectTransform _containerRect;

        private ScrollRect _containerScrollRect;
        private RectTransform _moveContentRect;
        private GameObject _itemPrefab;
        private GridLayoutGroup _gridLayoutGroup;
        public void UpdatePanel(string albumId, string id, string subTitle, AlbumAudioServerResult audioServerResult,bool isAutoLocate)
        {
            _isAutoLocate = isAutoLocate;
            if (_albumId != albumId)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].HideItem();
                }

                _albumId = albumId;
                _id = id;
                XPI.Log.Info("更新一下面板详情页");
                GenerateAlbumLists( audioServerResult);
            }
            else
            {
                // The same album and the same book return before the title and selection are
                // touched.
                if (_id == id)
                {
                    return;
                }

                _id = id;
            }

            // The title is the text before the first "、" in the subtitle.
            string[] titles = subTitle.Split("、", StringSplitOptions.None);

            if (titles.Length != 0)
            {
                _titleText.text = titles[0];
            }
            else
            {
                // 子标题：刘、留、嘛、呀为结构 小云、小朋友结构
                XPI.Log.Error("传入subTitle：" + subTitle + "不符合规则 检查");
            }
            
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].CheckIsSelect(_id);
            }
        }

        private async void LoadItemState( int count)
        {
            int spaceToRight = 360;
            int spaceToTop = 310;
            int bottomSpace = 10;
            GridLayoutGroup gridLayoutGroup = _moveContentRect.GetComponent<GridLayoutGroup>();
            gridLayoutGroup.cellSize = new Vector2(spaceToRight, 310);
            gridLayoutGroup.spacing = new Vector2(_itemSpaceX, _itemSpaceY);

            // The container's rect is read one frame after the grid settings change. If the widget
            // is disposed during that frame, the method ends.
            await UniTask.DelayFrame(1);

            if (IsDisposed)
            {
                return;
            }

            var lineCount = 3;
            var lineSpace = 40;

            var topSpace = 30;
            var row = 0;
            // Three 360-wide cells with two 18-unit gaps need 1116 units. A narrower container
            // gets two columns, with items scaled to 0.9. The row count rounds up, so 5 items make
            // 3 rows in two columns or 2 rows in three.
            if (_containerRect.rect.width < 3 * spaceToRight + 2 * _itemSpaceX)
            {
                lineCount = 2;
                row = count / 2;
                if (row * 2 < count)
                {
                    row++;
                }

                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].transform.localScale = Vector3.one * 0.9f;
                }

                lineSpace = 40;
                _gridLayoutGroup.padding.left = lineSpace;
                _gridLayoutGroup.padding.top = topSpace;
            }
            else
            {
                lineCount = 3;
                row = count / 3;
                if (row * 3 < count)
                {
                    row++;
                }

                _gridLayoutGroup.padding.left = lineSpace;
                _gridLayoutGroup.padding.top = topSpace;
                _gridLayoutGroup.spacing = new Vector2(_itemSpaceX, _itemSpaceY);
            }

            XPI.Log.Info($"{_albumId}-{_id} 有{row} 行",Color.green);
            // The content height is 310 per cell plus 18 spacing per row, plus 30 top and 10
            // bottom padding; for example, 2 rows give 2 * 328 + 40 = 696. The width is the
            // container's width plus the 40 left padding.
            _moveContentRect.sizeDelta = new Vector2(_containerRect.rect.width + lineSpace,
                spaceToTop * row + _itemSpaceY * row + topSpace +
                bottomSpace);

            _containerScrollRect.verticalNormalizedPosition = 1;
            if (_isAutoLocate)
            {
                // locate is the 1-based row of the item matching _id, found by dividing its
                // 1-based index by the column count and rounding up. The fifth item in three
                // columns is on row 2. With several matches the last one wins, and no match leaves
                // 0.
                int locate = 0;
                for (int i = 0; i < _items.Count; i++)
                {
                    if (_items[i].CheckIsTargetItem(_id))
                    {
                        if (lineCount == 2)
                        {
                            locate = (i + 1) / 2;
                            if (locate * 2 < i + 1)
                            {
                                locate++;
                            }
                        }
                        else
                        {
                            locate = (i + 1) / 3;
                            if (locate * 3 < i + 1)
                            {
                                locate++;
                            }
                        }
                    }
                }

                // Rows 0 and 1 keep the top position set above. Otherwise y becomes -h/2 + (locate
                // - 1) * 328, capped at h/2 minus the container height; for example, h 696 on row
                // 2 gives -20.
                if (locate > 1)
                {
                    float top = _moveContentRect.sizeDelta.y * 0.5f - _containerRect.rect.height;
                    float target = -_moveContentRect.sizeDelta.y * 0.5f + (locate - 1) * (spaceToTop + _itemSpaceY);
                    if (target > top)
                    {
                        target = top;
                    }

                    _moveContentRect.anchoredPosition = new Vector2(_moveContentRect.anchoredPosition.x, target);
                }
            }

            // Items load in sequence, each awaited before the next. count must not exceed
            // _items.Count, and disposal or a destroyed GameObject skips the items that remain.
            for (int i = 0; i < count; i++)
            {
                await _items[i].LoadContentItem();

                if (IsDisposed || gameObject == null)
                {
                    break;
                }
            }
        }
        
        public void ShowPanel()
        {
            gameObject.SetActive(true);
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
        }

        public void OnClickLeftPanelToRightPanel(string audioId)
        {
            // Only the first item whose id matches receives the request.
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].CheckIsTargetItem(audioId))
                {
                    _items[i].OnClickLeftPanelToRightPanel();
                    return;
                }
            }
        }

        #region Init

        protected ArBookRightPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            _titleText = BaseView.FindObject("标题底板/Text (TMP)", transform).GetComponent<TMP_Text>();
            _detailObj = BaseView.FindObject("Container", transform);
            _containerRect = _detailObj.GetComponent<RectTransform>();
            _containerScrollRect = _detailObj.GetComponent<ScrollRect>();
            _moveContentRect = BaseView.FindObject("Container/Mask/Content", transform).GetComponent<RectTransform>();
            _itemPrefab = BaseView.FindObject( "Container/Mask/Content/MainContentItem_Normal_PictureBook",transform);
            _gridLayoutGroup = BaseView.FindObject("Container/Mask/Content", transform).GetComponent<GridLayoutGroup>();
        }

        #endregion
    }
}
