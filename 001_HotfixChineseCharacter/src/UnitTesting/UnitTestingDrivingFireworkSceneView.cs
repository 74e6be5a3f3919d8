/*
 * Firework scene view: finds the screen mask object, then creates and registers the mediator,
 * whose ManualBindUI reads that object.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
	using ILRuntime.Redstone;
	using UnityEngine.EventSystems;
	using UnityEngine;

	public class UnitTestingDrivingFireworkSceneView : SceneView
	{
		public const string AB = "unittestingdriving#firework/unittestingdriving#firework.unity";

		//---------------值为 "UI_Frm_ScreenMask;"----------------
		public GameObject UI_Frm_ScreenMask{get;private set;}


		public UnitTestingDrivingFireworkSceneView(SScene scene)
		{
			// Must precede InitMediator so UI_Frm_ScreenMask is set when the mediator binds it.
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			UnitTestingDrivingFireworkSceneMediator mediator = new UnitTestingDrivingFireworkSceneMediator(this, scene);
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
