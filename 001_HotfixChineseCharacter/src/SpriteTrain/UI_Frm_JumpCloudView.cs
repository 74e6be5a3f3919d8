/*
 * View for the jump-cloud UI frame prefab named by AB; after the base mediator setup it creates
 * and registers its own mediator.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_JumpCloudView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainjumpcloud.seg/prefab/ui_frm_jumpcloud.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            var med = new UI_Frm_JumpCloudMediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }
    }
}
