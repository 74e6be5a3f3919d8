/*
 * Binds the enemy health window's progress bar and "Minus" marker with their Images, and registers
 * a UI_Wnd_UnitExamEnemyMediator through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_UnitExamEnemyView : WindowView
	{
		public const string AB = "unitexam.seg/prefab/ui_wnd_unitexamenemy.prefab";
		public UnityEngine.GameObject HeartLineUI { get;private set; }
		public UnityEngine.UI.Image HeartLineUI_Image { get;private set; }
		public UnityEngine.GameObject Minus { get;private set; }
		public UnityEngine.UI.Image Minus_Image { get;private set; }

		protected override void InitMediator()
		{
			UI_Wnd_UnitExamEnemyMediator mediator = new UI_Wnd_UnitExamEnemyMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// The bar sits under "Mask". The mediator resizes that parent and scales the
			// grandparent, so the nesting must stay as it is.
			HeartLineUI = BaseView.FindObject("Mask/Progress", transform);
			HeartLineUI_Image = HeartLineUI.GetComponent<UnityEngine.UI.Image>();

			Minus = BaseView.FindObject("Minus", transform);
			Minus_Image = Minus.GetComponent<UnityEngine.UI.Image>();


		}
	}
}
