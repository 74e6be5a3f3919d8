/*
 * Binds the player-input prefab. It exposes the PlayerInput node that the mediator hosts its
 * widget on and creates that mediator.
 */
using static Hotfix.AppCore;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// UI_Wnd_PlayerInput
    /// </summary>
    public class UI_Wnd_PlayerInputView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_playerinput.prefab";

        public GameObject PlayerInput { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_PlayerInputMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Looked up relative to the window root, and used by the mediator as the widget's
            // parent transform.
            PlayerInput = FindObject("PlayerInput", transform);
        }
    }
}
