/*
 * Game form view for MengMu0403. AB holds its prefab path, and InitMediator binds a new mediator
 * to this view.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_MengMu0403View : UI_Frm_HsGameBaseView
    {
        public const string AB = "hscharactermengmu.seg/prefab/ui_frm_mengmu0403.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_MengMu0403Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

    }
}
