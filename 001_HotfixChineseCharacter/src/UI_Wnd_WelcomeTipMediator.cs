/*
 * Mediator for the welcome tip window that reacts to nothing: it lists no notices, ignores any it
 * receives and leaves every lifecycle hook empty.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_WelcomeTipMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_WelcomeTipMediator";

        private readonly UI_Wnd_WelcomeTipView _view;
        
        public UI_Wnd_WelcomeTipMediator(object viewComponent) : base(NAME, viewComponent) 
        {
            _view = viewComponent as UI_Wnd_WelcomeTipView;
        }

        public override List<string> ListenNotices()
        {
            // Returns null rather than an empty list, so callers must handle a missing notice
            // list.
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
