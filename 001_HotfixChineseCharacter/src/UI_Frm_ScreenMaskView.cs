/*
 * Screen mask window for the prefab at AB: it has no child references to find and only pairs
 * itself with a new UI_Frm_ScreenMaskMediator.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_ScreenMaskView : WindowView
    {
        public const string AB = "_com/prefab/ui_frm_screenmask.prefab";
        
        
        protected override void InitMediator()
        {
            UI_Frm_ScreenMaskMediator mediator = new UI_Frm_ScreenMaskMediator(this);
            PureMVCUtil.InitViewMediator(this,mediator);
        }

        protected override void InitFinder()
        {

        }
    }
}
