/*
 * Binds the unlock-tool prefab's Bg, ToolParent and ToolPrefab objects and their images, and
 * creates the mediator that fills them. The mediator instantiates ToolPrefab under numbered
 * children of ToolParent and copies Bg's first child as a display effect, so the prefab must keep
 * that hierarchy.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlLandUnlockToolView:WindowView
	{
		//Auto Generate Code, Do Not Modify Manually!
		public const string AB = "homelandmainland.seg/prefab/ui_frm_hllandunlocktool.prefab";
		public GameObject Bg {get; private set;}
		public Image Bg_Image {get; private set;}
		public GameObject ToolParent {get; private set;}
		public Image ToolParent_Image {get; private set;}
		public GameObject ToolPrefab {get; private set;}
		protected override void InitMediator()
		{
			var mediator = new UI_Frm_HlLandUnlockToolMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		protected override void InitFinder()
		{
			Bg = FindObject("Bg", this.transform);
			Bg_Image = Bg.GetComponent<Image>();
			ToolParent = FindObject("ToolParent", this.transform);
			ToolParent_Image = ToolParent.GetComponent<Image>();
			ToolPrefab = FindObject("ToolPrefab", this.transform);
		}
	}
}
