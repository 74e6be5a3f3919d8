/*
 * Binds named children of the course-plan window prefab to properties and hands the view to its
 * mediator.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.StoryMap
{
	public class UI_Wnd_CoursePlanView : WindowView
	{
		/// <summary>
		/// Asset path of the prefab this view is built from.
		/// </summary>
		public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_courseplan.prefab";
		public UnityEngine.Transform Back_Transform { get; private set; }
		public UnityEngine.GameObject Mask { get; private set; }
		public UnityEngine.UI.Button Last_Button { get; private set; }
		public UnityEngine.UI.Button Next_Button { get; private set; }

		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_CoursePlanMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Each lookup matches an exact child name under this window, so renaming an object in
			// the prefab breaks its property.
			Back_Transform = BaseView.FindObject("Back", transform).transform;
			Mask = BaseView.FindObject("Mask", transform)             ;
			// Both navigation objects must carry a Button component.
			Last_Button = BaseView.FindObject("上一个", transform).GetComponent<UnityEngine.UI.Button>();
			Next_Button = BaseView.FindObject("下一个", transform).GetComponent<UnityEngine.UI.Button>();
		}
	}
}
