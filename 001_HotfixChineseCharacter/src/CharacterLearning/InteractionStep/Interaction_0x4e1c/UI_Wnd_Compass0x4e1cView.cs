/*
 * Window view for the compass: AB holds its prefab path, InitFinder finds the "Compass" child the
 * mediator wraps, and InitMediator creates the mediator and registers it through PureMVCUtil.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class UI_Wnd_Compass0x4e1cView : WindowView
    {
        public const string AB = "z_0x4e1c.seg/prefab/ui_wnd_compass0x4e1c.prefab";
        public GameObject Compass { get; private set; }

        #region Mediator

        protected override void InitMediator()
        {
            var viewMediator = new UI_Wnd_Compass0x4e1cMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }

        #endregion

        #region Finder

        protected override void InitFinder()
        {
            Compass = FindObject("Compass", transform);
        }

        #endregion
    }
}
