/*
 * UI frame view loaded from the named prefab path; `InitMediator` runs the base setup first, then
 * creates and registers the pick-fruit mediator.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary> 界面：UI_Frm_PickFruit</summary>
    public class UI_Frm_PickFruitView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainpickfruit.seg/prefab/ui_frm_pickfruit.prefab";
        
        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_PickFruitMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
