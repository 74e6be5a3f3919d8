/*
 * Window view for the prop-hunt character scene. InitMediator creates and registers its mediator.
 * InitFinder finds the background, the character with its Animator, and the two anchor objects by
 * name under the window, and exposes them through read-only properties that the mediator drives.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_FindAllPropView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_findallprop.prefab";

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject CharacterObj { get; private set; }
        public Animator CharacterObj_Animator { get; private set; }
        public GameObject EndShowPos { get; private set; }
        public GameObject StartShowPos { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_FindAllPropMediator mediator = new UI_Wnd_FindAllPropMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            // The character is found by its object name exactly as written. Bg_Image and the
            // Animator are read from the found objects, so these lookups depend on those objects
            // being in the prefab.
            CharacterObj = FindObject("宝莎拉蒂@尖尖_NOani_0", transform);
            CharacterObj_Animator = CharacterObj.GetComponent<Animator>();
            EndShowPos = FindObject("EndShowPos", transform);
            StartShowPos = FindObject("StartShowPos", transform);
        }
    }
}
