/*
 * Collects the first-run guide's parts. The three guide items are found by name, in the index
 * order the mediator flies them back to front, and every child of the "splits" node becomes a
 * split piece. InitMediator binds a new mediator to this view.
 */
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_GuideFirstView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui/ui_wnd_guidefirst.prefab";

        public Transform[] guideItems;
        public Transform[] splits;

        protected override void InitMediator()
        {
            UI_Wnd_GuideFirstMediator uiLightMediator = new UI_Wnd_GuideFirstMediator(this);
            PureMVCUtil.InitViewMediator(this, uiLightMediator);
        }

        protected override void InitFinder()
        {
            guideItems = new Transform[3];
            guideItems[0] = BaseView.FindObject("wheel", transform).transform;
            guideItems[1] = BaseView.FindObject("shell", transform).transform;
            guideItems[2] = BaseView.FindObject("DIYTool01", transform).transform;

            Transform splitsTrans = BaseView.FindObject("splits", transform).transform;
            // Split order follows child order, and the mediator addresses pieces 0 to 2.
            splits = new Transform[splitsTrans.childCount];
            for (int i = 0; i < splits.Length; i++)
            {
                splits[i] = splitsTrans.GetChild(i);
            }
        }
    }
}
