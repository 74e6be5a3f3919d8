/*
 * Shows one on/off toggle per module for an age type and lets the user change them, sending only
 * the changed entries to the shared age-reading proxy on confirm. InitPanel must run before
 * ShowPanel, because it creates the item list and fetches the proxy that ShowPanel reads.
 * ShowPanel fills items from a hidden template and reuses them on later calls. HidePanel reverts
 * any toggles that were not confirmed. Confirm either just closes the panel when nothing changed,
 * or updates the proxy and sends a notification.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using XPI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArControlModulePanelWidget : BaseWidget
    {
        private ArNormalClickBaseWidget _closeButtonWidget;
        private ArNormalClickBaseWidget _confirmButtonWidget;
        private AgeReadingProxy.AgeType _ageType;
        private List<ArModuleItemWidget> _items;

        private AgeReadingProxy _ageReadingProxy;

        private GameObject _itemPrefab;
        private GameObject _clickMask;
        private Transform _itemParent;


        public void InitPanel()
        {
            // Both buttons are found under the panel's own transform; the close button doubles as
            // the escape-key target bound in ShowPanel.
            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/Back", transform).transform);
            _closeButtonWidget.SetClickCallback(OnClickCloseCallback);
            _confirmButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("确定按钮", transform).transform);
            _confirmButtonWidget.SetClickCallback(OnClickConfirmCallback);
            _items = new List<ArModuleItemWidget>();
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
        }

        private void OnClickCloseCallback()
        {
            AppCore.Facade.SendNotification("armainpanelcmds_hide_module_choose_panel");
        }

        /// <summary>
        /// 点击确认
        /// </summary>
        private void OnClickConfirmCallback()
        {
            // Only items whose pending toggle differs from their stored value are collected, so
            // the proxy receives a diff rather than the whole list.
            List<ModuleChooseData> checkChangeChooseState = new List<ModuleChooseData>();
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].CheckIsChangeChooseState())
                {
                    checkChangeChooseState.Add(_items[i].GetChooseData());
                }
            }

            // With no differences the panel just closes, and neither the proxy nor saving is
            // touched.
            if (checkChangeChooseState.Count == 0)
            {
                Log.Info($"没有更改模块开关 直接关掉");
                AppCore.Facade.SendNotification("armainpanelcmds_hide_module_choose_panel");
                return;
            }

            Log.Info($"更改模块开关:{checkChangeChooseState.Count} 更新个数据");
            // The proxy is updated before CheckIsNeedSave runs, so the check sees the new values;
            // the update notification goes out last.
            _ageReadingProxy.UpdateModuleChooseData(checkChangeChooseState);
            _ageReadingProxy.CheckIsNeedSave();
            AppCore.Facade.SendNotification("armainpanelcmds_update_module_choose");
        }

        public void ShowPanel(AgeReadingProxy.AgeType ageType, List<string> moduleName)
        {
            // The same age type with items already built shows the old items as they are; the
            // moduleName passed this time is not read in that case.
            if (_ageType == ageType && _items.Count > 0)
            {
                Log.Info($"已经存在 直接复用上一次的");
                gameObject.SetActive(true);
                return;
            }

            _ageType = ageType;


            Log.Info($"全新的年龄模块 初始化一下");
            for (int i = 0; i < moduleName.Count; i++)
            {
                // The list grows one item at a time, exactly when the index reaches its length;
                // e.g. 3 existing items and 5 names create items at i = 3 and 4.
                if (i == _items.Count)
                {
                    // Copies sit beside the template first; ShowItem then moves each under the
                    // layout parent.
                    var item = UnityEngine.Object.Instantiate(_itemPrefab, _itemPrefab.transform.parent).transform;
                    _items.Add(AddWidget<ArModuleItemWidget>(item));
                }

                var data = _ageReadingProxy.GetModuleChooseData(ageType, moduleName[i]);
                _items[i].ShowItem(data, _itemParent);
            }

            // Items left over from a longer earlier list are hidden, not destroyed, so they can be
            // reused later.
            if (_items.Count > moduleName.Count)
            {
                for (int i = moduleName.Count; i < _items.Count; i++)
                {
                    _items[i].HideItem();
                }
            }

            _ageReadingProxy.CheckIsNeedSave();
            gameObject.SetActive(true);
            UpdateAdaptiveContainer();
            // Paired with UnBindEscapeHandle in HidePanel so escape only closes the panel while it
            // is shown.
            _closeButtonWidget?.BindEscapeHandler();
        }

        private void UpdateAdaptiveContainer()
        {
            SafeAreaAdaptiveContainer container = BaseView.FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>();

            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", container);
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
            // Items are reset after the panel is hidden, which drops toggles made without
            // confirming.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].ResetItem();
            }
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        protected ArControlModulePanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The item template lives under the recycle pool node; new items are cloned from it.
            _itemPrefab = BaseView.FindObject("回收池/ModuleItem", transform);
            _clickMask = BaseView.FindObject("ClickMask", transform);
            _itemParent = BaseView.FindObject("Panel", transform).transform;
        }
    }
}
