/*
 * Mediator for the screen mask view that keeps only a typed reference to its view. It subscribes
 * to no notices and every lifecycle hook is empty, so registering it adds nothing beyond what the
 * ViewMediator base does.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_ScreenMaskMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_ScreenMaskMediator";
        private readonly UI_Frm_ScreenMaskView _view;
        
        public UI_Frm_ScreenMaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ScreenMaskView;
        }

        public override List<string> ListenNotices()
        {
            // Returns null instead of a list, so this mediator declares no notice names of its
            // own.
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
