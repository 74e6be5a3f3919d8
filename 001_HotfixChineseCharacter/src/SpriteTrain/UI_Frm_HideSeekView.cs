/*
 * UI view for the hide-and-seek frame; it attaches UI_Frm_HideSeekMediator after the base mediator
 * setup.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class UI_Frm_HideSeekView: UI_Frm_SpriteTrainBaseView
	{
		public const string AB = "spritetrainhideseek.seg/prefab/ui_frm_hideseek.prefab";
		protected override void InitMediator()
		{
			base.InitMediator();
			var mediator = new UI_Frm_HideSeekMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
	}
}
