/*
 * Window view for the want-bubble prefab named by AB. InitFinder looks up its Bubble object, and
 * InitMediator builds the matching mediator and registers it through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    using App.Main;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_Wnd_WantBubble0x4e86View : WindowView
    {
        public GameObject Bubble { get; private set; }

        public const string AB = "z_0x4e86.seg/prefab/ui_wnd_wantbubble0x4e86.prefab";

        protected override void InitMediator()
        {
            var med = new UI_Wnd_WantBubble0x4e86Mediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }

        protected override void InitFinder()
        {
            // Bubble is the object on which the mediator builds its frame and finds its effect.
            Bubble = BaseView.FindObject("Bubble", transform);
        }
    }
}
