/*
 * Finds the dragon boat scene's named objects and creates its mediator when the view is
 * constructed. The constructor runs InitFinder before InitMediator, so the object properties are
 * already set when the mediator is created and registered.
 */
using static XPI.Res;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using PureMVC.Patterns.Mediator;
using PureMVC.Patterns.Proxy;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
	public partial class HomelandDragonBoatSceneView : SceneView
	{ 
		public const string AB = "homelanddragonboat.seg/homelanddragonboat.unity";

		public GameObject UI_Frm_ScreenMask { get; private set; }

		public GameObject PlayerBoat { get; private set; }

		public GameObject CameraManager { get; private set; }

		public GameObject PrepareModule { get; private set; }

		public GameObject GameModule { get; private set; }

		public GameObject EffectPlayer { get; private set; }


		public HomelandDragonBoatSceneView(SScene scene)
		{
			InitFinder();
			InitMediator(scene);
		}

		protected override void InitMediator(SScene scene)
		{
			// Proxies and commands are registered before the mediator itself.
			var mediator = new HomelandDragonBoatSceneMediator(this, scene);
			PureMVCUtil.RegisterSceneProxy(this, mediator);
			PureMVCUtil.RegisterSceneCommand(this, mediator);
			PureMVCUtil.RegisterSceneMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// The screen mask is found by its full path under the UI root; the other objects are
			// found by name alone.
			UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");

			PlayerBoat = BaseView.FindObject("玩家龙舟");

			CameraManager = BaseView.FindObject("CameraManager");

			PrepareModule = BaseView.FindObject("PrepareModule");

			GameModule = BaseView.FindObject("GameModule");

			EffectPlayer = BaseView.FindObject("EffectPlayer");
		}

	}
}
