/*
 * Mediator for the ice-cream window. It keeps the atmosphere animator off while the widget is set
 * up, then turns it on when the ice-cream hide-canvas notice arrives. The view comes from the
 * constructor argument, so both handlers depend on that argument being the ice-cream view.
 */
using System.Collections.Generic;

using UnityEngine;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UI_Wnd_EatIceCreamMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_EatIceCreamMediator";

        private readonly UI_Wnd_EatIceCreamView _view;

        public UI_Wnd_EatIceCreamMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The `as` cast gives null for any argument that is not the ice-cream view.
            _view = viewComponent as UI_Wnd_EatIceCreamView;
        }

        public override List<string> ListenNotices()
        {
            // This is the only notice listened for, and HandleNotices acts on it alone.
            return new List<string>()
            {
                "w_eatfoodcmds_ice_cream_hide_canvas"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "w_eatfoodcmds_ice_cream_hide_canvas":
                    // Enabling the animator lets the atmosphere effect play from this point on.
                    _view.Atmosphere_Animator.enabled = true;
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            // The animator is kept off from setup until the notice arrives.
            _view.Atmosphere_Animator.enabled = false;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
