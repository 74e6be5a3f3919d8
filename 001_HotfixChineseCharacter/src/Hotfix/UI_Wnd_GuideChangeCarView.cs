/*
 * View for the car-option guide. The window's first four children become panels in order, with
 * panels[i] laid out for i + 1 options. The Animator comes from the root and the bubble is found
 * by name. The mediator destroys whichever panels it does not use.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_GuideChangeCarView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_guidechangecar.prefab";

        public Animator anim;

        public Transform[] panels;

        public Transform _bubble;

        protected override void InitMediator()
        {
            UI_Wnd_GuideChangeCarMediator mediator = new UI_Wnd_GuideChangeCarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            panels = new Transform[4];
            for(int i=0;i<panels.Length;++i)
                panels[i] = transform.GetChild(i);
            anim = transform.GetComponent<Animator>();
            _bubble = FindObject("Bubble", transform).transform;

        }
    }
}
