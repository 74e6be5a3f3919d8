/*
 * Keeps two exclusive toggles, one per DisplayDrawStrokeChoice value, in step with luc.WriteStyle,
 * and both require login and VIP. Refresh re-applies the stored style with _isInitToggle raised,
 * so nothing is saved. A new choice turns the previous toggle off, writes the value to luc and
 * calls SaveConfig.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class WriteStyleWidget : SetItemBaseWidget
    {
        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;

        public GameObject Item_0 { get; private set; }
        public GameObject Item_1 { get; private set; }

        protected WriteStyleWidget(UnityEngine.Transform trans) : base(trans)
        {

        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Item_0 = BaseView.FindObject("按钮/Toggle_跟箭头写", transform);
            Item_1 = BaseView.FindObject("按钮/Toggle_自己写", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _toggleItems = new ToggleItemWidget[2];
            _toggleItems[0] = AddWidget<ToggleItemWidget>(Item_0.transform);
            _toggleItems[1] = AddWidget<ToggleItemWidget>(Item_1.transform);
            // The second toggle is initialised before the first, and each Init reports its
            // starting state through ToggleValueChange right away.
            _toggleItems[1].Init((int)DisplayDrawStrokeChoice.自己写, ToggleValueChange, IsOn((int)DisplayDrawStrokeChoice.自己写), true,true);
            _toggleItems[0].Init((int)DisplayDrawStrokeChoice.跟箭头写, ToggleValueChange, IsOn((int)DisplayDrawStrokeChoice.跟箭头写), true, true);
            // Records the toggle matching the stored style, so the next choice knows which one to
            // switch off.
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                if (IsOn(_toggleItems[i].intValue))
                {
                    _lastItem = _toggleItems[i];
                }
            }

            _isInitToggle = false;
        }

        private bool IsOn(int value)
        {
            return luc.WriteStyle == value;
        }

        protected override void Refresh()
        {
            base.Refresh();
            // Keeps the SetOn callbacks from being treated as new choices.
            _isInitToggle = true;
            bool isOn;
            for(int i = 0; i < _toggleItems.Length; i++)
            {
                isOn = IsOn(_toggleItems[i].intValue);
                _toggleItems[i].SetOn(isOn);
                if (isOn)
                {
                    _lastItem = _toggleItems[i];
                }
            }
            _isInitToggle = false;
        }

        private void ToggleValueChange(ToggleItemWidget item, bool isOn)
        {
            // The false callback from turning _lastItem off lands here and does nothing.
            if (isOn && !_isInitToggle)
            {
                if (_lastItem != null)
                {
                    _lastItem.SetOn(false);
                }
                // The value is saved before _lastItem moves to the new item.
                SaveWirteStyleConfig(item.intValue);
                _lastItem = item;
            }
        }
        
        private void SaveWirteStyleConfig(int value) 
        {
            Log.Info($"devlog 修改写字配置：{value}");
            luc.WriteStyle = value;
            SaveConfig();
        }
    }
}
