/*
 * Connects the 0x5199 window to its pen and card controllers. When the mediator is registered it
 * creates the pen widget first, because the card controller's SetData needs the pen. It then
 * creates the card widget and keeps both. After that, each of three notices is routed to one
 * controller: a card index starts a card, a GameObject becomes the pen's character effect, and an
 * auto-write request goes to the pen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class UI_Wnd_0x5199Mediator:ViewMediator
    {
        public new const string NAME = "UI_Wnd_0x5199Mediator";
        private readonly UI_Wnd_0x5199View _view;
        
        private CardUIController_038 _cardUIController038;
        private WritePenController_038 _writePenController038;
        
        public UI_Wnd_0x5199Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast gives null if the view component is not a UI_Wnd_0x5199View, and
            // OnRegistered would then fail on _view.
            _view = viewComponent as UI_Wnd_0x5199View;
        }
        
        public override List<string> ListenNotices()
        {
            // A new list is built on each call, and it holds only these three notices.
            List<string> noticeList = new List<string>();
            noticeList.Add("interaction_0x5199_init_ui_card");
            noticeList.Add("interaction_0x5199_send_character_effect");
            noticeList.Add("interaction_0x5199_auto_write");            
            return noticeList;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            if(name == "interaction_0x5199_init_ui_card")
            {
                // args[0] must be a boxed int from 0 to 4, because CardUIController_038.Init
                // indexes its five strokes with it.
                _cardUIController038.Init((int) args[0]);
            }
            else if(name == "interaction_0x5199_send_character_effect")
            {
                // The cast throws if args[0] is something other than a GameObject.
                _writePenController038.characterEffect = (GameObject)args[0];
            }
            else if(name == "interaction_0x5199_auto_write")
            {
                _writePenController038.AutoWrite();
            }
            
        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {

        }
        
        protected override void OnRegistered()
        {
            _writePenController038 = this.AddWidget<WritePenController_038>(_view.WritePen.transform);
            // SetData returns the controller, so the widget is created, wired to the pen and
            // stored in one statement.
            _cardUIController038 = this.AddWidget<CardUIController_038>(_view.CardUi.transform).SetData(_view,_writePenController038);
        }

        protected override void OnRemoved()
        {
        }
    }
}
