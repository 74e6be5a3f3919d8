/*
 * Keeps a single choice between two toggles carrying the integers 1 and 2, in the same way as the
 * three-toggle ASR widget. Init seeds the value and the selected toggle; turning one toggle on
 * switches the other off and updates Value. InitFinder must run before Initialize, which wraps the
 * children it found in toggle widgets.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class LearningSettingWriteStyleWidget : BaseWidget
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

        private ParentCenter.ToggleItemWidget[] _toggleItems;
        private ParentCenter.ToggleItemWidget _lastItem;
        private int _onValue;

        protected LearningSettingWriteStyleWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Item_0 = BaseView.FindObject("Toggle_箭头跟写", transform);
            Item_1 = BaseView.FindObject("Toggle_自由写", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _toggleItems = new ParentCenter.ToggleItemWidget[2];
            _toggleItems[0] = AddWidget<ParentCenter.ToggleItemWidget>(Item_0.transform);
            _toggleItems[1] = AddWidget<ParentCenter.ToggleItemWidget>(Item_1.transform);
        }

        public void Init(int onValue)
        {
            _onValue = onValue;
            // The toggle values are 1 and 2, not array indexes, so an onValue of 0 selects neither
            // toggle and leaves _lastItem unset.
            _toggleItems[0].Init(1, ToggleValueChange, IsOn(1), true, false);
            _toggleItems[1].Init(2, ToggleValueChange, IsOn(2), true, true);

            for (int i = 0; i < _toggleItems.Length; i++)
            {
                _toggleItems[i].SetCannotClickCmd(LearningSettingCmds.SHOW_SETTING_VIP);
                if(IsOn(_toggleItems[i].intValue))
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
            // Example: with 1 selected, turning on the second toggle calls SetOn(false) on the
            // first and sets Value to 2. Off events change nothing.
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
