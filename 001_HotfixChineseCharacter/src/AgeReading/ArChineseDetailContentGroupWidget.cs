/*
 * Hosts a vertically scrolling column of story-group bars under a header and keeps a current-bar
 * index in step with scrolling. InitGroup builds or reuses bars and stacks them. It stores in
 * _barPos the content y that brings each bar to the top. OnScrollValueChange compares the live
 * content y with those positions and sends a menu notification when the index changes.
 * SelectContentBar tweens to a stored position while the scroll handler is muted. A card tapped
 * for download registers itself here, so StartDownloadAfterVerification reaches the last card that
 * asked.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 历史故事（或者诗词细节内容条目组）
    /// </summary>
    public class ArChineseDetailContentGroupWidget : BaseWidget
    {
        /// <summary>
        /// Index of the bar treated as current; scrolling moves it at most one step per event, and
        /// SelectContentBar sets it directly.
        /// </summary>
        private int                        _currentBarIndex;
        private List<ArChineseDetailContentBarWidget> _barWidgets = new List<ArChineseDetailContentBarWidget>();
        /// <summary>
        /// Maps each bar index to the clamped content y at which that bar reaches the top; rebuilt
        /// on every InitGroup.
        /// </summary>
        private Dictionary<int, float> _barPos = new Dictionary<int, float>();
        /// <summary>
        /// Content y from the previous handled scroll event, used only to tell scroll direction.
        /// </summary>
        private float                      _lastPosY;
        private float                      _currentPosY;
        private bool _isUp;
        /// <summary>
        /// True while SelectContentBar's tween runs, so the scroll events it causes neither move
        /// the index nor send notifications.
        /// </summary>
        private bool _isInAutoMove;

        /// <summary>
        /// Panel and content y captured at the end of InitGroup, after the scroll has been reset to
        /// the top.
        /// </summary>
        public float oriAllPosY;
        public float oriMovePosY;

        private ArRequestControl                _requestControl;
        private ArChineseDetailContentItemWidget _currentContentItemWidget;

        private RectTransform _mainContentRectTrans;
        private RectTransform _containerRectTrans; // 可滚动的
        private ScrollRect    _containerScrollRect; // 可滚动的
        private RectTransform _maskRectTrans; // 可滚动的区域，同时大小也是条目的显示界面
        private RectTransform
                _moveContentRectTrans; // 可滚动的内容

        /// <summary>
        /// The inactive bar template found inside the content; it stays hidden and is cloned once
        /// per group.
        /// </summary>
        private GameObject _barPrefab;
        // The hidden item template the bars copy; made on the first fill and kept for the next.
        private GameObject _itemPrefab;

        private void RemoveRequestControl()
        {
            if (_requestControl != null)
            {
                _requestControl.Dispose(true);
                _requestControl = null;
            }
        }

        /// <summary>
        /// Any earlier control is disposed first, so at most one is attached; the control lives on
        /// a fresh GameObject.
        /// </summary>
        private void RegisterRequestControl()
        {
            RemoveRequestControl();
            var go = new GameObject();
            _requestControl = this.AddWidget<ArRequestControl>(go.transform);
        }

        /// <summary>
        /// Builds one bar per group of the section below the header, reusing bars from an earlier
        /// fill, and records for each bar the content position that brings it to the top. A null
        /// section leaves every bar hidden.
        /// </summary>
        public void InitGroup(ChineseHistoryData chineseHistoryData, float headHeight)
        {
            // Keeps the template itself out of the layout; clones are activated one by one.
            _barPrefab.SetActive(false);
            var groups = chineseHistoryData == null ? new List<ChineseHistorySmallData>() : chineseHistoryData.sDatas;
            if (_itemPrefab == null)
            {
                // Fetched once and kept. It is created under the content, so it is hidden to stay
                // out of the layout.
                _itemPrefab = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy")
                    .GetTargetTypeItemPrefabFast(AgeReadingProxy.ContentItemType.普通图_其他, _moveContentRectTrans);
                if (_itemPrefab != null)
                {
                    _itemPrefab.SetActive(false);
                }
            }

            for (int i = 0; i < groups.Count; i++)
            {
                // Bars grow on demand and are never destroyed, like the card pool inside each bar.
                if (i >= _barWidgets.Count)
                {
                    var barObj = UnityEngine.Object.Instantiate(_barPrefab, _moveContentRectTrans);
                    barObj.SetActive(true);
                    _barWidgets.Add(AddWidget<ArChineseDetailContentBarWidget>(barObj.transform));
                }

                _barWidgets[i].ShowBar();
                // ShowBar runs first so the bar is active. InitBar sets the bar's size, which the
                // stacking loop below reads.
                _barWidgets[i].InitBar(groups[i], chineseHistoryData.bigTitle, _itemPrefab, OnClickContentItemDownloadToVerificationCallback);
            }

            // Bars past this section's group count stay pooled but hidden and take no space in the
            // stacking below.
            for (int i = groups.Count; i < _barWidgets.Count; i++)
            {
                _barWidgets[i].HideBar();
            }

            // Bars stack downward from the bottom of the header.
            float contentHeight = headHeight;
            List<float> barTops = new List<float>();
            for (int i = 0; i < groups.Count; i++)
            {
                var barRect = _barWidgets[i].transform.GetComponent<RectTransform>();
                var size = _barWidgets[i].GetBarSizeDelta();
                // Offset of this bar's top below the header. With header 200 and bars 810 and 470
                // high, the tops are 0 and 810, the bar y values are -605 and -1245, and the
                // content height is 1480.
                barTops.Add(contentHeight - headHeight);
                barRect.anchoredPosition = new Vector2(barRect.anchoredPosition.x, -contentHeight - 0.5f * size.y);
                contentHeight += size.y;
            }

            // Content is never shorter than the scroll container, so a short section still fills
            // the view.
            if (contentHeight < _containerRectTrans.sizeDelta.y)
            {
                contentHeight = _containerRectTrans.sizeDelta.y;
            }

            _moveContentRectTrans.sizeDelta = new Vector2(_moveContentRectTrans.sizeDelta.x, contentHeight);
            // Resetting to the top first means the anchoredPosition read below is the
            // top-of-scroll value that every bar offset is added to.
            _containerScrollRect.verticalNormalizedPosition = 1f;
            // Content positions lie within half the overflow of content over mask either way.
            float limit = Mathf.Abs((_moveContentRectTrans.sizeDelta.y - _maskRectTrans.sizeDelta.y) * 0.5f);
            // Each stored position is the top value plus the bar's offset, clamped to plus or
            // minus the limit. With content 1480 and mask 1000 the limit is 240, so any target
            // past 240 becomes 240.
            _barPos.Clear();
            for (int i = 0; i < barTops.Count; i++)
            {
                _barPos.Add(i, Mathf.Clamp(_moveContentRectTrans.anchoredPosition.y + barTops[i], -limit, limit));
            }

            // Scroll tracking starts again at the first bar for the new section.
            _currentBarIndex = 0;
            _lastPosY = _currentPosY = _moveContentRectTrans.anchoredPosition.y;
            oriAllPosY = _mainContentRectTrans.anchoredPosition.y;
            oriMovePosY = _moveContentRectTrans.anchoredPosition.y;
            // Removing before adding keeps a single subscription across repeated InitGroup calls.
            _containerScrollRect.onValueChanged.RemoveListener(OnScrollValueChange);
            _containerScrollRect.onValueChanged.AddListener(OnScrollValueChange);
        }

        /// <summary>
        /// A rising y means the content moved toward later bars, so the index advances once the
        /// position passes the next bar's stored y. On a fall it steps back once the position drops
        /// below the current bar's stored y. The bounds checks keep every lookup inside _barPos.
        /// </summary>
        private void OnScrollValueChange(Vector2 v2)
        {
            if (_isInAutoMove)
            {
                return;
            }
        
            _currentPosY = _moveContentRectTrans.anchoredPosition.y;
            
            _isUp = _currentPosY - _lastPosY > 0 ? true : false;
            if (_isUp)
            {
                if (_currentBarIndex < _barPos.Count - 1 && _currentBarIndex >= 0 && _currentPosY > _barPos[_currentBarIndex + 1])
                {
                    _currentBarIndex++;
                    // 切换一行列表的数据
                    AppCore.Facade.SendNotification("armainpanelcmds_change_chinese_history_detail_menu_item_state", _currentBarIndex);
                }
            }
            else
            {
                if (_currentBarIndex > 0 && _currentBarIndex < _barPos.Count && _currentPosY < _barPos[_currentBarIndex])
                {
                    _currentBarIndex--;
                    // 切换一行列表的数据
                    AppCore.Facade.SendNotification("armainpanelcmds_change_chinese_history_detail_menu_item_state", _currentBarIndex);
                }
            }
        
            // SelectContentBar sets this to its target, so the first user scroll after a tween is
            // measured from there.
            _lastPosY = _currentPosY;
        }

        /// <summary>
        /// The index must be a key in _barPos, or the lookup throws. DOKill stops any earlier
        /// tween, and the ScrollRect is off during the 0.2 s move so drag or inertia cannot fight
        /// it. SetLink ties the tween to the content object, OnStepComplete turns scrolling back
        /// on, and no notification is sent.
        /// </summary>
        public void SelectContentBar(int index)
        {
            _isInAutoMove = true;
            _currentBarIndex = index;
            _lastPosY = _barPos[index];
            _containerScrollRect.enabled = false;
            _moveContentRectTrans.DOKill();
            _moveContentRectTrans.DOAnchorPosY(_barPos[index], 0.2f).SetLink(_moveContentRectTrans.gameObject).OnStepComplete(() =>
            {
                _isInAutoMove = false;
                _containerScrollRect.enabled = true;
            });
        }

        /// <summary>
        /// Loads bars strictly in order and stops once this widget is disposed or its object is
        /// gone, leaving the remaining bars unloaded.
        /// </summary>
        public async UniTask LoadState()
        {
            foreach (var barWidget in _barWidgets)
            {
                await barWidget.LoadState().SuppressCancellationThrow();
            
                if (IsDisposed)
                {
                    return;
                }
                
                if (gameObject == null)
                {
                    return;
                }
            }
        }

        public void HideAllBar()
        {
            for (int i = 0; i < _barWidgets.Count; i ++)
            {
                _barWidgets[i].HideBar();
            }
        }
        
        public void ForceSetDownloadFail()
        {
            for (int i = 0; i < _barWidgets.Count; i++)
            {
                _barWidgets[i].ForceSetDownloadFail();
            }
        }
        
        /// <summary>
        /// Drops the scroll listener so the scroll rect no longer calls back into a disposed
        /// widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _containerScrollRect.onValueChanged.RemoveAllListeners();
        }
        
        protected ArChineseDetailContentGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _mainContentRectTrans = transform.GetComponent<RectTransform>();
            _containerRectTrans = BaseView.FindObject("Container", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTrans.GetComponent<ScrollRect>();
            _maskRectTrans = BaseView.FindObject("Container/Mask", transform).GetComponent<RectTransform>();
            _moveContentRectTrans = BaseView.FindObject("Container/Mask/Content", transform).GetComponent<RectTransform>();
            _barPrefab = BaseView.FindObject("Container/Mask/Content/DetailContentBar", transform);

        }
        
        /// <summary>
        /// Remembers the card that last asked for verification before downloading;
        /// StartDownloadAfterVerification acts on it.
        /// </summary>
        private void OnClickContentItemDownloadToVerificationCallback(ArChineseDetailContentItemWidget contentItemWidget)
        {
            _currentContentItemWidget = contentItemWidget;
        }

        /// <summary>
        /// A card must first have registered through the callback above for this to have a target.
        /// </summary>
        public void StartDownloadAfterVerification()
        {
            _currentContentItemWidget.StartDownloadAfterVerification();
        }
    }
}
