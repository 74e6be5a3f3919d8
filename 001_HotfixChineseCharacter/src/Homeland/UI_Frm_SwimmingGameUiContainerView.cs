/*
 * Window view for the swimming game's UI container. InitMediator creates
 * UI_Frm_SwimmingGameUiContainerMediator and passes it to PureMVCUtil, and InitFinder resolves the
 * children of this transform that the mediator reads.
 */
using App.Main.Effects;
using UnityEngine;
using UnityEngine.UI;
using XPI;
namespace Hotfix.ChineseCharacter.Homeland
{
	/// <summary>
	/// UI_Frm_SwimmingGameUiContainerView
	/// </summary>
	public class UI_Frm_SwimmingGameUiContainerView : WindowView
	{
		public const string AB = "homelandswimminggame.seg/prefab/ui_frm_swimminggameuicontainer.prefab";
		public GameObject SpriteBarMove { get; private set; }
		public Image SpriteBarMove_Image { get; private set; }
		public GameObject SpriteButton { get; private set; }
		public Button SpriteButton_Button { get; private set; }
		public GameObject ButtonLeftEdge { get; private set; }
		public GameObject SettlementPanel { get; private set; }
		public Image SettlementPanel_Image { get; private set; }
		public GameObject ClickMask { get; private set; }
		public Image ClickMask_Image { get; private set; }
		public GameObject EffectPlayer { get; private set; }
		protected override void InitMediator()
		{
			UI_Frm_SwimmingGameUiContainerMediator mediator = new UI_Frm_SwimmingGameUiContainerMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// The paths are relative to this window's transform. Each GetComponent call assumes
			// the object looked up just before it was found.
			SpriteBarMove = BaseView.FindObject("SafeArea/MenuContainer/SpriteBarMove", transform);
			SpriteBarMove_Image = SpriteBarMove.GetComponent<Image>();
			SpriteButton = BaseView.FindObject("SafeArea/MenuContainer/SpriteBarMove/SpriteButton", transform);
			SpriteButton_Button = SpriteButton.GetComponent<Button>();
			ButtonLeftEdge = BaseView.FindObject("SafeArea/ButtonLeftEdge", transform);
			SettlementPanel = BaseView.FindObject("SettlementPanel", transform);
			SettlementPanel_Image = SettlementPanel.GetComponent<Image>();
			ClickMask = BaseView.FindObject("ClickMask", transform);
			ClickMask_Image = ClickMask.GetComponent<Image>();
			// Kept as a GameObject here. The mediator takes the EffectPlayer component from it
			// when it shows the settlement.
			EffectPlayer = BaseView.FindObject("EffectPlayer", transform);
		}
		
	}
}
