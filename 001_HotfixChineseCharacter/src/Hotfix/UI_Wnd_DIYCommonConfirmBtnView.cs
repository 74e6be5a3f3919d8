/*
 * Caches the confirm button, its Button component and the tip effect nested under it, and creates
 * the mediator that drives them.
 */
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_DIYCommonConfirmBtnView : WindowView
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diycommonconfirmbtn.prefab";

        public GameObject ConfirmBtn { get; private set; }
        public UnityEngine.UI.Button ConfirmBtn_Button { get; private set; }


        public GameObject TipEffect { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_DIYCommonConfirmBtnMediator mediator = new UI_Wnd_DIYCommonConfirmBtnMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            ConfirmBtn = BaseView.FindObject("ConfirmBtn", transform);
            ConfirmBtn_Button = ConfirmBtn.GetComponent<UnityEngine.UI.Button>();
            // The tip effect is a child of the button, so it moves and hides along with it.
            TipEffect = BaseView.FindObject("ConfirmBtn/打钩键提示特效", transform);
        }

    }
}
