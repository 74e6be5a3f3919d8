/*
 * Mediator paired with the award card background view. Every hook is empty or only calls the base,
 * so it listens to no notices and adds nothing beyond the ViewMediator defaults.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Frm_AwardCardBackgroundMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_AwardCardBackgroundMediator";

        private readonly UI_Frm_AwardCardBackgroundView _view;

        public UI_Frm_AwardCardBackgroundMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null for any other view type, which goes unnoticed because
            // nothing here reads it.
            _view = viewComponent as UI_Frm_AwardCardBackgroundView;
        }

        public override List<string> ListenNotices() { return null; }

        public override void OnShowed()
        {
            base.OnShowed();

		}

        public override void HandleNotices(string name, object[] args) { }

        public override void OnInitData() { }

        public override void OnInitWidget() {   }
        
        protected override void OnRegistered() { }

        protected override void OnRemoved() { }
    }
}
