/*
 * View for the QuYuan0504 form with its prefab path in AB; InitMediator builds the matching
 * mediator around this view and passes both to PureMVCUtil.InitViewMediator.
 */
using App.Main;
using DG.Tweening;
using XPI;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_QuYuan0504View : UI_Frm_HsGameBaseView
    {
        public const string AB = "hscharacterquyuan.seg/prefab/ui_frm_quyuan0504.prefab";
        protected override void InitMediator()
        {
            UI_Frm_QuYuan0504Mediator mediator = new UI_Frm_QuYuan0504Mediator(this);

            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
