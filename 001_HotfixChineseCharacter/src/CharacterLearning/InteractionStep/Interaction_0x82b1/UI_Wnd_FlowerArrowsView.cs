/*
 * View for the flower arrow window. InitFinder resolves named child objects by path under the
 * window transform, so these paths must match the prefab hierarchy. InitMediator creates the
 * mediator and binds it to this view. The mediator uses Arrow, Flowers and CameraPos.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
	public class UI_Wnd_FlowerArrowsView : WindowView
	{
		/// <summary>
		/// Asset path of the window prefab.
		/// </summary>
		public const string AB = "z_0x82b1.seg/prefab/ui_wnd_flowerarrows.prefab";

		public GameObject Bg { get; private set; }

		public Image Bg_Image { get; private set; }

		public GameObject Arrow { get; private set; }

		public GameObject Flowers { get; private set; }

		public GameObject PinkLeft { get; private set; }

		public GameObject PurpleRight { get; private set; }

		public GameObject BlueLeft { get; private set; }

		public GameObject WhiteRight { get; private set; }

		public GameObject CameraPos { get; private set; }

		protected override void InitMediator()
		{
			UI_Wnd_FlowerArrowsMediator mediator = new UI_Wnd_FlowerArrowsMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			Bg = FindObject("_Bg", transform);
			// Null if _Bg has no Image component.
			Bg_Image = Bg.GetComponent<Image>();
			Arrow = FindObject("Arrow", transform);
			Flowers = FindObject("Flowers", transform);
			PinkLeft = FindObject("Flowers/粉花UI/花left", transform);
			PurpleRight = FindObject("Flowers/紫花UI/花right", transform);
			BlueLeft = FindObject("Flowers/蓝花UI/花left", transform);
			WhiteRight = FindObject("Flowers/白花UI/花right", transform);
			CameraPos = FindObject("CameraPos", transform);
		}
	}
}
