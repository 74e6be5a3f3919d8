/*
 * Builds a vertical side menu of area items, sizes it to the window layer's height, and scrolls so
 * the selected item stays between two limit markers. InitGroup must run first. It loads the item
 * prefab and splits the items into the visible _menuItems and the hidden _tempMenuItems, then
 * UpdateMenuContainer measures the content and decides whether scrolling is needed. Selection
 * comes in three ways: OnClickCallback for taps, OnValueChange through OnValueChangeClickCallback
 * while the user scrolls, and ChangeMenuItemState for outside sync. All three move the content
 * with MoveMenuMoveContent. UpdateMenuItemState reshuffles the two lists, and UpdateMenuGroup must
 * follow it to lay them out again.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using App.Main;
using Random = UnityEngine.Random;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMenuGroupWidget : BaseWidget
    {
        /// <summary>
        /// Horizontal gap added into the menu's x position and into GetMenuContainerWidth.
        /// </summary>
        private int _menuLeftSpace = 64;
        private float _menuContentSpace = 36;
        private float _offsetX = 0;
        private int _topSpcing = 140;
        private int _itemSpacing = 10;
        private int _buttonSpceing = 20;
        /// <summary>
        /// Index into _menuItems, which equals the bar index because UpdateMenuContainer renumbers
        /// items by position. -1 means nothing is selected yet.
        /// </summary>
        private int _currentSelectIndex = -1;
        /// <summary>
        /// True when the selection comes from a tap or drag. ChangeMenuItemState clears it, which
        /// stops OnValueChange from moving the selection while the user scrolls.
        /// </summary>
        private bool _isChangeContent = true;

        /// <summary>
        /// Items of switched-off modules. They stay built but hidden, so UpdateMenuItemState can
        /// bring them back without loading again.
        /// </summary>
        private List<ArMainMenuItemWidget> _tempMenuItems = new List<ArMainMenuItemWidget>();

        private List<ArMainMenuItemWidget> _menuItems;

        /// <summary>
        /// Set when all content fits in the container. MoveMenuMoveContent then does nothing.
        /// </summary>
        private bool _isIgnoreScrollRect = false;
        /// <summary>
        /// Half the overflow of content over container. The content's anchored y is kept within
        /// plus or minus this value.
        /// </summary>
        private float _moveContentLimit;

        /// <summary>
        /// True while a move tween runs, so OnValueChange ignores the position changes it causes.
        /// </summary>
        private bool _isAutoMove = false;
        private float _endPosY;
        private float _height;

        private AgeReadingProxy _ageReadingProxy;
        private bool _isHideReadHistoryItem;

        #region 组件

        private RectTransform _mainMenuRectTransform;
        private RectTransform _containerRectTransform;
        private ScrollRect _containerScrollRect;
        private RectTransform _moveContentRectTrans;
        private RectTransform _upLimitRectTrans;
        private RectTransform _downLimitRectTrans;

        #endregion

        protected ArMenuGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _mainMenuRectTransform = FindObject("菜单栏", transform).GetComponent<RectTransform>();
            _containerRectTransform = FindObject("菜单栏/Container", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTransform.GetComponent<ScrollRect>();
            _moveContentRectTrans = FindObject("菜单栏/Container/Mask/Content", transform).GetComponent<RectTransform>();
            _upLimitRectTrans = FindObject("菜单栏/Container/Mask/UpLimit", transform).GetComponent<RectTransform>();
            _downLimitRectTrans = FindObject("菜单栏/Container/Mask/DownLimit", transform).GetComponent<RectTransform>();
        }

        public void RefreshPanel(float offsetX)
        {
            // Stored as an absolute value because UpdateMenuContainer reuses it later when it lays
            // the menu out again.
            _offsetX = Mathf.Abs(offsetX);
            if (_menuLeftSpace == 250 && (_offsetX > 0))
            {
                _menuLeftSpace -= (int)_offsetX;
            }

            // Centre x is half the width plus the left gap plus the offset. For example, a width
            // of 200, a gap of 64 and an offset of 0 give x = 164.
            _mainMenuRectTransform.anchoredPosition = new Vector2
            (
                _mainMenuRectTransform.sizeDelta.x * 0.5f + _menuLeftSpace + _offsetX,
                _mainMenuRectTransform.anchoredPosition.y
            );
        }

        /// <summary>
        /// Builds one menu item per area of the age group, in server order. Items of reading
        /// modules switched off in the module panel are built hidden and kept in _tempMenuItems.
        /// </summary>
        public async UniTask InitGroup(AgeReadingProxy.AgeType ageType, AgeReadingServerResult ageReadingServerResult)
        {
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _menuItems = new List<ArMainMenuItemWidget>();
            // If the widget was disposed during the load, or the load failed, this returns with
            // _menuItems empty and no layout done.
            var res = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/mainmenuitem.prefab", Token);
            if (IsDisposed || !res.IsLoaded)
            {
                return;
            }

            var normalColor = new Color(0.792f, 0.631f, 0.439f, 1f);
            var chooseColor = Color.white;
            var areas = ageReadingServerResult.areaData;
            for (int i = 0; i < areas.Length; i++)
            {
                var itemObj = Object.Instantiate(res.Result, _moveContentRectTrans);
                itemObj.name = "Menu" + areas[i].areaName;
                var item = AddWidget<ArMainMenuItemWidget>(itemObj.transform);
                // The index must be set before the data, as the click sound is picked from it.
                item.UpdateBarIndex(i);
                item.InitItemData(areas[i], normalColor, chooseColor, areas.Length);
                item.SetClickCallback(OnClickCallback);
                item.SetItemCallback(null, null, null, OnVerticalBeginDrag,
                    data => _containerScrollRect.OnDrag(data),
                    data => _containerScrollRect.OnEndDrag(data));
                // The lookup uses the area's title for this age type. Only modules the proxy
                // treats as choosable can start hidden.
                if (_ageReadingProxy.IsChooseModule(areas[i].moduleCode) &&
                    !_ageReadingProxy.GetModuleChooseData(ageType, areas[i].style.fieldData.title).hasChoose)
                {
                    item.HideItem();
                    _tempMenuItems.Add(item);
                }
                else
                {
                    _menuItems.Add(item);
                }
            }

            // The whole menu is hidden when no area is visible.
            _mainMenuRectTransform.gameObject.SetActive(_menuItems.Count > 0);
            UpdateMenuContainer();
        }

        public float GetMenuContainerWidth()
        {
            return _mainMenuRectTransform.sizeDelta.x + _menuLeftSpace + _menuContentSpace;
        }

        public int MenuLeftSpace => _menuLeftSpace;

        private void UpdateMenuContainer()
        {
            // Content height is 25, plus each visible item's height and 10 spacing, plus 20. For
            // example, three items of 80 give 25 + 270 + 20 = 315. Bar indices are reset here so
            // hidden items leave no gaps.
            _height = 25;
            for (int i = 0; i < _menuItems.Count; i++)
            {
                _height += _menuItems[i].GetItemRectTransSizeDelta().y;
                _height += _itemSpacing;
                _menuItems[i].UpdateBarIndex(i);
            }

            _height += _buttonSpceing;

            var canvasTrans = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>();
            // The panel is 200 wide and the canvas height minus 140 minus 36 tall. With 1080 that
            // is 904, and the anchor y of -452 - 140 = -592 puts the top 140 below the anchor.
            _mainMenuRectTransform.sizeDelta = new Vector2(200, canvasTrans.rect.height - _topSpcing - 36);

            _mainMenuRectTransform.anchoredPosition = new Vector2
            (
                _mainMenuRectTransform.sizeDelta.x * 0.5f + _menuLeftSpace + _offsetX,
                -0.5f * _mainMenuRectTransform.sizeDelta.y - _topSpcing
            );

            var bgRectTrans = FindObject("菜单栏/Bg", transform).GetComponent<RectTransform>();
            bgRectTrans.sizeDelta = _mainMenuRectTransform.sizeDelta;
            bgRectTrans.anchoredPosition = Vector2.zero;

            // The container is 50 shorter than the panel, for example 854. The mask below is made
            // to match it.
            _containerRectTransform.sizeDelta = new Vector2(200, _mainMenuRectTransform.sizeDelta.y - 50);
            _containerRectTransform.anchoredPosition = Vector2.zero;

            var containerMaskRectTrans = FindObject("菜单栏/Container/Mask", transform).GetComponent<RectTransform>();
            containerMaskRectTrans.sizeDelta = _containerRectTransform.sizeDelta;
            containerMaskRectTrans.anchoredPosition = Vector2.zero;

            // If the content fits, scrolling is switched off and the content takes the panel
            // height. Otherwise the content takes _height, and the listener is first removed so
            // repeated layouts do not register it twice.
            if (_containerRectTransform.sizeDelta.y > _height)
            {
                _moveContentRectTrans.sizeDelta = new Vector2(_moveContentRectTrans.sizeDelta.x, _mainMenuRectTransform.sizeDelta.y);
                _containerScrollRect.verticalNormalizedPosition = 1;
                _containerScrollRect.enabled = false;
                _isIgnoreScrollRect = true;
            }
            else
            {
                _moveContentRectTrans.sizeDelta = new Vector2(_moveContentRectTrans.sizeDelta.x, _height);
                _containerScrollRect.verticalNormalizedPosition = 1;
                _containerScrollRect.onValueChanged.RemoveAllListeners();
                _containerScrollRect.onValueChanged.AddListener(OnValueChange);
                _containerScrollRect.enabled = true;
                _isIgnoreScrollRect = false;
            }

            // For example, content of 1000 in a container of 854 gives a limit of 73.
            _moveContentLimit = (_moveContentRectTrans.sizeDelta.y - _containerRectTransform.sizeDelta.y) * 0.5f;
        }

        /// <summary>
        /// Fire-and-forget. It loads the items one at a time, visible ones first and then hidden
        /// ones, and ignores cancellation. It stops as soon as the widget is disposed.
        /// </summary>
        public async void LoadState()
        {
            for (int i = 0; i < _menuItems.Count; i++)
            {
                await _menuItems[i].LoadItem(false).SuppressCancellationThrow();
                if (this.IsDisposed)
                {
                    return;
                }
            }

            for (int i = 0; i < _tempMenuItems.Count; i++)
            {
                await _tempMenuItems[i].LoadItem(false).SuppressCancellationThrow();
                if (this.IsDisposed)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Items forward drag events here. A drag counts as user input, so scroll-driven
        /// reselection is turned back on.
        /// </summary>
        private void OnVerticalBeginDrag(PointerEventData data)
        {
            _isChangeContent = true;
            _containerScrollRect.OnBeginDrag(data);
        }

        /// <summary>
        /// An index of -1 picks the first visible item and runs even when that index is already
        /// selected, which allows a default selection. Any other index that is already selected is
        /// ignored. An item that reports itself selected is scrolled back inside the limits if it
        /// sits above the upper marker or below the lower one.
        /// </summary>
        public void OnClickCallback(int barIndex, bool isIgnoreSound = false)
        {
            if (barIndex == -1)
            {
                if (_menuItems.Count == 0 )
                {
                    return;
                }

                barIndex = _menuItems[0].BarIndex;
            }
            else
            {
                if (_currentSelectIndex == barIndex)
                {
                    return;
                }
            }

            _currentSelectIndex = barIndex;
            _isChangeContent = true;
            for (int i = 0; i < _menuItems.Count; i++)
            {
                if (_menuItems[i].CheckIsSelectState(barIndex, true, isIgnoreSound))
                {
                    if (_menuItems[i].transform.position.y > _upLimitRectTrans.transform.position.y)
                    {
                        MoveMenuMoveContent(true, _menuItems[i].transform.position.y - _upLimitRectTrans.transform.position.y);
                    }
                    else if (_menuItems[i].transform.position.y < _downLimitRectTrans.transform.position.y)
                    {
                        MoveMenuMoveContent(false, _downLimitRectTrans.transform.position.y - _menuItems[i].transform.position.y);
                    }
                }
            }
        }

        /// <summary>
        /// While the user scrolls, the selection follows the content. If the selected item rises
        /// past the upper marker, the next item is selected. If it drops below the lower marker,
        /// the previous one is. The range check guards against an index left over after the list
        /// shrank.
        /// </summary>
        private void OnValueChange(Vector2 v2)
        {
            if (!_isChangeContent || _isAutoMove || _currentSelectIndex == -1 || _currentSelectIndex >= _menuItems.Count)
            {
                return;
            }

            if (_menuItems[_currentSelectIndex].transform.position.y > _upLimitRectTrans.transform.position.y)
            {
                if (_currentSelectIndex < _menuItems.Count - 1)
                {
                    OnValueChangeClickCallback(_currentSelectIndex + 1);
                }
            }
            else if (_menuItems[_currentSelectIndex].transform.position.y < _downLimitRectTrans.transform.position.y)
            {
                if (_currentSelectIndex > 0)
                {
                    OnValueChangeClickCallback(_currentSelectIndex - 1);
                }
            }
        }

        /// <summary>
        /// Unlike OnClickCallback, this passes _isChangeContent through, so the selection it
        /// reports matches how the last selection was made.
        /// </summary>
        public void OnValueChangeClickCallback(int barIndex, bool isIgnoreSound = false)
        {
            if (_currentSelectIndex == barIndex)
            {
                return;
            }

            _currentSelectIndex = barIndex;
            for (int i = 0; i < _menuItems.Count; i++)
            {
                if (_menuItems[i].CheckIsSelectState(barIndex, _isChangeContent, isIgnoreSound))
                {
                    if (_menuItems[i].transform.position.y > _upLimitRectTrans.transform.position.y)
                    {
                        MoveMenuMoveContent(true, _menuItems[i].transform.position.y - _upLimitRectTrans.transform.position.y);
                    }
                    else if (_menuItems[i].transform.position.y < _downLimitRectTrans.transform.position.y)
                    {
                        MoveMenuMoveContent(false, _downLimitRectTrans.transform.position.y - _menuItems[i].transform.position.y);
                    }
                }
            }
        }

        /// <summary>
        /// Syncs the selection from outside without counting as user input. The first item always
        /// moves toward the upper end and the last toward the lower end, whatever their current
        /// position.
        /// </summary>
        public void ChangeMenuItemState(int barIndex)
        {
            _isChangeContent = false;
            _currentSelectIndex = barIndex;
            for (int i = 0; i < _menuItems.Count; i++)
            {
                if (_menuItems[i].CheckIsSelectState(barIndex, false))
                {
                    if (_currentSelectIndex == 0)
                    {
                        MoveMenuMoveContent(true, _menuItems[i].transform.position.y - _upLimitRectTrans.transform.position.y);
                    }
                    else if (_currentSelectIndex == (_menuItems.Count - 1))
                    {
                        MoveMenuMoveContent(false, _downLimitRectTrans.transform.position.y - _menuItems[i].transform.position.y);
                    }
                    else
                    {
                        if (_menuItems[i].transform.position.y >
                            _upLimitRectTrans.transform.position.y)
                        {
                            MoveMenuMoveContent(true, _menuItems[i].transform.position.y -
                                                      _upLimitRectTrans.transform.position.y);
                        }
                        else if (_menuItems[i].transform.position.y <
                                 _downLimitRectTrans.transform.position.y)
                        {
                            MoveMenuMoveContent(false, _downLimitRectTrans.transform.position.y -
                                                       _menuItems[i].transform.position.y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// isInUpper means the item is above the upper marker, so the content y goes down. The
        /// first item goes to -limit and the last to +limit. Any other item moves 1.35 times the
        /// distance, clamped. For example, with a limit of 73, y 0 and a distance of 20, the target
        /// is -27.
        /// </summary>
        private void MoveMenuMoveContent(bool isInUpper, float moveDelta)
        {
            if (_isIgnoreScrollRect)
            {
                return;
            }

            _isAutoMove = true;
            _containerScrollRect.enabled = false;
            // Stops any running tween so the new target starts from the current position.
            _moveContentRectTrans.DOKill();
            if (isInUpper)
            {
                if (_currentSelectIndex == 0)
                {
                    _endPosY = -_moveContentLimit;
                }
                else
                {
                    _endPosY = _moveContentRectTrans.anchoredPosition.y - moveDelta * 1.35f;
                }
            }
            else
            {
                if (_currentSelectIndex == (_menuItems.Count - 1))
                {
                    _endPosY = _moveContentLimit;
                }
                else
                {
                    _endPosY = _moveContentRectTrans.anchoredPosition.y + moveDelta * 1.35f;
                }
            }

            _endPosY = Mathf.Clamp(_endPosY, -_moveContentLimit, _moveContentLimit);
            // The ScrollRect stays off during the 0.15 s tween so it cannot fight the move.
            // SetLink ties the tween's life to the content object.
            _moveContentRectTrans
                .DOAnchorPosY(_endPosY, 0.15f)
                .SetLink(_moveContentRectTrans.gameObject)
                .OnComplete(() =>
                {
                    _containerScrollRect.enabled = true;
                    _isAutoMove = false;
                });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The listener was added in UpdateMenuContainer and points back at this widget.
            _containerScrollRect.onValueChanged.RemoveAllListeners();
        }

        /// <summary>
        /// For each changed module, a visible item that is now switched off moves to the hidden
        /// list, and a hidden item that is switched on moves back. A non-null CheckIsChoose result
        /// counts as a match. Visible items are then reordered by allModuleName, and any whose
        /// title is not in it are dropped. No layout is done here.
        /// </summary>
        public void UpdateMenuItemState(AgeReadingProxy.AgeType ageType, List<string> readModuleName,
            List<string> allModuleName)
        {
            bool isFindItem = false;
            for (int i = 0; i < readModuleName.Count; i++)
            {
                isFindItem = false;
                ModuleChooseData moduleChooseData =
                    _ageReadingProxy.GetModuleChooseData(ageType, readModuleName[i]);
                Log.Info(
                    $"Menu:{moduleChooseData.ageType} {moduleChooseData.moduleName} 是否开放：{moduleChooseData.hasChoose}");

                for (int j = 0; j < _menuItems.Count; j++)
                {
                    var targetWidget = _menuItems[j].CheckIsChoose(moduleChooseData.moduleName,
                        moduleChooseData.hasChoose);
                    if (targetWidget != null)
                    {
                        if (!moduleChooseData.hasChoose)
                        {
                            _tempMenuItems.Add(targetWidget);
                            _menuItems.Remove(targetWidget);
                        }

                        isFindItem = true;
                        break;
                    }
                }

                // A match in the hidden list that is still switched off stays hidden.
                if (!isFindItem)
                {
                    for (int j = 0; j < _tempMenuItems.Count; j++)
                    {
                        var targetWidget = _tempMenuItems[j].CheckIsChoose(moduleChooseData.moduleName,
                            moduleChooseData.hasChoose);
                        if (targetWidget != null)
                        {
                            if (!moduleChooseData.hasChoose)
                            {
                                break;
                            }

                            _menuItems.Add(targetWidget);
                            _tempMenuItems.Remove(targetWidget);
                            break;
                        }
                    }
                }
            }

            List<ArMainMenuItemWidget> tempListItems = new List<ArMainMenuItemWidget>();
            for (int i = 0; i < allModuleName.Count; i++)
            {
                for (int j = 0; j < _menuItems.Count; j++)
                {
                    if (_menuItems[j].GetCurrentTitle() == allModuleName[i])
                    {
                        tempListItems.Add(_menuItems[j]);
                        break;
                    }
                }
            }

            _menuItems.Clear();
            _menuItems = tempListItems;

            if (_menuItems.Count == 0)
            {
                _mainMenuRectTransform.gameObject.SetActive(false);
            }
            else
            {
                _mainMenuRectTransform.gameObject.SetActive(true);
            }
        }

        public void UpdateMenuGroup()
        {
            UpdateMenuContainer();
        }
    }
}
