/*
 * View for the 0104 form. It hides the base prefab path with its own AB, creates its mediator with
 * itself, and registers the pair through PureMVCUtil.
 */
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_WangXiMeng0104View : UI_Frm_HsGameBaseView
    {
        public new const string AB = "hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0104.prefab";

        protected override void InitMediator()
        {
            UI_Frm_WangXiMeng0104Mediator mediator = new UI_Frm_WangXiMeng0104Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
