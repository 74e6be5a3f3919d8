/*
 * Balloon-hit UI frame view: it names its prefab path, then after the base mediator setup creates
 * and registers its own mediator.
 */
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_BalloonHitView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainballoonhit.seg/prefab/ui_frm_balloonhit.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_BalloonHitMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
