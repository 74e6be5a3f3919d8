/*
 * Holds the prefab path for the exam soldier health bar window, creates its mediator, and finds
 * the progress image at Mask/Progress and the Minus sign that the mediator animates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Wnd_UnitExamSoldierView : WindowView
    {
        public const string AB = "unitexam.seg/prefab/ui_wnd_unitexamsoldier.prefab";
        
        /// <summary>
        /// ui组件
        /// </summary>
        public GameObject HeartLineUI { get; private set; }
        public Image HeartLineUI_Image { get; private set; }
        public GameObject Minus { get; private set; }
        public Image Minus_Image { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_UnitExamSoldierMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            // The mediator also resizes and scales this object's parent and grandparent, so this
            // hierarchy depth matters.
            HeartLineUI = FindObject("Mask/Progress", transform);
            HeartLineUI_Image = HeartLineUI.GetComponent<Image>();
            Minus = FindObject("Minus", transform);
            Minus_Image = Minus.GetComponent<Image>();
        }
    }
}
