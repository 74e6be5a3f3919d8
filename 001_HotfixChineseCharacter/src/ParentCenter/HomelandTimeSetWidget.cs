/*
 * Controls the homeland settings: an on/off switch in luc.SpriteIslandState, an enter switch
 * stored as 0 or 1 in luc.HomelandEnterState, and usage and rest durations shown in minutes.
 * UpdateDurationTime reads luc, falls back to GameProxy config defaults for unset values, rescales
 * multiples of 6 and saves on first use or when asked. InitData then re-initialises both switches
 * and redraws texts, colors and visibility. With the homeland switch off, the settings button and
 * enter switch are hidden, texts use the close color and setting taps are ignored.
 */
using Babybus.Evo.Gestures;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class HomelandTimeSetWidget : SetItemBaseWidget
    {
        public GameObject HomelandObj { get; private set; }
        public GameObject DurationTimeObj { get; private set; }
        public TextMeshProUGUI DurationTime_Text { get; private set; }
        public GameObject DurationTimeStaticObj { get; private set; }
        public TextMeshProUGUI DurationTimeStatic_Text { get; private set; }
        public GameObject RestTimeObj { get; private set; }
        public TextMeshProUGUI RestTime_Text { get; private set; }
        public GameObject RestTimeStaticObj { get; private set; }
        public TextMeshProUGUI RestTimeStatic_Text { get; private set; }
        public GameObject SetBtnObj { get; private set; }
        public Button Set_Button { get; private set; }
        public GameObject EnterState { get; private set; }
        private SwitchButtonWidget _homeland;
        private SwitchButtonWidget _enterState;

        private readonly Color32 _openColor = new Color32(107, 107, 107, 255);
        private readonly Color32 _closeColor = new Color32(176, 181, 205, 255);
        private int _durationTime;
        private int _customRestTime;

        private bool _isHomeSwitch;
        private int _isEnterSwitch;

        protected HomelandTimeSetWidget(Transform trans) : base(trans) { }

        protected override void Initialize(){
            base.Initialize();
            _homeland = this.AddWidget<SwitchButtonWidget>(HomelandObj.transform);
            _enterState = this.AddWidget<SwitchButtonWidget>(EnterState.transform);
            Set_Button.onClick.AddListener(OnClickSetting);
            // Both time rows and the button route to OnClickSetting, which returns early while the
            // homeland switch is off.
            DurationTimeObj.transform.parent.gameObject.OnClick(OnClickSetting);
            RestTimeObj.transform.parent.gameObject.OnClick(OnClickSetting);
            UpdateDurationTime(false);
            InitData();
        }

        private void UpdateDurationTime(bool isSave)
        {
            _isHomeSwitch = luc.SpriteIslandState;
            _isEnterSwitch = luc.HomelandEnterState;

            // A negative stored duration marks it as never set; the value then comes from config
            // and is saved below even when isSave is false.
            var isFirst = luc.HomelandDuration < 0; 
            _durationTime = luc.HomelandDuration < 0 ? _gameProxy.Config.homelandDuration : luc.HomelandDuration;

            // A multiple of 6 is scaled to five sixths and written to luc, so 30 becomes 25 and 0
            // stays 0. The written value is tested again on the next call, so 36 becomes 30 and
            // later 25. It is saved only when isFirst or isSave is true.
            if (_durationTime % 6 == 0)
            {
                luc.HomelandDuration = _durationTime / 6 * 5;
                _durationTime = luc.HomelandDuration;
            }
            // Rest uses a wider fallback than duration: zero or negative both take the config
            // value.
            _customRestTime = luc.HomelandRestDuration <= 0 ? _gameProxy.Config.homelandRestDuration : luc.HomelandRestDuration;
            if (isFirst || isSave)
            {
                SaveHomeLandConfig();
            }
        }

        private void InitData(){
            // Both switches are re-initialised on every InitData, which rebinds their callbacks
            // and applies the current state.
            _homeland.Init(_isHomeSwitch, true, false, OnClickHomelandBtn);
            _enterState.Init(_isEnterSwitch==1,true,false,OnClickEnterStateBtn);
            SetBtnObj.SetActive( _isHomeSwitch);
            EnterState.SetActive( _isHomeSwitch);
            //默认时长
            if (_durationTime == 0){
                DurationTime_Text.text= "无限制";
            }
            else{
                DurationTime_Text.text = $"{_durationTime}分钟";
            }
           
            //自定义休息时长
            RestTime_Text.text = $"{_customRestTime}分钟";
            DurationTime_Text.color = _isHomeSwitch ? _openColor : _closeColor;
            RestTime_Text.color = _isHomeSwitch ? _openColor : _closeColor;
            DurationTimeStatic_Text.color = _isHomeSwitch ? _openColor : _closeColor;
            RestTimeStatic_Text.color = _isHomeSwitch ? _openColor : _closeColor;
        }
        protected override void InitFinder(){
            base.InitFinder();
            HomelandObj = BaseView.FindObject("开启精灵岛/SwitchButton", transform);
            DurationTimeObj = BaseView.FindObject("使用时长/显示时间", transform);
            DurationTime_Text = DurationTimeObj.GetComponent<TextMeshProUGUI>();
            DurationTimeStaticObj = BaseView.FindObject("使用时长/当前设置时间", transform);
            DurationTimeStatic_Text =DurationTimeStaticObj.GetComponent<TextMeshProUGUI>();
            RestTimeObj = BaseView.FindObject("休息时长/显示时间", transform);
            RestTime_Text = RestTimeObj.GetComponent<TextMeshProUGUI>();
            RestTimeStaticObj = BaseView.FindObject("休息时长/当前设置时间",transform);
            RestTimeStatic_Text=RestTimeStaticObj.GetComponent<TextMeshProUGUI>();
            SetBtnObj = BaseView.FindObject("设置按钮", transform);
            Set_Button = SetBtnObj.GetComponent<Button>();
            EnterState = BaseView.FindObject("是否可进入/SwitchButton", transform);
        }


        protected override void OnDispose(){
            base.OnDispose();
            Set_Button.onClick.RemoveAllListeners();
        }

       
        
        private void OnClickSetting(){
            if (!_isHomeSwitch) 
                return;
            
            // Requires a logged-in account, whereas DurationWidget checks for a logged-in baby.
            if (_gameProxy.IsLoginAccount()){
                AppCore.Facade.SendNotification("parentcenterpagecmds_open_hl_duration_set");
            }
            else{
                AppCore.Facade.SendNotification("parentcenterpagecmds_show_setting_vip",new object[] {false});
            }
        }

        protected override void Refresh(){
            base.Refresh();
            UpdateDurationTime(false);
            InitData();
        }

        private void OnClickHomelandBtn(bool isOpen){
            luc.SpriteIslandState = isOpen;
            _isHomeSwitch = isOpen;
            // InitData redraws with the new state, so the button, enter switch and colors change
            // before the save.
            InitData();
            SaveConfig();
        }

        private void OnClickEnterStateBtn(bool isOpen){
            _isEnterSwitch = isOpen ? 1 : 0;
            luc.HomelandEnterState = _isEnterSwitch;
            // Re-initialising the enter switch keeps its shown state in step with _isEnterSwitch.
            _enterState.Init(_isEnterSwitch == 1, true, false, OnClickEnterStateBtn);
            SaveConfig();
        }

        private void SaveHomeLandConfig(){
            Log.Info($"1.bblog 修改精灵岛配置：{_durationTime},{_customRestTime}",Color.yellow);
            luc.HomelandDuration = _durationTime;
            luc.HomelandRestDuration = _customRestTime;
            SaveConfig();
        }

        public void ChangeDuration()
        {
            // The cached fields still hold the last read, so any difference from luc means luc
            // changed since then and the newly read values get saved. With no difference, a save
            // still happens when the stored duration is negative.
            UpdateDurationTime(_customRestTime != luc.HomelandRestDuration || _durationTime != luc.HomelandDuration);
            InitData();
        }
    }
}
