/*
 * Window view that loads the guide finger prefab, finds the finger object and its image, and
 * creates and registers the mediator that drives it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
//  Package:Interaction_0x89c1
    public partial class UI_Wnd_Guidefinger0x89c1View : WindowView
    {
        public new const string AB = "z_0x89c1.seg/prefab/ui_wnd_guidefinger0x89c1.prefab";
    
        protected override void InitMediator()
        {
            UI_Wnd_Guidefinger0x89c1Mediator mediator = new UI_Wnd_Guidefinger0x89c1Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        public GameObject Finger { get; private set; }
        public Image Finger_Image { get; private set; }
    
        protected override void InitFinder() 
        {
            // The mediator uses Finger directly, so this child name has to match the prefab.
            Finger = BaseView.FindObject("_finger", transform);
            Finger_Image = Finger.GetComponent<Image>();
        }
    }

}
