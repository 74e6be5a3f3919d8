/*
 * Binds the flash window prefab: InitMediator attaches its mediator, and InitFinder caches the
 * background object and its Image for the mediator to fade.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;
using PureMVC.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class UI_Wnd_FlashWhiteView : WindowView
    {
        public const string AB = "storycombatbase.seg/prefab/ui_wnd_flashwhite.prefab";
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }

        protected override void InitMediator()
        {
           var mediator = new UI_Wnd_FlashWhiteMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // This assumes the prefab has a child named _Bg that carries an Image.
            Bg = BaseView.FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
        }
    }
}
