/*
 * Fades a white image in or out in response to a single boolean notice, and closes its own window
 * once the image has faded out. Both fades run on unscaled time, so they still play while the
 * game's time scale is zero or slowed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;
using Main = Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class UI_Wnd_FlashWhiteMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FlashWhiteMediator";
        private readonly UI_Wnd_FlashWhiteView _view;

        public UI_Wnd_FlashWhiteMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FlashWhiteView;
        }

        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("storycombatcmds_flash_white_state");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storycombatcmds_flash_white_state":
                    // True fades the image in; false fades it out and then closes the window.
                    if ((bool)args[0])
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                    break;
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

        private Tween Show(float time = 0.25f)
        {
            // DOKill does not complete the killed tween, so a pending fade-out never reaches its
            // close callback once a fade-in starts.
            _view.Bg_Image.DOKill();
            // SetUpdate(true) makes the fade ignore the time scale, and SetLink kills it along
            // with the image's object.
            return _view.Bg_Image.DOFade(1f, time).SetUpdate(true).SetLink(_view.Bg_Image.gameObject);
        }
        
        private Tween Hide(float time = 0.35f)
        {
            // The window is closed only after the fade-out finishes; a Show arriving before
            // then kills the fade-out and keeps it open.
            return _view.Bg_Image.DOFade(0f, time).SetUpdate(true).OnComplete(() =>
            {
                AppCore.UI.Close(Main.UIs.WndFlashWhite);
            }).SetLink(_view.Bg_Image.gameObject);
        }

        protected override void OnRemoved()
        {
        }
    }
}
