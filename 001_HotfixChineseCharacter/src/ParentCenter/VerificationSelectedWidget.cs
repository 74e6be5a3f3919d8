/*
 * Chooses how a parent is verified: picture, character or password, the three TestType values.
 * These are shown as three exclusive toggles tied to luc.VerifyType, plus a change-password button
 * that is visible only while password verification is the current choice. Choices that need no
 * password are saved straight away to luc, through SaveConfig and to the native protocol proxy.
 * Choosing password with no stored password instead opens the set-password window and leaves the
 * saved type unchanged. The outcome comes back through SaveVerPasswordConfig on success, or
 * through SetVerPasswordFail, which re-selects the stored type.
 */
using App.Main;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class VerificationSelectedWidget : SetItemBaseWidget
    {
        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;
        private NativeProtocolProxy _protocolProxy;

        public GameObject Item_0 { get; private set; }
        public GameObject Item_1 { get; private set; }
        public GameObject Item_2 { get; private set; }

        public GameObject ChangePassword { get; private set; }

        protected VerificationSelectedWidget(UnityEngine.Transform trans) : base(trans)
        {

        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Item_0 = BaseView.FindObject("按钮/Toggle_图片验证", transform);
            Item_1 = BaseView.FindObject("按钮/Toggle_繁体字验证", transform);
            Item_2 = BaseView.FindObject("按钮/Toggle_密码验证", transform);
            ChangePassword = BaseView.FindObject("改密码按钮", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _toggleItems = new ToggleItemWidget[3];
            _toggleItems[0] = AddWidget<ToggleItemWidget>(Item_0.transform);
            // Login is required, but VIP is not, for all three verification types.
            _toggleItems[0].Init((int)TestType.图片验证,  ToggleValueChange, IsOn((int)TestType.图片验证), true, false);
            _toggleItems[1] = AddWidget<ToggleItemWidget>(Item_1.transform);
            _toggleItems[1].Init((int)TestType.汉字验证,  ToggleValueChange, IsOn((int)TestType.汉字验证), true, false);
            _toggleItems[2] = AddWidget<ToggleItemWidget>(Item_2.transform);
            _toggleItems[2].Init((int)TestType.密码验证, ToggleValueChange, IsOn((int)TestType.密码验证), true, false);
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                if (IsOn(_toggleItems[i].intValue))
                {
                    _lastItem = _toggleItems[i];
                }
            }
            
            // Button visibility follows the toggle that matches the stored type.
            ChangePassword.SetActive(_lastItem.intValue == (int)TestType.密码验证);
            ChangePassword.GetComponent<Button>().onClick.AddListener(ShowChangePasswordWindow);
            _isInitToggle = false;
        }

        private void ShowChangePasswordWindow()
        {
            // Opens the window in change-password mode with the set-success command; no failure
            // command is passed.
            AppCore.Facade.SendNotification("appcmd_open_change_verify_password", ChangePasswordWindowType.修改密码, "parentcenterpagecmds_parentcenter_verify_password_set", null, false); 
        }

        private bool IsOn(int value)
        {
            return luc.VerifyType == value;
        }

        protected override void Refresh()
        {
            base.Refresh();
            // The same guard as on the other settings: SetOn callbacks during the re-sync must not
            // save or switch other toggles off.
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

            ChangePassword.SetActive(_lastItem.intValue == (int)TestType.密码验证);
            _isInitToggle = false;
        }

        private void ToggleValueChange(ToggleItemWidget item, bool isOn)
        {
            if (isOn && !_isInitToggle)
            {
                if (_lastItem != null)
                {
                    _lastItem.SetOn(false);
                }

                _lastItem = item;
                // The password toggle becomes _lastItem and the button is shown even before a
                // password exists. The screen reflects the pending choice until
                // SaveVerPasswordConfig or SetVerPasswordFail settles it.
                if (_lastItem.intValue == (int)TestType.密码验证)
                {
                    // Without a stored password the type is not saved yet, and the window receives
                    // both the success and the failure command.
                    if (StringExtention.IsNullOrEmpty(luc.VerifyPassword))
                    {
                        AppCore.Facade.SendNotification("appcmd_open_change_verify_password", ChangePasswordWindowType.设置密码, "parentcenterpagecmds_parentcenter_verify_password_set", "parentcenterpagecmds_parentcenter_verify_password_set_fail", false);                       
                    }
                    else
                    {
                        SaveVerStateConfig(item.intValue);   
                    }

                    ChangePassword.SetActive(true);
                }
                else
                {
                    SaveVerStateConfig(item.intValue);
                    ChangePassword.SetActive(false);
                }
            }
        }

        private void SaveVerStateConfig(int value)
        {
            Log.Info($"devlog 修改家长验证方式：{value}");
            luc.VerifyType = value;
            SaveConfig();
            // Besides the local save, the type is pushed to the native side through the protocol
            // proxy.
            _protocolProxy.SaveVerifyType(value);
        }

        public void SaveVerPasswordConfig(string value)
        {
            Log.Info("devlog 修改家长验证密码");
            // luc keeps the GetCipherPassword result, and that stored value is what goes to the
            // native proxy. SaveVerifyPassword receives the input as typed.
            luc.VerifyPassword = ChineseCharacterUtility.GetCipherPassword(value);
            // Setting a password also makes password verification the saved type.
            SaveVerStateConfig((int)TestType.密码验证);
            SaveVerifyPassword(value);
            _protocolProxy.SaveVerifyPassword(luc.VerifyPassword);
        }

        public void SetVerPasswordFail()
        {
            // Acts only while no password is stored. Trace: the stored type is picture, password
            // is picked, and the window fails. The picture toggle's SetOn(true) fires
            // ToggleValueChange, which turns the password toggle off, re-saves picture and hides
            // the button.
            if (StringExtention.IsNullOrEmpty(luc.VerifyPassword))
            {
                for(int i = 0; i < _toggleItems.Length; i++)
                {
                    if (_toggleItems[i].intValue == luc.VerifyType)
                    {
                        _toggleItems[i].SetOn(true);
                        return;
                    }
                }
            }
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // The null checks let dispose run even if the button object or its Button component is
            // missing.
            if (null != ChangePassword)
            {
                var btn = ChangePassword.GetComponent<Button>();
                if (null != btn)
                {
                    btn.onClick.RemoveAllListeners();
                }
            }
        }
    }
}
