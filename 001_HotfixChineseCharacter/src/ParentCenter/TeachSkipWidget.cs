/*
 * Keeps three mutually exclusive toggles in step with luc.LearningSkipState, each toggle carrying
 * one DisplayLearningDetailChoice value. Initialize builds the toggles with both login and VIP
 * required, and remembers in _lastItem the one whose value equals the stored state. Refresh
 * re-applies the stored state with _isInitToggle raised, so the resulting callbacks save nothing.
 * When a toggle is turned on, the previous one is switched off, the new value is written to luc
 * and SaveConfig is called.
 */
using App.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class TeachSkipWidget : SetItemBaseWidget
    {
        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;

        public GameObject Item_0 { get; private set; }
        public GameObject Item_1 { get; private set; }
        public GameObject Item_2 { get; private set; }

        protected TeachSkipWidget(UnityEngine.Transform trans) : base(trans)
        {

        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Item_0 = BaseView.FindObject("跳过按钮/Toggle_能跳过", transform);
            Item_1 = BaseView.FindObject("跳过按钮/Toggle_不能跳过", transform);
            Item_2 = BaseView.FindObject("跳过按钮/Toggle_仅首次不能跳过", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _toggleItems = new ToggleItemWidget[3];
            _toggleItems[0] = AddWidget<ToggleItemWidget>(Item_0.transform);
            _toggleItems[0].Init((int)DisplayLearningDetailChoice.始终可跳过, ToggleValueChange, IsOn((int)DisplayLearningDetailChoice.始终可跳过), true, true);
            _toggleItems[1] = AddWidget<ToggleItemWidget>(Item_1.transform);
            _toggleItems[1].Init((int)DisplayLearningDetailChoice.始终不可跳过, ToggleValueChange, IsOn((int)DisplayLearningDetailChoice.始终不可跳过), true, true);
            _toggleItems[2] = AddWidget<ToggleItemWidget>(Item_2.transform);
            _toggleItems[2].Init((int)DisplayLearningDetailChoice.学习后可跳过, ToggleValueChange, IsOn((int)DisplayLearningDetailChoice.学习后可跳过), true, true);
            // Records which toggle matches the stored state, so a later choice knows which one to
            // turn off.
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
            return luc.LearningSkipState == value;
        }

        protected override void Refresh()
        {
            base.Refresh();
            // SetOn fires ToggleValueChange for every toggle. Raising the flag keeps those
            // code-driven changes from being saved back or from switching other toggles off.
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
            // Only a switch to on acts here. The false callback produced by _lastItem.SetOn(false)
            // below falls through, so that nested call does nothing.
            if (isOn && !_isInitToggle)
            {
                if (_lastItem != null)
                {
                    _lastItem.SetOn(false);
                }
                SaveLearningConfig(item.intValue);
                // Updated after the save, so the next choice turns this toggle off.
                _lastItem = item;
            }
        }

        private void SaveLearningConfig(int value)
        {
            Log.Info($"devlog 修改教学跳过配置：{value}");
            luc.LearningSkipState = value;
            SaveConfig();
        }
    }
}
