/*
 * Builds and runs the main age-reading panel. InitMainPanel first splits the server's area titles
 * into two lists: every title, and the reading ones. It then attaches the back, menu and content
 * widgets and awaits the menu group before the content group, because the content layout needs the
 * menu container width. After that it applies offsets, either read from the safe-area container or
 * restored from a passed vector, and wires the header buttons. The buttons reach the rest of the
 * app only through facade notifications. Show/Hide toggle the GameObject, resume or pause the
 * content group, and bind or unbind the escape handler.
 */
using Cysharp.Threading.Tasks;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using XPI;
using static XPI.Res;
using DG.Tweening;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainPanelWidget : BaseWidget
    {
        private ArMenuGroupWidget _menuGroupWidget;
        private ArContentGroupWidget _contentGroupWidget;
        private SafeAreaAdaptiveContainer _referSafeArea;
        private ArMainBackClickWidget _backClickWidget;
        private ArNormalClickBaseWidget _ageChooseClickWidget;
        private ArNormalClickBaseWidget _moduleChooseClickWidget;
        private ArNormalClickBaseWidget _searchClickWidget;
        private ArNormalClickBaseWidget _readHistoryClickWidget;
        private ArAgeClickGuidePopWidget _ageClickGuidePopWidget;
        private AgeReadingProxy.AgeType _ageType;
        /// <summary>
        /// Every area title from the server result, in server order; rebuilt by SetModuleName.
        /// </summary>
        private List<string> _allModuleName;
        /// <summary>
        /// Subset of the titles whose moduleCode is ChineseRead, ChineseHistory or Scene.
        /// </summary>
        private List<string> _readModuleName;
        private AgeReadingProxy _ageReadingProxy;

        /// <summary>
        /// Left offsets applied to the menu and content groups; the safe-area callback sets both to
        /// the same value.
        /// </summary>
        private float _menuOffset;
        private float _contentOffset;
        
        private GameObject _clickMask;

        private Canvas _canvas;

        protected ArMainPanelWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Order matters here: the menu group must finish before the back button is positioned and
        /// before the content group is initialised, since both read menu layout values.
        /// </summary>
        public async UniTask InitMainPanel(AgeReadingProxy.AgeType ageType, AgeReadingServerResult ageReadingServerResult, Vector2 offset, bool isFromMap)
        {
            _ageType = ageType;
            
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            
            SetModuleName(ageReadingServerResult);

            _backClickWidget = AddWidget<ArMainBackClickWidget>(BaseView.FindObject("ReferSafeArea/Back", transform).transform);
            
            _menuGroupWidget = AddWidget<ArMenuGroupWidget>(BaseView.FindObject("MenuGroup", transform).transform);
            _contentGroupWidget = AddWidget<ArContentGroupWidget>(BaseView.FindObject("ContentGroup", transform).transform);
            
            await _menuGroupWidget.InitGroup(ageType, ageReadingServerResult);

            // The widget can be disposed while the await is pending; returning early stops later
            // steps from touching released objects or subscribing to the safe-area event.
            if (IsDisposed)
            {
                return;
            }
            
            _backClickWidget.UpdateBackButtonPos(_menuGroupWidget.MenuLeftSpace);
            
            await _contentGroupWidget.InitGroup(ageType, ageReadingServerResult, _menuGroupWidget.GetMenuContainerWidth(), isFromMap);
            
            if (IsDisposed)
            {
                return;
            }

            // The subscription happens only after both awaits complete, so OnDispose null-checks
            // _referSafeArea for an init that returned early.
            _referSafeArea = BaseView.FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>();
            _referSafeArea.OnSafeAreaChange += OnSafeAreaChangeCallback;

            // A zero vector means no saved offsets, so they are read from the safe area; a saved
            // pair that is exactly (0,0) also lands here and is recomputed.
            if (offset == Vector2.zero)
            {
                OnSafeAreaChangeCallback();
            }
            else
            {
                // x restores the menu offset and y the content offset, matching the layout
                // GetOffset returns.
                _menuOffset = offset.x;
                _contentOffset = offset.y;
                ForceUpdateGroup();
            }

            // The float cast avoids integer division; for example, 2340/1080 ≈ 2.17 exceeds 16/9 ≈
            // 1.78 and activates the object, while exactly 1920x1080 does not, because the test is
            // strict.
            if ((float)Screen.width / Screen.height > 16.0 / 9.0)
            {
                BaseView.FindObject("背景图", transform).SetActive(true);
            }

            _ageChooseClickWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ContentGroup/年龄选择", transform).transform);
            _ageChooseClickWidget.SetClickCallback(() =>
            {
                // Clicking is disabled until ShowAgePanel turns it back on, which stops repeated
                // taps from sending the notification twice.
                _ageChooseClickWidget.SetIsCanClick(false);
                AppCore.Facade.SendNotification("armainpanelcmds_show_age_choose_panel");

                if (_ageReadingProxy.GetIsNeedShowClickAgeGuide())
                {
                    _ageReadingProxy.CompleteClickChangeAgeGuide();
                }
            });
            
            _moduleChooseClickWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/设置按钮", transform).transform);
            _moduleChooseClickWidget.SetClickCallback(() =>
            {
                Audio.Voice.StopAll();
                // The module-choose command name travels as the body of the verification
                // notification instead of being sent directly.
                AppCore.Facade.SendNotification("appcmd_open_verification", "armainpanelcmds_show_module_choose_panel");
            });
            
            // In these channels the search button is hidden and _searchClickWidget stays null; the
            // history and settings buttons shift right by 95 units each.
            if (ChineseCharacterUtility.IsForeignChannel() || ChineseCharacterUtility.IsHarmony())
            {
                BaseView.FindObject("ReferSafeArea/搜索按钮", transform).SetActive(false);
                BaseView.FindObject("ReferSafeArea/历史记录按钮", transform).GetComponent<RectTransform>().anchoredPosition += new Vector2(95f, 0f);
                BaseView.FindObject("ReferSafeArea/设置按钮", transform).GetComponent<RectTransform>().anchoredPosition += new Vector2(95f, 0f);
            }
            else
            {
                _searchClickWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/搜索按钮", transform).transform);
                _searchClickWidget.SetClickCallback(() =>
                {
                    Audio.Voice.StopAll();
                    AppCore.Facade.SendNotification("armainpanelcmds_show_search_panel");
                });
            }
            
            _readHistoryClickWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/历史记录按钮", transform).transform);
            _readHistoryClickWidget.SetClickCallback(() =>
            {
                Audio.Voice.StopAll();
                AppCore.Facade.SendNotification("armainpanelcmds_show_history_detail_panel");
            });

            // Activates the child whose name equals the enum member's ToString, so child names
            // must match the AgeType members.
            BaseView.FindObject("ContentGroup/年龄选择/" + ageType.ToString(), transform).SetActive(true);
            
            // Selects the first menu item, then restores the group's saved state.
            _menuGroupWidget.OnClickCallback(0, true);

            _menuGroupWidget.LoadState();
        }

        private void OnSafeAreaChangeCallback()
        {
            // Both offsets take the safe area's offsetMin.x. The menu is refreshed first, because
            // the content refresh and back-button position read its container width and
            // MenuLeftSpace.
            _menuOffset = _referSafeArea.GetRectTransform().offsetMin.x;
            _contentOffset = _referSafeArea.GetRectTransform().offsetMin.x;
            _menuGroupWidget.RefreshPanel(_menuOffset);
            _contentGroupWidget.RefreshPanel(_menuGroupWidget.GetMenuContainerWidth(), _contentOffset);
            
            _backClickWidget.UpdateBackButtonPos(_menuGroupWidget.MenuLeftSpace);
        }

        /// <summary>
        /// Uses the same refresh order as OnSafeAreaChangeCallback but reuses the stored offsets
        /// instead of reading the safe area.
        /// </summary>
        private void ForceUpdateGroup()
        {
            _menuGroupWidget.RefreshPanel(_menuOffset);
            _contentGroupWidget.RefreshPanel(_menuGroupWidget.GetMenuContainerWidth(), _contentOffset);
            _backClickWidget.UpdateBackButtonPos(_menuGroupWidget.MenuLeftSpace);
        }
        
        /// <summary>
        /// The returned pair can be passed back as the offset argument of a later InitMainPanel to
        /// restore this layout.
        /// </summary>
        public Vector2 GetOffset()
        {
            return new Vector2(_menuOffset, _contentOffset);
        }

        public void SelectMenuContentItem(int index)
        {
            _contentGroupWidget.SelectContentBar(index);
        }

        public void ChangeMenuItemState(int index)
        {
            _menuGroupWidget.ChangeMenuItemState(index);
        }

        public void ShowMainPanel(bool isFirstInit = false)
        {
            // Moving "Panel" to first sibling places it at the top of its parent's child order, so
            // Unity's UI draws it first, behind its siblings.
            BaseView.FindObject("Panel", transform).transform.SetAsFirstSibling();
            ShowAgePanel();
            
            gameObject.SetActive(true);

            // Adaptation is requested after activation, so the container is active when the
            // notification is handled.
            UpdateAdaptiveContainer();
            
            // On the first show the items were just initialised, so the state check is skipped.
            if (!isFirstInit)
            {
                _contentGroupWidget.CheckItemState();
            }
            
            _contentGroupWidget.ContinueInShow();
            
            _backClickWidget?.BindEscapeHandler();
        }
        
        public void BindEscapeHandler()
        {
            _backClickWidget?.BindEscapeHandler();
        }
        
        public void CheckIsNeedShowClickAgeGuide()
        {
            if (_ageReadingProxy.GetIsNeedShowClickAgeGuide())
            {
                ShowClickGuidePop();
            }
        }

        private void UpdateAdaptiveContainer()
        {
            var rootPanelSafeArea = BaseView.FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>();
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", rootPanelSafeArea);
        }

        public void HideMainPanel()
        {
            // Deactivates the panel before pausing the content group, then drops the escape
            // binding so back input no longer reaches this panel.
            gameObject.SetActive(false);
            _contentGroupWidget.PauseInHide();
            
            _backClickWidget?.UnBindEscapeHandle();
        }

        public void ShowClickMask()
        {
            _clickMask.SetActive(true);
        }

        public void HideClickMask()
        {
            _clickMask.SetActive(false);
        }

        /// <summary>
        /// Looks up the click mask that ShowClickMask and HideClickMask toggle.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _clickMask = BaseView.FindObject("ClickMask", transform).gameObject;
        }

        protected override void OnDispose()
        {
            // Unsubscribes so the safe-area container no longer calls back into a disposed widget.
            base.OnDispose();

            if (_referSafeArea != null)
            {
                _referSafeArea.OnSafeAreaChange -= OnSafeAreaChangeCallback;
            }
        }

        public void ShowAgePanel()
        {
            // Re-enables the age button that its own click callback disabled.
            _ageChooseClickWidget.SetIsCanClick(true);
            _ageChooseClickWidget.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. After loading, the pop
        /// is created only if the widget is still alive and the load succeeded; it is parented
        /// under the age-choose button and closes through HideClickGuidePop.
        /// </summary>
        public async void ShowClickGuidePop()
        {
            var ageGuidePanelRes = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/ageclickguidepop.prefab", Token);

            if (!IsDisposed && ageGuidePanelRes.IsLoaded)
            {
                _ageClickGuidePopWidget = AddWidget<ArAgeClickGuidePopWidget>(Object.Instantiate(ageGuidePanelRes.Result, _ageChooseClickWidget.transform).transform);
                _ageClickGuidePopWidget.InitGuidePop(HideClickGuidePop);
                _ageClickGuidePopWidget.StartCheckClick();
            }
        }

        private void HideClickGuidePop()
        {
            // Disposes the pop and clears the field, so a later ShowClickGuidePop starts from a
            // fresh instance.
            _ageClickGuidePopWidget.Dispose(true);
            _ageClickGuidePopWidget = null;
        }
        
        /// <summary>
        /// Example: areas with codes [ChineseRead, Other, Scene] and titles [A, B, C] give all =
        /// [A, B, C] and read = [A, C].
        /// </summary>
        private void SetModuleName(AgeReadingServerResult ageReadingServerResult)
        {
            _allModuleName = new List<string>();
            _readModuleName = new List<string>();
            
            for (var i = 0; i < ageReadingServerResult.areaData.Length; i++)
            {
                _allModuleName.Add(ageReadingServerResult.areaData[i].style.fieldData.title);
                
                if (ageReadingServerResult.areaData[i].moduleCode == "ChineseRead" || ageReadingServerResult.areaData[i].moduleCode == "ChineseHistory" || ageReadingServerResult.areaData[i].moduleCode == "Scene")
                {
                    _readModuleName.Add(ageReadingServerResult.areaData[i].style.fieldData.title);
                }
            }
        }
        
        /// <summary>
        /// Returns the field itself, so changes a caller makes show up in later UpdateModule calls.
        /// </summary>
        public List<string> GetReadModuleNameLists()
        {
            return _readModuleName;
        }

        //刷新menu ,content 状态 
        public void UpdateModule()
        {
            // Item states are set from the lists before each group is rebuilt; the final call
            // passes -1 where InitMainPanel passes 0.
            _menuGroupWidget.UpdateMenuItemState(_ageType, _readModuleName, _allModuleName);
            _contentGroupWidget.UpdateContentBarState(_ageType, _readModuleName, _allModuleName);

            _menuGroupWidget.UpdateMenuGroup();
            _contentGroupWidget.UpdateContentGroup();
            
            _menuGroupWidget.OnClickCallback(-1, true);

        }
    }
}
