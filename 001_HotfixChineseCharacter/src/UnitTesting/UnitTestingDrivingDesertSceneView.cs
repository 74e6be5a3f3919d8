/*
 * Holds the desert driving scene's looked-up objects and registers its mediator. The constructor
 * fills the properties first, then creates the mediator and registers its proxies, commands and
 * the mediator itself, so the objects are found before the mediator is built.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
	using ILRuntime.Redstone;
	using UnityEngine.EventSystems;
	using UnityEngine;

	public class UnitTestingDrivingDesertSceneView : SceneView
	{
		public const string AB = "unittestingdriving#desert/unittestingdriving#desert.unity";

		//---------------值为 "UI_Frm_ScreenMask;"----------------
		public GameObject UI_Frm_ScreenMask{get;private set;}

		//---------------值为 "Sha_mo_sai_dao__di_xing;"----------------
		public GameObject Sha_mo_sai_dao__di_xing{get;private set;}

		//---------------值为 "Sha_mo_sai_dao__di_xing;"----------------
		public MeshRenderer Sha_mo_sai_dao__di_xing_MeshRenderer{get;private set;}

		//---------------值为 "Lu_zhou_qu_Zhi_wu2;"----------------
		public GameObject Lu_zhou_qu_Zhi_wu2{get;private set;}


		public UnitTestingDrivingDesertSceneView(SScene scene)
		{
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			UnitTestingDrivingDesertSceneMediator mediator = new UnitTestingDrivingDesertSceneMediator(this, scene);
			PureMVCUtil.RegisterSceneProxy(this, mediator);
			PureMVCUtil.RegisterSceneCommand(this, mediator);
			PureMVCUtil.RegisterSceneMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Paths are full hierarchy paths and must match the scene's object names exactly.
			this.UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
			this.Sha_mo_sai_dao__di_xing = BaseView.FindObject("场景/SceneModel/沙漠赛道_地形");
			// Reads the renderer from the object just found, so the line above must run first.
			this.Sha_mo_sai_dao__di_xing_MeshRenderer = Sha_mo_sai_dao__di_xing.GetComponent<MeshRenderer>();
			this.Lu_zhou_qu_Zhi_wu2 = BaseView.FindObject("场景/SceneModel/植物2");
		}
	}

}
