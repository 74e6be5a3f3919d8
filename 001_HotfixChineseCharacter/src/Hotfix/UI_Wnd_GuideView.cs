/*
 * Finds the guide overlay's parts: the ClickPointer object with its transform, its first child and
 * its Animator, and the mask object with its transform. The lookups read .transform and
 * GetChild(0) from what FindObject returns, so both named objects need to be under the window
 * root.
 */
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_GuideView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_guide.prefab";
        public GameObject guidePointer;
        public Transform guiderPointerTrans;
        public Transform fingerTrans;

        public GameObject mask;
        public Transform maskTrans;
        public Animator pointerAnim;

        protected override void InitMediator()
        {
            UI_Wnd_GuideMediator uiLightMediator = new UI_Wnd_GuideMediator(this);
            PureMVCUtil.InitViewMediator(this, uiLightMediator);
        }

        protected override void InitFinder()
        {
            guidePointer = BaseView.FindObject("ClickPointer", transform);
            guiderPointerTrans = guidePointer.transform;
            fingerTrans = guiderPointerTrans.GetChild(0);

            mask = BaseView.FindObject("mask", transform);
            maskTrans = mask.transform;
            pointerAnim = guidePointer.GetComponent<Animator>();
        }
    }
}
