/*
 * View for this form: AB gives its prefab path, and InitMediator creates the matching mediator and
 * binds it through PureMVCUtil.
 */
using Animancer;
using App;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Misc;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_LiuBei0103View : UI_Frm_HsGameBaseView
    {
        /// <summary>
        /// The new modifier hides the base AB, so code reading AB through the base type gets the
        /// base value.
        /// </summary>
        public new const string AB = "hscharacterliubei.seg/prefab/ui_frm_liubei0103.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_LiuBei0103Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
