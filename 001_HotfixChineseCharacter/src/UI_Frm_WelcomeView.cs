/*
 * Holds the welcome window's scene references and creates its mediator. InitFinder looks up each
 * child by a path from the window root and caches its Button, RawImage or widget host object.
 * InitMediator then builds three widgets on those found transforms through the new mediator, so
 * the lookups must already have run. The mediator reaches all of these through the properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	//UI_Frm_WelcomeView.prefab
	//UI_Frm_WelcomeView
	public class UI_Frm_WelcomeView : WindowView
	{
		//Cell Private
		public const string AB = "welcome/prefab/ui_frm_welcome.prefab";

		//Finder {variableDelaration}
		public GameObject LeftTop { get; private set; }
		public GameObject ParentControlTip { get; private set; }
		public ParentControlTipWidget ParentControlTip_Widget { get; private set; }
		public GameObject Center { get; private set; }
		public GameObject LearningDataTip { get; private set; }
		public LearningDataTipWidget LearningDataTip_Widget { get; private set; }
		public GameObject RightTop { get; private set; }
		public GameObject ParentCenterButton { get; private set; }
		public Button ParentCenterButton_Button { get; private set; }
		public GameObject AREntrance { get; private set; }
		public AREntranceWidget AREntrance_Widget { get; private set; }
		public GameObject MemberCenterEntrance { get; private set; }
		public Button MemberCenterEntrance_Button { get; private set; }
		public GameObject View { get; private set; }
		public RawImage View_RawImage { get; private set; }

		protected override void InitMediator()
		{
			UI_Frm_WelcomeMediator mediator = new UI_Frm_WelcomeMediator(this);
			// Widgets are created by the mediator and stored here so the mediator can later call
			// them through its view.
			ParentControlTip_Widget = mediator.AddWidget<ParentControlTipWidget>(ParentControlTip.transform);
			LearningDataTip_Widget = mediator.AddWidget<LearningDataTipWidget>(LearningDataTip.transform);
			AREntrance_Widget = mediator.AddWidget<AREntranceWidget>(AREntrance.transform);
			// All three widgets are added before the mediator is handed to PureMVCUtil.
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		//Decorator
		protected override void InitFinder()
		{
			LeftTop = FindObject("_LeftTop", transform);
			ParentControlTip = FindObject("_LeftTop/ParentControlTip", transform);
			Center = FindObject("_Center", transform);
			LearningDataTip = FindObject("_Center/LearningDataTip", transform);
			RightTop = FindObject("_RightTop", transform);
			ParentCenterButton = FindObject("_RightTop/家长中心", transform);
			ParentCenterButton_Button = ParentCenterButton.GetComponent<Button>();
			AREntrance = FindObject("_RightTop/AREntrance", transform);
			MemberCenterEntrance = FindObject("_RightTop/MemberCenterEntrance", transform);
			MemberCenterEntrance_Button = MemberCenterEntrance.GetComponent<Button>();
			// The icon image sits under the member entrance; its RawImage receives the downloaded
			// member texture.
			View = FindObject("_RightTop/MemberCenterEntrance/View", transform);
			View_RawImage = View.GetComponent<RawImage>();
		}
		//Finder}

		//Generate End

	}
}
