/*
 * Stacks one section bar per data entry below a header inside a vertical scroll view. It also
 * keeps a menu index in step with the scroll position and can animate to a chosen section.
 * InitGroup builds or reuses bars, positions them and records in _barPos the content y that brings
 * each bar to the top. OnScrollValueChange and SelectContentBar both rely on those recorded
 * values. Item templates are made once per module type and handed to the bars. LoadState loads the
 * bars one after another.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArDetailContentGroupWidget : BaseWidget
    {
        private List<ArDetailContentBarWidget> _barWidgets = new List<ArDetailContentBarWidget>();
        /// <summary>
        /// Maps a bar index to the content anchored y that scrolls that bar to the top of the view,
        /// clamped to the reachable range.
        /// </summary>
        private Dictionary<int, float> _barPos = new Dictionary<int, float>();

        private int _currentBarIndex;
        private float _lastPosY;
        private float _currentPosY;
        private bool _isUp;
        /// <summary>
        /// True while SelectContentBar's tween runs; scroll events are ignored then so they do not
        /// move the index.
        /// </summary>
        private bool _isInAutoMove;

        public float oriAllPosY;
        public float oriMovePosY;

        private RectTransform _mainContentRectTrans;

        private RectTransform _containerRectTrans;
        private ScrollRect _containerScrollRect;
        private RectTransform _maskRectTrans;
        private RectTransform _moveContentRectTrans;
        private GameObject _barPrefab;
        private Dictionary<AgeReadingProxy.PlayModuleType, GameObject> _tempPrefabDic = new Dictionary<AgeReadingProxy.PlayModuleType, GameObject>();


        /// <summary>
        /// Builds one bar per section below the header, reusing bars from an earlier fill, and
        /// records for each bar the content position that brings it to the top.
        /// </summary>
        public void InitGroup(List<DetailPanelData> dataLists, float headHeight)
        {
            // The template is hidden so that only its active clones appear in the content.
            _barPrefab.SetActive(false);
            for (int i = 0; i < dataLists.Count; i++)
            {
                if (i >= _barWidgets.Count)
                {
                    var barObj = UnityEngine.Object.Instantiate(_barPrefab, _moveContentRectTrans);
                    barObj.SetActive(true);
                    _barWidgets.Add(AddWidget<ArDetailContentBarWidget>(barObj.transform));
                }

                _barWidgets[i].ShowBar();
                _barWidgets[i].InitBar(dataLists[i], GetItemPrefab(dataLists[i].moduleType));
            }

            for (int i = dataLists.Count; i < _barWidgets.Count; i++)
            {
                _barWidgets[i].HideBar();
            }

            // Bars stack downward from the bottom of the header.
            float contentHeight = headHeight;
            List<float> barTops = new List<float>();
            // The running total starts at the header height. With a 200 header and bars 810 and
            // 500 tall, the bar tops are 0 and 810 below the header, the centres sit at y -605 and
            // -1260, and the total is 1510.
            for (int i = 0; i < dataLists.Count; i++)
            {
                var barRect = _barWidgets[i].transform.GetComponent<RectTransform>();
                var size = _barWidgets[i].GetBarSizeDelta();
                barTops.Add(contentHeight - headHeight);
                barRect.anchoredPosition = new Vector2(barRect.anchoredPosition.x, -contentHeight - 0.5f * size.y);
                contentHeight += size.y;
            }

            // Short content is stretched to the container height so the scroll view always has a
            // full-height content.
            if (contentHeight < _containerRectTrans.sizeDelta.y)
            {
                contentHeight = _containerRectTrans.sizeDelta.y;
            }

            _moveContentRectTrans.sizeDelta = new Vector2(_moveContentRectTrans.sizeDelta.x, contentHeight);
            // Scrolls to the top first, so the anchored y read below is the top position that the
            // bar offsets are added to.
            _containerScrollRect.verticalNormalizedPosition = 1f;
            // Content positions lie within half the overflow of content over mask either way.
            float limit = (_moveContentRectTrans.sizeDelta.y - _maskRectTrans.sizeDelta.y) * 0.5f;
            _barPos.Clear();
            for (int i = 0; i < barTops.Count; i++)
            {
                // Each target is the top position plus the bar's offset, clamped. For example,
                // with content 1510 and mask 1000 the limit is 255, so a top y of -255 gives bar 1
                // the target -255 + 810 = 555, which is clamped to 255.
                _barPos.Add(i, Mathf.Clamp(_moveContentRectTrans.anchoredPosition.y + barTops[i], -Mathf.Abs(limit), Mathf.Abs(limit)));
            }

            _currentBarIndex = 0;
            _lastPosY = _currentPosY = _moveContentRectTrans.anchoredPosition.y;
            oriAllPosY = _mainContentRectTrans.anchoredPosition.y;
            oriMovePosY = _moveContentRectTrans.anchoredPosition.y;
            // Removing before adding keeps a single subscription when InitGroup runs more than
            // once.
            _containerScrollRect.onValueChanged.RemoveListener(OnScrollValueChange);
            _containerScrollRect.onValueChanged.AddListener(OnScrollValueChange);
        }

        /// <summary>
        /// One hidden item template per module type, kept under the content and copied by the
        /// bars.
        /// </summary>
        private GameObject GetItemPrefab(AgeReadingProxy.PlayModuleType moduleType)
        {
            // A destroyed template compares equal to null in Unity, so it is rebuilt rather than
            // returned.
            if (!_tempPrefabDic.TryGetValue(moduleType, out var prefab) || prefab == null)
            {
                // Audio and picture-book sections get their own item types; every other module
                // type shares one.
                var itemType = moduleType == AgeReadingProxy.PlayModuleType.音频
                    ? AgeReadingProxy.ContentItemType.普通图_音频
                    : moduleType == AgeReadingProxy.PlayModuleType.绘本
                        ? AgeReadingProxy.ContentItemType.普通图_绘本
                        : AgeReadingProxy.ContentItemType.普通图_其他;
                prefab = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").GetTargetTypeItemPrefabFast(itemType, _moveContentRectTrans);
                if (prefab != null)
                {
                    prefab.SetActive(false);
                }
                _tempPrefabDic[moduleType] = prefab;
            }

            return prefab;
        }

        private void OnScrollValueChange(Vector2 v2)
        {
            if (_isInAutoMove)
            {
                return;
            }


            _currentPosY = _moveContentRectTrans.anchoredPosition.y;
            // Direction comes from comparing with the previous event's y; a rising content y
            // counts as scrolling up.
            _isUp = _currentPosY - _lastPosY > 0;

            //往上 下一个坐标应该是比当前目标坐标大的
            if (_isUp)
            {
                // Moving up advances at most one bar per event, once the content passes the next
                // bar's target.
                if (_currentBarIndex < _barPos.Count - 1 && _currentBarIndex >= 0) //小于最大
                {
                    if (_currentPosY > _barPos[_currentBarIndex + 1])
                    {
                        _currentBarIndex++;
                        //需要改变菜单的状态
                        AppCore.Facade.SendNotification("armainpanelcmds_change_detail_menu_item_state", _currentBarIndex);
                    }
                }
            }
            else
            {
                // Moving down steps back once the content falls below the current bar's own
                // target.
                if (_currentBarIndex > 0 && _currentBarIndex < _barPos.Count)
                {
                    if (_currentPosY < _barPos[_currentBarIndex])
                    {
                        _currentBarIndex--;
                        //需要改变菜单的状态
                        AppCore.Facade.SendNotification("armainpanelcmds_change_detail_menu_item_state", _currentBarIndex);
                    }
                }
            }

            _lastPosY = _currentPosY;
        }


        public void SelectContentBar(int index)
        {
            _isInAutoMove = true;
            _currentBarIndex = index;
            // The last y is set to the target so the first manual scroll after the tween measures
            // its direction from there.
            _lastPosY = _barPos[index];
            // The scroll rect is disabled while the content tweens so drag and inertia cannot
            // fight the animation. The index must be a key built by InitGroup.
            _containerScrollRect.enabled = false;
            _moveContentRectTrans.DOKill();
            // SetLink ties the tween to the content's GameObject so it is killed if that object is
            // destroyed; the completion callback restores scrolling.
            _moveContentRectTrans.DOAnchorPosY(_barPos[index], 0.2f).SetLink(_moveContentRectTrans.gameObject).OnStepComplete(() =>
            {
                _isInAutoMove = false;
                _containerScrollRect.enabled = true;
            });
        }

        public async UniTask LoadState()
        {
            for (int i = 0; i < _barWidgets.Count; i++)
            {
                // On low performance each bar is followed by a one-second pause before the next
                // starts loading.
                bool useSimpleUI = Perf.Overall == PerfLevel.Low;
                await _barWidgets[i].LoadState().SuppressCancellationThrow();
                if (IsDisposed || gameObject == null || !gameObject.activeSelf)
                    return;

                if (useSimpleUI)
                {
                    await UniTask.DelaySeconds(1f);
                    if (IsDisposed || gameObject == null || !gameObject.activeSelf)
                        return;
                }
            }
        }

        public void HideAllBar()
        {
            for (int i = 0; i < _barWidgets.Count; i++)
            {
                _barWidgets[i].HideBar();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Drops the scroll listener added in InitGroup so it cannot fire after disposal.
            _containerScrollRect.onValueChanged.RemoveAllListeners();
        }

        protected ArDetailContentGroupWidget(Transform transform) : base(transform)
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
            // The bar template sits inside the content; InitGroup clones it for each section.
            _barPrefab = BaseView.FindObject("Container/Mask/Content/DetailContentBar", transform);
        }
    }
}
