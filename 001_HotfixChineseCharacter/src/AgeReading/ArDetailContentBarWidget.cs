/*
 * Lays out one titled section of album entries as a grid whose column count depends on the window
 * width, and loads the entries' images in turn. InitBar stores the album id and module type, fills
 * or reuses item widgets kept per module type, and then calls SetBarRect to size the title,
 * container, mask and grid from the item count. LoadState must follow InitBar, since it reads the
 * stored album id and the item list for the current type. On low performance it first tries to
 * fetch one shared cover texture, then loads the items one by one with a pause between them. The
 * resulting bar height is read by the group through GetBarSizeDelta.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArDetailContentBarWidget : ArOptionBarBaseWidget
    {
        private string _albumID;
        private AgeReadingProxy.PlayModuleType _moduleType;
        
        /// <summary>
        /// Items are pooled per module type, so refilling the bar with the same type reuses the
        /// earlier widgets.
        /// </summary>
        private Dictionary<AgeReadingProxy.PlayModuleType, List<ArDetailContentItemWidget>> _detailContentItemDic = new Dictionary<AgeReadingProxy.PlayModuleType, List<ArDetailContentItemWidget>>();


        private RectTransform _mainContentBarRectTrans;
        private TMP_Text _titleText;

        private RectTransform _containerRectTrans;
        private ScrollRect _containerScrollRect;

        private RectTransform _maskRectTrans;

        private RectTransform _moveContentRectTrans;

        /// <summary>
        /// The title strip height and the grid spacing are shared by the layout math in SetBarRect.
        /// </summary>
        private int _titleHeight = 130;
        private int _itemSpaceX = 50;
        private int _itemSpaceY = 50;

        /// <summary>
        /// Chooses 5, 4 or 3 columns by the widest row that fits the window. A row of n cells needs
        /// n*360 + (n-1)*50, so the thresholds are 2000, 1590 and 1180. For example, a width of
        /// 1800 with 7 items gives 4 columns and 2 rows. The container height is then 2*310 + 1*50
        /// + 10 = 680, its centre sits at -130 - 340 = -470, and the whole bar is 130 + 680 = 810
        /// tall.
        /// </summary>
        private void SetBarRect(int count)
        {
            int cellSizeX = 360;
            int cellSizeY = 310;
            // This 10 is padding added once to the container height; it is separate from the 50
            // spacing between rows.
            int itemSpaceY = 10;

            GridLayoutGroup gridLayoutGroup = _moveContentRectTrans.GetComponent<GridLayoutGroup>();
            gridLayoutGroup.cellSize = new Vector2(cellSizeX, 310);
            gridLayoutGroup.spacing = new Vector2(_itemSpaceX, _itemSpaceY);

            RectTransform windowRectTrans = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>();
            int line;
            float moveContentWidth = 0;
            if (windowRectTrans.rect.width >= (5 * cellSizeX + 4 * _itemSpaceX)) //一行能放5个
            {
                moveContentWidth = 5 * cellSizeX + 4 * _itemSpaceX;
                // Integer division rounds down, so one row is added when items are left over; e.g.
                // 7/4 = 1, and 4 < 7 makes it 2.
                line = count / 5;
                if (line * 5 < count)
                {
                    line++;
                }
            }
            else if (windowRectTrans.rect.width >= (4 * cellSizeX + 3 * _itemSpaceX)) //一行能放4个
            {
                moveContentWidth = 4 * cellSizeX + 3 * _itemSpaceX;
                line = count / 4;
                if (line * 4 < count)
                {
                    line++;
                }
            }
            else //一行能放3个
            {
                moveContentWidth = 3 * cellSizeX + 2 * _itemSpaceX;
                line = count / 3;
                if (line * 3 < count)
                {
                    line++;
                }
            }

            Log.Info($"{_titleText.text} 有{line} 行", Color.green);
            _containerRectTrans.sizeDelta = new Vector2(windowRectTrans.rect.width, line * cellSizeY + (line - 1) * _itemSpaceY + itemSpaceY); //10是上下间距
            // The container's centre is placed half its height below the title strip.
            _containerRectTrans.anchoredPosition = new Vector2(0, -_titleHeight - 0.5f * _containerRectTrans.sizeDelta.y);
            // This height is what the group reads through GetBarSizeDelta to stack bars.
            _mainContentBarRectTrans.sizeDelta = new Vector2(windowRectTrans.rect.width, _titleHeight + _containerRectTrans.sizeDelta.y);
            
            //设置遮罩的范围
            _maskRectTrans.sizeDelta = _containerRectTrans.sizeDelta;
            _maskRectTrans.anchoredPosition = Vector2.zero;
            //内容框的大小位置应该也要发生变化
            _moveContentRectTrans.sizeDelta = new Vector2(moveContentWidth, _containerRectTrans.sizeDelta.y);
            _moveContentRectTrans.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Shows one section: its title and one item per album entry, made from the given item
        /// template and reused when the bar is filled again; then sizes the grid.
        /// </summary>
        public void InitBar(DetailPanelData data, GameObject itemPrefab)
        {
            _albumID = data.albumId;
            _moduleType = data.moduleType;
            _titleText.text = data.title;
            // The first fill for a module type creates its empty pool.
            if (!_detailContentItemDic.TryGetValue(_moduleType, out var items))
            {
                items = new List<ArDetailContentItemWidget>();
                _detailContentItemDic[_moduleType] = items;
            }

            // Video sections read the media array and every other type reads the audio array; a
            // null array counts as zero items.
            bool isMedia = _moduleType == AgeReadingProxy.PlayModuleType.视频;
            int count = isMedia
                ? (data.albumMediaData == null ? 0 : data.albumMediaData.Length)
                : (data.albumAudioData == null ? 0 : data.albumAudioData.Length);
            for (int i = 0; i < count; i++)
            {
                if (i >= items.Count)
                {
                    // New items are cloned straight under the grid content, so the GridLayoutGroup
                    // positions them.
                    var itemObj = UnityEngine.Object.Instantiate(itemPrefab, _moveContentRectTrans);
                    items.Add(AddWidget<ArDetailContentItemWidget>(itemObj.transform));
                }

                if (isMedia)
                {
                    items[i].InitMediaData(_moduleType, _albumID, data.title, data.albumMediaData[i]);
                }
                else
                {
                    items[i].InitAudioData(_moduleType, _albumID, data.title, data.albumAudioData[i]);
                }

                items[i].ShowItem();
            }

            // Pooled items beyond the current count are hidden so they do not show stale entries.
            for (int i = count; i < items.Count; i++)
            {
                items[i].HideItem();
            }

            SetBarRect(count);
        }

        public async UniTask LoadState()
        {
            // Returns at once if the bar was disposed or hidden before loading began.
            if (IsDisposed || gameObject == null || !gameObject.activeSelf)
                return;

            // On low performance this flag starts true, so the later assignments keep it true. The
            // half-second pause between items then applies whether or not a cover loaded.
            bool useCover = Perf.Overall == PerfLevel.Low;
            Texture2D coverTexture = null;
            if (Perf.Overall == PerfLevel.Low)
            {
                if (AgeReadingProxy.CheckIsNeedCover(_albumID))
                {
                    //需要展示封面图
                    string coverPath = AgeReadingProxy.GetAlbumCoverPath(_albumID);
                    // When the album has no cover path of its own, the first item's cover path is
                    // used.
                    if (coverPath == string.Empty && _detailContentItemDic[_moduleType].Count > 0)
                    {
                        coverPath = _detailContentItemDic[_moduleType][0].GetCoverPath();
                    }

                    if (coverPath == string.Empty)
                    {
                        useCover = true;
                    }
                    else
                    {
                        // Cancellation is turned into a flag instead of an exception. The cache
                        // key is built from the title, so sections with the same title share it.
                        var (isCanceled, texture) = await AgeReadingProxy.ageReadingCommonProxy.LoadServerTexture(coverPath, "More" + _titleText.text).SuppressCancellationThrow();
                        // The widget can be disposed while the texture loads, so this is checked
                        // before the result is used.
                        if (IsDisposed) return;
                        
                        if (!isCanceled && texture != null)
                        {
                            coverTexture = texture;
                        }
                        else
                        {
                            useCover = true;
                        }
                    }
                }
                else
                {
                    useCover = true;
                }
            }
            
            // Items load strictly one after another, and the bar rechecks after each await because
            // it may have been hidden or disposed in the meantime.
            for (int i = 0; i < _detailContentItemDic[_moduleType].Count; i++)
            {
                await _detailContentItemDic[_moduleType][i].LoadState(coverTexture).SuppressCancellationThrow();
                if (IsDisposed || gameObject == null || !gameObject.activeSelf)
                    return;

                if (useCover)
                {
                    await UniTask.DelaySeconds(0.5f);
                    if (IsDisposed || gameObject == null || !gameObject.activeSelf)
                        return;
                }
            }
        }

        public Vector2 GetBarSizeDelta()
        {
            return _mainContentBarRectTrans.sizeDelta;
        }

        public void ShowBar()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the pool for the current module type is hidden; pools for other types were hidden
        /// when the bar switched type in InitBar.
        /// </summary>
        public void HideBar()
        {
            //自己关掉自己的显示
            if (_detailContentItemDic.ContainsKey(_moduleType))
            {
                for (int i = 0; i < _detailContentItemDic[_moduleType].Count; i++)
                {
                    _detailContentItemDic[_moduleType][i].HideItem();
                }
            }
            gameObject.SetActive(false);
        }

        protected ArDetailContentBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _mainContentBarRectTrans = transform.GetComponent<RectTransform>();
            _titleText = BaseView.FindObject("标题/Text (TMP)", transform).GetComponent<TMP_Text>();
            _containerRectTrans = BaseView.FindObject("Container", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTrans.GetComponent<ScrollRect>();
            _maskRectTrans = BaseView.FindObject("Container/Mask", transform).GetComponent<RectTransform>();
            _moveContentRectTrans = BaseView.FindObject("Container/Mask/Content", transform).GetComponent<RectTransform>();
        }
    }
}
