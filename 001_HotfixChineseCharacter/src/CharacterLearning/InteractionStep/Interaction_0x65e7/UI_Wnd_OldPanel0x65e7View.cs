/*
 * Window view for the old panel, loaded from the prefab path in AB. InitFinder caches the "Image"
 * object with its UI Image component and the "_sprite" object. InitMediator creates the mediator
 * that toggles those two objects on notice.
 */
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class UI_Wnd_OldPanel0x65e7View : WindowView
    {
        public const string AB = "z_0x65e7.seg/prefab/ui_wnd_oldpanel0x65e7.prefab";

        public GameObject Image { get; private set; }
        public Image Image_Image { get; private set; }
        public GameObject Sprite { get; private set; }

        protected override void InitMediator()
        {
            // The mediator takes this view as its component, so Image and Sprite have to be found
            // before any "SHOW_OLD_PANEL" notice arrives.
            var mediator = new UI_Wnd_OldPanel0x65e7Mediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            Image = BaseView.FindObject("Image", transform);
            // Relies on the "Image" child carrying a UnityEngine.UI.Image component.
            Image_Image = Image.GetComponent<UnityEngine.UI.Image>();
            Sprite = BaseView.FindObject("_sprite", transform);
        }

        public UI_Wnd_OldPanel0x65e7View()
        {
        }
    }
}
