/*
 * Two-item toggle group for luc.IsFlowVerify, with the need item carrying value 0 and the not item
 * value 65535. IsOn maps the flag to exactly one of those values, and saving sets the flag true
 * for any value other than 65535. A user selection deselects the previous item, saves and updates
 * _lastItem. Refresh rebuilds the selection from the flag with callbacks suppressed.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class FlowSetWidget : SetItemBaseWidget
    {
        public GameObject Item_Need { get; private set; }
        public GameObject Item_Not { get; private set; }

        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;

        protected FlowSetWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _toggleItems = new ToggleItemWidget[2];
            _toggleItems[0] = this.AddWidget<ToggleItemWidget>(Item_Need.transform);
            _toggleItems[0].Init(0, ToggleValueChange, IsOn(0), true, false);
            _toggleItems[1] = this.AddWidget<ToggleItemWidget>(Item_Not.transform);
            _toggleItems[1].Init(65535, ToggleValueChange, IsOn(65535), true, false);
            for (int i = 0; i < _toggleItems.Length; i++){
                if (IsOn(_toggleItems[i].intValue)){
                    _lastItem = _toggleItems[i];
                }
            }

            _isInitToggle = false;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Item_Need = BaseView.FindObject("开关按钮/Toggle_需要", transform);
            Item_Not = BaseView.FindObject("开关按钮/Toggle_不需要", transform);
        }

        /// <summary>
        /// With IsFlowVerify true the value-0 item is on; with it false the value-65535 item is on.
        /// </summary>
        private bool IsOn(int value){
            return (luc.IsFlowVerify && value == 0) ||
                   (!luc.IsFlowVerify && value == 65535);
        }
        protected override void Refresh()
        {
            base.Refresh();
            _isInitToggle = true;
            // Cleared first so _lastItem ends up as the item the flag selects, not one left over
            // from before.
            _lastItem = null;
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                var isOn = IsOn(_toggleItems[i].intValue);
                _toggleItems[i].SetOn(isOn);
                if (isOn)
                {
                    _lastItem = _toggleItems[i];
                }
            }

            _isInitToggle = false;
        }

        private void ToggleValueChange(ToggleItemWidget item, bool isOn){
            if (isOn && !_isInitToggle){
                if (_lastItem != null){
                    _lastItem.SetOn(false);
                }

                SaveLearningConfig(item.intValue);
                _lastItem = item;
            }
        }
        private void SaveLearningConfig(int value){
            Log.Info($"bblong 修改流量：{value}");
            // Any value but 65535 means verification on: 0 gives true and 65535 gives false.
            luc.IsFlowVerify = value != 65535;
            SaveConfig();
        }

    }
}
