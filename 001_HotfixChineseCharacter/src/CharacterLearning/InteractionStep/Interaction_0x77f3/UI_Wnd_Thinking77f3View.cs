/*
 * Window for the thinking UI, loaded from the prefab named in AB. InitMediator creates a
 * UI_Wnd_Thinking77f3Mediator for this view and binds the two through PureMVCUtil. InitFinder
 * resolves the think box, the UI rectangle and the gem, spawn, selection, line and distance
 * objects under the SafeArea/UIBRect path.
 */
using static Hotfix.AppCore;
using UnityEngine;
using Object = UnityEngine.Object;

using System;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{ 	
	public class UI_Wnd_Thinking77f3View : WindowView
	{
		public const string AB = "z_0x77f3.seg/prefab/ui_wnd_thinking77f3.prefab";
		
		public GameObject Thinking { get; private set; }
		public GameObject ThinkingContains { get; private set; }
		public GameObject UIBRect { get; private set; }
		public GameObject CenterTF { get; private set; }
		public UnityEngine.UI.Image CenterTF_Image { get; private set; }
		public GameObject GemStoneParent { get; private set; }
		public GameObject Purple11 { get; private set; }
		public GameObject Purple12 { get; private set; }
		public GameObject SpawnPosParent { get; private set; }
		public GameObject Parent { get; private set; }
		public GameObject DesSelectGem { get; private set; }
		public GameObject LineRenderer { get; private set; }
		public GameObject DistancePoint { get; private set; }
		
		protected override void InitMediator()
		{
			// The mediator is given this view and then registered by PureMVCUtil.InitViewMediator.
			var mediator = new UI_Wnd_Thinking77f3Mediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// The think box and its contents sit outside SafeArea, unlike the other objects in
			// this window.
			Thinking = BaseView.FindObject("浮想框 (5)", this.transform);
			ThinkingContains = BaseView.FindObject("浮想框 (5)/浮想内容", this.transform);
			UIBRect = BaseView.FindObject("SafeArea/UIBRect", this.transform);
			CenterTF = BaseView.FindObject("SafeArea/UIBRect/Image (1)", this.transform);
			// CenterTF must be resolved on the line above before its Image can be read.
			CenterTF_Image = CenterTF.GetComponent<UnityEngine.UI.Image>();
			GemStoneParent = BaseView.FindObject("SafeArea/UIBRect/宝石父物体", this.transform);
			// Two gem objects resolved by name under 宝石父物体; other children of that parent are not
			// found here.
			Purple11 = BaseView.FindObject("SafeArea/UIBRect/宝石父物体/紫宝石 (11)", this.transform);
			Purple12 = BaseView.FindObject("SafeArea/UIBRect/宝石父物体/紫宝石 (12)", this.transform);
			SpawnPosParent = BaseView.FindObject("SafeArea/UIBRect/SpawnPosParent", this.transform);
			Parent = BaseView.FindObject("SafeArea/UIBRect/宝石预制体", this.transform);
			DesSelectGem = BaseView.FindObject("SafeArea/UIBRect/DesSelectGem", this.transform);
			LineRenderer = BaseView.FindObject("SafeArea/UIBRect/钻石连线", this.transform);
			DistancePoint = BaseView.FindObject("SafeArea/UIBRect/DistancePoint", this.transform);
		}
		
	}
}
