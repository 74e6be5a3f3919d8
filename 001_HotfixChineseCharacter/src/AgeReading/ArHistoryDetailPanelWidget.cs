/*
 * Runs the full-screen reading history panel. InitDetailPanel wires a back button plus the menu
 * and content groups, and must run before any show or update, since those use the widgets it
 * creates. ShowPanel asks AgeReadingProxy for history per module type, keeps only the types that
 * have entries, and feeds that list to both groups. With any history it hides the empty-state
 * object and selects the first type; otherwise it shows the empty-state object. UpdatePanel
 * refreshes the groups only. NormalShow and NormalHide just toggle visibility, safe-area
 * adaptation and escape binding.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArHistoryDetailPanelWidget : BaseWidget
    {
        private ArNormalClickBaseWidget _closeButtonWidget;
        private ArHistoryDetailMenuGroupWidget _menuGroupWidget;
        private ArHistoryDetailContentGroupWidget _contentGroupWidget;
        private GameObject _clickMask;

        protected ArHistoryDetailPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _clickMask = BaseView.FindObject("ClickMask", transform);
        }

        public void InitDetailPanel()
        {
            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/Back", transform).transform);
            _closeButtonWidget.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("armainpanelcmds_hide_history_detail_panel");
            });

            _menuGroupWidget = AddWidget<ArHistoryDetailMenuGroupWidget>(BaseView.FindObject("菜单栏", transform)
                .transform);

            _contentGroupWidget = AddWidget<ArHistoryDetailContentGroupWidget>(BaseView.FindObject("内容栏", transform)
                .transform);
        }

        public void ShowPanel()
        {
            AppCore.UI.Show(UIs.WndNetwork, true);
            var showModuleTypes = new List<AgeReadingProxy.PlayModuleType>();
            var readDatas = new Dictionary<AgeReadingProxy.PlayModuleType, List<ReadHistoryData>>();
            // Walks module types by integer from 視频 through 绘本 inclusive, so those types must be
            // numbered consecutively. A type whose history list is empty gets neither a menu item
            // nor content.
            for (int i = (int)AgeReadingProxy.PlayModuleType.视频; i < (int)AgeReadingProxy.PlayModuleType.绘本 + 1; i++)
            {
                var data = AppCore.Facade
                    .GetProxy<AgeReadingProxy>("AgeReadingProxy")
                    .GetTargetReadHistoryData((AgeReadingProxy.PlayModuleType)i);
                if (data.Count > 0)
                {
                    showModuleTypes.Add((AgeReadingProxy.PlayModuleType)i);
                    readDatas.Add((AgeReadingProxy.PlayModuleType)i, data);
                }
            }
            
            _menuGroupWidget.InitGroup(showModuleTypes);
            _contentGroupWidget.InitGroup(showModuleTypes, readDatas);

            // For example, if only 音频 and 绘本 have entries, showModuleTypes is [音频, 绘本], the 视频
            // item is hidden, and 音频 is selected below.
            if (showModuleTypes.Count > 0)
            {
                BaseView.FindObject("暂无相关内容", transform).SetActive(false);
                // Goes through the menu group so the first shown item takes the selected look.
                // That item's state change also sends the selection notification used to pick the
                // content.
                _menuGroupWidget.OnClickCallback(showModuleTypes[0]);
            }
            else
            {
                BaseView.FindObject("暂无相关内容", transform).SetActive(true);
            }
            _contentGroupWidget.LoadState();
            gameObject.SetActive(true);
            // Safe-area adaptation for the ReferSafeArea container is requested after activation
            // here, and again in NormalShow, each time the panel becomes visible.
            UpdateAdaptiveContainer();
            // Closes the loading indicator only once the data is gathered and the panel is
            // showing.
            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
            _closeButtonWidget?.BindEscapeHandler();
        }

        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui",
                BaseView.FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }
        
        /// <summary>
        /// Forwards only to the content group, since the menu side has already updated itself
        /// through the item's CheckIsSelectState.
        /// </summary>
        public void SelectMenuContentItem(AgeReadingProxy.PlayModuleType moduleType)
        {
            _contentGroupWidget.SelectContentBar(moduleType);
        }

        /// <summary>
        /// Unlike ShowPanel, this re-gathers the history and refills both groups without selecting
        /// a type, touching the empty-state object, or changing visibility.
        /// </summary>
        public void UpdatePanel()
        {
            var showModuleTypes = new List<AgeReadingProxy.PlayModuleType>();
            var readDatas = new Dictionary<AgeReadingProxy.PlayModuleType, List<ReadHistoryData>>();
            for (int i = (int)AgeReadingProxy.PlayModuleType.视频; i < (int)AgeReadingProxy.PlayModuleType.绘本 + 1; i++)
            {
                var data = AppCore.Facade
                    .GetProxy<AgeReadingProxy>("AgeReadingProxy")
                    .GetTargetReadHistoryData((AgeReadingProxy.PlayModuleType)i);
                if (data.Count > 0)
                {
                    showModuleTypes.Add((AgeReadingProxy.PlayModuleType)i);
                    readDatas.Add((AgeReadingProxy.PlayModuleType)i, data);
                }
            }
            
            _menuGroupWidget.InitGroup(showModuleTypes);
            _contentGroupWidget.InitGroup(showModuleTypes, readDatas);
            _contentGroupWidget.LoadState();
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        public void NormalShow()
        {
            // Unlike ShowPanel, this reuses whatever the groups already hold and reads no history.
            gameObject.SetActive(true);
            UpdateAdaptiveContainer();
            _closeButtonWidget?.BindEscapeHandler();
        }

        public void NormalHide()
        {
            gameObject.SetActive(false);
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        public bool CheckIsActive()
        {
            return gameObject.activeSelf;
        }

        public void ShowClick()
        {
            // ShowClick and HideClick are the only places in this class that toggle ClickMask.
            _clickMask.SetActive(true);
        }

        public void HideClick()
        {
            _clickMask.SetActive(false);
        }
    }
}
