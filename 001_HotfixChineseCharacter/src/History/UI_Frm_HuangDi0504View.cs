/*
 * View for the HuangDi0504 game form: AB names its prefab asset, and InitMediator builds a
 * mediator around this view and registers the pair through PureMVCUtil.
 */
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_HuangDi0504View : UI_Frm_HsGameBaseView
    {
        public const string AB = "hscharacterhuangdi.seg/prefab/ui_frm_huangdi0504.prefab";

        protected override void InitMediator()
        {
            UI_Frm_HuangDi0504Mediator mediator = new UI_Frm_HuangDi0504Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
