/*
 * Writing-panel view for the climb-tree UI, whose prefab path is AB. InitMediator runs the base
 * setup, then creates the climb-tree mediator and registers it with this view.
 */
using Hotfix.ChineseCharacter.Main;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Video;
using TMPro;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_ClimbTreeView : UI_Frm_SpriteTrainBaseView
    {
        #region Constant
        public const string AB = "spritetrainclimbtree.seg/prefab/ui_frm_climbtree.prefab";
        #endregion Constant

        #region  Overrides
        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_ClimbTreeMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        #endregion
    }
}
