/*
 * Looks up the head-select window's parts in its prefab by fixed hierarchy paths and exposes them
 * to the mediator, which it creates and binds to itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_HeadSelectView : WindowView
	{
		/// <summary>
		/// Prefab address used to load this window.
		/// </summary>
		public const string AB = "_com#accountcenter/prefab/ui_wnd_headselect.prefab";
		public GameObject Close { get; private set; }
		public Button Close_Button { get; private set; }
		public GameObject Tou_xiang { get; private set; }
		public Image Tou_xiang_Image { get; private set; }
		public GameObject ScrollView { get; private set; }
		public ScrollRect ScrollView_ScrollRect { get; private set; }
		public GameObject Content { get; private set; }
		public GameObject CameraBtn { get; private set; }
		public Button CameraBtn_Button { get; private set; }
		protected override void InitMediator()
		{
			UI_Wnd_HeadSelectMediator mediator = new UI_Wnd_HeadSelectMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		/// <summary>
		/// These paths must match the prefab hierarchy exactly. CreateHead parents head clones
		/// under Content, so they sit beside CameraBtn.
		/// </summary>
		protected override void InitFinder()
		{
			Close = BaseView.FindObject("Content/关闭按钮", this.transform);
			Close_Button = Close.GetComponent<Button>();
			Tou_xiang = BaseView.FindObject("Content/我的头像/头像底板/头像", this.transform);
			Tou_xiang_Image = Tou_xiang.GetComponent<Image>();
			ScrollView = BaseView.FindObject("Content/头像ScrollView", this.transform);
			ScrollView_ScrollRect = ScrollView.GetComponent<ScrollRect>();
			Content = BaseView.FindObject("Content/头像ScrollView/Viewport/Content", this.transform);
			CameraBtn = BaseView.FindObject("Content/头像ScrollView/Viewport/Content/CameraBtn", this.transform);
			CameraBtn_Button = CameraBtn.GetComponent<Button>();
		}
	}
}
