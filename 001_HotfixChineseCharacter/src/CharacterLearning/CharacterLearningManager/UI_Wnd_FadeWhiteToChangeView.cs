/*
 * View for the fade window. InitFinder caches the "_Bg" object and its Image, whose alpha and
 * color the mediator animates, and InitMediator creates that mediator.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_FadeWhiteToChangeView : WindowView
    {
        /// <summary>
        /// Path of the prefab asset for the fade window.
        /// </summary>
        public const string AB = "_segment#characterlearningmanager/prefab/ui_wnd_fadewhitechange.prefab";

        // _Bg (widget with auto find tag)
        public GameObject Bg { get; private set; }
        
        
        public Image Bg_Image { get; private set; }
        
        protected override void InitMediator()
        {
            var uI_Wnd_FadeWhiteToChangeMediator = new UI_Wnd_FadeWhiteToChangeMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Wnd_FadeWhiteToChangeMediator);
        }

        protected override void InitFinder()
        {
            var tf = this.transform;
            Bg = BaseView.FindObject("_Bg", tf);
            // Bg_Image is the only component the mediator touches, both for its fades and for
            // SetMaskColor.
            Bg_Image = Bg.GetComponent<Image>();
        }
    }
}
