/*
 * Mediator for the black mask window. It keeps the view it is given as a UI_Wnd_BlackMaskView and
 * otherwise does nothing: every lifecycle and notice hook is empty, and ListenNotices returns
 * null.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    /// <summary>
    /// UI_Wnd_BlackMask界面的中介者
    /// </summary>
    public class UI_Wnd_BlackMaskMediator : ViewMediator
    {
        /// <summary>
        /// new hides the base NAME; this value is what the constructor passes to the base.
        /// </summary>
        public new const string NAME = "UI_Wnd_BlackMaskMediator";

        private readonly UI_Wnd_BlackMaskView _view;

        public UI_Wnd_BlackMaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null, without throwing, when another type is passed.
            _view = viewComponent as UI_Wnd_BlackMaskView;
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            
        }

        public override List<string> ListenNotices() => null;

        public override void HandleNotices(string name,object[] args)
        {
            
        }
        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
            
        }
    }
}
