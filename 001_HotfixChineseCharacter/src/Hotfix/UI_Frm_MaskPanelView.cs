/*
 * Loads the mask prefab, finds its "_Bg" object and Image for the mediator, and creates and
 * registers UI_Frm_MaskPanelMediator; both properties are set only in InitFinder.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    // UI层遮罩层
    public class UI_Frm_MaskPanelView : WindowView
    {
        public new const string AB = "vehicleworld/prefab/ui_frm_maskpanel.prefab";

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }

        protected override void InitMediator()
        {
            var _mediator = new UI_Frm_MaskPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, _mediator);
        }

        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
        }

    }
}
