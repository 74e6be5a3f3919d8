/*
 * Window view for this interaction, loaded from the prefab path in AB. InitMediator creates its
 * mediator and binds the two through PureMVCUtil, and InitFinder finds the sun elf object under
 * the view's root.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class UI_Wnd_0x7532View : WindowView
    {
        public GameObject Sun_Elf { get; private set; }  //日精灵对象
        
        public const string AB = "z_0x7532.seg/prefab/ui_wnd_0x7532.prefab";

        protected override void InitMediator()
        {
            UI_Wnd_0x7532Mediator mediator = new UI_Wnd_0x7532Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Sun_Elf = FindObject("Root/日精灵部分/日精灵", transform);
        }
    }
}
