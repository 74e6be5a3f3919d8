/*
 * Plays a one-shot flash that closes its own window. On widget init it plays a sound, fades the
 * background image to opaque over 0.35s, holds for 0.15s and fades it out over 0.5s, then closes
 * FrmWhiteMask. The whole run lasts 1.0s. OnRemoved kills the sequence, so a window closed early
 * never reaches the Close callback.
 */
using DG.Tweening;
using System.Collections.Generic;
using UIs = Hotfix.ChineseCharacter.Main.UIs;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Mediator for UI_Frm_WhiteMaskView.
/// </summary>
namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Frm_WhiteMaskMediator : ViewMediator
    {
        /// <summary>
        /// Notification constants
        /// </summary>
        public new const string NAME = "UI_Frm_WhiteMaskMediator";
        
        private readonly UI_Frm_WhiteMaskView _view;
        private Sequence _changeWhiteTween;

        public UI_Frm_WhiteMaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WhiteMaskView;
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
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01062.ogg", false);
            _changeWhiteTween = DOTween.Sequence();
            // The link kills the sequence if the view object is destroyed, alongside the explicit
            // Kill in OnRemoved.
            _changeWhiteTween.SetLink(_view.gameObject);
            _changeWhiteTween
                .Append(_view.Bg_Image.DOFade(1f, 0.35f).SetLink(_view.Bg)) //变白
                .AppendInterval(0.15f)
                .Append(_view.Bg_Image.DOFade(0f, 0.5f).SetLink(_view.Bg)) //恢复
                .AppendCallback(() =>
                {
                    // Closing from the last step ties the window's lifetime to the animation.
                    AppCore.UI.Close(Main.UIs.FrmWhiteMask);
                });
        }

        protected override void OnRegistered()
        {
            
        }
        
        protected override void OnRemoved()
        {
            _changeWhiteTween?.Kill();
        }
        
    }
}
