/*
 * Holds the exercise page's widgets and creates its mediator. InitFinder resolves the scroll view,
 * its Contents rect and the settings button under SafeArea by path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
	public partial class UI_Frm_TrainExercisePageView : WindowView
	{
		public const string AB = "trainmodule.seg/prefab/ui_frm_trainexercisepage.prefab";
		/// <summary>
		/// The mediator uses this button for the click listener, the TV remote binding and the
		/// safe-area container of its parent.
		/// </summary>
		public Button Setting_Button { get; private set; }
		public RectTransform Scroll_Rect { get; private set; }
		public ScrollRect Scroll_ScrollRect { get; private set; }
		public RectTransform Content_RectTransform { get; private set; }

		protected override void InitMediator()
		{
			var mediator = new UI_Frm_TrainExercisePageMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			var go = FindObject("SafeArea/内容区域", this.transform);
			Scroll_ScrollRect = go.GetComponent<ScrollRect>();
			go = FindObject("SafeArea/内容区域/Contents", this.transform);
			Content_RectTransform = go.GetComponent<RectTransform>();
			Setting_Button = FindObject("SafeArea/设置Button", this.transform).GetComponent<Button>();
		}
	}
}
