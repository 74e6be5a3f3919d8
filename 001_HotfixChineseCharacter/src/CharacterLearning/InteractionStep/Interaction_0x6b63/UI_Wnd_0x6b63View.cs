/*
 * Window view for the prefab at AB. It creates and registers its own mediator. InitFinder looks up
 * named children under Root and exposes them, with the two mask Image components, as read-only
 * properties. ZhengUIControl.SetData reads these properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class UI_Wnd_0x6b63View : WindowView
    {
        public const string AB = "z_0x6b63.seg/prefab/ui_wnd_0x6b63.prefab";

        public GameObject MaskImage { get; private set; }
        public Image MaskImage_Image { get; private set; }
        public GameObject CamFrame { get; private set; }
        public GameObject BMaskImage { get; private set; }
        public Image BMaskImage_Image { get; private set; }
        public GameObject CamPhoto { get; private set; }
        public GameObject ShowPhotoEF { get; private set; }
        public GameObject MoveToSliderEF { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_0x6b63Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Each path must match the prefab hierarchy. The two mask objects also need an Image
            // component, because GetComponent is called on them right away.
            MaskImage = FindObject("Root/WMask", transform);
            MaskImage_Image = MaskImage.GetComponent<Image>();
            CamFrame = FindObject("Root/取景框", transform);
            BMaskImage = FindObject("Root/BMask", transform);
            BMaskImage_Image = BMaskImage.GetComponent<Image>();
            CamPhoto = FindObject("Root/相框", transform);
            // Both effects sit under the photo-frame object, so they move and scale with it.
            ShowPhotoEF = FindObject("Root/相框/照片展示特效", transform);
            MoveToSliderEF = FindObject("Root/相框/照片拖尾特效", transform);
        }
    }
}
