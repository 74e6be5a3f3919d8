/*
 * Loading window whose InitFinder takes the Animator on the first child of the root's first child.
 * Its mediator, bound in InitMediator, enables that Animator on registration.
 */
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_MapToDiyLoadingView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_maptodiyloading.prefab";

        public Animator wheelAnim;

        protected override void InitMediator()
        {
            UI_Wnd_MapToDiyLoadingMediator uiLightMediator = new UI_Wnd_MapToDiyLoadingMediator(this);
            PureMVCUtil.InitViewMediator(this, uiLightMediator);
        }

        protected override void InitFinder()
        {
            wheelAnim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        }
    }
}
