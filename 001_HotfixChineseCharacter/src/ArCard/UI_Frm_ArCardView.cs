/*
 * Full-screen frame view that finds the top-right group, the AR entrance holder and the back
 * button under its transform. It then creates UI_Frm_ArCardMediator, attaches an AREntranceWidget
 * to the entrance node and hands the mediator to PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Frm_ArCardView : WindowView
    {
        public new const string AB = "arcard.seg/prefab/ui_frm_arcard.prefab";

        public GameObject RightTop { get; private set; }
        public GameObject AREntrance { get; private set; }
        public AREntranceWidget AREntrance_Widget { get; private set; }
        public GameObject Back { get; private set; }
        public Button Back_Button { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_ArCardMediator(this);
            // Reads AREntrance, so InitFinder must have run first. The widget is added before
            // InitViewMediator so AREntrance_Widget is set before the mediator is initialised.
            AREntrance_Widget = mediator.AddWidget<AREntranceWidget>(AREntrance.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
                this.RightTop = BaseView.FindObject("_RightTop",transform);
                this.AREntrance = BaseView.FindObject("_RightTop/AREntrance",transform);
                this.Back = BaseView.FindObject("_RightTop/Back",transform);
                this.Back_Button = Back.GetComponent<Button>();
        }
    }
}
