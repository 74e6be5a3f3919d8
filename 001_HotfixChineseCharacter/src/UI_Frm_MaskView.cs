/*
 * Binds the two overlay objects of the mask prefab at AB and creates the UI_Frm_MaskMediator that
 * toggles them on notices.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_MaskView : WindowView
    {
        public const string AB = "_com/prefab/ui_frm_mask.prefab";
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject BlackBackgroundMask { get; private set; }
        public Image BlackBackgroundMask_Image { get; private set; }

        protected override void InitMediator()
        {
            UI_Frm_MaskMediator mediator = new UI_Frm_MaskMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Each found object is used at once for GetComponent, so both children must exist in the
        /// prefab under exactly these names.
        /// </summary>
        protected override void InitFinder()
        {
            Mask = BaseView.FindObject("防止点击Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            BlackBackgroundMask = BaseView.FindObject("黑色Mask", transform);
            BlackBackgroundMask_Image = BlackBackgroundMask.GetComponent<Image>();
        }
    }
}
