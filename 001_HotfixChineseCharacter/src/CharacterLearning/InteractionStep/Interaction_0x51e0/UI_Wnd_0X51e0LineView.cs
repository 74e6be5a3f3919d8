/*
 * Window view for the line UI, loaded from the AB prefab path. InitMediator creates the mediator
 * with this view and registers it. InitFinder locates the CircleLines object whose children the
 * mediator reads as its images.
 */
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class UI_Wnd_0X51e0LineView : WindowView
    {
        public const string AB = "z_0x51e0.seg/prefab/ui_wnd_0x51e0line.prefab";

        public GameObject CircleLines { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Wnd_0X51e0LineMediator uimediator = new UI_Wnd_0X51e0LineMediator(this);
            PureMVCUtil.InitViewMediator(this, uimediator);
        }

        protected override void InitFinder()
        {
            CircleLines = BaseView.FindObject("CircleLines", transform);
        }
    }
}
