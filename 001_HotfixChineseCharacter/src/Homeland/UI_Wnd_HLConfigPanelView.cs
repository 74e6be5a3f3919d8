/*
 * Window view for the homeland settings panel. InitFinder looks up each child by its path under
 * the view's transform and caches the objects and their Button, Image and TextMeshProUGUI
 * components in properties that only it sets. InitMediator creates the matching mediator and binds
 * it through PureMVCUtil. The mediator then reads these properties to wire clicks, fill labels and
 * attach pickers.
 */
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Wnd_HLConfigPanelView:WindowView
	{
		/// <summary>
		/// Prefab path for this window's asset.
		/// </summary>
		public const string AB = "homeland.seg/prefab/ui_wnd_hlconfigpanel.prefab";
		public GameObject AllSwitchButton{get; private set; }
		public GameObject NormalObj{get; private set; }
		public GameObject EnterSwitchButton{get; private set; }
		public GameObject UseTimeObj{get; private set; }
		public Button UseTimeObj_Button{get; private set; }
		public GameObject Use_Xia_la{get; private set; }
		public Image Use_Xia_la_Image{get; private set; }
		public GameObject ShowUseTime{get; private set; }
		public TMPro.TextMeshProUGUI ShowUseTime_TextMeshProUGUI{get; private set; }
		public GameObject RestTimeObj{get; private set; }
		public Button RestTimeObj_Button{get; private set; }
		public GameObject Rest_Xia_la{get; private set; }
		public Image Rest_Xia_la_Image{get; private set; }
		public GameObject ShowRestTime{get; private set; }
		public TMPro.TextMeshProUGUI ShowRestTime_TextMeshProUGUI{get; private set; }
		/// <summary>
		/// Dropdown panel for play time; its own Button closes it and commits the picked value in
		/// the mediator.
		/// </summary>
		public GameObject UseTimeSelect{get; private set; }
		public Button UseTimeSelect_Button{get; private set; }
		/// <summary>
		/// Parent transform that the mediator attaches the play-time picker to.
		/// </summary>
		public GameObject UseTimeContent{get; private set; }
		public GameObject RestTimeSelect{get; private set; }
		public Button RestTimeSelect_Button{get; private set; }
		public GameObject RestTimeContent{get; private set; }
		/// <summary>
		/// Shown instead of NormalObj while the master switch is off.
		/// </summary>
		public GameObject GrayObj{get; private set; }
		public GameObject GrayUseTime{get; private set; }
		public TMPro.TextMeshProUGUI GrayUseTime_TextMeshProUGUI{get; private set; }
		public GameObject GrayRestTime{get; private set; }
		public TMPro.TextMeshProUGUI GrayRestTime_TextMeshProUGUI{get; private set; }
		public GameObject Close{get; private set; }
		public Button Close_Button{get; private set; }
		public GameObject Save{get; private set; }
		public Button Save_Button{get; private set; }

		protected override void InitMediator()
		{
			// Passing this view lets the mediator cast it back and read the properties below.
			UI_Wnd_HLConfigPanelMediator mediator = new UI_Wnd_HLConfigPanelMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Paths are relative to this view's transform, and the gray group's two Time labels
			// mirror the normal group's.
			AllSwitchButton = FindObject("总开关/AllSwitchButton", transform);
			NormalObj = FindObject("正常效果", transform);
			// The enter switch sits inside the normal group, so it is hidden along with that group
			// when the master switch is off.
			EnterSwitchButton = FindObject("正常效果/限制设置/EnterSwitchButton", transform);
			UseTimeObj = FindObject("正常效果/使用时间选择", transform);
			// Each component is read from the object found just above it, so each lookup must come
			// after its object.
			UseTimeObj_Button=UseTimeObj.GetComponent<Button>();
			Use_Xia_la = FindObject("正常效果/使用时间选择/下拉", transform);
			Use_Xia_la_Image=Use_Xia_la.GetComponent<Image>();
			ShowUseTime = FindObject("正常效果/使用时间选择/Time", transform);
			ShowUseTime_TextMeshProUGUI = ShowUseTime.GetComponent<TMPro.TextMeshProUGUI>();
			RestTimeObj = FindObject("正常效果/休息时间选择", transform);
			RestTimeObj_Button=RestTimeObj.GetComponent<Button>();
			Rest_Xia_la = FindObject("正常效果/休息时间选择/下拉", transform);
			Rest_Xia_la_Image=Rest_Xia_la.GetComponent<Image>();
			ShowRestTime = FindObject("正常效果/休息时间选择/Time", transform);
			ShowRestTime_TextMeshProUGUI = ShowRestTime.GetComponent<TMPro.TextMeshProUGUI>();
			UseTimeSelect = FindObject("正常效果/使用时间下拉", transform);
			UseTimeSelect_Button=UseTimeSelect.GetComponent<Button>();
			UseTimeContent = FindObject("正常效果/使用时间下拉/时间/Content", transform);
			RestTimeSelect = FindObject("正常效果/休息时间下拉", transform);
			RestTimeSelect_Button=RestTimeSelect.GetComponent<Button>();
			RestTimeContent = FindObject("正常效果/休息时间下拉/时间/Content", transform);
			GrayObj = FindObject("灰色效果", transform);
			// Only labels are found in the gray group; it has no buttons.
			GrayUseTime = FindObject("灰色效果/使用时间选择/Time", transform);
			GrayUseTime_TextMeshProUGUI = GrayUseTime.GetComponent<TMPro.TextMeshProUGUI>();
			GrayRestTime = FindObject("灰色效果/休息时间选择/Time", transform);
			GrayRestTime_TextMeshProUGUI = GrayRestTime.GetComponent<TMPro.TextMeshProUGUI>();
			// Close and Save both lead to the same save-and-close path in the mediator.
			Close = FindObject("关闭", transform);
			Close_Button=Close.GetComponent<Button>();
			Save = FindObject("保存", transform);
			Save_Button=Save.GetComponent<Button>();
		}
	}
}
