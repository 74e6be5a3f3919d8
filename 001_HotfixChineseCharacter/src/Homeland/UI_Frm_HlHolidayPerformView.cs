/*
 * View for the holiday show window: InitFinder looks up the prefab's child objects by path, and
 * InitMediator creates and registers the mediator that drives them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland {
	public class UI_Frm_HlHolidayPerformView : WindowView {
		/// <summary>
		/// Asset path of the prefab this view loads.
		/// </summary>
		public const string AB = "homelandholiday.seg/prefab/ui_frm_hlholidayperform.prefab";
		public GameObject Bei_jing_zhe_zhao { get; private set; } 
		public Image Bei_jing_zhe_zhao_Image { get; private set; } 
		public GameObject Jie_ri_xuan_gao_dian { get; private set; } 
		public GameObject Mask { get; private set; } 
		public Image Mask_Image { get; private set; } 
		public GameObject EffectPlayer { get; private set; } 
		public GameObject SkipButton { get; private set; } 
		protected override void InitMediator() {
			// The mediator keeps this view as its component.
			var mediator = new UI_Frm_HlHolidayPerformMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		protected override void InitFinder() {
			// Paths are relative to this view's transform.
			Bei_jing_zhe_zhao = FindObject("背景遮罩", transform);
			Bei_jing_zhe_zhao_Image = Bei_jing_zhe_zhao.GetComponent<Image>();
			Jie_ri_xuan_gao_dian = FindObject("节日宣告点", transform);
			Mask = FindObject("Mask", transform);
			Mask_Image = Mask.GetComponent<Image>();
			EffectPlayer = FindObject("EffectPlayer", transform);
			// This object sits under SafeArea; the mediator adapts its parent's container after
			// showing the button.
			SkipButton = FindObject("SafeArea/跳过", transform);
		}
	}
}
