/*
 * Binds the park container window's prefab to named properties and pairs it with its mediator.
 * InitFinder resolves each child by a fixed path under the window and caches its component, and
 * InitMediator builds the mediator and registers it through PureMVCUtil.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlLParkUiContainerView  : WindowView
	{
		/// <summary>
		/// Asset path of the prefab this view is loaded from.
		/// </summary>
		public const string AB=  "homelandpark.seg/prefab/ui_frm_hllparkuicontainer.prefab";


		public GameObject MenuContainer { get; private set; }
		public RectTransform MenuContainer_RectTransform { get; private set; }



		public GameObject SpriteButtonMove { get; private set; }
		public UnityEngine.UI.Image SpriteButtonMove_Image { get; private set; }



		public GameObject SpriteButton { get; private set; }
		public UnityEngine.UI.Button SpriteButton_Button { get; private set; }



		/// <summary>
		/// Only its position is used, as the target the sprite button slides to when the bar opens.
		/// </summary>
		public GameObject ButtonLeftEdge { get; private set; }



		public GameObject ClickMask { get; private set; }
		public UnityEngine.UI.Image ClickMask_Image { get; private set; }



		protected override void InitMediator()
		{
			// The mediator reads these properties in its constructor and handlers, so the finder
			// must have filled them before the mediator uses them.
			var mediator = new UI_Frm_HlLParkUiContainerMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Every path is relative to this window's transform; renaming a child in the prefab
			// breaks the matching lookup.
			MenuContainer = BaseView.FindObject("SafeArea/MenuContainer", transform);
			MenuContainer_RectTransform = MenuContainer.GetComponent<RectTransform>();
			SpriteButtonMove = BaseView.FindObject("SafeArea/MenuContainer/SpriteButtonMove", transform);
			SpriteButtonMove_Image = SpriteButtonMove.GetComponent<UnityEngine.UI.Image>();
			SpriteButton = BaseView.FindObject("SafeArea/MenuContainer/SpriteButtonMove/SpriteButton", transform);
			SpriteButton_Button = SpriteButton.GetComponent<UnityEngine.UI.Button>();
			ButtonLeftEdge = BaseView.FindObject("SafeArea/ButtonLeftEdge", transform);
			// The click mask sits at the window root, outside SafeArea, unlike the other children.
			ClickMask = BaseView.FindObject("ClickMask", transform);
			ClickMask_Image = ClickMask.GetComponent<UnityEngine.UI.Image>();
		}
	}
}
