/*
 * View for the pause and skip buttons. InitFinder caches the "_RightTop" and "_LeftTop" buttons
 * and the "Mask" object, and InitMediator creates the mediator that hooks the button clicks and
 * toggles the mask.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Frm_SkipAndPauseView : WindowView
    {
        public const string AB = "_segment#characterlearningmanager/prefab/ui_frm_skipandpause.prefab";

        // _RightTop (widget with auto find tag)
        public GameObject RightTop { get; private set; }


        // _RightTop (Button)
        public Button RightTop_Button { get; private set; }


        // Mask (widget with auto find tag)
        public GameObject Mask { get; private set; }


        // Mask (Image)
        public Image Mask_Image { get; private set; }


        // _LeftTop (widget with auto find tag)
        public GameObject LeftTop { get; private set; }


        // _LeftTop (Button)
        public Button LeftTop_Button { get; private set; }

        protected override void InitMediator()
        {
            var uI_Frm_SkipAndPauseMediator = new UI_Frm_SkipAndPauseMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Frm_SkipAndPauseMediator);
        }

        /// <summary>
        /// Every named child must be present; a missing one makes its GetComponent call fail, and
        /// the mediator reads these buttons during registration.
        /// </summary>
        protected override void InitFinder()
        {
            var tf = this.transform;
            // The right-top button is the one the mediator wires to skip, and the left-top button
            // is wired to pause.
            RightTop = BaseView.FindObject("_RightTop", tf);
            RightTop_Button = RightTop.GetComponent<Button>();
            Mask = BaseView.FindObject("Mask", tf);
            Mask_Image = Mask.GetComponent<Image>();
            LeftTop = BaseView.FindObject("_LeftTop", tf);
            LeftTop_Button = LeftTop.GetComponent<Button>();
        }
    }
}
