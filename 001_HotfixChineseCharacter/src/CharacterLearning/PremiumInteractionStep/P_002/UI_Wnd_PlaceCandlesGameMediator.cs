/*
 * Drives a choose-the-right-card step. The two notices listed in ListenNotices either slide both
 * cards up or start the tip loop. Tapping FourCard shakes and shrinks it, then restarts the tips.
 * Tapping ThreeCard sets _isFinish and runs a timed sequence of audio and tweens that ends by
 * sending further notices. The repeating tips pulse ThreeCard and play a voice line. They are
 * cancelled on every accepted tap and on removal, and _isFinish stops them from starting again.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class UI_Wnd_PlaceCandlesGameMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_PlaceCandlesGameMediator";
        public ISObject RefSObject { get; private set; }
        private readonly UI_Wnd_PlaceCandlesGameView _view;

        /// <summary>
        /// Time of the last accepted tap, used for the 0.5 second debounce in OnDown.
        /// </summary>
        private float _lastClickTime;

        /// <summary>
        /// Set once FourCard has been shrunk by a tap, so ShowThreeCandles does not animate it a
        /// second time.
        /// </summary>
        private bool _isFourCardHide;
        private bool _isFinish;
        /// <summary>
        /// Resting anchored Y of both cards. OnRegistered parks them 700 units lower, at -988.
        /// </summary>
        private float _enterY = -288;
        private Tween _hintTween;
        private string _tipAudioName = "p_002_game.seg/audio/voice/vhzjq04048.ogg";
        /// <summary>
        /// Replaced on each StartGestureTip call and passed to CancelInvokeRepeating on cancel.
        /// </summary>
        private List<ITimeHandler> _audioTipITHandler = new List<ITimeHandler>();
        private List<ITimeHandler> _tipInvokes = new();
        private Vector3 _oriScale = Vector3.one;
        public UI_Wnd_PlaceCandlesGameMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_PlaceCandlesGameView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "placecandlesgamecmds_show_character_cards",
                "placecandlesgamecmds_start_guide"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "placecandlesgamecmds_show_character_cards")
                ShowCards();
            else if (name == "placecandlesgamecmds_start_guide")
                StartGestureTip(5, 7);
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            RefSObject = new SObjectInternal();
            // Cards start below their resting Y at x -495 and 495 and stay there until ShowCards
            // slides them in.
            _view.ThreeCard.anchoredPosition = new Vector2(-495, _enterY - 700);
            _view.FourCard.anchoredPosition = new Vector2(495, _enterY - 700);
        }

        private void ShowCards()
        {
            Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04012.ogg", Token);
            SetupCardAnimation(_view.ThreeCard);
            SetupCardAnimation(_view.FourCard);
        }

        private void SetupCardAnimation(RectTransform card)
        {
            card.localScale = Vector3.one;
            // OutBack overshoots slightly before settling at _enterY, which takes 0.4 seconds.
            card.DOAnchorPosY(_enterY, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // The tap handler is attached only after the slide ends, so a card cannot be
                // picked while it is still moving.
                card.gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown).SetUpdatePositionState(false);
            }).SetLink(card.gameObject);
        }

        private void OnDown(DragEvent2D dragEvent2D)
        {
            // A tap within 0.5 seconds of the last accepted one is ignored entirely, so it does
            // not cancel tips either.
            if (Time.time - _lastClickTime < 0.5f) return;
            _lastClickTime = Time.time;
            // Cancelling comes before the _isFinish check, so taps after the finish still stop any
            // running tip.
            CancelGestureTip();
            if (_isFinish) return;
            if (dragEvent2D.transform == _view.ThreeCard)
                ShowThreeCandles().Forget();
            if (dragEvent2D.transform == _view.FourCard)
            {
                DispearCard(_view.FourCard, true);
                _isFourCardHide = true;
            }
        }

        /// <summary>
        /// Runs only for the correct card. Each await is followed by a Destroyed check so that no
        /// tween or notice fires after the mediator is gone.
        /// </summary>
        private async UniTaskVoid ShowThreeCandles()
        {
            if (!_isFourCardHide)
            {
                DispearCard(_view.FourCard);
            }

            // Set before the first await, so later taps return early. It is also already true when
            // the FourCard shrink callback runs, so the tips do not restart.
            _isFinish = true;
            await Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04010.ogg", Token);
            _view.EffectPlayer.Play("选择正确选项特效");

            _view.ThreeCard.localScale = Vector3.one;
            var bodyPanel = _view.ThreeCard.transform.Find("底板");
            var candles = _view.ThreeCard.transform.Find("三根蜡烛").GetComponent<RectTransform>();
            var number = _view.ThreeCard.transform.Find("三").GetRectTransform();

            bodyPanel.GetComponent<Image>()
                    .DOFade(0f,0.2f)
                    .SetDelay(0.2f)
                    .SetLink(bodyPanel.gameObject);
            // Waits exactly as long as the voice clip that Play returns.
            await UniTask.DelaySeconds(Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04049.ogg").Length,cancellationToken: Token);

            if (Destroyed) return;
            candles.DOAnchorPosX(-11, 0.5f).SetEase(Ease.Linear).OnComplete(()=>
            {
                candles.gameObject.SetActive(false);
                AppCore.Facade.SendNotification("placecandlesgamecmds_show_scene_candles");
            }).
                SetLink(candles.gameObject);
            number.DOAnchorPosX(-13, 0.5f).SetEase(Ease.Linear).SetLink(number.gameObject);
            number.DOScale(1.5f, 0.5f).SetEase(Ease.Linear).SetLink(number.gameObject);

            // 0.6 seconds covers the 0.5 second move and scale tweens above.
            await UniTask.DelaySeconds(0.6f, cancellationToken: Token);
            if (Destroyed) return;
            Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04060.ogg");

            var numberImage = number.GetComponent<Image>();
            // Blinks the number twice: 0.3 + 0.7 + 0.5 + 0.3 + 0.7 = 2.5 seconds in total.
            DOTween.Sequence().
                Append(numberImage.DOFade(0f, 0.3f)).
                Append(numberImage.DOFade(1f, 0.7f)).
                AppendInterval(0.5f).
                Append(numberImage.DOFade(0f, 0.3f)).
                Append(numberImage.DOFade(1f, 0.7f)).SetLink(number.gameObject);

            // The 2.8 second wait leaves 0.3 seconds after the 2.5 second blink sequence.
            await UniTask.DelaySeconds(2.8f,cancellationToken: Token);

            if (Destroyed) return;
            numberImage.DOFade(0f,0.5f).SetLink(numberImage.gameObject);
            await UniTask.DelaySeconds(0.5f, cancellationToken: Token);

            if (Destroyed) return;
            SendNotification("placecandlesgamecmds_start_fly_candles_to_cake");
        }

        /// <summary>
        /// With isShark set, the card rotates +10, -20, +20 and -10 degrees, a net of zero over
        /// 0.36 seconds. In every case it then scales to zero over 0.3 seconds.
        /// </summary>
        private void DispearCard(RectTransform card, bool isShark = false, System.Action callBack = null)
        {
            Sequence sequence = DOTween.Sequence();
            if (isShark)
            {
                sequence.AppendCallback(() =>
                {
                    Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04062.ogg");
                    Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg");
                }).Append(card.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.06f).SetEase(Ease.Linear)).
                          Append(card.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.12f).SetEase(Ease.Linear)).
                          Append(card.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.12f).SetEase(Ease.Linear)).
                Append(card.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.06f).SetEase(Ease.Linear));
            }

            sequence.Append(card.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear)).AppendCallback(() =>
            {
                // Restarts the tip loop after a wrong pick unless the correct card has already
                // been chosen.
                if (!_isFinish) StartGestureTip(5, 7);
                callBack?.Invoke();
            }).SetLink(card.gameObject);
        }

        /// <summary>
        /// Does nothing once finished. Otherwise it cancels any current timers first, so only one
        /// pulse timer and one voice timer are active at a time.
        /// </summary>
        public void StartGestureTip(float startTime = 5, float interval = 7)
        {
            if (_isFinish) return;
            CancelGestureTip();
            _tipInvokes =
                ChineseCharacterUtility.InvokeRepeating(RefSObject, StartClickGuide, startTime, interval);
            _audioTipITHandler =
                ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipVoice, startTime, interval);
        }

        /// <summary>
        /// Safe to call repeatedly: it kills the pulse tween, stops the tip voice and cancels both
        /// timer lists.
        /// </summary>
        public void CancelGestureTip()
        {
            _hintTween.Kill();
            _hintTween = null;

            // After the finish, ThreeCard's scale belongs to the completion animation and is left
            // alone.
            if (_view.ThreeCard != null && !_isFinish)
                _view.ThreeCard.localScale = Vector3.one;

            var curVoice = Audio.Voice.GetInfo(_tipAudioName);
            curVoice?.Stop();

            ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
            ChineseCharacterUtility.CancelInvokeRepeating(_audioTipITHandler);
        }

        /// <summary>
        /// Two pulses to 1.1 times _oriScale and back, each with a sound. The whole tween lasts 1.1
        /// seconds and is kept in _hintTween so CancelGestureTip can kill it.
        /// </summary>
        private void StartClickGuide()
        {
            var targetScale = _oriScale * 1.1f;
            _hintTween = DOTween.Sequence()
                .AppendCallback(() => { Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04008.ogg", Token); })
                .Append(_view.ThreeCard.transform.DOScale(targetScale, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(_view.ThreeCard.transform.DOScale(_oriScale, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .AppendCallback(() => { Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04008.ogg", Token); })
                .Append(_view.ThreeCard.transform.DOScale(targetScale, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(_view.ThreeCard.transform.DOScale(_oriScale, 0.2f).SetEase(Ease.Linear))
                .SetLink(_view.ThreeCard.gameObject);
        }

        private void PlayTipVoice()
        {
            var info = Audio.Voice.GetInfo(_tipAudioName);
            // Skips a new play while the previous tip voice is still sounding, so repeats never
            // overlap.
            if (info != null && info.IsPlaying) return;
            Audio.Voice.Play(_tipAudioName);
        }

        protected override void OnRemoved()
        {
            // Stops the timers and the tip voice before the base removal runs.
            CancelGestureTip();
            base.OnRemoved();
        }
    }
}
