/*
 * Names the prefab path in AB and builds its mediator, registering view and mediator through
 * PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_PanGu0403View : UI_Frm_HsGameBaseView
    {
        public new const string AB = "hscharacterpangu.seg/prefab/ui_frm_pangu0403.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_PanGu0403Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
