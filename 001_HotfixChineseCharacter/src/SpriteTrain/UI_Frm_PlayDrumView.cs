/*
 * Drum frame UI view: names its prefab path and, after the base mediator setup, creates and
 * registers UI_Frm_PlayDrumMediator for itself.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_PlayDrumView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainplaydrum.seg/prefab/ui_frm_playdrum.prefab";
        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_PlayDrumMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
