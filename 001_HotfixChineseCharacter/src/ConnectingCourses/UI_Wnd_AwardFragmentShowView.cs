/*
 * Binds the fragment-show window's background and fragment objects, with their Image components,
 * and creates the mediator that animates them.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
	public class UI_Wnd_AwardFragmentShowView : WindowView
	{
		public const string AB = "connectingcourses.seg/prefab/ui_wnd_awardfragmentshow.prefab";
		public GameObject Bg { get; private set; }
		public UnityEngine.UI.Image Bg_Image { get; private set; }
		public GameObject Fragment { get; private set; }
		public UnityEngine.UI.Image Fragment_Image { get; private set; }
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_AwardFragmentShowMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		/// <summary>
		/// The mediator fades Bg_Image and moves, scales and swaps the sprite of Fragment_Image, so
		/// both children must carry a UI Image.
		/// </summary>
		protected override void InitFinder()
		{
			Bg = BaseView.FindObject("bg", transform);
			Bg_Image =  Bg.GetComponent<UnityEngine.UI.Image>();
			Fragment = BaseView.FindObject("fragment", transform);
			Fragment_Image =  Fragment.GetComponent<UnityEngine.UI.Image>();
		}
	}
}
