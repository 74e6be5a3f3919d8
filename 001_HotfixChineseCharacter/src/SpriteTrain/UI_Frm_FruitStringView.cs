/*
 * Runs the base mediator setup, then creates a UI_Frm_FruitStringMediator over this view and
 * registers it through PureMVCUtil.InitViewMediator.
 */
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_FruitStringView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainfruitstring.seg/prefab/ui_frm_fruitstring.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_FruitStringMediator mediator = new UI_Frm_FruitStringMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
