/*
 * Mediator for the mask window: the constructor registers it under NAME with the given view
 * component and keeps that component typed as UI_Wnd_0x91d1MaskView, while every notice and
 * lifecycle override is left without behavior.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;

    public class UI_Wnd_0x91d1MaskMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0x91d1MaskMediator";
        private readonly UI_Wnd_0x91d1MaskView _view;

        public UI_Wnd_0x91d1MaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast gives null instead of throwing when the component is some other type.
            _view = viewComponent as UI_Wnd_0x91d1MaskView;
                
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
