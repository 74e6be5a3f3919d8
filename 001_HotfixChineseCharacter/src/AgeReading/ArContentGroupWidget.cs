/*
 * Lays out and drives the vertical list of content bars in the age-reading main panel. InitGroup
 * loads the bar prefab, creates one bar per area and splits them into visible bars
 * (_mainContentBars) and hidden, parked ones (_tempBars). UpdateContentContainer then stacks the
 * visible bars and records each one's scroll stop in _barPos. RefreshPanel sizes the panel to the
 * window and, one frame later, initialises every bar's inner panel. While the user scrolls,
 * OnScrollValueChange moves _currentBarIndex and notifies the menu; SelectContentBar works the
 * other way, tweening to a bar picked in the menu. UpdateContentBarState moves bars between the
 * two lists when modules are switched on or off, and an empty page shows when no bar is left.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArContentGroupWidget : BaseWidget
    {
        private RectTransform _mainContentRectTrans;

        /// <summary>
        /// Hierarchy under 内容栏: Container holds the ScrollRect, Mask clips, and Content is the
        /// moved rect. Its anchored y is compared with _barPos and tweened by SelectContentBar.
        /// </summary>
        private RectTransform _containerRectTrans;
        private ScrollRect _containerScrollRect;
        private RectTransform _maskRectTrans;
        private RectTransform _moveContentRectTrans;
        private RectTransform _upLimitRectTrans;
        private RectTransform _downLimitRectTrans;

        private Tween _autoMoveTween;

        /// <summary>
        /// ScrollRect normalized vertical position to restore; 1 is the top, and
        /// UpdateContentContainer resets it to 1.
        /// </summary>
        private float _currentScrollPos = 1f;
        /// <summary>
        /// Space reserved above the scroll container; RefreshPanel subtracts it, plus a further 36,
        /// from the window height.
        /// </summary>
        private float _topSpcing = 140f;
        /// <summary>
        /// Gap added after every bar when stacking, the last one included.
        /// </summary>
        private float _barSpacing = 30f;
        private float _contentHeight;
        private List<ArMainContentBarWidget> _mainContentBars;
        /// <summary>
        /// Maps a visible-bar index to the content anchored y at which that bar counts as reached;
        /// rebuilt by UpdateContentContainer.
        /// </summary>
        private Dictionary<int, float> _barPos;
        /// <summary>
        /// Index of the bar the menu highlights; sent with every
        /// armainpanelcmds_change_main_menu_item_state notification.
        /// </summary>
        private int _currentBarIndex;
        /// <summary>
        /// Content y from the previous and the current scroll event; their difference gives the
        /// scroll direction.
        /// </summary>
        private float _lastPosY;
        private float _currentPosY;
        private bool _isUp;
        /// <summary>
        /// Set while SelectContentBar's tween runs, so OnScrollValueChange ignores the movement the
        /// tween causes.
        /// </summary>
        private bool _isInAutoMove;
        private bool _isHideReadHistoryBar = false;
        private AgeReadingProxy _ageReadingProxy;
        /// <summary>
        /// Last known choose state of the push module; UpdateContentBarState compares against it to
        /// detect a switch.
        /// </summary>
        private bool _isPushChoose = true;
        
        private float _menuContainerWidth;
        /// <summary>
        /// Set once the end of the list has been reported while scrolling up (or the start while
        /// scrolling down), so that notification goes out a single time until the direction
        /// changes.
        /// </summary>
        private bool _isUpLast;
        private bool _isDownLast;
        /// <summary>
        /// When true, HideEmptyPanel plays the push voice once; only UpdateContentBarState sets it
        /// to true.
        /// </summary>
        private bool _isNeedPlayPushVoice;
        private ArNormalClickBaseWidget _changeModuleButton;
        /// <summary>
        /// Bars whose module is switched off. They are hidden and left out of layout, but kept so
        /// they can be switched back on and still get InitBarPanel, pause and resume calls.
        /// </summary>
        private List<ArMainContentBarWidget> _tempBars = new List<ArMainContentBarWidget>();

        protected ArContentGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _mainContentRectTrans = BaseView.FindObject("内容栏", transform).GetComponent<RectTransform>();
            
            _containerRectTrans = BaseView.FindObject("内容栏/Container", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTrans.GetComponent<ScrollRect>();
            _maskRectTrans = BaseView.FindObject("内容栏/Container/Mask", transform).GetComponent<RectTransform>();
            _moveContentRectTrans = BaseView.FindObject("内容栏/Container/Mask/Content", transform).GetComponent<RectTransform>();
            _upLimitRectTrans = BaseView.FindObject("内容栏/Container/Mask/UpLimit", transform).GetComponent<RectTransform>();
            _downLimitRectTrans = BaseView.FindObject("内容栏/Container/Mask/DownLimit", transform).GetComponent<RectTransform>();
        }
        
        /// <summary>
        /// Fits the panel to the window right of the menu. Example: window 1920x1080, menu 300,
        /// offset 0 gives content 1620 wide at anchored x 1110, and a container 904 high at y -592.
        /// </summary>
        public async void RefreshPanel(float menuContainerWidth, float offsetX)
        {
            // A negative offset counts by its size only, so -50 and 50 give the same layout.
            offsetX = Mathf.Abs(offsetX);
            var windowLayer = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>();
            _mainContentRectTrans.sizeDelta = new Vector2(
                windowLayer.rect.width - _menuContainerWidth - offsetX,
                windowLayer.rect.height);
            _mainContentRectTrans.anchoredPosition = new Vector2(
                _mainContentRectTrans.sizeDelta.x * 0.5f + menuContainerWidth + offsetX,
                _mainContentRectTrans.anchoredPosition.y);
            _containerRectTrans.sizeDelta = new Vector2( 
                _mainContentRectTrans.sizeDelta.x,
                windowLayer.rect.height - _topSpcing - 36f);
            _containerRectTrans.anchoredPosition = new Vector2(0, -0.5f * _containerRectTrans.sizeDelta.y -_topSpcing);
            //遮罩区
            _maskRectTrans.sizeDelta = _containerRectTrans.sizeDelta;
            _maskRectTrans.anchoredPosition = Vector2.zero;
            
            //MoveContent
            _moveContentRectTrans.sizeDelta = new Vector2(_containerRectTrans.sizeDelta.x, _contentHeight);
            // Reapplies the stored scroll position after the resize.
            _containerScrollRect.verticalNormalizedPosition = _currentScrollPos;
            await UniTask.DelayFrame(1);
            //内容区初始化 为了能获取到内容区高度 需要滞后一帧
            if (IsDisposed) return;
            // The widget may be disposed during the frame wait; the check above keeps InitBarPanel
            // from running on a disposed widget.
            InitBarPanel();
        }
        
        /// <summary>
        /// Creates the lists that RefreshPanel, OnScrollValueChange and SelectContentBar read;
        /// until this has run they are null.
        /// </summary>
        public async UniTask InitGroup(AgeReadingProxy.AgeType ageType, AgeReadingServerResult ageReadingServerResult,
            float menuContainerWidth, bool isFromMap)
        {
            _menuContainerWidth = menuContainerWidth;
            _mainContentBars = new List<ArMainContentBarWidget>();
            _barPos = new Dictionary<int, float>();
            var res = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/maincontentbar.prefab", Token);
            // Returns without creating any bar if the widget was disposed during the load or the
            // prefab failed to load.
            if (IsDisposed || !res.IsLoaded) return;
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            // The server result already holds only this age group's areas, in display order.
            var areas = ageReadingServerResult.areaData;
            for (int i = 0; i < areas.Length; i++)
            {
                GameObject contentObj = GameObject.Instantiate(res.Result, _moveContentRectTrans);
                contentObj.name = "Bar" + areas[i].areaName;
                contentObj.transform.localPosition = Vector3.zero;
            
                (bool hasModule, ModuleChooseData moduleData) = _ageReadingProxy.CheckModuleChooseData(ageType,
                    areas[i].style.fieldData.title);
                if (_ageReadingProxy.IsPushName(areas[i].style.fieldData.title))
                {
                    // The push module's choose state is remembered here so a later
                    // UpdateContentBarState can tell whether it changed.
                    _isPushChoose = moduleData.hasChoose;
                }
                // The drag callbacks hand drags on a bar back to the outer ScrollRect, so dragging
                // over a bar still scrolls the list vertically.
                ArMainContentBarWidget mainContentBarWidget = AddWidget<ArMainContentBarWidget>(contentObj.transform);
                //修改成异步调用 不用等了
                mainContentBarWidget.InitBar(areas[i], OnScrollBeginDrag,
                    data => _containerScrollRect.OnDrag(data),
                    data => _containerScrollRect.OnEndDrag(data)).Forget();
                // Only the reading modules can be switched off in the module panel; the others
                // always show.
                if (!hasModule || moduleData.hasChoose || !_ageReadingProxy.IsChooseModule(areas[i].moduleCode))
                {
                    _mainContentBars.Add(mainContentBarWidget);
                }
                else
                {
                    // Switched-off bar: hidden and parked in _tempBars, outside layout and scroll
                    // stops.
                    mainContentBarWidget.HideBar();
                    _tempBars.Add(mainContentBarWidget);
                }
            }
            
            UpdateContentContainer();
            // Removing before adding keeps a single subscription if InitGroup runs again on the
            // same widget.
            this._containerScrollRect.onValueChanged.RemoveListener(OnScrollValueChange);
            this._containerScrollRect.onValueChanged.AddListener(OnScrollValueChange);
            
            // Cleared so the first empty-page check plays no push voice.
            _isNeedPlayPushVoice = false;
            CheckIsNeedShowEmptyPanel(isFromMap);
            XPI.Log.Info($"当前显示了几个阅读历史bar ：" + AgeReadingProxy.GetShowBarReadHistoryAmount(_mainContentBars));
        }

        /// <summary>
        /// Stacks the visible bars from the top. Each bar's offset is the sum of the earlier
        /// heights plus spacing; e.g. heights 500 and 400 give offsets 0 and 530 and a content
        /// height of 960.
        /// </summary>
        private void UpdateContentContainer()
        {
            _barPos.Clear();
            
            _contentHeight = 0f;
            List<float> barPosList = new List<float>();
            for (int i = 0; i < _mainContentBars.Count; i++)
            {
                _mainContentBars[i].ShowBar();
                barPosList.Add(_contentHeight);
                _contentHeight += _mainContentBars[i].GetBarHeight();
                _contentHeight += _barSpacing;
            }

            // Content is never shorter than the container, so a short list still fills it; e.g.
            // 960 inside a 1000-high container becomes 1000.
            if (_contentHeight < _containerRectTrans.sizeDelta.y)
            {
                _contentHeight = _containerRectTrans.sizeDelta.y;
            }
            _moveContentRectTrans.sizeDelta = new Vector2(_containerRectTrans.sizeDelta.x, _contentHeight);
            _containerScrollRect.verticalNormalizedPosition = _currentScrollPos = 1f;
            
            // Stops are clamped to half the overflow. With content 960 and mask 800 the limit is
            // 80, so with the content at y 0 the offsets 0 and 530 become stops 0 and 80.
            float limit = (_moveContentRectTrans.sizeDelta.y - _maskRectTrans.sizeDelta.y) * 0.5f;
            float limitReverse = -limit;
            for (int i = 0; i < barPosList.Count; i++)
            {
                float pos = _moveContentRectTrans.anchoredPosition.y + barPosList[i];
                if (pos > limit)
                {
                    pos = limit;
                }
                else if (pos < limitReverse)
                {
                    pos = limitReverse;
                }

                _barPos.Add(i, pos);
            }

            // Resets tracking to the first bar, matching the normalized position 1 set above.
            _lastPosY = _currentPosY = _moveContentRectTrans.anchoredPosition.y;
            _currentBarIndex = 0;
        }

        /// <summary>
        /// Awaits each bar's check in turn; cancellation is swallowed rather than thrown, and the
        /// loop stops if the widget is disposed between bars.
        /// </summary>
        public async void CheckItemState()
        {
            for (int i = 0; i < _mainContentBars.Count; i++)
            {
                await _mainContentBars[i].CheckItemState().SuppressCancellationThrow();
                if (IsDisposed) return;
            }
        }

        /// <summary>
        /// Parked bars get their panel set up too, so switching one back on later needs no extra
        /// init.
        /// </summary>
        private void InitBarPanel()
        {
            for (int i = 0; i < _mainContentBars.Count; i++)
            {
                _mainContentBars[i].InitBarPanel();
            }

            for (int i = 0; i < _tempBars.Count; i++)
            {
                _tempBars[i].InitBarPanel();
            }
        }

        private void OnScrollBeginDrag(PointerEventData data)
        {
            _containerScrollRect.OnBeginDrag(data);
        }

        /// <summary>
        /// Moves _currentBarIndex by at most one per scroll event. Going up past the current bar's
        /// stop advances it; going down below the previous bar's stop steps back. Each change
        /// notifies the main menu.
        /// </summary>
        private void OnScrollValueChange(Vector2 v2)
        {
            if (_isInAutoMove)
            {
                return;
            }
            // With no stops there is nothing to track; the ScrollRect is switched off and on and
            // any tween on the content is killed before returning.
            if (_barPos.Count == 0)
            {
                _containerScrollRect.enabled = false;
                _moveContentRectTrans.DOKill();
                _containerScrollRect.enabled = true;
                return;
            }
            _currentPosY = _moveContentRectTrans.anchoredPosition.y;
            // Equal y counts as down, so an event with no movement takes the down branch.
            _isUp = _currentPosY - _lastPosY > 0;
            if (_isUp)
            {
                _isDownLast = false;
                if (_currentBarIndex != _barPos.Count - 1)
                {
                    // Example with stops 0 and 80: at index 0, a content y of 10 passes stop 0 and
                    // moves to index 1.
                    if (_currentPosY > _barPos[_currentBarIndex])
                    {
                        _currentBarIndex++;
                        AppCore.Facade.SendNotification("armainpanelcmds_change_main_menu_item_state",_currentBarIndex);
                    }
                }
                else
                {
                    // At the last bar the menu is told once; _isUpLast blocks repeats until a down
                    // move clears it.
                    if(_isUpLast)return;
                    _isUpLast = true;
                    AppCore.Facade.SendNotification("armainpanelcmds_change_main_menu_item_state",_currentBarIndex);
                }
            }
            else
            {
                _isUpLast = false;
                if (_currentBarIndex > 0)
                {
                    // Steps back when y falls below the previous bar's stop; e.g. at index 1 with
                    // stops 0 and 80, y -5 returns to index 0.
                    if (_currentPosY < _barPos[_currentBarIndex-1])
                    {
                        _currentBarIndex--;
                        AppCore.Facade.SendNotification("armainpanelcmds_change_main_menu_item_state",_currentBarIndex);
                    }
                }
                else
                {
                    // At the first bar the same once-only rule holds via _isDownLast.
                    if(_isDownLast)return;
                    _isDownLast = true;
                    AppCore.Facade.SendNotification("armainpanelcmds_change_main_menu_item_state",_currentBarIndex);
                }
            }
            // Not reached when a once-only guard returns early, so _lastPosY then keeps its older
            // value.
            _lastPosY = _currentPosY;
        }

        /// <summary>
        /// Tweens the content to the stop of bar index over 0.2 s. index must be a key of _barPos,
        /// or the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public void SelectContentBar(int index)
        {
            _isInAutoMove = true;
            _currentBarIndex = index;
            // _lastPosY is set to the target, so the first manual scroll afterwards measures
            // direction from the selected bar.
            _lastPosY = _barPos[index];
            // The ScrollRect is off during the tween so it does not also drive the content; the
            // step-complete callback turns it back on and resumes tracking. SetLink ties the tween
            // to the content GameObject.
            _containerScrollRect.enabled = false;
            _moveContentRectTrans.DOKill();
            _moveContentRectTrans.DOAnchorPosY(_barPos[index], 0.2f).SetLink(_moveContentRectTrans.gameObject).OnStepComplete(() =>
            {
                _isInAutoMove = false;
                _containerScrollRect.enabled = true;
            });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes every listener on the ScrollRect's value-changed event, OnScrollValueChange
            // included.
            _containerScrollRect.onValueChanged.RemoveAllListeners();
        }

        /// <summary>
        /// For each name in readModuleName, moves the matching bar between _mainContentBars and
        /// _tempBars by its current choose state, then reorders the visible bars to follow
        /// readModuleName. _barPos and bar heights are not rebuilt here; UpdateContentGroup does
        /// that.
        /// </summary>
        public void UpdateContentBarState(
            AgeReadingProxy.AgeType ageType,
            List<string> readModuleName,
            List<string> allModuleName)
        {
            bool isFind = false;
            for (int i = 0; i < readModuleName.Count; i++)
            {
                isFind = false;
                var moduleData = _ageReadingProxy.GetModuleChooseData(ageType, readModuleName[i]);
                XPI.Log.Info($"Bar:{moduleData.ageType} {moduleData.moduleName} 是否开放：{moduleData.hasChoose}");
                // The push voice is flagged only when the push module has just switched from open
                // to closed; any other outcome clears the flag.
                if (moduleData.moduleName == "推荐")
                {
                    _isNeedPlayPushVoice = false;
                    if (_isPushChoose != moduleData.hasChoose)
                    {
                        if (!moduleData.hasChoose)
                        {
                            _isNeedPlayPushVoice = true;
                        }

                        _isPushChoose = moduleData.hasChoose;
                    }
                }
                
                for (int j = 0; j < _mainContentBars.Count; j++)
                {
                    // A non-null result from CheckIsChoose marks the matching bar. A closed one
                    // moves to _tempBars, an open one stays, and the search ends either way.
                    ArMainContentBarWidget bar = _mainContentBars[j].CheckIsChoose(moduleData.moduleName, moduleData.hasChoose);
                    if (bar!= null)
                    {
                        if (!moduleData.hasChoose)
                        {
                            _tempBars.Add(bar);
                            _mainContentBars.Remove(bar);
                        }
                        
                        isFind = true;
                        break;
                    }
                }

                // Not among the visible bars: look in the parked ones, and bring a match back only
                // if it is now open.
                if (!isFind)
                {
                    for (int j = 0; j < _tempBars.Count; j++)
                    {
                        var bar = _tempBars[j].CheckIsChoose(moduleData.moduleName, moduleData.hasChoose);
                        if (bar != null)
                        {
                            if (!moduleData.hasChoose)
                            {
                                break;
                            }

                            //重新作为开放模块
                            _mainContentBars.Add(bar);
                            _tempBars.Remove(bar);
                            break;
                        }
                    }
                }
            }
            
            //更新一下混乱排序的
            var cache = new List<ArMainContentBarWidget>();
            // Rebuilds the list in readModuleName order by Title; a visible bar whose Title is not
            // in readModuleName is left out of the new list.
            for (int i = 0; i < readModuleName.Count; i++)
            {
                for (int j = 0; j < _mainContentBars.Count; j++)
                {
                    if (_mainContentBars[j].Title == readModuleName[i])
                    {
                        cache.Add(_mainContentBars[j]);
                        break;
                    }
                }
            }
            _mainContentBars.Clear();
            _mainContentBars = cache;

            // Passing true lets the empty-page or push voice play, since both voices depend on
            // that flag.
            CheckIsNeedShowEmptyPanel(true);
        }

        /// <summary>
        /// Rebuilds layout and scroll stops, e.g. after UpdateContentBarState changed which bars
        /// are visible; the scroll returns to the top.
        /// </summary>
        public void UpdateContentGroup()
        {
            UpdateContentContainer();
        }

        /// <summary>
        /// Visible and parked bars are both paused here, and ContinueInShow resumes both the same
        /// way.
        /// </summary>
        public void PauseInHide()
        {
            for (int i = 0; i < _mainContentBars.Count; i++)
            {
                _mainContentBars[i].PauseInHide();
            }
            for (int i = 0; i < _tempBars.Count; i++)
            {
                _tempBars[i].PauseInHide();
            }
        }
        
        public void ContinueInShow()
        {
            for (int i = 0; i < _mainContentBars.Count; i++)
            {
                _mainContentBars[i].ContinueInShow();
            }
            for (int i = 0; i < _tempBars.Count; i++)
            {
                _tempBars[i].ContinueInShow();
            }
        }
        
        
        /// <summary>
        /// 检查是否需要显示空白页
        /// </summary>
        private void CheckIsNeedShowEmptyPanel(bool isFromMap)
        {
            // Decides by the visible list only; parked bars do not count.
            if (_mainContentBars.Count == 0)
            {
                ShowEmptyPanel(isFromMap);
            }
            else
            {
                HideEmptyPanel(isFromMap);
            }
        }

        
        private void ShowEmptyPanel(bool isFromMap)
        {
            _isNeedPlayPushVoice = false;
            // The 模块全关闭 page shows on every call, but its voice plays only when isFromMap is true.
            // The push voice flag is cleared so it cannot play later.
            BaseView.FindObject("模块全关闭", transform).SetActive(true);
            if( isFromMap)
                Audio.Voice.Play("agereading.seg/audio/voice/vtz00076.ogg");
            // The button widget is created on the first call only and then reused. Its click stops
            // all voices and sends appcmd_open_verification with
            // armainpanelcmds_show_module_choose_panel as its argument.
            if (_changeModuleButton == null)
            {
                _changeModuleButton = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("模块全关闭/点击设置按钮", transform)
                    .transform);
                _changeModuleButton.SetClickCallback(() =>
                {
                    Audio.Voice.StopAll();
                    AppCore.Facade.SendNotification("appcmd_open_verification", "armainpanelcmds_show_module_choose_panel");
                });
            }
        }

        private void HideEmptyPanel(bool isFromMap)
        {
            BaseView.FindObject("模块全关闭", transform).SetActive(false);
            // The push voice plays at most once per time the flag is set, and only from the map;
            // the flag is cleared even when isFromMap is false.
            if (_isNeedPlayPushVoice)
            {
                _isNeedPlayPushVoice = false;
                if (isFromMap)
                    Audio.Voice.Play("agereading.seg/audio/voice/vtz00075.ogg");
            }
        }
    }
}
