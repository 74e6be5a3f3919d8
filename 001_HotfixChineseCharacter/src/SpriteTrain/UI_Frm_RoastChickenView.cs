/*
 * Roast-chicken UI panel view. It runs the base mediator setup first, then creates its own
 * mediator with itself as the view component and registers it.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_RoastChickenView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainroastchicken.seg/prefab/ui_frm_roastchicken.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_RoastChickenMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
