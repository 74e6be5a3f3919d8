/*
 * A clickable checkbox whose visible state is the Checkmark object plus the Info text color. A
 * click either toggles at once or, when login is required, first checks account and VIP status
 * through GameProxy and otherwise sends the show-setting-vip notification. Only a user toggle
 * invokes the callback given to Init; Init and Reset just set the state and redraw.
 */
using Babybus.Evo.Gestures;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class CheckBoxWidget : BaseWidget
    {
        public GameObject BackgroundObj { get; private set; }
        public GameObject Checkmark { get; private set; }
        public GameObject InfoObj { get; private set; }
        public TextMeshProUGUI Info_Text { get; private set; }

        private readonly Color _selectColor = new Color(0.3411f, 0.8431f, 0.5333f, 1f);
        private readonly Color _unSelectColor = new Color(0.5372f, 0.6627f, 0.7843f, 1f);
        private bool _isNeedLogin;
        private bool _isNeedVip;
        private bool _isOn;
        private GameProxy _gameProxy;

        protected CheckBoxWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.OnClick(OnPointerClick);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BackgroundObj = BaseView.FindObject("Background", transform);
            Checkmark = BaseView.FindObject("Background/Checkmark", transform);
            InfoObj = BaseView.FindObject("Info", transform);
            Info_Text = InfoObj.GetComponent<TextMeshProUGUI>();
        }

        public void Init(bool isSelected, bool isLogin, bool isVip, System.Action<bool> clickAction){
            _isOn = isSelected;
            _isNeedLogin = isLogin;
            _isNeedVip = isVip;
            _clickCallback=clickAction;
            ChangeBackGroundImage();

        }

        public void Reset(bool isOn){
            _isOn = isOn;
            ChangeBackGroundImage();
        }

        private System.Action<bool> _clickCallback;

        private void OnPointerClick(){
            
            // With isLogin false the account check is skipped and every click toggles.
            if (_isNeedLogin){
                NeedVipUser();
            } else{
                Selected();
            }
        }

        private void NeedVipUser(){
            // Toggles when logged in and either VIP or VIP not required. For example, logged in,
            // not VIP, with isVip false toggles; the same user with isVip true gets the
            // notification carrying true.
            if ((_gameProxy.IsLoginAccount() && _gameProxy.IsVip()) || (_gameProxy.IsLoginAccount() && !_isNeedVip))
            {
                Selected();
                return;
            }
            AppCore.Facade.SendNotification("parentcenterpagecmds_show_setting_vip",new object[] {_isNeedVip});

        }

        private void Selected(){
            // The state flips before the callback runs, so the callback receives the new value.
            _isOn = !_isOn;
            ChangeBackGroundImage();
            _clickCallback?.Invoke(_isOn);
        }

        private void ChangeBackGroundImage(){
            Checkmark.SetActive(_isOn);
            Info_Text.color = _isOn ? _selectColor : _unSelectColor;
        }

       
    }
}
