/*
 * Window view for the picture-book play prefab whose path is AB. It creates and binds its
 * mediator, and finds the named child objects that the mediator toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_PicBookPlayViewView : WindowView
	{
		public const string AB = "agereading.seg/prefab/picbookplayview/ui_wnd_picbookplayview.prefab";
		/// <summary>
		/// The view passes itself as the view component, and the mediator casts it back.
		/// </summary>
		protected override void InitMediator()
		{
		    var viewMed = new UI_Wnd_PicBookPlayViewMediator(this);
		    PureMVCUtil.InitViewMediator(this, viewMed);
		}

		public GameObject FirstPage { get; private set; }
		public GameObject ReadPage { get; private set; }
		public GameObject ClickMask { get; private set; }
		public Image ClickMask_Image { get; private set; }
		public GameObject BgPanel { get; private set; }
		public Image BgPanel_Image { get; private set; }

		/// <summary>
		/// Children are found by name under this transform, and their Image components are read
		/// from them, so ClickMask and BgPanel must exist.
		/// </summary>
		protected override void InitFinder()
		{
		    FirstPage = BaseView.FindObject("FirstPage", transform);
		    ReadPage = BaseView.FindObject("ReadPage", transform);
		    ClickMask = BaseView.FindObject("ClickMask", transform);
		    ClickMask_Image = ClickMask.GetComponent<Image>();
		    BgPanel = BaseView.FindObject("BgPanel", transform);
		    BgPanel_Image = BgPanel.GetComponent<Image>();
		}
	}
}
