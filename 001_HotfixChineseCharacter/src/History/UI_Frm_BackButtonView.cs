/*
 * Back button frame view. InitFinder finds SafeArea/BackButton under the frame and caches its
 * GameObject and Button, which the mediator wires and hides. InitMediator creates
 * UI_Frm_BackButtonMediator and registers it with this view.
 */
using PureMVC.Core;
using XPI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_BackButtonView : WindowView
    {
        public const string AB = "historystory.seg/prefab/ui_frm_backbutton.prefab";

        public GameObject Back { get; private set; }
        public Button Back_Button { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_BackButtonMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Back = BaseView.FindObject("SafeArea/BackButton", transform);
            Back_Button = Back.GetComponent<Button>();
        }

    }
}
