/*
 * View for the 0405 game frame. AB gives the asset bundle path of its prefab, and InitMediator
 * creates a UI_Frm_CangJie0405Mediator for this view and links the two through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PureMVC.Patterns.Mediator;
using Hotfix.ChineseCharacter.Misc;

namespace Hotfix.ChineseCharacter.History
{
	public class UI_Frm_CangJie0405View : UI_Frm_HsGameBaseView
    {
    	/// <summary>
		/// Ab地址
		/// hscharactercangjie.seg/prefab/ui_frm_cangjie0405.prefab
		/// </summary>
		public const string AB = "hscharactercangjie.seg/prefab/ui_frm_cangjie0405.prefab";

        protected override void InitMediator() 
        {
            UI_Frm_CangJie0405Mediator mediator = new UI_Frm_CangJie0405Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
