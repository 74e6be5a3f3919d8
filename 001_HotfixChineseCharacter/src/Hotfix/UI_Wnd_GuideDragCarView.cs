/*
 * Window view for the drag-the-car guide. InitFinder takes the root's first child as the pointer
 * the mediator animates, and InitMediator binds that mediator to this view.
 */
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_GuideDragCarView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_guidedragcar.prefab";

        public Transform pointer;

        protected override void InitMediator()
        {
            UI_Wnd_GuideDragCarMediator uiLightMediator = new UI_Wnd_GuideDragCarMediator(this);
            PureMVCUtil.InitViewMediator(this, uiLightMediator);
        }

        protected override void InitFinder()
        {
            pointer = transform.GetChild(0);
        }
    }
}
