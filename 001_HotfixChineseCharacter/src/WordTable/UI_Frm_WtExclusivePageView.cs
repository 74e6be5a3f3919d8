/*
 * View for the exclusive-page prefab at AB. InitMediator pairs it with a new
 * UI_Frm_WtExclusivePageMediator through PureMVCUtil. InitFinder resolves the choice area, the
 * self-select button, the two panels and the mask by path for that mediator to use.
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
	/// UI_Frm_WtExclusivePage 自动生成的界面
	/// </summary>
	public class UI_Frm_WtExclusivePageView : WindowView
	{
		public const string AB = "wordtable.seg/prefab/ui_frm_wtexclusivepage.prefab";
		public GameObject ExclusiveTypeObj { get; private set; }
		public GameObject SystemButton { get; private set; }
		public Button Self_Button { get; private set; }
		/// <summary>
		/// Both panels are exposed as Transforms because the mediator moves, scales and restacks
		/// them.
		/// </summary>
		public Transform QuestionPanel_Transform { get; private set; }
		public Transform WordPanel_Transform { get; private set; }
		public GameObject Mask { get; private set; }

		protected override void InitMediator()
		{
			UI_Frm_WtExclusivePageMediator mediator = new UI_Frm_WtExclusivePageMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
						
		protected override void InitFinder()
		{
			ExclusiveTypeObj = BaseView.FindObject("练习选择", transform);
			SystemButton = BaseView.FindObject("练习选择/系统分配", transform);
			// Only the Button component of 自选练习 is kept, not its GameObject.
			Self_Button = BaseView.FindObject("练习选择/自选练习", transform).GetComponent<Button>();
			QuestionPanel_Transform = BaseView.FindObject("选题型", transform).transform;
			WordPanel_Transform = BaseView.FindObject("选汉字", transform).transform;
			// The mediator shows this object and moves it within the sibling order during panel
			// transitions.
			Mask = BaseView.FindObject("间隔", transform);
		}
	}
}
