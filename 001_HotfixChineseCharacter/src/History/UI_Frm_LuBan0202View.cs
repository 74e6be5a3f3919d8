/*
 * Declares the LuBan0202 form view with its prefab path and binds a new UI_Frm_LuBan0202Mediator
 * to it through PureMVCUtil.
 */
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    ///    鲁班锁0202
    /// </summary>

    public class UI_Frm_LuBan0202View : UI_Frm_HsGameBaseView
    {
        public const string AB = "hscharacterluban.seg/prefab/ui_frm_luban0202.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_LuBan0202Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
