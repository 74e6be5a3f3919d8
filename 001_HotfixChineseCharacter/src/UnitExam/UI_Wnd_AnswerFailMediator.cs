/*
 * Shows the answer-failed window and drives its prompts. Widget init starts a breathing loop on
 * the Again button with an immediate voice, switches the background music and repeats the voice
 * every 5s. It also plays a sound, and after 0.6s a looping one. Close and Again each play a press
 * scale and then close the window; Close sends back and Again stops voices and requests a restart.
 * OnRemoved kills every tween and stops the looping sound.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System.Collections.Generic;
using UIs = Hotfix.ChineseCharacter.Main.UIs;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Wnd_AnswerFailMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_AnswerFailMediator";
        
        private readonly UI_Wnd_AnswerFailView _view;
        /// <summary>
        /// Infinite breathing loop on AgainBtn, killed on Again or removal.
        /// </summary>
        private Sequence _breathScaleT;
        private Sequence _scalseBtnT;
        private bool _isNeedBreath;
        /// <summary>
        /// Repeating voice prompt; OnAgain kills it first so it cannot fire during the press
        /// animation.
        /// </summary>
        private Sequence _tipTween;

        public UI_Wnd_AnswerFailMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_AnswerFailView;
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
            BreathScaleSelf();
            
            _view.CloseBtn.OnClick(OnClose);
            _view.AgainBtn.OnClick(OnAgain);
            // 中断当前音乐
            SendNotification("audioplaymanagercmds_play_bgm", "unitexam.seg/audio/bgm/bgmcgboss01108.ogg");
            PlayGuide();
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01113.ogg", false);
            
            DOVirtual.DelayedCall(0.6f, () =>
            {
                // This sound loops, so OnRemoved must stop it by path.
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01114.ogg", true);
            }).SetLink(_view.gameObject);
        }
        
        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {
            _breathScaleT?.Kill();
            _scalseBtnT?.Kill();
            _tipTween?.Kill();
            Audio.Sound.GetInfo("unitexam.seg/audio/sound/sfxcgboss01114.ogg")?.Stop(false, true);
        }

        private void OnClose()
        {
            SetBtnScale(_view.CloseBtn.transform, ()=>
            {
                AppCore.UI.Close(Main.UIs.WndAnswerFail);
                SendNotification("appcmd_back");
            });
        }

        private void OnAgain()
        {
            _tipTween?.Kill();
            _breathScaleT?.Kill();
            SetBtnScale(_view.AgainBtn.transform, ()=>
            {
                Audio.Voice.StopAll(false, true);
                AppCore.UI.Close(Main.UIs.WndAnswerFail);
                SendNotification("unitexamcmds_game_restart");
            });
        }
        
        /// <summary>
        /// DOKill removes other tweens on the transform so the press scale starts from 1. Scale
        /// goes to 1.15 and back in 0.3s total, and only then runs the action. The field holds just
        /// the latest sequence.
        /// </summary>
        private void SetBtnScale(Transform tf, System.Action clickAction)
        {
            //停止其他的play动画
            tf.DOKill();
            tf.transform.localScale = Vector3.one;
            _scalseBtnT = DOTween.Sequence()
                .Append(tf.DOScale(Vector3.one * 1.15f, 0.15f).SetLink(tf.gameObject))
                .Append(tf.DOScale(Vector3.one, 0.15f).SetLink(tf.gameObject))
                .AppendCallback(() =>
                {
                    clickAction?.Invoke();
                })
                .SetLink(tf.gameObject);
        }
        
        /// <summary>
        /// The interval comes before the callback, so prompts fire at 5s, 10s and so on, after the
        /// immediate play in BreathScaleSelf.
        /// </summary>
        private void PlayGuide()
        {
            _tipTween = DOTween.Sequence();
            _tipTween.SetLink(_view.gameObject);
            _tipTween.AppendInterval(5f);
            _tipTween.AppendCallback(() =>
            {
                Audio.Voice.Play("unitexam.seg/audio/voice/vboss01030.ogg", false);
            });
            _tipTween.SetLoops(-1);
        }
        /// <summary>
        /// Scales 1 to 1.1 and back in 1s per loop. SetUpdate(true) keeps it running if time scale
        /// is 0. Any earlier loop is killed and scale reset first, so repeated calls do not
        /// compound.
        /// </summary>
        private void BreathScaleSelf()
        {
            Audio.Voice.Play("unitexam.seg/audio/voice/vboss01030.ogg", false);
            _isNeedBreath = true;
            var tranform = _view.AgainBtn.transform;
            _breathScaleT?.Kill();
            tranform.localScale = Vector3.one;
            _breathScaleT = DOTween.Sequence()
                .Append(tranform.DOScale(1.1f, 0.5f).SetEase(Ease.Linear))
                .Append(tranform.DOScale(1f, 0.5f).SetEase(Ease.Linear))
                .SetUpdate(true)
                .SetLoops(-1)
                .SetLink(_view.AgainBtn);
        }
    }
}
