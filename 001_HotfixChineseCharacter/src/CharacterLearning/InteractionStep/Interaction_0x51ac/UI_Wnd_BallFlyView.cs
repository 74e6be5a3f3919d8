/*
 * Window view for the ball-fly effect: InitFinder finds the "flyEffect" child as FlyEffect, and
 * InitMediator creates a UI_Wnd_BallFlyMediator on this view and registers it through PureMVCUtil.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class UI_Wnd_BallFlyView : WindowView
    {
        public const string AB = "z_0x51ac.seg/prefab/ui_wnd_ballfly.prefab";
        public GameObject FlyEffect { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_BallFlyMediator mediator = new UI_Wnd_BallFlyMediator(this);
            PureMVCUtil.InitViewMediator(this,mediator);
        }
        protected override void InitFinder()
        {
            FlyEffect = FindObject("flyEffect",transform);
        }
    }
}
