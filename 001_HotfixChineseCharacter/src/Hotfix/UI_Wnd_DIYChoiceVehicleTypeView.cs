/*
 * Holds references to the vehicle-type picker window's background, lower-center image, options
 * panel with its animator and sure button, and creates the mediator that drives them.
 */
using UnityEngine;
namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_DIYChoiceVehicleTypeView : WindowView
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diychoicevehicletype.prefab";

        ///_Bg
        public GameObject Bg { get; private set; }
        public UnityEngine.UI.Image Bg_Image { get; private set; }


        public GameObject CenterDown { get; private set; }
        public UnityEngine.UI.Image CenterDown_Image { get; private set; }


        public GameObject OptionsPanel { get; private set; }
        public Animator OptionsPanel_Animator { get; private set; }


        public GameObject SureBtn { get; private set; }
        public UnityEngine.UI.Image SureBtn_Image { get; private set; }


        /// <summary>
        /// Builds the picker mediator with this view and passes both to PureMVCUtil; the mediator
        /// casts the view back to this type.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Wnd_DIYChoiceVehicleTypeMediator mediator = new UI_Wnd_DIYChoiceVehicleTypeMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Looks up each child by path under this window and caches its component; CenterDown is
        /// found under _Bg and the rest by name directly. The mediator reads these properties, so
        /// they must be set before it uses them.
        /// </summary>
        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<UnityEngine.UI.Image>();
            CenterDown = BaseView.FindObject("_Bg/_CenterDown", transform);
            CenterDown_Image = CenterDown.GetComponent<UnityEngine.UI.Image>();
            OptionsPanel = BaseView.FindObject("OptionsPanel", transform);
            OptionsPanel_Animator = OptionsPanel.GetComponent<Animator>();
            SureBtn = BaseView.FindObject("SureBtn", transform);
            SureBtn_Image = SureBtn.GetComponent<UnityEngine.UI.Image>();
        }

    }
}
