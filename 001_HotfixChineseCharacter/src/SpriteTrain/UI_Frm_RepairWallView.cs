/*
 * UI frame view for the wall-repair round; it declares its prefab path in AB and registers its own
 * mediator after the base mediator setup.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_RepairWallView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainrepairwall.seg/prefab/ui_frm_repairwall.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            var viewMediator = new UI_Frm_RepairWallMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }
    }
}
