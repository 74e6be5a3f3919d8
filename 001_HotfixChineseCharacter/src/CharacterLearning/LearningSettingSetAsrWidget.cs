/*
 * Keeps a single choice among three toggles carrying the integers 0, 1 and 2, and reports the
 * chosen integer through Value. Initialize wraps the children found in InitFinder in toggle
 * widgets, so InitFinder must run first. Init then seeds the chosen value, wires every toggle to
 * ToggleValueChange and remembers which toggle is selected. When a toggle turns on, the previously
 * selected toggle is switched off and the new integer is stored.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class LearningSettingSetAsrWidget : BaseWidget
    {
        public int Value
        {
            get
            {
                return _onValue;
            }
        }

        public GameObject Item_0 { get; private set; }

        public GameObject Item_1 { get; private set; }

        public GameObject Item_2 { get; private set; }

        /// <summary>
        /// Slots 0 to 2 hold the toggles for Item_0 to Item_2, in that order.
        /// </summary>
        private ParentCenter.ToggleItemWidget[] _toggleItems;
        private ParentCenter.ToggleItemWidget _lastItem;
        /// <summary>
        /// The chosen integer that Value returns; only Init and SaveWirteStyleConfig change it.
        /// </summary>
        private int _onValue;

        protected LearningSettingSetAsrWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Item_0 = BaseView.FindObject("Toggle_宽松", transform);
            Item_1 = BaseView.FindObject("Toggle_标准", transform);
            Item_2 = BaseView.FindObject("Toggle_严格", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _toggleItems = new ParentCenter.ToggleItemWidget[3];
            _toggleItems[0] = AddWidget<ParentCenter.ToggleItemWidget>(Item_0.transform);
            _toggleItems[1] = AddWidget<ParentCenter.ToggleItemWidget>(Item_1.transform);
            _toggleItems[2] = AddWidget<ParentCenter.ToggleItemWidget>(Item_2.transform);
        }

        public void Init(int onValue)
        {
            _onValue = onValue;
            _toggleItems[0].Init(0, ToggleValueChange, IsOn(0), true, false);
            _toggleItems[1].Init(1, ToggleValueChange, IsOn(1), true, true);
            _toggleItems[2].Init(2, ToggleValueChange, IsOn(2), true, true);

            for (int i = 0; i < _toggleItems.Length; i++)
            {
                _toggleItems[i].SetCannotClickCmd(LearningSettingCmds.SHOW_SETTING_VIP);
                // Remembers the toggle whose integer matches onValue, so the next selection can
                // switch it off. If onValue is outside 0 to 2, no toggle matches and _lastItem
                // keeps its earlier value, which is null on the first call.
                if (IsOn(_toggleItems[i].intValue))
                {
                    _lastItem = _toggleItems[i];
                }
            }
        }

        private bool IsOn(int value)
        {
            return _onValue == value;
        }

        private void ToggleValueChange(ParentCenter.ToggleItemWidget item, bool isOn)
        {
            // Off events are ignored, so turning a toggle off never changes Value. Example: with 1
            // selected, turning on toggle 2 calls SetOn(false) on toggle 1 and sets the value to
            // 2.
            if (isOn)
            {
                if(_lastItem != null && _lastItem != item)
                {
                    _lastItem.SetOn(false);
                }
                SaveWirteStyleConfig(item.intValue);
                _lastItem = item;
            }
        }

        private void SaveWirteStyleConfig(int value)
        {
            _onValue = value;
        }
    }
}
