/*
 * View for the character progress bar prefab. InitFinder finds the bar, its background child and
 * the learned mark by path under this transform. InitMediator attaches the mediator that sizes,
 * fills and slides them.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
	public class UI_Frm_PremiumCharacterProgressBarView : WindowView 
	{
		/// <summary>
		/// Asset path of the prefab this view is built from.
		/// </summary>
		public const string AB = "characterlearningpremiummanager.seg/prefab/ui_frm_premiumcharacterprogressbar.prefab";

		// Path: _Bar
		public GameObject Bar { get; private set; }
		public Image Bar_Image { get; private set; }
		public RectTransform Bar_RectTransform { get; private set; }
		// Path: _Bar/底板
		public RectTransform BackGround_RectTransform { get; private set; }
		public Image BackGround_Image { get; private set; }
		// Path: _Bar/底板/打钩
		public GameObject LearnedSign { get; private set; }

		protected override void InitMediator()
		{
			UI_Frm_PremiumCharacterProgressBarMediator mediator = new UI_Frm_PremiumCharacterProgressBarMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			Bar = BaseView.FindObject("_Bar", transform);
			Bar_Image = Bar.GetComponent<Image>();
			Bar_RectTransform = Bar.GetComponent<RectTransform>();
			// The mediator parents each character item to this background and sets its width and
			// sprite.
			BackGround_RectTransform = BaseView.FindObject("_Bar/底板", transform).GetComponent<RectTransform>();
			BackGround_Image = BackGround_RectTransform.GetComponent<Image>();
			// The mediator turns this object on when any lesson character has a flower.
			LearnedSign = BaseView.FindObject("_Bar/底板/打钩", transform);
		}
	}
}
