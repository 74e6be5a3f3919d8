/*
 * Holds the 0304 form prefab's asset path and, when asked, creates its mediator and registers the
 * view–mediator pair through PureMVCUtil.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_SuiRen0304View : UI_Frm_HsGameBaseView
    {
        /// <summary>
        /// new hides the base AB, so code that reads AB through the base type sees the base value,
        /// not this one.
        /// </summary>
        public new const string AB = "hscharactersuiren.seg/prefab/ui_frm_suiren0304.prefab";

        protected override void InitMediator()
        {
            UI_Frm_SuiRen0304Mediator mediator = new UI_Frm_SuiRen0304Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
