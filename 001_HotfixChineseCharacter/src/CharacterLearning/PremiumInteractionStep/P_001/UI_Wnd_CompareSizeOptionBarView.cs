/*
 * Window view for the option bar prefab at AB. InitFinder looks up the "线框", "字卡" and
 * "EffectPlayer" children by name for the mediator to use, and InitMediator creates
 * UI_Wnd_CompareSizeOptionBarMediator around this view.
 */
using App.Main.Effects;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
	public class UI_Wnd_CompareSizeOptionBarView : WindowView
	{
		
		public GameObject LineParent { get; set; }
		public GameObject CardParent { get; set; }
		public EffectPlayer EffectPlayer { get; set; }
		
		
		public const string AB = "p_001.seg/prefab/ui_wnd_comparesizeoptionbar.prefab";
		
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_CompareSizeOptionBarMediator(this);
			PureMVCUtil.InitViewMediator(this,mediator);
		}
		
		protected override void InitFinder()
		{
			LineParent =  BaseView.FindObject("线框",transform);
			CardParent =  BaseView.FindObject("字卡",transform);
			// GetComponent is called directly on the found object, so the child named
			// "EffectPlayer" must carry that component.
			EffectPlayer =  BaseView.FindObject("EffectPlayer",transform).GetComponent<EffectPlayer>();
		}
	}
}
