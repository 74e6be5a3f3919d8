/*
 * A mediator for the 0x6735 window that holds its view cast to UI_Wnd_0x6735View and has no
 * behaviour of its own. It subscribes to no notices, and each lifecycle and notice handler is
 * empty.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class UI_Wnd_0x6735Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_0x6735Mediator";

        private readonly UI_Wnd_0x6735View _view;

        public UI_Wnd_0x6735Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // An "as" cast, so _view is null when the component is not a UI_Wnd_0x6735View.
            _view = viewComponent as UI_Wnd_0x6735View;
        }

        public override List<string> ListenNotices()
        {
            // Returns null rather than an empty list.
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
        }

        protected override void OnRemoved()
        {
        }
    }
}
