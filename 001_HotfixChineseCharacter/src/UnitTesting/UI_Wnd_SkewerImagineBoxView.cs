/*
 * Window view whose prefab path is AB. InitMediator creates the matching mediator and binds it
 * through PureMVCUtil, and InitFinder does no child lookups.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_SkewerImagineBoxView : WindowView
    {
        public const string AB = "unittestingskewer.seg/prefab/ui_wnd_skewerimaginebox.prefab";

        protected override void InitMediator()
        {
            UI_Wnd_SkewerImagineBoxMediator _Mediator = new UI_Wnd_SkewerImagineBoxMediator(this);
            PureMVCUtil.InitViewMediator(this, _Mediator);
        }

        protected override void InitFinder()
        {
        }
    }
}
