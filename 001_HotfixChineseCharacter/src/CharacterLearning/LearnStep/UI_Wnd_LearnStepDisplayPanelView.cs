/*
 * Window view for the learn-step display panel. InitFinder resolves the mask background, its Mask
 * child with that child's Image, both display panels and the star object. InitMediator attaches
 * the mediator that uses them. The mediator toggles MaskBg and fades Mask_Image to dim the screen
 * behind the shown panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class UI_Wnd_LearnStepDisplayPanelView : WindowView
    {
        public const string AB = "learnstepdisplaypanel.seg/prefab/ui_wnd_learnstepdisplaypanel.prefab";
        public GameObject Mask { get; private set; }

        public GameObject MaskBg { get; private set; }

        public Image Mask_Image { get; private set; }

        public GameObject TwoDisplayPanel { get; private set; }

        public GameObject ThreeDisplayPanel { get; private set; }

        public GameObject Star { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_LearnStepDisplayPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            MaskBg = FindObject("MaskBg", transform);
            // Mask is looked up under MaskBg, so deactivating MaskBg also hides the mask.
            Mask = FindObject("MaskBg/Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            TwoDisplayPanel = FindObject("TwoDisplayPanel", transform);
            ThreeDisplayPanel = FindObject("ThreeDisplayPanel", transform);
            Star = FindObject("Star", transform);
        }
    }
}
