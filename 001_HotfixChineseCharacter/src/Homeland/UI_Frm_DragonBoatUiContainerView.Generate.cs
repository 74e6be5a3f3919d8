/*
 * Finds the container prefab's children by path under its own transform, caches their Image or
 * Button components, and then creates the mediator. The mediator reads SpriteBarMove,
 * ButtonLeftEdge, SettlementPanel, ClickMask and EffectPlayer to build its widgets and handle
 * notices.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using PureMVC.Patterns.Mediator;
using PureMVC.Patterns.Proxy;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public partial class UI_Frm_DragonBoatUiContainerView : WindowView
	{ 
		public const string AB = "homelanddragonboat.seg/prefab/ui_frm_dragonboatuicontainer.prefab";

		public UnityEngine.GameObject SpriteBarMove { get; private set; }
		public Image SpriteBarMove_Image { get; private set; }

		public UnityEngine.GameObject SpriteButton { get; private set; }
		public Button SpriteButton_Button { get; private set; }

		public UnityEngine.GameObject ButtonLeftEdge { get; private set; }

		public UnityEngine.GameObject SettlementPanel { get; private set; }
		public Image SettlementPanel_Image { get; private set; }

		public UnityEngine.GameObject ClickMask { get; private set; }
		public Image ClickMask_Image { get; private set; }

		public UnityEngine.GameObject EffectPlayer { get; private set; }

		protected override void InitMediator()
		{
			var mediator = new UI_Frm_DragonBoatUiContainerMediator(this);
			// Creates the container mediator with this view as its view component.
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Paths are relative to this view's transform; SpriteButton sits under SpriteBarMove.
			SpriteBarMove = BaseView.FindObject("SafeArea/MenuContainer/SpriteBarMove", transform);
			// GetComponent returns null when the object has no such component, and the cached
			// property then stays null.
			SpriteBarMove_Image = SpriteBarMove.GetComponent<Image>();

			SpriteButton = BaseView.FindObject("SafeArea/MenuContainer/SpriteBarMove/SpriteButton", transform);
			SpriteButton_Button = SpriteButton.GetComponent<Button>();

			ButtonLeftEdge = BaseView.FindObject("SafeArea/ButtonLeftEdge", transform);

			SettlementPanel = BaseView.FindObject("SettlementPanel", transform);
			SettlementPanel_Image = SettlementPanel.GetComponent<Image>();

			ClickMask = BaseView.FindObject("ClickMask", transform);
			ClickMask_Image = ClickMask.GetComponent<Image>();

			EffectPlayer = BaseView.FindObject("EffectPlayer", transform);
		}

	}
}
