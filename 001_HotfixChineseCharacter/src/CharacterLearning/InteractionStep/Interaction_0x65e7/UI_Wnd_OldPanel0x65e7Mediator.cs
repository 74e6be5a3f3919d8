/*
 * PureMVC mediator for the old-panel window. It subscribes to the "SHOW_OLD_PANEL" notice and uses
 * the notice's first argument to show or hide the view's Image and Sprite objects together. The
 * view creates it and passes itself in as the view component.
 */
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System.Collections.Generic;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class UI_Wnd_OldPanel0x65e7Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_OldPanel0x65e7Mediator";

        private readonly UI_Wnd_OldPanel0x65e7View _view;

        public UI_Wnd_OldPanel0x65e7Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // If the component is not a UI_Wnd_OldPanel0x65e7View, _view stays null, and
            // HandleNotices would then fail on its first notice.
            _view = viewComponent as UI_Wnd_OldPanel0x65e7View;
        }

        //在这里监听消息
        public override List<string> ListenNotices()
        {
            // Only the notice names in this list are routed to HandleNotices.
            var attention = new List<string>();
            attention.Add("SHOW_OLD_PANEL");
            return attention;
        }

        //接受消息
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "SHOW_OLD_PANEL")
            {
                // args[0] must be a boxed bool, since the cast throws for any other type. For
                // example, true shows both objects and false hides both.
                _view.Image.SetActive((bool)args[0]);
                _view.Sprite.SetActive((bool)args[0]);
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
        }

        protected override void OnRemoved()
        {
        }
    }
}
