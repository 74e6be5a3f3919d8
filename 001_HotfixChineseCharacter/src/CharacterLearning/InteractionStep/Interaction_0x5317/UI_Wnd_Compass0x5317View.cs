/*
 * Window view for the compass prefab at AB: it finds the "Compass" child for the mediator to use,
 * then builds and registers UI_Wnd_Compass0x5317Mediator on itself.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    public class UI_Wnd_Compass0x5317View : WindowView
    {
        public const string AB = "z_0x5317.seg/prefab/ui_wnd_compass0x5317.prefab";

        public GameObject Compass { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_Compass0x5317Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Compass = FindObject("Compass", transform);
        }
    }
}
