/*
 * Step bar view layout that finds its parts under _Modules by path. It attaches the mediator
 * through UIRoot.AddChild rather than PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
	public class UI_Wnd_StepProgressPremiumBarView : WindowView 
	{
		// Path: _Modules/StepSlider
		public RectTransform StepSlider_RectTransform { get; private set; }
		// Path: _Modules/StepSlider
		public GameObject StepSlider { get; private set; }
		// Path: _Modules/Bar 
		public RectTransform Bar_RectTransform { get; private set; }
		// Path: _Modules/Bar
		public GameObject Bar { get; private set; }
		// Path: _Modules/PermissionBubble
		public GameObject PermissionBubble { get; private set; }
		// Path: _Modules/PermissionBubble
		public Button PermissionBubble_Button { get; private set; }

		protected override void InitMediator()
		{
			UI_Wnd_StepProgressPremiumBarMediator mediator = new UI_Wnd_StepProgressPremiumBarMediator(this);
			UIRoot.AddChild(this, mediator);
		}

		/// <summary>
		/// Each GameObject is taken from the RectTransform found at the same path, so each pair of
		/// properties refers to one object.
		/// </summary>
		protected override void InitFinder()
		{
			StepSlider_RectTransform = BaseView.FindRectTransform("_Modules/StepSlider", transform);
			StepSlider = StepSlider_RectTransform.gameObject;
			Bar_RectTransform = BaseView.FindRectTransform("_Modules/Bar", transform);
			Bar = Bar_RectTransform.gameObject;
			PermissionBubble = BaseView.FindObject("_Modules/PermissionBubble", transform);
			PermissionBubble_Button = BaseView.FindComponent<Button>("_Modules/PermissionBubble", transform);
		}
	}
}
