/*
 * Window view for the prefab named by AB. InitMediator creates a UI_Wnd_0x8bfbMediator for this
 * view and registers it through PureMVCUtil, and InitFinder looks up nothing.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class UI_Wnd_0x8bfbView : WindowView
    {
        public const string AB = "z_0x8bfb.seg/prefab/ui_wnd_0x8bfb.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_0x8bfbMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
        }
    }
}
