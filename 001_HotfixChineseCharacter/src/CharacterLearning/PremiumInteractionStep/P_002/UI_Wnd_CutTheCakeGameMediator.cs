/*
 * Runs a two-card choice game. A notice slides both cards up and only then makes them tappable.
 * Tapping the three card plays a sound and an effect, hides the other card, shrinks the chosen
 * card and sends the cut-the-cake notification. Tapping the four card shakes and shrinks it, then
 * restarts the hints. Two repeating timers drive the hints, a pulse on the three card and a tip
 * voice, and any tap or removal cancels them. The flags _isThreeChosen, _isFourCardHide and
 * _isFinish are shared between the tap handler and the animation callbacks.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main.Effects;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class UI_Wnd_CutTheCakeGameMediator: ViewMediator
    {
        public const string NAME = "UI_Wnd_CutTheCakeGameMediator";
        /// <summary>
        /// Cast with "as", so it is null if the component is another type, and later members
        /// dereference it.
        /// </summary>
        private readonly UI_Wnd_CutTheCakeGameView _view;
        
        public ISObject RefSObject { get; private set; }
        
        /// <summary>
        /// Time of the last tap that passed the 0.5 s debounce in OnDown.
        /// </summary>
        private float _lastClickTime = 0f;
        
        /// <summary>
        /// Both lists are replaced by each StartGestureTip call and cancelled together in
        /// CancelGestureTip.
        /// </summary>
        private List<ITimeHandler> _audioTipITHandler = new List<ITimeHandler>();
        private List<ITimeHandler> _tipInvokes = new List<ITimeHandler>();
        
        /// <summary>
        /// Set when a tap on the four card shrinks it, so ShowThreeCandles does not shrink it a
        /// second time.
        /// </summary>
        private bool _isFourCardHide = false;
        /// <summary>
        /// Once true, taps do nothing beyond cancelling hints, and the hints no longer restart.
        /// </summary>
        private bool _isFinish = false;
        private bool _isThreeChosen = false;
        private Tween _hintTween;
        /// <summary>
        /// Final card Y. OnRegistered starts the cards 700 lower, at -288 - 700 = -988.
        /// </summary>
        private float _enterY = -288;
        private string _tipAudioName = "p_002_game.seg/audio/voice/vhzjq04050.ogg";
        /// <summary>
        /// Rest scale for the hint pulse, which grows the card to 1.1 times this.
        /// </summary>
        private Vector3 _oriScale = Vector3.one;
        
        public UI_Wnd_CutTheCakeGameMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CutTheCakeGameView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "cutthecakegamecmds_show_character_cards",
                "cutthecakegamecmds_start_guide",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "cutthecakegamecmds_show_character_cards":
                    ShowCards();
                    break;
                case "cutthecakegamecmds_start_guide":
                    StartGestureTip();
                    break;
            }
        }
        
        public override void OnInitData() {}
        public override void OnInitWidget() {}

        protected override void OnRegistered()
        {
            // Owner passed to InvokeRepeating, so hints can only start after registration.
            RefSObject = new SObjectInternal();
            _view.ThreeCard.anchoredPosition = new Vector2(-495, _enterY - 700);
            _view.FourCard.anchoredPosition = new Vector2(495, _enterY - 700);
        }

        private void ShowCards()
        {
            Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04012.ogg", Token, false);
            SetupCardAnimation(_view.ThreeCard);
            SetupCardAnimation(_view.FourCard);
        }

        private void SetupCardAnimation(RectTransform card)
        {
            // Resets the scale, since a hidden card may have been shrunk to zero.
            card.localScale = Vector3.one;
            card.DOAnchorPosY(_enterY, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // Hooks taps only after the slide-in completes, so a card cannot be chosen while
                // it moves.
                card.gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown).SetUpdatePositionState(false);
            }).SetLink(card.gameObject);
        }

        private void OnDown(DragEvent2D dragEvent2D)
        {
            // Example: an accepted tap at 3.0 s means a tap at 3.3 s is ignored and one at 3.6 s
            // is handled.
            if (Time.time - _lastClickTime < 0.5f) return;
            _lastClickTime = Time.time;
            // Runs before the _isFinish check, so even late taps stop any pending hint.
            CancelGestureTip();
            if (_isFinish) return;

            if(dragEvent2D.transform == _view.ThreeCard)
            {
                // ShowThreeCandles only sets _isFinish after its first await, so this flag blocks
                // a second start during that sound.
                if (_isThreeChosen) return;
                _isThreeChosen = true;
                ShowThreeCandles().Forget();
            }
            if(dragEvent2D.transform == _view.FourCard)
            {
                DispearCard(_view.FourCard, true);
                _isFourCardHide = true;
            }
        }

        private async UniTaskVoid ShowThreeCandles()
        {
            // The sound is awaited before the effect, and the four card can still be tapped while
            // it plays.
            await Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04010.ogg", Token, false);
            _view.EffectPlayer.Play("选择正确选项特效");
            _view.ThreeCard.localScale = Vector3.one;
            _isFinish = true;
            Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04051.ogg", false);

            // The four card gets a plain shrink with no shake here, unless a tap already shrank
            // it.
            if (!_isFourCardHide)
            {
                DispearCard(_view.FourCard);
            }

            // Waits 0.65 s, then spends 0.6 s shrinking the card to zero while it jumps once, with
            // power 200, to (-36, 0). That is 1.25 s in all.
            DOTween.Sequence()
            .AppendInterval(0.65f)
            .Append(_view.ThreeCard.DOScale(0, 0.6f).SetEase(Ease.Linear)).Join(_view.ThreeCard.DOJumpAnchorPos(new Vector2(-36, 0), 200, 1, 0.6f))
            .SetLink(_view.ThreeCard.gameObject);

            // The notification follows 1.1 s after the sequence starts, while the last 0.15 s of
            // the shrink is still running.
            await UniTask.DelaySeconds(1.1f, false, PlayerLoopTiming.Update, Token);

            // Stops the notification if the mediator was removed during the delay.
            if (Destroyed) return;
            SendNotification("cutthecakegamecmds_cut_the_cake");
        }

        /// <summary>
        /// With isShark, the rotations +10, -20, +20 and -10 total zero, so the card returns to its
        /// starting angle after 0.36 s. The card then scales to zero over 0.3 s.
        /// </summary>
        private void DispearCard(RectTransform card, bool isShark = false, System.Action callBack = null)
        {
            var seq = DOTween.Sequence();
            if (isShark)
            {
                seq.AppendCallback(() => 
                {
                    Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04062.ogg", false);
                    Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg", false);
                }).Append(card.DOBlendableLocalRotateBy((Vector3.forward) * 10, 0.06f).SetEase(Ease.Linear))
                    .Append(card.DOBlendableLocalRotateBy((Vector3.forward) * -20, 0.12f).SetEase(Ease.Linear))
                    .Append(card.DOBlendableLocalRotateBy((Vector3.forward) * 20, 0.12f).SetEase(Ease.Linear))
                    .Append(card.DOBlendableLocalRotateBy((Vector3.forward) * -10, 0.06f).SetEase(Ease.Linear));
            }
            seq.Append(card.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear)).AppendCallback(() =>
            {
                // Called from ShowThreeCandles, _isFinish is already true, so no hints restart
                // there.
                if (!_isFinish) StartGestureTip();
                callBack?.Invoke();
            }).SetLink(card.gameObject);
        }

        /// <summary>
        /// Cancelling first keeps at most one pair of timers alive. Both timers share the same
        /// start and interval, so each cycle pulses the card and plays the voice together.
        /// </summary>
        public void StartGestureTip(float startTime = 5, float interval = 7)
        {
            if(_isFinish) return;
            CancelGestureTip();
            _tipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, StartClickGuide, startTime, interval, 0f);
            _audioTipITHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipVoice, startTime, interval, 0f);
        }

        public void CancelGestureTip()
        {
            _hintTween?.Kill();
            _hintTween = null;
            if (!_isFinish)
            {
                // Killing a pulse mid-way can leave the card at up to 1.1. It is skipped once
                // finished so the final shrink is not undone.
                _view.ThreeCard.localScale = Vector3.one;
            }
            
            // Stops the tip voice only if one is present.
            if (Audio.Voice.GetInfo(this._tipAudioName) is var info && info != null)
            {
                info.Stop(false, true);
            }
            
            _tipInvokes.CancelInvokeRepeating();
            _audioTipITHandler.CancelInvokeRepeating();
        }

        /// <summary>
        /// Two pulses, each 0.2 s up, 0.1 s hold and 0.2 s down, with a 0.1 s gap and a click at
        /// the start of each: 1.1 s in all.
        /// </summary>
        private void StartClickGuide()
        {
            var oriScale = _oriScale;
            var targetScale = oriScale * 1.1f;
            _hintTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04008.ogg", Token, false);
                })
                .Append(_view.ThreeCard.transform.DOScale(targetScale, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(_view.ThreeCard.transform.DOScale(oriScale, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04008.ogg", Token, false);
                })
                .Append(_view.ThreeCard.transform.DOScale(targetScale, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(_view.ThreeCard.transform.DOScale(oriScale, 0.2f).SetEase(Ease.Linear))
                .SetLink(_view.ThreeCard.gameObject);
        }
        
        /// <summary>
        /// Returns while the tip voice is still playing, so repeats never overlap.
        /// </summary>
        private void PlayTipVoice()
        {
            if (Audio.Voice.GetInfo(this._tipAudioName) is var info && info != null)
            {
                if (info.IsPlaying) return;
            }
            
            Audio.Voice.Play(this._tipAudioName, false);
        }

        protected override void OnRemoved()
        {
            // Timers and the pulse are stopped before the base removal runs.
            CancelGestureTip();
            base.OnRemoved();
        }
    }
}
