/*
 * Binds the update window's prefab nodes under Update to typed properties and registers
 * UI_Wnd_UpdateWindowMediator for this view. Where needed, InitFinder reads several components off
 * one node: each icon node is fetched as an Image, a Canvas and an AnchoredPosition.
 */
using Babybus.Evo.InformationSave;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.VehicleWorld
{
	public class UI_Wnd_UpdateWindowView : WindowView
	{
		public const string AB = "main/prefab/ui/ui_wnd_updatewindow.prefab";

		public RectTransform rtNewSubpackageBG { get;private set; }
		public Image imgBoxBG { get;private set; }
		public Image imgFlash { get;private set; }
		public RectTransform rtNewSubpackageBoxParent { get;private set; }
		public Image imgStoryIcon { get;private set; }
		public Canvas cvsStoryIcon { get;private set; }
		public AnchoredPosition anchoredPositionStoryIcon { get;private set; }
		public Image imgGameIcon { get;private set; }
		public Canvas cvsGameIcon { get;private set; }
		public AnchoredPosition anchoredPositionGameIcon { get;private set; }

		/// <summary> 注册界面的中介者 </summary>
		protected override void InitMediator ()
		{
			UI_Wnd_UpdateWindowMediator mediator = new UI_Wnd_UpdateWindowMediator (this);

			PureMVCUtil.InitViewMediator (this, mediator);
		}

		/// <summary> 自动寻找所有组件</summary>
		protected override void InitFinder()
		{
			// The mediator instantiates the box prefab as a child of this node. It hides the node
			// once the item's name voice has finished.
			rtNewSubpackageBG = BaseView.FindWidget<RectTransform> (transform, "Update/_NewSubpackageBG");
			imgBoxBG = BaseView.FindWidget<Image> (transform, "Update/_BoxBG");
			// The flash is a descendant of _BoxBG, so deactivating imgBoxBG when the box opens
			// hides the flash as well.
			imgFlash = BaseView.FindWidget<Image> (transform, "Update/_BoxBG/FlashParent/_Flash");
			rtNewSubpackageBoxParent = BaseView.FindWidget<RectTransform> (transform, "Update/_NewSubpackageBoxParent");
			imgStoryIcon = BaseView.FindWidget<Image> (transform, "Update/_StoryIcon");
			cvsStoryIcon = BaseView.FindWidget<Canvas> (transform, "Update/_StoryIcon");
			anchoredPositionStoryIcon = BaseView.FindWidget<AnchoredPosition> (transform, "Update/_StoryIcon");
			// The mediator picks imgGameIcon or imgStoryIcon by panel type to show the new
			// subpackage icon.
			imgGameIcon = BaseView.FindWidget<Image> (transform, "Update/_GameIcon");
			cvsGameIcon = BaseView.FindWidget<Canvas> (transform, "Update/_GameIcon");
			anchoredPositionGameIcon = BaseView.FindWidget<AnchoredPosition> (transform, "Update/_GameIcon");
		}
	}
}
