/*
 * View of the 0x770b mask window loaded from the AB prefab path. InitMediator binds a new
 * UI_Wnd_0x770bMaskMediator to this view, and InitFinder finds "Mask (2)" and its Image, which the
 * mediator fades.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class UI_Wnd_0x770bMaskView : WindowView
    {
        public const string AB = "z_0x770b.seg/prefab/ui_wnd_0x770bmask.prefab";
        public GameObject Mask__2 { get; private set; }
        public Image Mask__2_Image { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_0x770bMaskMediator mediator = new UI_Wnd_0x770bMaskMediator(this);
            this.InitViewMediator(mediator);
        }
        protected override void InitFinder()
        {
            Mask__2 = FindObject("Mask (2)", transform);
            Mask__2_Image = Mask__2.GetComponent<Image>();
        }
    }
}
