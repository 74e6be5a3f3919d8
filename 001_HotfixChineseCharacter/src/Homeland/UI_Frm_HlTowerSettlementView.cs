/*
 * Finds the settlement window's end panel and the safe-area container inside it, and creates and
 * binds UI_Frm_HlTowerSettlementMediator.
 */
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlTowerSettlementView : WindowView
	{
		public const string AB = "homelandchallengetower.seg/prefab/ui_frm_hltowersettlement.prefab";
		public GameObject EndPanel {get; private set;}
        public SafeAreaAdaptiveContainer SafeAreaAdaptiveContainer { get; private set; }

        protected override void InitMediator()
		{
			UI_Frm_HlTowerSettlementMediator mediator = new UI_Frm_HlTowerSettlementMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			EndPanel = BaseView.FindObject("EndPanel", transform);
            // The container comes from EndPanel/SafeArea, a child of the end panel, and is passed
            // to the end widget when it is shown.
            SafeAreaAdaptiveContainer = BaseView.FindObject("EndPanel/SafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>();
        }
	}
}
