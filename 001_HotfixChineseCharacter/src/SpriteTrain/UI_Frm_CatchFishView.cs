/*
 * Gives the catch-fish UI prefab path in AB and, after the base mediator setup, registers a
 * UI_Frm_CatchFishMediator for this view.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_CatchFishView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetraincatchfish.seg/prefab/ui_frm_catchfish.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_CatchFishMediator mediator = new UI_Frm_CatchFishMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
