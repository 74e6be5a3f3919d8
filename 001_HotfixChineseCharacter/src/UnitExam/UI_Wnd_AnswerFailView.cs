/*
 * Binds the answer-fail window's prefab children to typed properties. InitFinder looks up eleven
 * named children under this window's transform and caches each one's Image next to it.
 * InitMediator builds a UI_Wnd_AnswerFailMediator around this view and registers the pair through
 * PureMVCUtil, so the mediator can reach these properties. The properties have private setters, so
 * only InitFinder fills them.
 */
namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_AnswerFailView : WindowView
	{
		/// <summary>
		/// Asset path of the prefab this view is built from.
		/// </summary>
		public const string AB = "unitexam.seg/prefab/ui_wnd_answerfail.prefab";
		public UnityEngine.GameObject Mask { get;private set; }
		public UnityEngine.UI.Image Mask_Image { get;private set; }
		public UnityEngine.GameObject Title1 { get;private set; }
		public UnityEngine.UI.Image Title1_Image { get;private set; }
		public UnityEngine.GameObject Title2 { get;private set; }
		public UnityEngine.UI.Image Title2_Image { get;private set; }
		public UnityEngine.GameObject Title3 { get;private set; }
		public UnityEngine.UI.Image Title3_Image { get;private set; }
		public UnityEngine.GameObject Title4 { get;private set; }
		public UnityEngine.UI.Image Title4_Image { get;private set; }
		public UnityEngine.GameObject Role { get;private set; }
		public UnityEngine.UI.Image Role_Image { get;private set; }
		public UnityEngine.GameObject Zs1 { get;private set; }
		public UnityEngine.UI.Image Zs1_Image { get;private set; }
		public UnityEngine.GameObject Zs2 { get;private set; }
		public UnityEngine.UI.Image Zs2_Image { get;private set; }
		public UnityEngine.GameObject Zs3 { get;private set; }
		public UnityEngine.UI.Image Zs3_Image { get;private set; }
		public UnityEngine.GameObject CloseBtn { get;private set; }
		public UnityEngine.UI.Image CloseBtn_Image { get;private set; }
		public UnityEngine.GameObject AgainBtn { get;private set; }
		public UnityEngine.UI.Image AgainBtn_Image { get;private set; }

		protected override void InitMediator()
		{
			// The mediator receives this view as its view component, then both are handed to
			// PureMVCUtil together.
			UI_Wnd_AnswerFailMediator mediator = new UI_Wnd_AnswerFailMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Each lookup is by child name relative to this window's transform, so renaming a node
			// in the prefab means changing the matching string here. The Image is read straight
			// from the found object, so every listed child is expected to carry one.
			Mask = BaseView.FindObject("_mask", transform);
			Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();

			Title1 = BaseView.FindObject("_title1", transform);
			Title1_Image = Title1.GetComponent<UnityEngine.UI.Image>();

			Title2 = BaseView.FindObject("_title2", transform);
			Title2_Image = Title2.GetComponent<UnityEngine.UI.Image>();

			Title3 = BaseView.FindObject("_title3", transform);
			Title3_Image = Title3.GetComponent<UnityEngine.UI.Image>();

			Title4 = BaseView.FindObject("_title4", transform);
			Title4_Image = Title4.GetComponent<UnityEngine.UI.Image>();

			Role = BaseView.FindObject("_role", transform);
			Role_Image = Role.GetComponent<UnityEngine.UI.Image>();

			Zs1 = BaseView.FindObject("_zs1", transform);
			Zs1_Image = Zs1.GetComponent<UnityEngine.UI.Image>();

			Zs2 = BaseView.FindObject("_zs2", transform);
			Zs2_Image = Zs2.GetComponent<UnityEngine.UI.Image>();

			Zs3 = BaseView.FindObject("_zs3", transform);
			Zs3_Image = Zs3.GetComponent<UnityEngine.UI.Image>();

			// The two buttons are bound the same way as the images, with their Image components
			// cached alongside.
			CloseBtn = BaseView.FindObject("_closeBtn", transform);
			CloseBtn_Image = CloseBtn.GetComponent<UnityEngine.UI.Image>();

			AgainBtn = BaseView.FindObject("_againBtn", transform);
			AgainBtn_Image = AgainBtn.GetComponent<UnityEngine.UI.Image>();


		}
	}
}
