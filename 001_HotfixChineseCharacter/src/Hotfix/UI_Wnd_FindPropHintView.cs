/*
 * View for the prop hint bubble. It finds its parts by child index rather than by name, so the
 * bubble must be child 0 of the window and the prop image child 1 of the bubble. wndRectTrans is
 * the window's own rect, the space the mediator converts screen points into.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_FindPropHintView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_findprophint.prefab";

        public RectTransform wndRectTrans;
        public RectTransform bubbleRectTrans;
        public Image propImg;

        protected override void InitMediator()
        {
            UI_Wnd_FindPropHintMediator mediator = new UI_Wnd_FindPropHintMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            wndRectTrans = transform.GetComponent<RectTransform>();
            bubbleRectTrans = transform.GetChild(0).GetComponent<RectTransform>();
            propImg = bubbleRectTrans.GetChild(1).GetComponent<Image>();
        }
    }
}
