/*
 * Binds the combos window's "Mask" child and its Image, and registers a UI_Wnd_CombosMediator for
 * this view through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_CombosView : WindowView
	{
		public const string AB = "unitexam.seg/prefab/ui_wnd_combos.prefab";
		public UnityEngine.GameObject Mask { get;private set; }
		public UnityEngine.UI.Image Mask_Image { get;private set; }

		protected override void InitMediator()
		{
			UI_Wnd_CombosMediator mediator = new UI_Wnd_CombosMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// The mediator passes this mask to each combo widget it shows.
			Mask = BaseView.FindObject("Mask", transform);
			Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();


		}
	}
}
