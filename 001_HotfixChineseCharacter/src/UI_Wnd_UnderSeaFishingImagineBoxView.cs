/*
 * Finds three effect objects by name under the window root and attaches a new
 * UI_Wnd_UnderSeaFishingImagineBoxMediator that receives this view.
 */
using Hotfix.ChineseCharacter.UnitTesting;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	//UI_Wnd_UnderSeaFishingImagineBoxView.prefab
	//UI_Wnd_UnderSeaFishingImagineBoxView
	public class UI_Wnd_UnderSeaFishingImagineBoxView : WindowView
	{
		//Cell Private
		public const string AB = "unittestingunderseafishing.seg/prefab/ui_wnd_underseafishingimaginebox.prefab";

		//Finder {variableDelaration}
		public UnityEngine.GameObject EndEffect { get; private set; }
		public UnityEngine.GameObject InkfishJetEffect { get; private set; }
		public UnityEngine.GameObject Erase { get; private set; }

		protected override void InitMediator()
		{
			// No widgets are added, so the mediator is initialized with the view alone and reaches
			// the effects through its properties.
			UI_Wnd_UnderSeaFishingImagineBoxMediator mediator = new UI_Wnd_UnderSeaFishingImagineBoxMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		//Decorator
		protected override void InitFinder()
		{
			EndEffect = FindObject("通用星星结算特效", transform);
			InkfishJetEffect = FindObject("InkfishJetEffect", transform);
			Erase = FindObject("Erase", transform);
		}
		//Finder}

		//Generate End

	}
}
