/*
 * Binds the choose-profile window prefab to its mediator. InitFinder looks up, by path under the
 * root, the close and confirm buttons, three profile slots, two add slots and the exit
 * confirmation dialog. InitMediator then wraps each slot object in a widget owned by a new
 * UI_Wnd_ChooseBabyMediator and registers that mediator. The properties are set only here; the
 * mediator reads them.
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
	public class UI_Wnd_ChooseBabyView : WindowView
	{
		/// <summary>
		/// Asset path of the window prefab.
		/// </summary>
		public const string AB = "_com/prefab/ui_wnd_choosebaby.prefab";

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
		public GameObject Confirm
		{
			get;
			private set;
		}
		public Button Confirm_Button
		{
			get;
			private set;
		}
		public GameObject ChooseBabyInfo1
		{
			get;
			private set;
		}
		public ChooseBabyInfoWidget ChooseBabyInfo1_Widget
		{
			get;
			private set;
		}
		public GameObject ChooseBabyInfo2
		{
			get;
			private set;
		}
		public ChooseBabyInfoWidget ChooseBabyInfo2_Widget
		{
			get;
			private set;
		}
		public GameObject ChooseBabyInfo3
		{
			get;
			private set;
		}
		public ChooseBabyInfoWidget ChooseBabyInfo3_Widget
		{
			get;
			private set;
		}
		public GameObject ChooseAddBaby
		{
			get;
			private set;
		}
		public ChooseAddBabyWidget ChooseAddBaby_Widget
		{
			get;
			private set;
		}
		public GameObject ChooseAddBaby2
		{
			get;
			private set;
		}
		public ChooseAddBabyWidget ChooseAddBaby2_Widget
		{
			get;
			private set;
		}
		public GameObject CloseView
		{
			get;
			private set;
		}
		public Image CloseView_Image
		{
			get;
			private set;
		}
		public GameObject CancelClose
		{
			get;
			private set;
		}
		public Button CancelClose_Button
		{
			get;
			private set;
		}
		public GameObject ConfirmClose
		{
			get;
			private set;
		}
		public Button ConfirmClose_Button
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Uses the slot objects found by InitFinder, so InitFinder must run first. The widgets are
		/// stored on the view so the mediator can reach them through _view in InitShow.
		/// </summary>
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_ChooseBabyMediator(this);

			ChooseBabyInfo1_Widget = mediator.AddWidget<ChooseBabyInfoWidget>(ChooseBabyInfo1.transform);
			ChooseBabyInfo2_Widget = mediator.AddWidget<ChooseBabyInfoWidget>(ChooseBabyInfo2.transform);
			ChooseBabyInfo3_Widget = mediator.AddWidget<ChooseBabyInfoWidget>(ChooseBabyInfo3.transform);
			ChooseAddBaby_Widget = mediator.AddWidget<ChooseAddBabyWidget>(ChooseAddBaby.transform);
			ChooseAddBaby2_Widget = mediator.AddWidget<ChooseAddBabyWidget>(ChooseAddBaby2.transform);

			// The widgets are attached before the mediator is registered, so they exist when its
			// init callbacks run.
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		
		protected override void InitFinder()
		{
			// Paths, including the Chinese node names, must match the prefab hierarchy exactly.
			Close = BaseView.FindObject("关闭", transform);
			Close_Button = Close.GetComponent<Button>();
			Confirm = BaseView.FindObject("确定", transform);
			Confirm_Button = Confirm.GetComponent<Button>();
			ChooseBabyInfo1 = BaseView.FindObject("BabyInfo/ChooseBabyInfo1", transform);
			ChooseBabyInfo2 = BaseView.FindObject("BabyInfo/ChooseBabyInfo2", transform);
			ChooseBabyInfo3 = BaseView.FindObject("BabyInfo/ChooseBabyInfo3", transform);
			ChooseAddBaby = BaseView.FindObject("BabyInfo/ChooseAddBaby", transform);
			ChooseAddBaby2 = BaseView.FindObject("BabyInfo/ChooseAddBaby2", transform);
			// The exit confirmation dialog; the mediator toggles it with SetActive, and its cancel
			// and confirm buttons are found beneath it.
			CloseView = BaseView.FindObject("退出确认框", transform);
			CloseView_Image = CloseView.GetComponent<Image>();
			CancelClose = BaseView.FindObject("退出确认框/取消", transform);
			CancelClose_Button = CancelClose.GetComponent<Button>();
			ConfirmClose = BaseView.FindObject("退出确认框/确定", transform);
			ConfirmClose_Button = ConfirmClose.GetComponent<Button>();
		}
	}
}
