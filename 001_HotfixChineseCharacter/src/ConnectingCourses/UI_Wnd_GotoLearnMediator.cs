/*
 * Handles the go-to-learn window. Once registered, the mediator hooks the window's two buttons and
 * plays a voice clip. It unhooks the buttons again when removed. Going to learn sends a
 * notification and closes the window; the close button only closes it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_GotoLearnMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_GotoLearnMediator";
        
        private readonly UI_Wnd_GotoLearnView _view;

        public UI_Wnd_GotoLearnMediator(object viewComponent) : base(NAME, viewComponent)
        {
            this._view = viewComponent as UI_Wnd_GotoLearnView;
        }

        /// <summary>
        /// Returning null subscribes to no notices, and HandleNotices has no cases.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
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
            _view.GoToLearn_Button.onClick.AddListener(ClickGoto);
            _view.CloseButton_Button.onClick.AddListener(ClickClose);
            // The clip is tied to the mediator's Token.
            Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00002.ogg", Token);
        }

        private void ClickGoto()
        {
            // The notification is sent before the window closes.
            SendNotification("connectingcoursescmds_goto_learn");
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndGotoLearn);
        }
        private void ClickClose()
        {
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndGotoLearn);
        }

        protected override void OnRemoved()
        {
            _view.GoToLearn_Button.onClick.RemoveListener(ClickGoto);
            _view.CloseButton_Button.onClick.RemoveListener(ClickClose);
        }
    }
}
