/*
 * Window view for the compass prefab at AB: finds the child named Compass and registers a new
 * UI_Wnd_Compass0x897fMediator for itself.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public class UI_Wnd_Compass0x897fView : WindowView
    {
        public const string AB = "z_0x897f.seg/prefab/ui_wnd_compass0x897f.prefab";

        public GameObject Compass { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_Compass0x897fMediator mediator = new UI_Wnd_Compass0x897fMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Compass = FindObject("Compass", transform);
        }
    }
}
