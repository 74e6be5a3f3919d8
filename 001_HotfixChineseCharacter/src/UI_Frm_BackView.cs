/*
 * Holds references to the parts of the back-screen prefab at AB and wires up its mediator.
 * InitMediator pairs the view with a new UI_Frm_BackMediator through PureMVCUtil.InitViewMediator.
 * InitFinder resolves the mask, the pause button and the panel with its flower, card and sprite
 * children by path under this transform. The continue button is not found there, because
 * SetCurrentButton chooses between two prefab variants, so Continue and Continue_Button stay unset
 * until it has been called.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_BackView : WindowView
    {
        public const string AB = "_com/prefab/ui_frm_back.prefab";
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject Continue { get; private set; }
        public Button Continue_Button { get; private set; }
        public GameObject Pause { get; private set; }
        public Button Pause_Button { get; private set; }
        public GameObject Panel { get; private set; }
        public GameObject Flower { get; private set; }
        public GameObject Card { get; private set; }
        public GameObject Sprite { get; private set; }
        public GameObject SpritePoint { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Frm_BackMediator mediator = new UI_Frm_BackMediator(this);
            PureMVCUtil.InitViewMediator(this,mediator);
        }

        protected override void InitFinder()
        {
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            
            Pause = BaseView.FindObject("SafeArea/Pause", transform);
            Pause_Button = Pause.GetComponent<Button>();
            
            Panel = BaseView.FindObject("Panel", transform);
            Flower = BaseView.FindObject("Panel/Flower", transform);
            Card = BaseView.FindObject("Panel/Card", transform);
            Sprite = BaseView.FindObject("Panel/Sprite", transform);
            SpritePoint = BaseView.FindObject("Panel/Sprite/Point", transform);
        }
        
        /// <summary>
        /// Picks Continue1 when the panel is shown and Continue0 otherwise, then reads its Button.
        /// Call it again whenever the panel mode changes so the stored button matches.
        /// </summary>
        public void SetCurrentButton(bool isShowPanel)
        {
            if (isShowPanel)
            {
                Continue = BaseView.FindObject("Continue1", transform);
            }
            else
            {
                Continue = BaseView.FindObject("Continue0", transform);
            }
            
            Continue_Button = Continue.GetComponent<Button>();
        }
    }
}
