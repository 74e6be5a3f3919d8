/*
 * Mediator paired with the mask window. It listens to no notices, because ListenNotices returns
 * null, and does nothing on registration, removal or data setup, so the window's behavior comes
 * from its prefab alone.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_MaskMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_MaskMediator";
        private readonly UI_Wnd_MaskView _view;

        private bool _isInFirstSibling = false;
        
        public UI_Wnd_MaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_MaskView;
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
