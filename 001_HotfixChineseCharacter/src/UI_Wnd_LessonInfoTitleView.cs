/*
 * Finds the LessonInfoTitle child of this window, attaches a LessonInfoTitleWidget to it through a
 * new UI_Wnd_LessonInfoTitleMediator, and registers that mediator. The lookup in InitFinder must
 * run before InitMediator uses the object.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 课程介绍条
	/// </summary>
	public class UI_Wnd_LessonInfoTitleView : WindowView
	{
		public const string AB = "_com/prefab/ui_wnd_lessoninfotitle.prefab";
		public UnityEngine.GameObject LessonInfoTitle { get; private set; }
		public LessonInfoTitleWidget LessonInfoTitle_Widget { get; private set; }

		
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_LessonInfoTitleMediator(this);
			LessonInfoTitle_Widget = mediator.AddWidget<LessonInfoTitleWidget>(LessonInfoTitle.transform);

			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			LessonInfoTitle = BaseView.FindObject("LessonInfoTitle", transform);
		}
	}
}
