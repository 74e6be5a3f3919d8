/*
 * Binds the download tip prefab to its mediator. InitFinder finds the close button, progress
 * slider and percent text by name under the root. InitMediator creates and registers a
 * UI_Wnd_DownloadTipMediator that reads them to update progress and handle close.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using XPI;
using static XPI.Res;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_DownloadTipView : WindowView
	{
		/// <summary>
		/// Asset path of the window prefab.
		/// </summary>
		public const string AB = "_com/prefab/ui_wnd_downloadtip.prefab";

		public GameObject Close
		{
			get;
			private set;
		}
		public Button Close_Button
		{
			get;
			private set;
		}
		public GameObject Slider
		{
			get;
			private set;
		}
		public Slider Slider_Slider
		{
			get;
			private set;
		}
		public GameObject Percent
		{
			get;
			private set;
		}
		public TextMeshProUGUI Percent_TextMeshProUGUI
		{
			get;
			private set;
		}
		
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_DownloadTipMediator(this);

			PureMVCUtil.InitViewMediator(this, mediator);
		}
		
		protected override void InitFinder()
		{
			Close = BaseView.FindObject("Close", transform);
			Close_Button = Close.GetComponent<Button>();
			Slider = BaseView.FindObject("Slider", transform);
			Slider_Slider = Slider.GetComponent<Slider>();
			// The percent label is looked up by its Chinese node name, which must match the
			// prefab.
			Percent = BaseView.FindObject("进度", transform);
			Percent_TextMeshProUGUI = Percent.GetComponent<TextMeshProUGUI>();
		}
	}
}
