/*
 * Shows and edits the night rest setting: an on/off switch plus a sleep time and a wake time shown
 * as text. UpdateRestTime reads the stored switch and "start-end" string from luc into fields and
 * into ParentCenterProxy. InitConfig draws the widgets from those fields. The save path pushes the
 * same values to the native protocol, then back into luc, then through the base SaveConfig. Taps
 * on the set button or on either time row send the open-page notification only for logged-in
 * accounts. ChangeTime applies times that have been written into ParentCenterProxy.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
	public class NightSetWidget : SetItemBaseWidget
    {
        public GameObject AllSwitch { get; private set; }
		public GameObject SleepObj { get; private set; }
		public TextMeshProUGUI Sleep_Text { get; private set; }
		public GameObject SleepStaticObj { get; private set; }
		public TextMeshProUGUI SleepStatic_Text { get; private set; }
		public GameObject WakeUpObj { get; private set; }
		public TextMeshProUGUI WakeUp_Text { get; private set; }
		public GameObject WakeUpStaticObj { get; private set; }
		public TextMeshProUGUI WakeUpStatic_Text { get; private set; }
		public GameObject SetBtnObj { get; private set; }
		public Button Set_Button { get; private set; }

        /// <summary>
        /// Text color for all four labels while night rest is on; _closeColor is used while it is
        /// off.
        /// </summary>
        private readonly Color32 _openColor = new Color32(107, 107, 107, 255);
        private readonly Color32 _closeColor = new Color32(176, 181, 205, 255);

        private bool _isRestSwitch;
        private string _restTime;
        /// <summary>
        /// Fallback start and end times, kept when the stored range cannot be split into two parts.
        /// </summary>
        private string _startTime = "22:00";
        private string _endTime = "08:00";

        private SwitchButtonWidget _allButton;

        private NativeProtocolProxy _protocolProxy;
        private ParentCenterProxy _parentCenterProxy;

        protected NightSetWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            AllSwitch = BaseView.FindObject("全部开启/SwitchButton", transform);
            SleepObj = BaseView.FindObject("睡觉时间/显示时间", transform);
            Sleep_Text = SleepObj.GetComponent<TextMeshProUGUI>();
            SleepStaticObj = BaseView.FindObject("睡觉时间/睡觉时间", transform);
            SleepStatic_Text = SleepStaticObj.GetComponent<TextMeshProUGUI>();
            WakeUpObj = BaseView.FindObject("起床时间/显示时间", transform);
            WakeUp_Text = WakeUpObj.GetComponent<TextMeshProUGUI>();
            WakeUpStaticObj = BaseView.FindObject("起床时间/起床时间", transform);
            WakeUpStatic_Text = WakeUpStaticObj.GetComponent<TextMeshProUGUI>();
            SetBtnObj = BaseView.FindObject("设置按钮", transform);
            Set_Button = SetBtnObj.GetComponent<Button>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>(nameof(ParentCenterProxy));
            _allButton = AddWidget<SwitchButtonWidget>(AllSwitch.transform);
            // Parsing must run before InitConfig, which draws from _startTime, _endTime and
            // _isRestSwitch.
            UpdateRestTime();
            InitConfig();

            Set_Button.onClick.AddListener(OnClickSetting);
            // Tapping the parent of either time label starts the same flow as the set button.
            SleepObj.transform.parent.gameObject.OnClick(OnClickSetting);
            WakeUpObj.transform.parent.gameObject.OnClick(OnClickSetting);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Set_Button.onClick.RemoveAllListeners();
        }

        private void UpdateRestTime()
        {
            //是否开启夜间休息功能。
            _isRestSwitch = luc.RestSwitch;
            _restTime = luc.RestTime;
            // An unset range falls back to the same values as the field initializers.
            if (string.IsNullOrEmpty(_restTime))
            {
                _restTime = "22:00-08:00";
            }
            //夜间休息的时间格式xxxxx:xxxx-xxxx:xxxx，注意-两边没有空格。
            string[] arr = _restTime.Split('-');
            // Example: "21:30-07:00" gives start "21:30" and end "07:00". A value with no '-'
            // leaves the previous start and end untouched, and any parts after the second are
            // ignored.
            if (arr.Length >= 2)
            {
                _startTime = arr[0];
                _endTime = arr[1];
            }

            //updateRestSetting时间格式hh:mm
            _parentCenterProxy.startTime = _startTime;
            _parentCenterProxy.endTime = _endTime;
        }

        private void InitConfig()
        {
            // Called on every redraw, so the switch is re-initialised from _isRestSwitch each
            // time.
            _allButton.Init(_isRestSwitch, toggleColor: true, showTag: false, OnClickAllButton);

            // The set button is visible only while night rest is on.
            SetBtnObj.SetActive(_isRestSwitch);

            
            Sleep_Text.text = _startTime;
            WakeUp_Text.text = _endTime;

            Sleep_Text.color = _isRestSwitch ? _openColor : _closeColor;
            WakeUp_Text.color = _isRestSwitch ? _openColor : _closeColor;
            SleepStatic_Text.color = _isRestSwitch ? _openColor : _closeColor;
            WakeUpStatic_Text.color = _isRestSwitch ? _openColor : _closeColor;
        }

        /// <summary>
        /// Handler for the switch: it records the new state, redraws, then saves to native and to
        /// storage.
        /// </summary>
        private void OnClickAllButton(bool isOpen)
        {
            _isRestSwitch = isOpen;
            InitConfig();
            SaveNightConfig();
        }

        protected override void Refresh()
        {
            base.Refresh();
            UpdateRestTime();
            InitConfig();
        }

        private void OnClickSetting()
        {
            // This checks the account login, not the baby login that SaveConfig checks.
            if (_gameProxy.IsLoginAccount())
            {
                AppCore.Facade.SendNotification("parentcenterpagecmds_open_night_set");
            }
            else
            {
                //游客诱导登录提示
                AppCore.Facade.SendNotification("parentcenterpagecmds_show_setting_vip", false);
            }
        }

        /// <summary>
        /// Applies times already written into ParentCenterProxy.startTime and endTime: it rebuilds
        /// the range string, redraws and saves. Example: start "21:00" and end "07:30" store
        /// "21:00-07:30".
        /// </summary>
        public void ChangeTime()
        {
            _startTime = _parentCenterProxy.startTime;
            _endTime = _parentCenterProxy.endTime;
            _restTime = $"{_startTime}-{_endTime}";
            InitConfig();
            SaveNightConfig();
        }

        private void SaveNightConfig()
        {
            // Order matters here. luc must hold the new switch and range before SaveConfig runs,
            // because the base class reads RestSwitch and RestTime from luc when itemType is 夜间休息,
            // and for guests it saves luc locally.
            UpdateNightRestSetting(_isRestSwitch, _startTime, _endTime);
            luc.RestSwitch = _isRestSwitch;
            luc.RestTime = _restTime;
            SaveConfig();
        }

        /// <summary>
        /// Sends the state and times to the native side directly, whatever the login or network
        /// state, before SaveConfig's gated path runs.
        /// </summary>
        private void UpdateNightRestSetting(bool nightEnable, string startTime, string endTime)
        {
            _protocolProxy.SetNightRestConfig(nightEnable, startTime, endTime);
        }
    }
}
