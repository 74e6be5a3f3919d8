/*
 * Presents eye protection as a two-item toggle group backed by the single luc.EyeProtection flag.
 * The on item carries value 1 and the off item value 0. IsOn maps the flag to exactly one of them,
 * so one item is always selected. A user selection turns off the previous item, writes the flag,
 * applies it through GameProxy.InitEyeProtection and saves.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class EyeProtectionWidget : SetItemBaseWidget
    {
        public GameObject Item_0 { get; private set; }
        public GameObject Item_1 { get; private set; }

        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;

        protected EyeProtectionWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _toggleItems = new ToggleItemWidget[2];
            _toggleItems[0] = this.AddWidget<ToggleItemWidget>(Item_0.transform);
            _toggleItems[1] = this.AddWidget<ToggleItemWidget>(Item_1.transform);
            // Item_0 gets 1 and Item_1 gets 0; these values, not the array order, decide which
            // item matches the flag.
            _toggleItems[0].Init(1, ToggleValueChange, IsOn(1),true, false);
            _toggleItems[1].Init(0, ToggleValueChange, IsOn(0),true, false);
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
            Item_0 = BaseView.FindObject("开关按钮/Toggle_开启", transform);
            Item_1 = BaseView.FindObject("开关按钮/Toggle_关闭", transform);
        }

        protected override void Refresh()
        {
            base.Refresh();
            // ToggleValueChange ignores events while _isInitToggle is true, so SetOn here only
            // redraws and does not save or move _lastItem.
            _isInitToggle = true;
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

        private bool IsOn(int value){
            return (!luc.EyeProtection && value == 0) ||
                   (luc.EyeProtection && value == 1);
        }

        private void ToggleValueChange(ToggleItemWidget item, bool isOn){
            // Only the item turning on acts; the off event caused by SetOn(false) below is
            // ignored.
            if (isOn && !_isInitToggle){
                if (_lastItem != null){
                    _lastItem.SetOn(false);
                }

                SaveEyeProtectionConfig(item.intValue);
                _lastItem = item;
            }
        }

        private void SaveEyeProtectionConfig(int value){
            Log.Info($"bblong 修改护眼模式：{value}");
            luc.EyeProtection = value == 1;
            // InitEyeProtection runs after the flag is written, so it sees the new value.
            _gameProxy.InitEyeProtection();
            SaveConfig();
        }

    }
}
