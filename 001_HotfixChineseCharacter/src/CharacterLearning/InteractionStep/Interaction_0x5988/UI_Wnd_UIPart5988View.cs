/*
 * Window view for the 5988 UI parts, loaded from the AB prefab path. It creates and registers its
 * own mediator. It also locates the "parent" child, whose first three children the mediator turns
 * into widgets.
 */
using UnityEngine;
using DG.Tweening;
using XPI;
using System;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public class UI_Wnd_UIPart5988View : WindowView
    {
        public const string AB = "z_0x5988.seg/prefab/ui_wnd_uipart5988.prefab";
        public GameObject Parent { get; private set; }
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_UIPart5988Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Parent = BaseView.FindObject("parent", transform);
        }
    }
}
