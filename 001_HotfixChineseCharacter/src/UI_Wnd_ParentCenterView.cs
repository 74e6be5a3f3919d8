using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    //------------------------------------
    // This code is auto generated
    // Do not edit the file!
    //------------------------------------
    public class UI_Wnd_ParentCenterView : WindowView
    {
        public const string AB = "_com#accountcenter/prefab/ui_wnd_parentcenter.prefab";
        
        public GameObject Bg {get;private set;}
        public Image Bg_Image { get; private set; }

        public GameObject Menu_setting {get;private set;}
        public Toggle Menu_setting_Toggle { get; private set; }

        public GameObject Menu_download {get;private set;}
        public Toggle Menu_download_Toggle { get; private set; }

        public GameObject Menu_report {get;private set;}
        public Toggle Menu_report_Toggle { get; private set; }

        public GameObject Menu_account {get;private set;}
        public Toggle Menu_account_Toggle { get; private set; }

        public GameObject Menu_none {get;private set;}
        public Toggle Menu_none_Toggle { get; private set; }

        public GameObject Back_btn {get;private set;}
        public Button Back_btn_Button { get; private set; }

        public GameObject Card_btn {get;private set;}
        public Button Card_btn_Button { get; private set; }

        public GameObject Page_parent {get;private set;}

        public GameObject White_Bg {get;private set;}

        public GameObject ShopMall {get;private set;}

        public GameObject SettingTip {get;private set;}

        public GameObject NightSetting {get;private set;}
        public NightSettingWidget NightSetting_Widget { get; private set; }

        public GameObject DurationSet {get;private set;}
        public DurationSetWidget DurationSet_Widget { get; private set; }

        public GameObject HlDayNightTimeSet {get;private set;}
        public HlDayNightTimeSetWidget HlDayNightTimeSet_Widget { get; private set; }

        public GameObject Shu_xian {get;private set;}



        protected override void InitMediator()
        {
            UI_Wnd_ParentCenterMediator mediator = new UI_Wnd_ParentCenterMediator(this);
            NightSetting_Widget = mediator.AddWidget<NightSettingWidget>(NightSetting.transform);
            DurationSet_Widget = mediator.AddWidget<DurationSetWidget>(DurationSet.transform);
            HlDayNightTimeSet_Widget = mediator.AddWidget<HlDayNightTimeSetWidget>(HlDayNightTimeSet.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg" , transform);
            Bg_Image = Bg.GetComponent<Image>();

            Menu_setting = BaseView.FindObject("菜单/菜单按钮/学习设置" , transform);
            Menu_setting_Toggle = Menu_setting.GetComponent<Toggle>();

            Menu_download = BaseView.FindObject("菜单/菜单按钮/清理缓存" , transform);
            Menu_download_Toggle = Menu_download.GetComponent<Toggle>();

            Menu_report = BaseView.FindObject("菜单/菜单按钮/学习报告" , transform);
            Menu_report_Toggle = Menu_report.GetComponent<Toggle>();

            Menu_account = BaseView.FindObject("菜单/菜单按钮/账户中心" , transform);
            Menu_account_Toggle = Menu_account.GetComponent<Toggle>();

            Menu_none = BaseView.FindObject("菜单/菜单按钮/None" , transform);
            Menu_none_Toggle = Menu_none.GetComponent<Toggle>();

            Back_btn = BaseView.FindObject("菜单/按钮/返回键" , transform);
            Back_btn_Button = Back_btn.GetComponent<Button>();

            Card_btn = BaseView.FindObject("一级页面/打印字卡" , transform);
            Card_btn_Button = Card_btn.GetComponent<Button>();

            Page_parent = BaseView.FindObject("一级页面" , transform);

            White_Bg = BaseView.FindObject("一级页面/白色大底" , transform);

            ShopMall = BaseView.FindObject("二级页面/奇妙商城" , transform);

            SettingTip = BaseView.FindObject("二级页面/SettingTip" , transform);

            NightSetting = BaseView.FindObject("二级页面/NightSetting" , transform);

            DurationSet = BaseView.FindObject("二级页面/DurationSet" , transform);

            HlDayNightTimeSet = BaseView.FindObject("二级页面/HlDayNightTimeSet" , transform);

            Shu_xian = BaseView.FindObject("菜单/菜单背景/1 (3)" , transform);

        }
    }
}
