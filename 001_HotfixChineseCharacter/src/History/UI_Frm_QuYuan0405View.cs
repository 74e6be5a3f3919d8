/*
 * View for the 0405 UI form that names its prefab and attaches its own mediator.
 */
using XPI.Impl;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_QuYuan0405View : UI_Frm_HsGameBaseView
    {
        /// <summary>
        /// Asset path of this form's prefab.
        /// </summary>
        public const string AB = "hscharacterquyuan.seg/prefab/ui_frm_quyuan0405.prefab";
        protected override void InitMediator()
        {
            var mediator = new UI_Frm_QuYuan0405Mediator(this);
            // Registers this view with its newly created mediator through the shared PureMVC
            // helper.
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
