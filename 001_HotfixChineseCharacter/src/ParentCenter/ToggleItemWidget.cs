/*
 * A clickable toggle row that shows its state with a checkmark and a text colour, and reports
 * every state change to an owner callback along with itself. Owners call Init with an int value,
 * the callback, the starting state and the login and VIP requirements. SetOn changes the state
 * from code. A click on a row that is already on is ignored unless SetOnCanClick was called, which
 * gives radio-style rows. Other clicks pass through CheckClick, which gates them on account status
 * and sends _cannotClickCmd when refused.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using XPI;
using App.Main;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class ToggleItemWidget: BaseWidget
    {
        /// <summary>
        /// The value the owner compares against its stored setting to decide whether this row is
        /// on.
        /// </summary>
        public int intValue;
        public GameObject BackgroundObj { get; private set; }

        public GameObject Checkmark { get; private set; }

        public GameObject InfoObj { get; private set; }

        public TextMeshProUGUI Info_Text { get; private set; }

        private readonly Color _selectColor = new Color(0.3411f, 0.8431f, 0.5333f, 1f);
        private readonly Color _unSelectColor = new Color(0.5372f, 0.6627f, 0.7843f, 1f);
        
        private Action<ToggleItemWidget, bool> _onValueChange;
        private bool _isOn;
        private bool _isNeedLogin;
        private bool _isNeedVip;
        private GameProxy _gameProxy;

        private string _cannotClickCmd;
        private bool _isOnCanClick; 
        
        protected ToggleItemWidget(UnityEngine.Transform trans) : base(trans)
        {

        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            BackgroundObj = BaseView.FindObject("Background", transform);
            Checkmark = BaseView.FindObject("Background/Checkmark", transform);
            InfoObj = BaseView.FindObject("Info", transform);
            Info_Text = InfoObj.GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.OnClick(OnClickToggleItem);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Default refusal command. Because Initialize assigns it, an override through
            // SetCannotClickCmd holds only if made afterwards.
            _cannotClickCmd = "parentcenterpagecmds_show_setting_vip";
        }

        public void Init(int value, Action<ToggleItemWidget, bool> changeAction, bool isOn, bool isLogin, bool isVip)
        {
            intValue = value;
            _onValueChange = changeAction;
            _isOn = isOn;
            _isNeedLogin = isLogin;
            _isNeedVip = isVip;
            // Init runs OnValueChange, so the callback fires right away with the starting state.
            OnValueChange(isOn);
        }

        public void SetCannotClickCmd(string cmd)
        {
            _cannotClickCmd = cmd;
        }

        public void SetOnCanClick()
        {
            _isOnCanClick = true;
        }

        public void SetOn(bool isOn)
        {
            _isOn = isOn;
            OnValueChange(isOn);
        }

        public void OnClickToggleItem()
        {
            // A row that is on stays on when clicked, unless _isOnCanClick is set. Otherwise only
            // SetOn turns it off.
            if ((!_isOnCanClick) && _isOn)
            {
                return;
            }
            
            if (!CheckClick())
            {
                return;
            }
            _isOn = !_isOn;
            OnValueChange(_isOn);
        }

        private bool CheckClick()
        {
            // Passes when no login is needed, or when the account is logged in and is either VIP
            // or VIP is not required. Example: with login needed but not VIP, a logged-in non-VIP
            // passes. With both needed, the same account is refused and the command is sent with
            // true.
            if (_isNeedLogin)
            {
                if ((_gameProxy.IsLoginAccount() && _gameProxy.IsVip()) || (_gameProxy.IsLoginAccount() && !_isNeedVip))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            
            AppCore.Facade.SendNotification(_cannotClickCmd, _isNeedVip);
            return false;
        }

        private void OnValueChange(bool isOn)
        {
            Checkmark.SetActive(isOn);
            Info_Text.color = isOn ? _selectColor : _unSelectColor;
            // Fires for code-driven changes from Init and SetOn as well as for clicks, so owners
            // must filter out their own updates.
            _onValueChange?.Invoke(this, isOn);
        }
    }
}
