/*
 * View for the garage loading window. carImage is the first child of the object named _carImg, and
 * the mediator scales that object and stops its Animator. effect holds the particle object whose
 * first child gets faded.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_GarageLoadingView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_garageloading.prefab";

        public Image carImage;
        public GameObject effect;

        protected override void InitMediator()
        {
            UI_Wnd_GarageLoadingMediator mediator = new UI_Wnd_GarageLoadingMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            carImage = FindObject("_carImg",transform).transform.GetChild(0).GetComponent<Image>();
            effect = FindObject("effect", transform);
        }
    }
}
