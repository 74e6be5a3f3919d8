/*
 * Scene view for the test scene: it looks up the UI roots, the sprite parent and the sprite
 * prefab, then creates and registers ZTestSceneMediator. The constructor calls InitFinder before
 * InitMediator, so the properties the mediator uses are already filled in.
 */
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.UI;
using TMPro;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using XPI;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 场景功能view
	/// </summary>
	public class ZTestSceneView : SceneView
	{

		public const string AB = "ztest.seg/ztest.unity";
		public GameObject UI_Wnd_ZTest { get; private set; }
		public GameObject UI_Frm_ScreenMask { get; private set; }

		public GameObject SpriteBronParent { get; private set; }
		public GameObject SpritePrefab { get; private set; }
		public ZTestSceneView(SScene scene)
			: base()
		{
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			var m = new ZTestSceneMediator(this, scene);
			PureMVCUtil.InitSceneMediator(this, m);
		}

		protected override void InitFinder()
		{
			UI_Wnd_ZTest = FindObject("UI_Root/Container/WindowLayer/UI_Wnd_ZTest");
			UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            SpriteBronParent = FindObject("SpriteBronParent");
            // The prefab is found as a child of SpriteBronParent; the mediator clones it for each
            // sprite.
            SpritePrefab = FindObject("SpriteBronParent/SpritePrefab ");
        }
        
	}
}
