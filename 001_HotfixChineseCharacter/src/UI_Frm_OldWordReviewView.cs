/*
 * Acts as the window view for the old-word review screen. InitFinder looks up the safe-area anchor
 * containers, two effect objects and a mask by path under the root. InitMediator builds the
 * screen's mediator around this view and registers the pair through PureMVCUtil.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
	// Generate Id:0e036f30-5eb8-4b9d-8b73-b76573c54179
	public class UI_Frm_OldWordReviewView : WindowView
	{
		/// <summary>
		/// The bundle path of the prefab this view is built from.
		/// </summary>
		public const string AB = "oldwordreviewcommon.seg/prefab/ui_frm_oldwordreview.prefab";

		public UnityEngine.GameObject SafeArea { get; private set; }
		public UnityEngine.GameObject LeftTop { get; private set; }
		public UnityEngine.GameObject RightTop { get; private set; }
		public UnityEngine.GameObject TopCenter { get; private set; }
		public UnityEngine.GameObject LeftDown { get; private set; }
		public UnityEngine.GameObject RightDown { get; private set; }
		public UnityEngine.GameObject Center { get; private set; }
		public UnityEngine.GameObject ProgressTailEffect { get; private set; }
		public UnityEngine.GameObject FinishEffect { get; private set; }
		public UnityEngine.GameObject Mask { get; private set; }

		protected override void InitMediator()
		{
			// The mediator receives this view, so it can reach the objects found in InitFinder.
			var mediator = new UI_Frm_OldWordReviewMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			SafeArea = FindObject("SafeArea", transform);
			LeftTop = FindObject("SafeArea/_LeftTop", transform);
			RightTop = FindObject("SafeArea/_RightTop", transform);
			TopCenter = FindObject("SafeArea/_TopCenter", transform);
			LeftDown = FindObject("SafeArea/_LeftDown", transform);
			RightDown = FindObject("SafeArea/_RightDown", transform);
			Center = FindObject("SafeArea/_Center", transform);
			// Unlike the anchor containers, the two effects and the mask are looked up directly
			// under the root rather than inside SafeArea.
			ProgressTailEffect = FindObject("通用UI光球拖尾01", transform);
			FinishEffect = FindObject("通用星星结算特效", transform);
			Mask = FindObject("Mask", transform);
		}
	}
}
