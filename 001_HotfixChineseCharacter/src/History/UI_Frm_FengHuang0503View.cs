/*
 * View for the 0503 frame, loaded from the prefab path in AB, which creates its mediator and
 * registers both through PureMVCUtil.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
	public class UI_Frm_FengHuang0503View : UI_Frm_HsGameBaseView
	{
		public new const string AB = "hscharacterfenghuang.seg/prefab/ui_frm_fenghuang0503.prefab";
		protected override void InitMediator()
		{
			UI_Frm_FengHuang0503Mediator mediator = new UI_Frm_FengHuang0503Mediator(this);
			PureMVCUtil.InitViewMediator(this,mediator);
		}
	}
}
