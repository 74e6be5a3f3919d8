/*
 * Offers three mutually exclusive toggles for luc.ReadingLevel, with the values 0, 1 and 2. Each
 * toggle is created with its value and with whether it matches the stored level. _lastItem tracks
 * the toggle that is on, and ToggleValueChange turns the previous one off and saves the new level.
 * The shared _isInitToggle flag mutes the handler while the code itself sets toggle states in
 * Initialize and Refresh.
 */
using TMPro;
using UnityEngine;
using XPI;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.ParentCenter
{
	public class SetAsrWidget : SetItemBaseWidget
    {
        public GameObject Item_0 { get; private set; }
		public GameObject Item_1 { get; private set; }
		public GameObject Item_2 { get; private set; }

        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;

        protected SetAsrWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Item_0 = BaseView.FindObject("按钮/Toggle_宽松", transform);
            Item_1 = BaseView.FindObject("按钮/Toggle_标准", transform);
            Item_2 = BaseView.FindObject("按钮/Toggle_严格", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _toggleItems = new ToggleItemWidget[3];
            _toggleItems[0] = AddWidget<ToggleItemWidget>(Item_0.transform);
            _toggleItems[0].Init(0, ToggleValueChange, IsOn(0), true, true);

            _toggleItems[1] = AddWidget<ToggleItemWidget>(Item_1.transform);
            _toggleItems[1].Init(1, ToggleValueChange, IsOn(1), true, true);

            _toggleItems[2] = AddWidget<ToggleItemWidget>(Item_2.transform);
            _toggleItems[2].Init(2, ToggleValueChange, IsOn(2), true, true);

            // If ReadingLevel is outside 0 to 2, no toggle matches and _lastItem stays null, which
            // ToggleValueChange allows for.
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                if (IsOn(_toggleItems[i].intValue))
                {
                    _lastItem = _toggleItems[i];
                }
            }

            // User changes save only after this point; the base class starts the flag as true.
            _isInitToggle = false;
        }

        private bool IsOn(int value)
        {
            return luc.ReadingLevel == value;
        }


        protected override void Refresh()
        {
            base.Refresh();
            // Set before SetOn so that the resulting callbacks neither save nor move _lastItem.
            _isInitToggle = true;

            bool isOn;
            for (int i = 0; i < _toggleItems.Length; i++)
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
        
        /// <summary>
        /// 开关值改变触发
        /// </summary>
        private void ToggleValueChange(ToggleItemWidget item, bool isOn)
        {
            // Only a toggle turning on while not muted counts; the off callback from the previous
            // item does nothing. Example: level 1 is on and the user picks item 2. Item 1 is set
            // off, level 2 is saved and _lastItem becomes item 2.
            if (isOn && !_isInitToggle)
            {
                if (_lastItem != null)
                {
                    _lastItem.SetOn(false);
                }

                //记录选中的词性
                SaveLearningConfig(item.intValue);
                _lastItem = item;
            }
        }

        /// <summary>
        /// 保存学习配置到本地
        /// </summary>
        private void SaveLearningConfig(int value)
        {
            Log.Info("devuser 修改配置：" + value);
            luc.ReadingLevel = value;
            SaveConfig();
        }
    }
}
