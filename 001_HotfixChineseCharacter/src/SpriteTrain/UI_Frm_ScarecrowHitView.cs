/*
 * UI frame view for the scarecrow-hit exercise: after the base setup it creates its mediator and
 * registers it. AB holds the prefab bundle path.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_ScarecrowHitView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainscarecrowhit.seg/prefab/ui_frm_scarecrowhit.prefab";
        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_ScarecrowHitMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
