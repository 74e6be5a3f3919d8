/*
 * Window view for the arrow hint. It names its prefab, creates and registers a
 * UI_Wnd_MaoUIMediator for itself, and finds the 箭头 object that the mediator moves and toggles.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
        public class UI_Wnd_MaoUIView : WindowView
        {
            public const string AB = "z_0x77db.seg/prefab/ui_wnd_maoui.prefab";
            public GameObject Jian_tou { get; private set; }
            protected override void InitMediator()
            {
                var mediator = new UI_Wnd_MaoUIMediator(this);
                PureMVCUtil.InitViewMediator(this, mediator);
            }
            protected override void InitFinder()
            {
                Jian_tou = FindObject("箭头", transform);
            }
        }
}

/*Automatically generated code, do not modify*/
