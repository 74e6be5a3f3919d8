/*
 * Runs a horizontal strip of selectable tabs. InitGroup lays out one tab per section and sizes the
 * scrolling content. A selection then comes either from a tab click through OnClickCallback, which
 * is wired to every tab, or from outside through SetOriState and ChangeMenuItemState. Each
 * selection asks every tab to update its own highlight and hides the dividers next to the chosen
 * tab. A click or ChangeMenuItemState also slides the content with a short tween, so the chosen
 * tab moves inside the UpLimit/DownLimit markers. _currentSelectIndex is shared by all these paths
 * and by the slide target, so it is set before MoveMenuMoveContent runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading {
    public class ArDetailMenuGroupWidget : BaseWidget {
        #region 变量

        /// <summary>
        /// Tabs persist across InitGroup calls; spare ones are hidden rather than destroyed, so
        /// indices stay aligned with _tipObj.
        /// </summary>
        private List<ArDetailMenuItemWidget> _menuItemWidgets = new List<ArDetailMenuItemWidget>();
        /// <summary>
        /// -1 means no tab is selected, so the first OnClickCallback after InitGroup always goes
        /// through.
        /// </summary>
        private int _currentSelectIndex = -1;
        /// <summary>
        /// Holds each tab's 分割线 divider at the same index as the tab in _menuItemWidgets.
        /// </summary>
        private List<GameObject> _tipObj = new List<GameObject>();
        /// <summary>
        /// True when all tabs fit in the container; the scroll rect is then off and
        /// MoveMenuMoveContent does nothing.
        /// </summary>
        private bool _isIgnoreScrollRect = false;
        
        /// <summary>
        /// Largest distance, on either side of 0, at which the content may sit; set by InitGroup.
        /// </summary>
        private float _moveContentLimit;
        /// <summary>
        /// True while a slide tween runs; cleared in the tween's OnComplete.
        /// </summary>
        private bool _isAutoMove;
        private float _endPosX;
        /// <summary>
        /// Strip y position recorded after InitGroup places the strip under the header.
        /// </summary>
        public float oriAllPosY;
        
        private RectTransform _mainMenuRectTransform;
        private RectTransform _containerRectTransform;
        private ScrollRect _containerScrollRect;
        private RectTransform _maskRectTransform;
        private RectTransform _moveContentRectTrans;
        private GameObject _itemPrefab;
        private RectTransform _upLimitRectTrans;
        private RectTransform _downLimitRectTrans;
        #endregion
        #region base方法

        protected ArDetailMenuGroupWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            _mainMenuRectTransform = transform.GetComponent<RectTransform>();
            _containerRectTransform = BaseView.FindObject("Container", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTransform.GetComponent<ScrollRect>();
            _maskRectTransform = BaseView.FindObject("Container/Mask", transform).GetComponent<RectTransform>();
            _moveContentRectTrans = BaseView.FindObject("Container/Mask/Content",transform).GetComponent<RectTransform>();
            _itemPrefab = BaseView.FindObject("Container/Mask/Content/DetailMenuItem",transform);
            _upLimitRectTrans = BaseView.FindObject("Container/Mask/UpLimit",transform).GetComponent<RectTransform>();
            _downLimitRectTrans = BaseView.FindObject("Container/Mask/DownLimit",transform).GetComponent<RectTransform>();
        }
        #endregion
        #region 方法

        /// <summary>
        /// Builds one tab per section from the template tab, reusing tabs from an earlier fill,
        /// with a divider before each tab; the strip scrolls only when the tabs are wider than
        /// it.
        /// </summary>
        public void InitGroup(List<DetailPanelData> dataLists, float headHeight) {
            // The template tab stays hidden; only its clones are shown.
            _itemPrefab.SetActive(false);
            var normalColor = new Color(0.792f, 0.631f, 0.439f, 1f);
            float width = 0;
            for (int i = 0; i < dataLists.Count; i++) {
                if (i >= _menuItemWidgets.Count) {
                    // Only tabs beyond those already made are created; each new one gets the click
                    // callback and has its divider recorded once.
                    var itemObj = Object.Instantiate(_itemPrefab, _moveContentRectTrans);
                    var item = AddWidget<ArDetailMenuItemWidget>(itemObj.transform);
                    item.SetClickCallback(OnClickCallback);
                    _menuItemWidgets.Add(item);
                    _tipObj.Add(item.GetLeft());
                }

                // Every tab in use is re-initialised, which also clears its selected look.
                _menuItemWidgets[i].InitData(dataLists[i].title, dataLists[i].titleAudioUrl, i, normalColor, Color.white);
                _menuItemWidgets[i].ShowItem();
                _menuItemWidgets[i].UpdateItemRect();
                // The content width is the sum of the tab widths; for example, tabs of 250, 300
                // and 380 give 930.
                width += _menuItemWidgets[i].GetItemRectTransSizeDelta().x;
            }

            for (int i = dataLists.Count; i < _menuItemWidgets.Count; i++) {
                _menuItemWidgets[i].HideItem();
            }

            _moveContentRectTrans.sizeDelta = new Vector2(width, _moveContentRectTrans.sizeDelta.y);
            // Resets the content to x 0, so a refill starts unscrolled.
            _moveContentRectTrans.anchoredPosition = new Vector2(0, _moveContentRectTrans.anchoredPosition.y);
            _isIgnoreScrollRect = width <= _containerRectTransform.rect.width;
            _containerScrollRect.enabled = !_isIgnoreScrollRect;
            // Content positions lie within half the overflow of the tabs over the strip.
            _moveContentLimit = Mathf.Max(0, (width - _containerRectTransform.rect.width) * 0.5f);
            // The strip sits right below the header.
            _mainMenuRectTransform.anchoredPosition = new Vector2(_mainMenuRectTransform.anchoredPosition.x,
                -headHeight - 0.5f * _mainMenuRectTransform.sizeDelta.y);
            oriAllPosY = _mainMenuRectTransform.anchoredPosition.y;
            // Clears the selection so that no state from the previous fill is kept.
            _currentSelectIndex = -1;
        }

        //设置原始状态，没有选中的，还有不播放声音的方法
        public void SetOriState(int barIndex) {
            // Scrolls to the far left and marks barIndex as selected without the select
            // notification and without a slide; the dividers next to that tab are hidden.
            _containerScrollRect.horizontalNormalizedPosition = 0f;
            _currentSelectIndex = barIndex;   
            for (int i = 0; i < _menuItemWidgets.Count; i++) {
                if (_menuItemWidgets[i].CheckIsSelectState(barIndex,false)) {
                    ShowTargetTip(barIndex);
                }
            }
        }
        
        //处理点击时间
        public void OnClickCallback(int barIndex) {
            if (_currentSelectIndex == barIndex) {
                //点了同一个，直接跳出
                return;
            }

            _currentSelectIndex = barIndex;
            // Every tab is asked, so the old tab deselects itself and only the matching tab
            // returns true and triggers the divider update and the slide.
            for (int i = 0; i < _menuItemWidgets.Count; i++) {
                if (_menuItemWidgets[i].CheckIsSelectState(barIndex)) {
                    ShowTargetTip(barIndex);
                    
                    // The first and last tabs slide the content to the ends of the allowed range.
                    // A middle tab causes a slide only when its x lies outside the
                    // UpLimit/DownLimit markers, and then by its distance past the marker.
                    if (_currentSelectIndex == 0) {
                        MoveMenuMoveContent(true, _upLimitRectTrans.transform.position.x - _menuItemWidgets[i].transform.position.x);
                    }
                    else if (_currentSelectIndex == _menuItemWidgets.Count - 1) {
                        MoveMenuMoveContent(false, _menuItemWidgets[i].transform.position.x - _downLimitRectTrans.transform.position.x);
                    }
                    else {
                        if (_menuItemWidgets[i].transform.position.x < _upLimitRectTrans.transform.position.x) {
                            float offx = _upLimitRectTrans.transform.position.x - _menuItemWidgets[i].transform.position.x;
                            // Tab left of UpLimit: the content moves right by 1.35 times the gap;
                            // for example, a gap of 100 from x 0 gives 135.
                            MoveMenuMoveContent(false,offx);
                        }
                        else if (_menuItemWidgets[i].transform.position.x > _downLimitRectTrans.transform.position.x) {
                            float offx = _menuItemWidgets[i].transform.position.x - _downLimitRectTrans.transform.position.x;
                            // Tab right of DownLimit: the content moves left by 1.35 times the
                            // gap.
                            MoveMenuMoveContent(true, offx);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the dividers at index and index + 1 and shows all the others; for example, index 2
        /// of 5 hides dividers 2 and 3.
        /// </summary>
        private void ShowTargetTip(int index) {
            for (int i = 0; i < _tipObj.Count; i++) {
                if (i== index || i == index + 1) {
                    _tipObj[i].SetActive(false);
                }
                else {
                    _tipObj[i].SetActive(true);
                }
            }
        }

        //通过播放事件调整菜单位置
        public void ChangeMenuItemState(int barIndex) {
            //遍历变更状态
            _currentSelectIndex = barIndex;
            // Same selection and slide steps as OnClickCallback, but with no same-index early
            // return and with isChangeContent false, so the tabs restyle without posting the
            // select notification.
            for (int i = 0; i < _menuItemWidgets.Count; i++) {
                if (_menuItemWidgets[i].CheckIsSelectState(barIndex,false)) {
                    ShowTargetTip(barIndex);
                   if (_currentSelectIndex == 0) {
                        MoveMenuMoveContent(true, _upLimitRectTrans.transform.position.x - _menuItemWidgets[i].transform.position.x);
                    }
                    else if (_currentSelectIndex == _menuItemWidgets.Count - 1) {
                        MoveMenuMoveContent(false, _menuItemWidgets[i].transform.position.x - _downLimitRectTrans.transform.position.x);
                    }
                    else {
                        if (_menuItemWidgets[i].transform.position.x < _upLimitRectTrans.transform.position.x) {
                            float offx = _upLimitRectTrans.transform.position.x - _menuItemWidgets[i].transform.position.x;
                            MoveMenuMoveContent(false,offx);
                        }
                        else if (_menuItemWidgets[i].transform.position.x > _downLimitRectTrans.transform.position.x) {
                            float offx = _menuItemWidgets[i].transform.position.x - _downLimitRectTrans.transform.position.x;
                            MoveMenuMoveContent(true, offx);
                        }
                    } 
                }
            }
        }

        //移动菜单
        private void MoveMenuMoveContent(bool isLeft, float moveDelta) {
            // Nothing moves when the tabs fit inside the container.
            if (_isIgnoreScrollRect) {
                return;
            }

            _isAutoMove = true;
            // The scroll rect stays off during the slide so that dragging does not move the
            // content under the tween; OnComplete turns it back on.
            _containerScrollRect.enabled = false;
            // Finishes any running slide at once before the new one starts.
            _moveContentRectTrans.DOKill(true);
            if (isLeft) {
                if (_currentSelectIndex == 0) {
                    // First tab: the content goes to +_moveContentLimit, which shows the left end.
                    _endPosX =  _moveContentLimit;
                }else {
                    _endPosX = _moveContentRectTrans.anchoredPosition.x - moveDelta * 1.35f;
                }
            }
            else {
                if (_currentSelectIndex == _menuItemWidgets.Count - 1) {
                    // Last tab: the content goes to -_moveContentLimit, which shows the right end.
                    _endPosX = -_moveContentLimit;
                }else {
                    _endPosX = _moveContentRectTrans.anchoredPosition.x + moveDelta * 1.35f;
                }
            }

            // For example, tabs 1200 wide in an 800 container give a limit of 200, so a computed
            // -270 is clamped to -200.
            _endPosX = Mathf.Clamp(_endPosX, -_moveContentLimit, _moveContentLimit);
            // A 0.15 s slide; SetLink ties the tween to the content object, so the tween is killed
            // when that object is destroyed.
            _moveContentRectTrans.DOAnchorPosX(_endPosX, 0.15f)
                .SetLink(_moveContentRectTrans.gameObject)
                .OnComplete(() => {
                    _isAutoMove = false;
                    _containerScrollRect.enabled = true;
                });
        }

        private void OnValueChange(Vector2 v2) {
        }

        /// <summary>
        /// Hides every divider and tab. InitGroup shows the tabs again, and a later selection
        /// restores the dividers through ShowTargetTip.
        /// </summary>
        public void HideAllMenuItem() {
            for (int i = 0; i < _tipObj.Count; i++) {
                _tipObj[i].SetActive(false);
            }

            for (int i = 0; i < _menuItemWidgets.Count; i++) {
                _menuItemWidgets[i].HideItem();
            }
        }
        #endregion

        protected override void OnDispose() {
            base.OnDispose();
            // Removes every listener on the scroll rect's value-changed event.
            _containerScrollRect.onValueChanged.RemoveAllListeners();
        }
    }
}
