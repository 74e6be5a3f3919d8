/*
 * Binds the AR card scan window's prefab hierarchy to typed properties and attaches its mediator.
 * InitFinder resolves each node by a slash-separated path under this view's transform using
 * BaseView.FindObject, then caches the components taken from the found objects. InitMediator
 * builds a UI_Wnd_ArCardScanMediator around this view and registers the pair through PureMVCUtil.
 * All properties have private setters, so only this class assigns them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;namespace Hotfix.ChineseCharacter.ArCard
{
	public class UI_Wnd_ArCardScanView : WindowView
	{
		/// <summary>
		/// Public constant holding the prefab asset path for this window.
		/// </summary>
		public const string AB = "arcard.seg/prefab/ui_wnd_arcardscan.prefab";
		public GameObject Title { get; private set; }

		public GameObject FrameView { get; private set; }

		public GameObject View { get; private set; }
		public RawImage View_RawImage { get; private set; }

		public GameObject CutCamera { get; private set; }
		public Image CutCamera_Image { get; private set; }

		public GameObject WordItemParent { get; private set; }

		public GameObject PlayBtn { get; private set; }
		public Button PlayBtn_Button { get; private set; }
		public Image PlayBtn_Image { get; private set; }
		public Animator PlayBtn_Animator { get; private set; }

		public GameObject Bo_fang { get; private set; }
		public Image Bo_fang_Image { get; private set; }

		public GameObject Back { get; private set; }
		public Button Back_Button { get; private set; }

		public GameObject Operation { get; private set; }
		public Button Operation_Button { get; private set; }

		public GameObject CameraSet { get; private set; }
		public Button CameraSet_Button { get; private set; }

		public GameObject CameraChoice { get; private set; }
		public Button CameraChoice_Button { get; private set; }
		public RectTransform CameraChoice_RectTransform { get; private set; }

		public GameObject ShowCard { get; private set; }

		protected override void InitMediator()
		{
			// The mediator receives this view instance, and the pair is registered together.
			var mediator = new UI_Wnd_ArCardScanMediator(this);
			PureMVCUtil.InitViewMediator(this,mediator);
		}

		protected override void InitFinder()
		{
			// Every path is resolved relative to this view's transform, and found objects are used
			// directly with no null check, so each path must exist in the prefab.
			Title = BaseView.FindObject("Title",transform);
			FrameView = BaseView.FindObject("相框",transform);
			View = BaseView.FindObject("相框/Frame/View",transform);
			View_RawImage = View.GetComponent<RawImage>();
			CutCamera = BaseView.FindObject("相框/CutCamera",transform);
			CutCamera_Image = CutCamera.GetComponent<Image>();
			// Only the GameObject is kept here, with no component cached.
			WordItemParent = BaseView.FindObject("字卡",transform);
			PlayBtn = BaseView.FindObject("PlayBtn",transform);
			PlayBtn_Button = PlayBtn.GetComponent<Button>();
			PlayBtn_Image = PlayBtn.GetComponent<Image>();
			PlayBtn_Animator = PlayBtn.GetComponent<Animator>();
			// This node sits under PlayBtn, so its lookup path includes that parent.
			Bo_fang = BaseView.FindObject("PlayBtn/播放",transform);
			Bo_fang_Image = Bo_fang.GetComponent<Image>();
			// The four buttons in this group are all looked up under SafeArea.
			Back = BaseView.FindObject("SafeArea/返回键",transform);
			Back_Button = Back.GetComponent<Button>();
			Operation = BaseView.FindObject("SafeArea/操作说明",transform);
			Operation_Button = Operation.GetComponent<Button>();
			CameraSet = BaseView.FindObject("SafeArea/相机设置",transform);
			CameraSet_Button = CameraSet.GetComponent<Button>();
			CameraChoice = BaseView.FindObject("SafeArea/镜头设置",transform);
			CameraChoice_Button = CameraChoice.GetComponent<Button>();
			// CameraChoice also caches its RectTransform, not only its Button.
			CameraChoice_RectTransform = CameraChoice.GetComponent<RectTransform>();
			ShowCard = BaseView.FindObject("展示字卡/ShowCard",transform);
		}
	}
}
