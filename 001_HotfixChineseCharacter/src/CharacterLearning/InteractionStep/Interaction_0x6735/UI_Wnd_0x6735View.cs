/*
 * The window view for the 0x6735 prefab named by AB. When asked, it builds its mediator and
 * registers it through PureMVCUtil, and it looks up no child objects.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class UI_Wnd_0x6735View : WindowView
    {
        public new const string AB = "z_0x6735.seg/prefab/ui_wnd_0x6735.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_0x6735Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
        }
    }
}
