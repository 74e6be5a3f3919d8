/*
 * UI frame view for kick-the-ball, with its own asset path that hides the base one. Mediator setup
 * runs the base setup first, then creates and registers the kick-the-ball mediator.
 */
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_KickTheBallView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainkicktheball.seg/prefab/ui_frm_kicktheball.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_KickTheBallMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
