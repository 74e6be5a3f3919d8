/*
 * View for the mask window: InitMediator binds a new mediator to this view through PureMVCUtil,
 * and InitFinder looks up the _Bg child and its Image.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;

    public class UI_Wnd_0x91d1MaskView : WindowView
    {
        public const string AB = "z_0x91d1.seg/prefab/ui_wnd_0x91d1mask.prefab";
        // Properties

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        // Methods

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_0x91d1MaskMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            // Relies on Bg from the line above, so the two lookups must stay in this order.
            Bg_Image = Bg.GetComponent<Image>();
        }
    }
}
