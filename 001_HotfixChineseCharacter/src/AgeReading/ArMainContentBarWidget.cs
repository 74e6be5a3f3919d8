/*
 * Lays out one horizontally scrolling content bar: a title row, a masked item container and an
 * optional "more" button. After the constructor's InitFinder caches the rect transforms, InitBar
 * stores the area data and drag callbacks. InitBarPanel then sizes the container, mask and
 * content, and decides whether the bar scrolls and shows the button. LoadBarState loads the title
 * icon and then each item in turn. _items, _containerHeight and _moveContentSizeX are read but
 * never set here, so they must be filled before InitBarPanel and LoadBarState run.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentBarWidget : ArOptionBarBaseWidget
    {
        protected RectTransform _mainContentBarRectTrans;
        protected RectTransform _titleContainerRectTrans;
        protected ScrollRect _containerScrollRect;
        protected RectTransform _containerRectTrans;
        protected RectTransform _moveContentRectTrans;

        private RawImage _titleIconImage;
        protected AgeReadingAreaData _currentAgeReadingAreaData;
        private AgeReadingAreaData _ageReadingAreaData;
        /// <summary>
        /// Width given to each character of the describe text, so a 10-character description gets a
        /// width of 360.
        /// </summary>
        private int _describeWidthPerWord = 36;
        protected List<ArMainContentItemWidget> _items = new List<ArMainContentItemWidget>();
        protected float _containerHeight;
        protected int _itemSpace = 34;
        /// <summary>
        /// The content is this much shorter than the container and is raised by half of it. For
        /// example, a container height of 400 gives content 380 high at y = 10.
        /// </summary>
        protected int _containerDelta = 20;

        protected float _moveContentSizeX;
        /// <summary>
        /// Drag callbacks received in InitBar; this class only stores them.
        /// </summary>
        protected Action<PointerEventData> _verticalScrollBeginDrag;
        protected Action<PointerEventData> _verticalScrollDrag;
        protected Action<PointerEventData> _verticalScrollEndDrag;

        protected ArMainContentMoreClickWidget _moreClickWidget;
        public string Title => _currentAgeReadingAreaData.style.fieldData.title;
        
        /// <summary>
        /// Completes synchronously. It points both area-data fields at the same object, and it must
        /// run before InitBarPanel or LoadBarState, which read that data.
        /// </summary>
        public virtual async UniTask InitBar(AgeReadingAreaData ageReadingAreaData, Action<PointerEventData> verticalScrollBeginDrag, Action<PointerEventData> verticalScrollDrag, Action<PointerEventData> verticalScrollEndDrag)
        {
            await UniTask.CompletedTask;
            _ageReadingAreaData = ageReadingAreaData;
            _verticalScrollBeginDrag = verticalScrollBeginDrag;
            _verticalScrollDrag = verticalScrollDrag;
            _verticalScrollEndDrag = verticalScrollEndDrag;

            _currentAgeReadingAreaData = ageReadingAreaData;
        }

        public float GetBarHeight()
        {
            return _mainContentBarRectTrans.sizeDelta.y;
        }

        public virtual void InitBarPanel()
        {
            // The container width is fixed at 1494. Offsetting by half the size puts its top-left
            // on the anchor when the pivot is centered, and the title height pushes it down. For
            // example, height 400 and title height 80 give y = -280.
            _containerRectTrans.sizeDelta = new Vector2(1494, _containerHeight);
            _containerRectTrans.anchoredPosition = new Vector2(0.5f * _containerRectTrans.sizeDelta.x, -0.5f * _containerRectTrans.sizeDelta.y - _titleContainerRectTrans.sizeDelta.y);
            var mainContentMask = BaseView.FindObject("Container/Mask", transform).GetComponent<RectTransform>();
            mainContentMask.sizeDelta = new Vector2(_containerRectTrans.sizeDelta.x, _containerRectTrans.sizeDelta.y);
            mainContentMask.anchoredPosition = new Vector2(0.5f * mainContentMask.sizeDelta.x, 0);
            var moreContainer = BaseView.FindObject("MoreContainer", transform).GetComponent<RectTransform>();
            // The more area spans the mask's width and the bar's full height.
            moreContainer.sizeDelta = new Vector2(mainContentMask.sizeDelta.x, _mainContentBarRectTrans.sizeDelta.y);
            moreContainer.anchoredPosition = new Vector2(0.5f * moreContainer.sizeDelta.x, 0);
            _moveContentRectTrans.sizeDelta = new Vector2(_moveContentSizeX, _containerHeight - _containerDelta);
            _moveContentRectTrans.anchoredPosition = new Vector2(_moveContentRectTrans.sizeDelta.x * 0.5f, _containerDelta * 0.5f);

            // The button is created at most once, so calling this again reuses it.
            if (_moreClickWidget == null)
            {
                // With no moreAreaID, only the ChineseHistory module gets a button, and it opens
                // the detail panel with no data. Other modules get none, which is why the checks
                // below allow null.
                if (_currentAgeReadingAreaData.style.fieldData.moreAreaID.IsNullOrEmpty())
                {
                    if (_currentAgeReadingAreaData.moduleCode.Equals("ChineseHistory"))
                    {
                        _moreClickWidget = this.AddWidget<ArMainContentMoreClickWidget>(BaseView.FindObject("MoreContainer/More", transform).transform);
                        _moreClickWidget.SetClickCallback(() =>
                        {
                            Facade.SendNotification("armainpanelcmds_show_chinese_history_detail_panel");
                        });
                        _moreClickWidget.Show();
                    }
                }
                else
                {
                    _moreClickWidget = this.AddWidget<ArMainContentMoreClickWidget>(BaseView.FindObject("MoreContainer/More", transform).transform);
                    // With a moreAreaID, the button receives that ID, the detail data and the area
                    // name.
                    _moreClickWidget.InitData(_currentAgeReadingAreaData.style.fieldData.moreAreaID, _currentAgeReadingAreaData.style.fieldData.detailData, _currentAgeReadingAreaData.areaName);
                    _moreClickWidget.Show();
                }
            }
            // When all content fits in the 1494-wide container, scrolling is switched off. The
            // read-history bar then shows its button only if the proxy check passes. Otherwise
            // scrolling is enabled and reset to the left edge, and the read-history bar shows the
            // button whenever it exists.
            if (_containerRectTrans.sizeDelta.x >= _moveContentSizeX)
            {
                _containerScrollRect.enabled = false;
                if (_currentAgeReadingAreaData.moduleCode.Equals("ChineseReadHistory"))
                {
                    if (_moreClickWidget != null)
                    {
                        if (AgeReadingProxy.CheckIsMasLastReadHistoryCount())
                        {
                            _moreClickWidget.Show();
                        }
                    }
                }
            }
            else
            {
                _containerScrollRect.enabled = true;
                _containerScrollRect.horizontalNormalizedPosition = 0;
                if (_currentAgeReadingAreaData.moduleCode.Equals("ChineseReadHistory"))
                {
                    _moreClickWidget?.Show();
                }
            }
        }

        /// <summary>
        /// Checks disposal before and after each await, because the bar can be disposed while a
        /// load is pending. If the load is cancelled or yields no texture, the method stops and the
        /// items are never loaded.
        /// </summary>
        protected async UniTask LoadBarState()
        {
            if (IsDisposed || gameObject == null)
            {
                return;
            }
            var result =
                await AgeReadingProxy.ageReadingCommonProxy.LoadServerTexture(
                    _currentAgeReadingAreaData.style.fieldData.indexIcon,
                    _currentAgeReadingAreaData.style.fieldData.title).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            // SuppressCancellationThrow yields a tuple: Item1 is true on cancellation, and Item2
            // is the texture.
            if (result.Item1 || result.Item2 == null)
            {
                return;
            }
            var titleIconRect = BaseView.FindObject("TitleContainer/TitleIcon", transform).GetComponent<RectTransform>();
            _titleIconImage = titleIconRect.GetComponent<RawImage>();
            _titleIconImage.texture = result.Item2;
            // The icon is sized to the texture, then offset by half its size so its top-left sits
            // on the anchor.
            _titleIconImage.SetNativeSize();
            titleIconRect.anchoredPosition = new Vector2(titleIconRect.sizeDelta.x * 0.5f, -titleIconRect.sizeDelta.y * 0.5f);
            var describeRectTrans = BaseView.FindObject("TitleContainer/DescribeText(TMP)", transform).GetComponent<RectTransform>();
            var tmpText = describeRectTrans.GetComponent<TMP_Text>();
            tmpText.text = _ageReadingAreaData.style.fieldData.describe;
            // For example, a 10-character description becomes 360 wide.
            describeRectTrans.sizeDelta = new Vector2(_ageReadingAreaData.style.fieldData.describe.Length * _describeWidthPerWord, describeRectTrans.sizeDelta.y);
            var tempX = 0f;
            var titleLength = _ageReadingAreaData.style.fieldData.title.Length;
            // The horizontal offset grows with title length: 180 for 2 characters, 190 for 3 and
            // 230 otherwise. A 360-wide description under a 2-character title lands at x = 180 +
            // 180 = 360.
            switch (titleLength)
            {
                case 2:
                    tempX = describeRectTrans.sizeDelta.x * 0.5f + 180f;
                    break;
                case 3:
                    tempX = describeRectTrans.sizeDelta.x * 0.5f + 190f;
                    break;
                default:
                    tempX = describeRectTrans.sizeDelta.x * 0.5f + 230f;
                    break;
            }
            describeRectTrans.anchoredPosition = new Vector2(tempX, describeRectTrans.anchoredPosition.y);
            // Items load one at a time in list order. Loading stops as soon as the bar is
            // disposed.
            for (int i = 0; i < _items.Count; ++i)
            {
                await _items[i].LoadContentItem().SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Walks the items sequentially, like LoadBarState, and returns early once the bar is
        /// disposed.
        /// </summary>
        public async UniTask CheckItemState()
        {
            if (IsDisposed || gameObject == null)
            {
                return;
            }
            for (int i = 0; i < _items.Count; ++i)
            {
                await _items[i].CheckItemState().SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing in this class; overrides supply the refresh.
        /// </summary>
        public virtual async void UpdateReadHistoryData()
        {
            await UniTask.CompletedTask;
        }

        public virtual void UpdateReadHisBarFromModuleChooseChange()
        {
        }

        public bool CheckIsReadHistoryBar()
        {
            return _ageReadingAreaData.moduleCode == "ChineseReadHistory";
        }

        public void ShowBar()
        {
            this.gameObject.SetActive(true);
        }
        public void HideBar()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Matches by title. A match shows or hides this bar and returns it, and only a shown bar
        /// has its video state checked. A mismatch returns null, so a caller can scan bars to find
        /// the one chosen.
        /// </summary>
        public ArMainContentBarWidget CheckIsChoose(string moduleName, bool hasChoose)
        {
            if (_currentAgeReadingAreaData.style.fieldData.title == moduleName)
            {
                if (hasChoose)
                {
                    this.gameObject.SetActive(true);
                    CheckVideoPlayState();
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
                return this;
            }
            return null;
        }

        public virtual void CheckVideoPlayState()
        {

        }

        public virtual void PauseInHide()
        {
        }

        public virtual void ContinueInShow()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ReleaseAssets();
        }

        /// <summary>
        /// Runs from OnDispose. It destroys the downloaded title texture and clears the reference.
        /// </summary>
        protected virtual void ReleaseAssets()
        {
            if (_titleIconImage != null)
            {
                if (_titleIconImage.texture != null)
                {
                    GameObject.Destroy(_titleIconImage.texture);
                }
                _titleIconImage.texture = null;
            }
        }

        protected ArMainContentBarWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// Caches the fixed child paths of the bar's hierarchy; every one of them must exist under
        /// this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _mainContentBarRectTrans = this.transform.GetComponent<RectTransform>();
            _titleContainerRectTrans = BaseView.FindObject("TitleContainer", transform).GetComponent<RectTransform>();
            _containerScrollRect = BaseView.FindObject("Container", transform).GetComponent<ScrollRect>();
            _containerRectTrans = _containerScrollRect.GetComponent<RectTransform>();
            _moveContentRectTrans = BaseView.FindObject("Container/Mask/Content", transform).GetComponent<RectTransform>();
        }
    }
}
