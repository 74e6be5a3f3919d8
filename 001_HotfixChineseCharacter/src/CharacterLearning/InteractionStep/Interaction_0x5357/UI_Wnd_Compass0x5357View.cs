/*
 * A window view for the compass UI, loaded from the prefab path in AB. InitMediator creates its
 * mediator and registers it through PureMVCUtil, and InitFinder locates the "Compass" child.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class UI_Wnd_Compass0x5357View : WindowView
    {
        public GameObject Compass { get; private set; }

        public const string AB = "z_0x5357.seg/prefab/ui_wnd_compass0x5357.prefab";

        protected override void InitMediator()
        {
            UI_Wnd_Compass0x5357Mediator mediator = new UI_Wnd_Compass0x5357Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Compass = BaseView.FindObject("Compass", transform);
        }
    }

}
