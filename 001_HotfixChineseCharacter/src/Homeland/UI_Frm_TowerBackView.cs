/*
 * Finds the corner button window's objects by path and creates and binds UI_Frm_TowerBackMediator.
 * The Pause and Back buttons sit under SafeArea. The continue controls, the tool image, the flower
 * and the text live under Mask, so they are visible only while the mask is on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_TowerBackView : WindowView
	{
		public const string AB = "homelandchallengetower.seg/prefab/ui_frm_towerback.prefab";
		public GameObject Pause {get; private set;}
		public Button Pause_Button {get; private set;}
		public GameObject Mask {get; private set;}
		public Image Mask_Image {get; private set;}
		public GameObject Continue {get; private set;}
		public Button Continue_Button {get; private set;}
		/// <summary>
		/// A second continue target kept as a plain GameObject; the mediator attaches its click
		/// handler through OnClick rather than through a Button.
		/// </summary>
		public GameObject ContinueClick {get; private set;}
		public GameObject Back {get; private set;}
		public Button Back_Button {get; private set;}
		public Image ToolImage {get; private set;}
		public GameObject Flower {get; private set;}
		public TMP_Text PanelText {get; private set;}

		protected override void InitMediator()
		{
			UI_Frm_TowerBackMediator mediator = new UI_Frm_TowerBackMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			Pause = BaseView.FindObject("SafeArea/Pause", transform);
			Pause_Button = Pause.GetComponent<Button>();
			Mask = BaseView.FindObject("Mask", transform);
			Mask_Image = Mask.GetComponent<Image>();
			Continue = BaseView.FindObject("Mask/Continue", transform);
			Continue_Button = Continue.GetComponent<Button>();
			Back = BaseView.FindObject("SafeArea/Back", transform);
			Back_Button = Back.GetComponent<Button>();
			// ToolImage shows the seed sprite in a normal pause, and is hidden in favour of Flower
			// in the special case.
			ToolImage = BaseView.FindObject("Mask/Image", transform).GetComponent<Image>();
			Flower = BaseView.FindObject("Mask/Flower", transform);
			PanelText = BaseView.FindObject("Mask/Text (TMP)", transform).GetComponent<TMP_Text>();
			ContinueClick = BaseView.FindObject("Mask/ContinueClick", transform);
		}
	}
}
