/*
 * Locates the challenge tower window's child objects by path so UI_Frm_ChallengeTowerMediator can
 * use them; InitMediator creates that mediator and binds it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_ChallengeTowerView : WindowView
	{
		public const string AB = "homelandchallengetower.seg/prefab/ui_frm_challengetower.prefab";
		public GameObject Mask {get; private set;}
		public Image Mask_Image {get; private set;}
		public GameObject Effect {get; private set;}
		public GameObject TurnTable {get; private set;}
		public GameObject ReBorn {get; private set;}
		public GameObject ShareReBorn {get; private set;}
		public GameObject BossBar {get; private set;}
		public GameObject FinishEffect {get; private set;}

		protected override void InitMediator()
		{
			UI_Frm_ChallengeTowerMediator mediator = new UI_Frm_ChallengeTowerMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			Mask = BaseView.FindObject("Mask", transform);
			// Mask_Image assumes the Mask object carries an Image; the mediator itself only
			// toggles Mask.
			Mask_Image = Mask.GetComponent<Image>();
			Effect = BaseView.FindObject("Effect", transform);
			TurnTable = BaseView.FindObject("TurnTable", transform);
			ReBorn = BaseView.FindObject("ReBorn", transform);
			ShareReBorn = BaseView.FindObject("ShareReBorn", transform);
			// BossBar sits under the safe-area container, unlike the other objects, which are
			// found directly below the root.
			BossBar = BaseView.FindObject("SafeArea/_LeftMiddle/BossBar", transform);
			FinishEffect = BaseView.FindObject("通用星星结算特效", transform);
		}
	}
}
