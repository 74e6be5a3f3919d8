/*
 * Binds the subpackage panel's prefab objects and some of their components, and attaches three
 * child widgets to its mediator. InitFinder finds each object by a path under Scroll, Buttons or
 * the root. It then reads one component each from the background, parent-system and mask objects.
 * InitMediator creates UI_Wnd_SubpackagePanelMediator, adds a widget on each of the three panels
 * and registers the mediator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.VehicleWorld
{
	public class UI_Wnd_SubpackagePanelView : WindowView
	{
		public const string AB = "main/prefab/ui_wnd_subpackagepanel.prefab";

		public GameObject Background { get;private set; }
		public Image Background_Image { get;private set; }
		public GameObject GamePanel { get;private set; }
		public GamePanelWidget GamePanel_Widget { get;private set; }
		public GameObject StoryPanel { get;private set; }
		public StoryPanelWidget StoryPanel_Widget { get;private set; }
		public GameObject PanelSeletcButtons { get;private set; }
		public PanelSeletcButtonsWidget PanelSeletcButtons_Widget { get;private set; }
		public GameObject ParentSystem { get;private set; }
		public Image ParentSystem_Image { get;private set; }
		public GameObject Mask { get;private set; }
		public Empty4Raycast Mask_Empty4Raycast { get;private set; }

		/// <summary> 注册界面的中介者 </summary>
		protected override void InitMediator ()
		{
			UI_Wnd_SubpackagePanelMediator mediator = new UI_Wnd_SubpackagePanelMediator (this);
			// Uses GamePanel, StoryPanel and PanelSeletcButtons set by InitFinder, so this throws
			// a null reference if InitFinder has not run first. The widgets are added before the
			// mediator is registered with PureMVCUtil.
			GamePanel_Widget = mediator.AddWidget<GamePanelWidget> (GamePanel.transform);
			StoryPanel_Widget = mediator.AddWidget<StoryPanelWidget> (StoryPanel.transform);
			PanelSeletcButtons_Widget = mediator.AddWidget<PanelSeletcButtonsWidget> (PanelSeletcButtons.transform);

			PureMVCUtil.InitViewMediator (this, mediator);
		}

		/// <summary> 自动寻找所有组件</summary>
		protected override void InitFinder()
		{
			// The widget properties are not filled here; they are assigned in InitMediator from
			// the objects found below.
			Background = BaseView.FindObject ("Scroll/_Background", transform);
			Background_Image = Background.GetComponent<Image> ();
			GamePanel = BaseView.FindObject ("Scroll/_GamePanel", transform);
			StoryPanel = BaseView.FindObject ("Scroll/_StoryPanel", transform);
			PanelSeletcButtons = BaseView.FindObject ("Scroll/_PanelSeletcButtons", transform);
			ParentSystem = BaseView.FindObject ("Buttons/_ParentSystem", transform);
			ParentSystem_Image = ParentSystem.GetComponent<Image> ();
			Mask = BaseView.FindObject ("_Mask", transform);
			Mask_Empty4Raycast = Mask.GetComponent<Empty4Raycast> ();
		}
	}
}
