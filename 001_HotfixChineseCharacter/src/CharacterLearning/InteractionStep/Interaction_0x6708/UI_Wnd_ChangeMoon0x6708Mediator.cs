/*
 * Mediator for the change-moon window. It listens for no notices. On registration it sends the
 * panel-shown notice carrying the view's pen, which Interaction_0x6708_Block passes to its change
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class UI_Wnd_ChangeMoon0x6708Mediator : ViewMediator
    {
        private readonly UI_Wnd_ChangeMoon0x6708View _view;

        public const string NAME = "UI_Wnd_ChangeMoon0x6708Mediator";
        public UI_Wnd_ChangeMoon0x6708Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The cast yields null for any other view type, and OnRegistered reads Pen from this
            // field.
            _view = viewComponent as UI_Wnd_ChangeMoon0x6708View;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            SendNotification("interaction_0x6708cmds_change_moon_panel_showed", _view.Pen);
        }

        protected override void OnRemoved()
        {
        }
    }
}
