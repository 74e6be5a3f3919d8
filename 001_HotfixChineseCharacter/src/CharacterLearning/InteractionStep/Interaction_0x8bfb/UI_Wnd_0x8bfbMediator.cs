/*
 * Mediator for the 0x8bfb window. It keeps the view component cast to UI_Wnd_0x8bfbView, returns
 * null from ListenNotices so it subscribes to no notices, and leaves every lifecycle hook empty.
 * It therefore does nothing beyond being registered.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class UI_Wnd_0x8bfbMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_0x8bfbMediator);

        private readonly UI_Wnd_0x8bfbView _view;

        public UI_Wnd_0x8bfbMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x8bfbView;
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
        }

        protected override void OnRemoved()
        {
        }
    }
}
