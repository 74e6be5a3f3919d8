/*
 * UI view for the generate-thing frame. It finds the Complete object and attaches
 * UI_Frm_GenerateThingMediator after the base mediator setup.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class UI_Frm_GenerateThingView: UI_Frm_SpriteTrainBaseView
	{
		public const string AB = "spritetraingeneratething.seg/prefab/ui_frm_generatething.prefab";
		
		public GameObject Complete_Object { get; private set; }

		protected override void InitMediator()
		{
			base.InitMediator();
			var mediator = new UI_Frm_GenerateThingMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Complete_Object = BaseView.FindObject("Complete", transform);
		}
	}
}
