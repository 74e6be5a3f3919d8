/*
 * Binds the finish-download window's prefab widgets to typed properties and pairs the view with
 * its mediator. InitFinder resolves each property from a path below Window/_Window. InitMediator
 * builds UI_Wnd_FinishDownloadWindowMediator over this view and registers it through PureMVCUtil.
 */
using Babybus.Evo.InformationSave;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.VehicleWorld
{
	public class UI_Wnd_FinishDownloadWindowView : WindowView
	{
		public const string AB = "main/prefab/ui/ui_wnd_finishdownloadwindow.prefab";

		public Image imgWindow { get;private set; }
		/// <summary>
		/// Same node as imgWindow, fetched as its RectTransformInfo component. The icon image and
		/// the frame are also read twice, once as an Image and once as a RectTransformInfo.
		/// </summary>
		public RectTransformInfo rectTransformInfoWindow { get;private set; }
		public Image imgCountDownLight { get;private set; }
		public Image imgCountDownNumber { get;private set; }
		public Image imgClickArea { get;private set; }
		public Image imgCloseButton { get;private set; }
		public RectTransform rtIcon { get;private set; }
		public Image imgIconImage { get;private set; }
		public RectTransformInfo rectTransformInfoIconImage { get;private set; }
		public Image imgFrame { get;private set; }
		public RectTransformInfo rectTransformInfoFrame { get;private set; }
		public Text lbNameText { get;private set; }

		/// <summary> 注册界面的中介者 </summary>
		protected override void InitMediator ()
		{
			UI_Wnd_FinishDownloadWindowMediator mediator = new UI_Wnd_FinishDownloadWindowMediator (this);

			// The mediator's OnInitData dereferences these properties, so InitFinder's lookups
			// must have succeeded before the mediator initialises.
			PureMVCUtil.InitViewMediator (this, mediator);
		}

		/// <summary> 自动寻找所有组件</summary>
		protected override void InitFinder()
		{
			// Each path mirrors the prefab hierarchy. Renaming or moving a node in the prefab
			// means changing the matching string here.
			imgWindow = BaseView.FindWidget<Image> (transform, "Window/_Window");
			rectTransformInfoWindow = BaseView.FindWidget<RectTransformInfo> (transform, "Window/_Window");
			imgCountDownLight = BaseView.FindWidget<Image> (transform, "Window/_Window/CountDown/_CountDownLight");
			imgCountDownNumber = BaseView.FindWidget<Image> (transform, "Window/_Window/CountDown/_CountDownNumber");
			imgClickArea = BaseView.FindWidget<Image> (transform, "Window/_Window/_ClickArea");
			imgCloseButton = BaseView.FindWidget<Image> (transform, "Window/_Window/_CloseButton");
			rtIcon = BaseView.FindWidget<RectTransform> (transform, "Window/_Window/_Icon");
			imgIconImage = BaseView.FindWidget<Image> (transform, "Window/_Window/_Icon/IconMask/_IconImage");
			// The mediator passes this object as the followGO of the icon click-area button.
			rectTransformInfoIconImage = BaseView.FindWidget<RectTransformInfo> (transform, "Window/_Window/_Icon/IconMask/_IconImage");
			imgFrame = BaseView.FindWidget<Image> (transform, "Window/_Window/_Icon/_Frame");
			rectTransformInfoFrame = BaseView.FindWidget<RectTransformInfo> (transform, "Window/_Window/_Icon/_Frame");
			lbNameText = BaseView.FindWidget<Text> (transform, "Window/_Window/_NameText");
		}
	}
}
