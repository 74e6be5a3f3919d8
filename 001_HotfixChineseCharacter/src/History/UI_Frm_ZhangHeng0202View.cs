/*
 * Game frame view with its prefab path in AB; InitMediator builds its mediator and registers both
 * through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_ZhangHeng0202View : UI_Frm_HsGameBaseView
    {
        public const string AB = "hscharacterzhangheng.seg/prefab/ui_frm_zhangheng0202.prefab";
        protected override void InitMediator()
        {
            var _mediator = new UI_Frm_ZhangHeng0202Mediator(this);
            PureMVCUtil.InitViewMediator(this, _mediator);
        }
    }
}
