/*
 * Controls the skip button: a click plays a sound and broadcasts appcmd_skip, and notices slide
 * the button in or out. OnRegistered wires the click, preloads the sound, adds the button to TV
 * remote navigation and records its resting Y. ShowButton tweens back to that Y, and HideButton
 * tweens to a spot 200 units above it. _isShowing tracks the intended state, so repeated show or
 * hide notices do nothing, and OnRemoved takes the button off remote navigation.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_SkipMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_SkipMediator";
        private readonly UI_Frm_SkipView _view;
        private bool _isShowing;
        private float _oriAnchoredPosY;

        public UI_Frm_SkipMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_SkipView;
        }

        protected override void OnRegistered()
        {
            _view.SkipBtn_Button.onClick.AddListener(Skip);
            
            LoadSkipSound();
            BindTVButton();
            _isShowing = true;
            var anchoredPosition = _view.SkipBtn_RectTransform.anchoredPosition;
            _oriAnchoredPosY = anchoredPosition.y;
            // A first data entry equal to false starts the button hidden, moved instantly rather
            // than tweened; for a resting Y of -60 it is placed at 140.
            if (_view.data.Length != 0 && _view.data[0].Equals(false))
            {
                _isShowing = false;
                _view.SkipBtn_RectTransform.anchoredPosition =
                    new Vector2(anchoredPosition.x, anchoredPosition.y + 200);
            }
        }

        /// <summary>
        /// Preloads the clip by the same path that Skip plays, using the mediator's Token. It is
        /// async void, so registration does not wait for it.
        /// </summary>
        private async void LoadSkipSound()
        {
            await AppCore.Res.LoadAsync<AudioClip>("_com/audio/sound/sfxcgty01001.ogg", Token);
        }
        
        protected override void OnRemoved()
        {
            UnBindTVButton();
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "appcmd_hide_skip_button",
                "appcmd_show_skip_button",
                "appcmd_set_skip_default_cursor_item"
            };
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_show_skip_button":
                    ShowButton();
                    break;
                case "appcmd_hide_skip_button":
                    HideButton();
                    break;
                // Makes the skip button the default cursor target in the TV remote's default
                // manifest.
                case "appcmd_set_skip_default_cursor_item":
                    SendNotification("tvremotecontrollercmds_set_cursor_default_item",TVRemoteProxy.DefaultManifestName, _view.SkipBtn);
                    break;
            }
        }

        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
        
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Asks screen adaptation to adjust the SafeAreaAdaptiveContainer on the button's
            // parent once the window is shown.
            SendNotification("screenadaptivecmds_adapt_ui", (_view.SkipBtn.transform.parent.GetComponent<SafeAreaAdaptiveContainer>()));
        }
        
        private void Skip()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            
            SendNotification("appcmd_skip");

            if (ChineseCharacterUtility.IsTV())
            {
                UnBindTVButton();
            }
        }
        
        private void BindTVButton()
        {
            SendNotification("tvremotecontrollercmds_add_button",TVRemoteProxy.DefaultManifestName, _view.SkipBtn);
        }
        
        private void UnBindTVButton()
        {
            SendNotification("tvremotecontrollercmds_remove_button",TVRemoteProxy.DefaultManifestName, _view.SkipBtn);
        }

        private void ShowButton()
        {
            if(_isShowing)
                return;
            
            _isShowing = true;
            // The button is re-enabled only when the 0.3 second slide ends. SetLink ties the tween
            // to the button object, so the tween stops if that object is destroyed.
            _view.SkipBtn_RectTransform.DOAnchorPosY(_oriAnchoredPosY,0.3f).SetLink(_view.SkipBtn).OnComplete((() => {
                _view.SkipBtn_Button.enabled = true;
            }));
        }

        private void HideButton()
        {
            if(!_isShowing)
                return;
            
            // Disabling before the slide keeps the button from being clicked while it moves away.
            _view.SkipBtn_Button.enabled = false;
            _isShowing = false;
            _view.SkipBtn_RectTransform.DOAnchorPosY(200+_oriAnchoredPosY,0.3f).SetLink(_view.SkipBtn);
        }
    }
}
