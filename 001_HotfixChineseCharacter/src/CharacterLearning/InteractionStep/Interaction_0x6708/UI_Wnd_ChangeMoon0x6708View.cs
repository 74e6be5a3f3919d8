/*
 * Window view for the change-moon panel, whose prefab path is AB. InitMediator creates and
 * registers its mediator, and InitFinder looks up the pen and the moon-appear effect children.
 */
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6708.z_0x6708_seg;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class UI_Wnd_ChangeMoon0x6708View : WindowView
    {
        public GameObject Pen { get; private set; }
        public GameObject ShowMoonEffect { get; private set; }

        public const string AB = "z_0x6708.seg/prefab/ui_wnd_changemoon0x6708.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ChangeMoon0x6708Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // This is the object the mediator sends out when it registers.
            Pen = BaseView.FindObject("神奇画笔", transform);
            ShowMoonEffect = BaseView.FindObject("出现月亮", transform);
        }
    }
}
