/*
 * Holds references to the guide window's child objects and connects them to UI_Wnd_GuideMediator.
 * InitFinder looks up the four children by name under this transform. InitMediator then builds the
 * mediator, attaches the mask and drag-finger widgets to the found objects and registers the pair.
 * InitFinder must therefore run first, or GuideMask.transform has nothing to read.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 引导。
	/// 包含手指引导，遮罩引导。
	/// </summary>
	public class UI_Wnd_GuideView : WindowView
	{
		public const string AB = "_com/prefab/ui_wnd_guide.prefab";
		public UnityEngine.GameObject GuideMask { get; private set; }
		public GuideMaskWidget GuideMask_Widget { get; private set; }
		public UnityEngine.GameObject ClickGuide { get; private set; }
		public UnityEngine.GameObject DragGuideFinger { get; private set; }
		public DragGuideFingerWidget DragGuideFinger_Widget { get; private set; }
		public UnityEngine.GameObject Arrow { get; private set; }

		
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_GuideMediator(this);
			GuideMask_Widget = mediator.AddWidget<GuideMaskWidget>(GuideMask.transform);
			DragGuideFinger_Widget = mediator.AddWidget<DragGuideFingerWidget>(DragGuideFinger.transform);

			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			GuideMask = BaseView.FindObject("GuideMask", transform);
			ClickGuide = BaseView.FindObject("ClickGuideFinger", transform);
			DragGuideFinger = BaseView.FindObject("DragGuideFinger", transform);
			Arrow = BaseView.FindObject("Arrow", transform);
		}
	}
}
