/*
 * View for the word-table background prefab at AB. InitMediator pairs this view with a new
 * UI_Frm_WtBgMediator through PureMVCUtil. InitFinder resolves the child objects by path under
 * SafeArea and takes their Button components, which that mediator reads.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.Caching;
using Babybus.Evo.Gestures;
using Babybus.Evo.SubAppSys;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.WordTable
{
	/// <summary>
	/// UI_Frm_WtBg 自动生成的界面
	/// </summary>
	public class UI_Frm_WtBgView : WindowView
	{
		public const string AB = "wordtable.seg/prefab/ui_frm_wtbg.prefab";
		/// <summary>
		/// ButtonArea is the SafeArea root itself, so hiding it also hides Right and every button
		/// below it.
		/// </summary>
		public GameObject ButtonArea { get; private set; }
		public GameObject Right { get; private set; }
		public GameObject Skip { get; private set; }
		public Button Skip_Button { get; private set; }
		/// <summary>
		/// The mediator attaches widgets to Card and Wrongword and uses the Button properties only
		/// for Skip and Optional.
		/// </summary>
		public GameObject Card { get; private set; }
		public Button Card_Button { get; private set; }
		public GameObject Optional { get; private set; }
		public Button Optional_Button { get; private set; }
		public GameObject Wrongword { get; private set; }
		public Button Wrongword_Button { get; private set; }

		protected override void InitMediator()
		{
			UI_Frm_WtBgMediator mediator = new UI_Frm_WtBgMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
						
		protected override void InitFinder()
		{
			ButtonArea = BaseView.FindObject("SafeArea", transform);
			Right = BaseView.FindObject("SafeArea/右上角", transform);
			Skip = BaseView.FindObject("SafeArea/右上角/跳字设置", transform);
			// Each button is taken from the GameObject found on the line before it, so the object
			// lookup must succeed first.
			Skip_Button = Skip.GetComponent<Button>();
			Card = BaseView.FindObject("SafeArea/右上角/打印字卡", transform);
			Card_Button = Card.GetComponent<Button>();
			Optional = BaseView.FindObject("SafeArea/右上角/自选复习", transform);
			Optional_Button = Optional.GetComponent<Button>();
			Wrongword = BaseView.FindObject("SafeArea/右上角/错字复习", transform);
			Wrongword_Button = Wrongword.GetComponent<Button>();
		}
	}
}
