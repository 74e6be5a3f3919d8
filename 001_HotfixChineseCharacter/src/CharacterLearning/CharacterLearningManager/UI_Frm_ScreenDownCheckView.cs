/*
 * View for the screen-down catcher: InitFinder finds the "_Bg" child and caches its Image, and
 * InitMediator creates the mediator that binds input on that background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Frm_ScreenDownCheckView : WindowView
    {
        /// <summary>
        /// Path of the prefab asset that this view is built from.
        /// </summary>
        public const string AB = "_segment#characterlearningmanager/prefab/ui_frm_screendowncheck.prefab";

        // _Bg (widget with auto find tag)
        public GameObject Bg { get; private set; }
        
        
        public Image Bg_Image { get; private set; }
        
        protected override void InitMediator()
        {
            var uI_Frm_ScreenDownCheckMediator = new UI_Frm_ScreenDownCheckMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Frm_ScreenDownCheckMediator);
        }

        protected override void InitFinder()
        {
            var tf = this.transform;
            // Bg must exist, because the mediator attaches its down, up and drag handlers and its
            // TV button registration to it.
            Bg = BaseView.FindObject("_Bg", tf);
            Bg_Image = Bg.GetComponent<Image>();
        }
    }
}
