/*
 * Names the 0405 form's prefab path, hiding the base AB constant, and creates and registers its
 * mediator when initialised.
 */
using static Hotfix.ChineseCharacter.History.HistoryRes;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_WangXiMeng0405View : UI_Frm_HsGameBaseView
    {
        public new const string AB = AB_HsCharacterWangXiMeng + "/prefab/ui_frm_wangximeng0405.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_WangXiMeng0405Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
