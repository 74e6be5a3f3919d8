/*
 * View for the black mask window whose prefab path is AB. It creates its mediator and attaches it,
 * and it looks up the child _Bg and that child's Image.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    /// <summary>
    /// UI_Wnd_BlackMask界面组建
    /// </summary>
    public class UI_Wnd_BlackMaskView : WindowView
    {
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public const string AB = "z_0x592b.seg/prefab/ui_wnd_blackmask.prefab";

        protected override void InitMediator()
        {
            UI_Wnd_BlackMaskMediator mediator = new UI_Wnd_BlackMaskMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg", transform);
            // Bg_Image is null if _Bg has no Image component.
            Bg_Image = Bg.GetComponent<Image>();
        }
    }
}
