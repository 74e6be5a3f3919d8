/*
 * Small scene view: finds the screen mask, then creates and registers the mediator, which binds
 * that object.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
	using ILRuntime.Redstone;
	using UnityEngine.EventSystems;
	using UnityEngine;

	public class UnitTestingDrivingSmallSceneView : SceneView
	{
		public const string AB = "unittestingdriving#small/unittestingdriving#small.unity";

		//---------------值为 "UI_Frm_ScreenMask;"----------------
		public GameObject UI_Frm_ScreenMask{get;private set;}


		public UnitTestingDrivingSmallSceneView(SScene scene)
		{
			// Runs first so the mediator sees UI_Frm_ScreenMask already set.
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			UnitTestingDrivingSmallSceneMediator mediator = new UnitTestingDrivingSmallSceneMediator(this, scene);
			PureMVCUtil.RegisterSceneProxy(this, mediator);
			PureMVCUtil.RegisterSceneCommand(this, mediator);
			PureMVCUtil.RegisterSceneMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			this.UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
		}
	}

}
