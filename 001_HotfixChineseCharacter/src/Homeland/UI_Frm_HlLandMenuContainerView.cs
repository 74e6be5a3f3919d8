/*
 * Binds the menu-container prefab's children to properties and creates
 * UI_Frm_HlLandMenuContainerMediator for it. InitFinder resolves each object by a path under this
 * transform and reads its RectTransform, Button or Image. The mediator uses
 * Container_RectTransform, Tu_jian_Button and MaskClick to animate the bar, toggle the atlas
 * button and show the mask.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlLandMenuContainerView:WindowView
	{
		//Auto Generate Code, Do Not Modify Manually!
		public const string AB = "homelandmainland.seg/prefab/ui_frm_hllandmenucontainer.prefab";
		public GameObject Container {get; private set;}
		public RectTransform Container_RectTransform {get; private set;}
		public GameObject Tu_jian {get; private set;}
		public Button Tu_jian_Button {get; private set;}
		public GameObject DownloadPanel {get; private set;}
		public GameObject MaskClick {get; private set;}
		public Image MaskClick_Image {get; private set;}
		protected override void InitMediator()
		{
			var mediator = new UI_Frm_HlLandMenuContainerMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		protected override void InitFinder()
		{
			Container = FindObject("SafeArea/Container", this.transform);
			Container_RectTransform = Container.GetComponent<RectTransform>();
			// The path segment must match the prefab's child name exactly, including its non-ASCII
			// characters.
			Tu_jian = FindObject("SafeArea/Container/图鉴", this.transform);
			Tu_jian_Button = Tu_jian.GetComponent<Button>();
			DownloadPanel = FindObject("DownloadPanel", this.transform);
			MaskClick = FindObject("MaskClick", this.transform);
			MaskClick_Image = MaskClick.GetComponent<Image>();
		}
	}
}
