/*
 * View for the think-box window. InitMediator creates the window's mediator and registers it
 * through PureMVCUtil. InitFinder looks up the foreground object and seven objects under the
 * ThinkBox node by path, exposing them as read-only properties. AB holds the prefab's asset path.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.OpenGift
{
	public class UI_Wnd_BBThinkBoxView : WindowView
	{
		public UnityEngine.GameObject UIFrontBGRefs { get; private set; }
		public UnityEngine.GameObject ThinkBox { get; private set; }
		public UnityEngine.GameObject Picture { get; private set; }
		public UnityEngine.GameObject TermObj { get; private set; }
		public UnityEngine.GameObject La_ba { get; private set; }
		public UnityEngine.GameObject Listen_Fill_Pharse { get; private set; }
		public UnityEngine.GameObject Look_Fill_Pharse { get; private set; }
		public UnityEngine.GameObject Pictograph { get; private set; }

		public const string AB = "opengiftbuildbridge.seg/prefab/ui_wnd_bbthinkbox.prefab";

		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_BBThinkBoxMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		/// <summary>
		/// The properties stay unset until this runs. The paths are relative to this transform, so
		/// renaming or moving a node in the prefab breaks its lookup.
		/// </summary>
		protected override void InitFinder()
		{
			UIFrontBGRefs = BaseView.FindObject("前景", this.transform);
			ThinkBox = BaseView.FindObject("SafeArea/ThinkBox", this.transform);
			Picture = BaseView.FindObject("SafeArea/ThinkBox/Picture", this.transform);
			TermObj = BaseView.FindObject("SafeArea/ThinkBox/听音组词", this.transform);
			La_ba = BaseView.FindObject("SafeArea/ThinkBox/喇叭", this.transform);
			Listen_Fill_Pharse = BaseView.FindObject("SafeArea/ThinkBox/听音填词", this.transform);
			Look_Fill_Pharse = BaseView.FindObject("SafeArea/ThinkBox/看图填词", this.transform);
			Pictograph = BaseView.FindObject("SafeArea/ThinkBox/象形字", this.transform);
		}
	}
}
