/*
 * Displays and edits the learning duration and custom rest duration stored in luc, with
 * ParentCenterProxy as the shared holder of those two values. Initialize and Refresh copy luc into
 * the proxy and show both in minutes. ChangeDuration goes the other way: it reads the proxy back,
 * redraws and saves to luc. Tapping the button or either time row sends the open-duration-set
 * command for a baby-logged-in user, and otherwise sends the show-setting-vip notification with
 * false.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.InformationSave;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class DurationWidget : SetItemBaseWidget
    {
        public GameObject DurationTimeObj { get; private set; }
        public TextMeshProUGUI DurationTime_Text { get; private set; }
        public GameObject RestTimeObj { get; private set; }
        public TextMeshProUGUI RestTime_Text { get; private set; }
        public GameObject SetBtnObj { get; private set; }
        public Button Set_Button { get; private set; }

        private ParentCenterProxy _parentCenterProxy;
        private int _durationTime;
        private int _customRestTime;

        protected DurationWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            UpdateDurationTime();

            InitData();
            // The button and the parents of both time rows all route to the same handler, so the
            // whole row can be tapped.
            Set_Button.onClick.AddListener(OnClickSet);
            DurationTimeObj.transform.parent.gameObject.OnClick(OnClickSet);
            RestTimeObj.transform.parent.gameObject.OnClick(OnClickSet);
        }

        protected override void InitFinder(){
            base.InitFinder();
            DurationTimeObj = BaseView.FindObject("时长设置/显示时间", transform);
            DurationTime_Text = DurationTimeObj.GetComponent<TextMeshProUGUI>();
            RestTimeObj = BaseView.FindObject("休息时长/显示时间", transform);
            RestTime_Text = RestTimeObj.GetComponent<TextMeshProUGUI>();
            SetBtnObj = BaseView.FindObject("设置按钮", transform);
            Set_Button = SetBtnObj.GetComponent<Button>();
        }

        protected override void OnDispose(){
            base.OnDispose();
            Set_Button.onClick.RemoveAllListeners();
        }


        /// <summary>
        /// Overwrites the proxy values with the saved ones, so any unsaved value left in the proxy
        /// is dropped on each Refresh.
        /// </summary>
        private void UpdateDurationTime()
        {
            //默认时长
            _durationTime = luc.Duration;
            _parentCenterProxy.durationTime = _durationTime;

            //自定义休息时长
            _customRestTime = luc.CustomRestDuration;
            _parentCenterProxy.customRestTime = _customRestTime;
        }
        
        private void InitData(){
            // A duration of 30 shows as 30 followed by the minutes suffix.
            DurationTime_Text.text = $"{_durationTime}分钟";
            RestTime_Text.text = $"{_customRestTime}分钟";
        }
        
        private void OnClickSet(){
            if (_gameProxy.IsLoginBaby())
            { 
                AppCore.Facade.SendNotification("parentcenterpagecmds_open_duration_set");
            }else
            {
                AppCore.Facade.SendNotification("parentcenterpagecmds_show_setting_vip",new object[] {false});
            }

        }
        
        protected override void Refresh(){
            base.Refresh();
            UpdateDurationTime();
            InitData();
        }

        private void SaveLearningConfig(){
            luc.Duration = _durationTime;
            luc.CustomRestDuration = _customRestTime;
            SaveConfig();
        }

        /// <summary>
        /// Expects the proxy to already hold the new values; they are shown and saved to luc
        /// unchanged, with no range check.
        /// </summary>
        public void ChangeDuration()
        {
            //默认时长
            _durationTime = _parentCenterProxy.durationTime;
            //自定义休息时长
            _customRestTime = _parentCenterProxy.customRestTime;
            InitData();
            SaveLearningConfig();
        }
    }
}
