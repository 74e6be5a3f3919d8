/*
 * View for the mask window. InitFinder caches the "_Bg" object and its Image, and InitMediator
 * creates the matching mediator, which gives them no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_MaskView : WindowView
    {
        /// <summary>
        /// Path of the prefab asset for the mask window.
        /// </summary>
        public const string AB = "_segment#characterlearningmanager/prefab/ui_wnd_mask.prefab";

        // _Bg (widget with auto find tag)
        public GameObject Bg { get; private set; }
        
        
        public Image Bg_Image { get; private set; }
        
        protected override void InitMediator()
        {
            var uI_Wnd_MaskMediator = new UI_Wnd_MaskMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Wnd_MaskMediator);
        }

        protected override void InitFinder()
        {
            var tf = this.transform;
            Bg = BaseView.FindObject("_Bg", tf);
            Bg_Image = Bg.GetComponent<Image>();
        }
    }
}
