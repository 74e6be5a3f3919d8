/*
 * Lets the player choose one of two toggles for the verify-for-open-market setting: the first
 * toggle stands for value 1 and the second for 0. Turning a toggle on switches the other one off
 * and saves the value both to KeyProxy and, as a bool, to the native protocol proxy. The window
 * shows a title from its data and hides on a mask or close click; it listens to no notices.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.ParentCenter;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ToggleChoiceViewMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ToggleChoiceViewMediator";
        private readonly UI_Wnd_ToggleChoiceViewView _view;
        private GameProxy _gameProxy;
        private NativeProtocolProxy _nativeProtocolProxy;
        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;
        /// <summary>
        /// Stays false while the widgets are built, so toggle callbacks fired during Init do not
        /// save anything.
        /// </summary>
        private bool _isInit;

        public UI_Wnd_ToggleChoiceViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ToggleChoiceViewView;
        }
        public override List<string> ListenNotices()
        {
            return null;
        }
        public override void HandleNotices(string name, object[] args)
        {
        }
        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
        }
        public override void OnInitWidget()
        {
            _toggleItems = new ToggleItemWidget[2];
            _toggleItems[0] = AddWidget<ToggleItemWidget>(_view.Item_Toggle_0.transform);
            // The second Init argument is the value the toggle stands for; IsOn checks it against
            // the stored setting to set the starting state.
            _toggleItems[0].Init(1,ToggleValueChange,IsOn(1), false, false);
            _toggleItems[1] = AddWidget<ToggleItemWidget>(_view.Item_Toggle_1.transform);
            _toggleItems[1].Init(0,ToggleValueChange,IsOn(0), false, false);
            InitToggle();
            _isInit = true;
        }

        private bool IsOn(int value)
        {
            return _gameProxy.KeyProxy.GetVerifyForOpenMarket() == value;
        }

        /// <summary>
        /// Picks the toggle that matches the stored value as the current one; if neither matches,
        /// _lastItem stays null.
        /// </summary>
        private void InitToggle()
        {
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                if (IsOn(_toggleItems[i].intValue))
                {
                    _lastItem = _toggleItems[i];
                }
            }
        }
        protected override void OnRegistered()
        {
            _view.Mask_Button.onClick.AddListener(OnClickHide);
            _view.Close_Button.onClick.AddListener(OnClickHide);
        }
        protected override void OnRemoved()
        {
            _view.Mask_Button.onClick.RemoveListener(OnClickHide);
            _view.Close_Button.onClick.RemoveListener(OnClickHide);
        }

        private void OnClickHide()
        {
            // Both the mask and the close button hide the window rather than close it, so its
            // mediator and toggles stay alive.
            AppCore.UI.Hide(Main.UIs.WndToggleChoiceView);
        }

        public override void OnShowed()
        {
            // data[0] must be non-null, because ToString is called on it for the title.
            _view.Title_TextMeshProUGUI.text = _view.data[0].ToString();
        }

        private void ToggleValueChange(ToggleItemWidget item,bool isOn)
        {
            // Off events are ignored, including the one that SetOn(false) may raise for the
            // previous item. For example, with 0 stored, turning on the first toggle switches the
            // second off and saves 1.
            if (isOn && _isInit)
            {
                _lastItem?.SetOn(false);
                SaveLearningConfig(item.intValue);
                _lastItem = item;
            }
        }

        private void SaveLearningConfig(int value)
        {
            Log.Info($@"jdoe 修改验证配置：{value}");
            _gameProxy.KeyProxy.SetVerifyForOpenMarket(value);
            // The native side gets a bool: true for value 1, false for anything else.
            _nativeProtocolProxy.SetVerifyForOpenMarket(value == 1);
        }
    }
}
