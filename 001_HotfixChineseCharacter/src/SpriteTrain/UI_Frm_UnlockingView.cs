/*
 * Creates the unlocking frame's mediator after the base mediator setup and binds it to this view
 * through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{

public class UI_Frm_UnlockingView : UI_Frm_SpriteTrainBaseView
{
    public new const string AB = "spritetrainunlocking.seg/prefab/ui_frm_unlocking.prefab";
    
    protected override void InitMediator()
    {
        base.InitMediator();
        var mediator = new UI_Frm_UnlockingMediator(this);
        PureMVCUtil.InitViewMediator(this, mediator);
    }
}
}
