/*
 * Game form view for MengMu0404. AB holds its prefab path, and InitMediator binds a new mediator
 * to this view.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_MengMu0404View : UI_Frm_HsGameBaseView
    {
        public const string AB = "hscharactermengmu.seg/prefab/ui_frm_mengmu0404.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_MengMu0404Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

    }
}
