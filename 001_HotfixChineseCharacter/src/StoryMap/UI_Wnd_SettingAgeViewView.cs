/*
 * Finds the age window's scroll area, its Content child and the Save button, then creates and
 * registers UI_Wnd_SettingAgeViewMediator. The mediator attaches its year scroll widget to Content
 * and listens to Save_Btn_Button.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    using PureMVC.Patterns.Facade;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_Wnd_SettingAgeViewView : WindowView
    {
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_settingageview.prefab";
        public GameObject TimeObj { get; private set; }
		public ScrollRect TimeObj_ScrollRect {get;private set;}
		public GameObject Content { get; private set; }
		public GameObject Save_Btn { get; private set; }
		public Button Save_Btn_Button {get;private set;}
		protected override void InitMediator()
        {
            UI_Wnd_SettingAgeViewMediator mediator = new UI_Wnd_SettingAgeViewMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
		protected override void InitFinder()
        {
			TimeObj = FindObject("选择时间",transform);
            TimeObj_ScrollRect = TimeObj.GetComponent<ScrollRect>();
			// Content is searched by its full path under the scroll object, so renaming either
			// prefab child breaks the lookup.
			Content = FindObject("选择时间/Content",transform);
			Save_Btn = FindObject("保存",transform);
            Save_Btn_Button = Save_Btn.GetComponent<Button>();
		}
    }
}
