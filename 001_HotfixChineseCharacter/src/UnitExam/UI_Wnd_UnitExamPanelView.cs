/*
 * Binds the exam panel's fight mask and nine question-type containers under "Panel", and registers
 * a UI_Wnd_UnitExamPanelMediator through PureMVCUtil. The mediator attaches question widgets to
 * these containers by question type. It also shows, hides and listens for clicks on the mask.
 */
namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_UnitExamPanelView : WindowView
	{
		public const string AB = "unitexam.seg/prefab/ui_wnd_unitexampanel.prefab";
		public UnityEngine.GameObject Fightmask { get;private set; }
		public UnityEngine.UI.Image Fightmask_Image { get;private set; }
		public UnityEngine.GameObject Ting_yin_bian_zi { get;private set; }
		public UnityEngine.GameObject Kan_tu_shi_zi { get;private set; }
		public UnityEngine.GameObject Ting_yin_tian_ci { get;private set; }
		public UnityEngine.GameObject Kan_tu_xuan_ci { get;private set; }
		public UnityEngine.GameObject Kan_tu_tian_ci { get;private set; }
		public UnityEngine.GameObject Ting_yin_xuan_ci { get;private set; }
		public UnityEngine.GameObject Xuan_ci_tian_ju { get;private set; }
		public UnityEngine.GameObject Ting_yin_bian_zi_pan_duan_ti { get;private set; }
		public UnityEngine.GameObject Xuan_zi_tian_ju { get;private set; }

		protected override void InitMediator()
		{
			UI_Wnd_UnitExamPanelMediator mediator = new UI_Wnd_UnitExamPanelMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Only the mask gets a cached Image. The containers are used purely as parents for
			// widgets.
			Fightmask = BaseView.FindObject("Panel/_fightmask", transform);
			Fightmask_Image = Fightmask.GetComponent<UnityEngine.UI.Image>();

			// These containers are found by their Chinese node names under "Panel", which must
			// match the prefab exactly. Each one corresponds to one case of UnitExamQuestionType
			// in the mediator.
			Ting_yin_bian_zi = BaseView.FindObject("Panel/听音辫字", transform);
			Kan_tu_shi_zi = BaseView.FindObject("Panel/看图识字", transform);
			Ting_yin_tian_ci = BaseView.FindObject("Panel/听音填词", transform);
			Kan_tu_xuan_ci = BaseView.FindObject("Panel/看图选词", transform);
			Kan_tu_tian_ci = BaseView.FindObject("Panel/看图填词", transform);
			Ting_yin_xuan_ci = BaseView.FindObject("Panel/听音选词", transform);
			Xuan_ci_tian_ju = BaseView.FindObject("Panel/选词填句", transform);
			Ting_yin_bian_zi_pan_duan_ti = BaseView.FindObject("Panel/听音辨字判断", transform);
			Xuan_zi_tian_ju = BaseView.FindObject("Panel/选字填句", transform);
		}
	}
}
