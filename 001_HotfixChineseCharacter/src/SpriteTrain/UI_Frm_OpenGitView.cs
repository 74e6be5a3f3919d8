/*
 * Names its prefab asset path in AB and, after the base mediator setup, creates a
 * UI_Frm_OpenGitMediator for itself and registers it through PureMVCUtil.
 */
using System;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_OpenGitView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainopengit.seg/prefab/ui_frm_opengit.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_OpenGitMediator mediator = new UI_Frm_OpenGitMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
