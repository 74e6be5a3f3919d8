/*
 * Drives a pair of UI answer options (a right one and a wrong one) plus a dotted outline of the
 * part. ShowPartDotLine stores the two callbacks and shifts both options 2000 units down.
 * ShowOption slides them back to the saved resting Y and only then hooks up their press handlers,
 * each of which fires its callback at most once. RightFeedBack flies each part of the right option
 * onto its dotted-line child and reports each arrival by index. HideWrongOption shrinks the wrong
 * option, with an optional shake first. ShowTip and HideTip start and stop a pulse on the right
 * option as a hint.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class TwoOptionsGroupWidget : BaseWidget
    {
        #region fields

        private float _showPosY;
        private Vector2 _hidePos;

        /// <summary>
        /// Once set, neither flag is cleared in this class, so each callback can fire only once for
        /// this widget.
        /// </summary>
        private bool _isClickWrong;
        private bool _isClickRight;

        private Action _clickRightAction;
        private Action _clickWrongAction;

        /// <summary>
        /// Kept so HideTip can stop the hint pulse.
        /// </summary>
        private Tween _hintTween;

        #endregion

        #region method

        protected override void Initialize()
        {
            base.Initialize();
            // Only the right option's resting Y is saved, and ShowOption moves both options to it,
            // so both must rest at the same height.
            _showPosY = RightOption_RectTransform.anchoredPosition.y;
            _hidePos = new Vector2(0, 2000);
        }

        public void ShowPartDotLine(Action clickRightAction, Action clickWrongAction)
        {
            gameObject.SetActive(true);
            TipDotLine.SetActive(true);
            _clickRightAction = clickRightAction;
            _clickWrongAction = clickWrongAction;
            // Subtracting (0,2000) pushes each option down by that amount; a resting y of 100
            // becomes -1900.
            RightOption_RectTransform.anchoredPosition -= _hidePos;
            WrongOption_RectTransform.anchoredPosition -= _hidePos;
        }

        public void ShowOption()
        {
            Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04012.ogg");
            // Press handlers are attached only when each slide completes, so presses during the
            // slide do nothing.
            ShowOption(RightOption_RectTransform, () => RightOption.OnDown(ClickRight));
            ShowOption(WrongOption_RectTransform, () => WrongOption.OnDown(ClickWrong));
        }

        private void ShowOption(RectTransform option, TweenCallback callback)
        {
            // Stops any tween still running on the option before the new slide starts.
            option.DOKill();
            option.DOAnchorPosY(_showPosY, .5f).SetLink(option.gameObject).OnComplete(callback);
        }

        private void ClickRight()
        {
            if (_isClickRight) { return; }
            _isClickRight = true;
            _clickRightAction?.Invoke();
        }

        private void ClickWrong()
        {
            if (_isClickWrong) { return; }
            _isClickWrong = true;
            _clickWrongAction?.Invoke();
        }

        public void RightFeedBack(float flyToTargetScale, Action<int> callback)
        {
            Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04010.ogg");
            // The right option's base stops taking raycasts, and the wrong option is shrunk
            // without shaking.
            RightOption_RectTransform.Find("底板").GetComponent<Image>().raycastTarget = false;
            HideWrongOption(false);
            for (int i = 0; i < RightOption_RectTransform.Find("零件").transform.childCount; i++)
            {
                PartMoveToLineTarget(i, flyToTargetScale, callback);
            }
        }

        private void PartMoveToLineTarget(int i, float flyToTargetScale, Action<int> callback)
        {
            Transform partTf = RightOption_RectTransform.Find("零件").GetChild(i);
            Transform partLineTf = TipDotLine.transform.GetChild(i);
            // Parts start 0.8 s apart, so part 2 leaves at 1.6 s. The middle waypoint sits 30% of
            // the way to the target and 200 units up, giving an arc.
            float delayTime = i * 0.8f;
            Vector3[] wayPoints = new Vector3[3];
            wayPoints[0] = partTf.transform.position;
            wayPoints[2] = partLineTf.transform.position;
            wayPoints[1] = wayPoints[0] + (wayPoints[2] - wayPoints[0]) * 0.3f + Vector3.up * 200;
            partTf.DOKill();
            partTf.DOScale(flyToTargetScale, 0.5f).SetDelay(delayTime).SetLink(partTf.gameObject);
            partTf.DOPath(wayPoints, 0.5f).SetDelay(delayTime).SetLink(partTf.gameObject).SetEase(Ease.InQuad).OnComplete(() =>
            {
                partTf.gameObject.SetActive(false);
                partLineTf.gameObject.SetActive(false);
                // Index 3 is treated as the last part; when it lands, the whole right option
                // shrinks away.
                if (i == 3)
                {
                    RightOption.transform.DOKill();
                    RightOption.transform.DOScale(0, 0.3f).SetLink(RightOption);
                }

                callback?.Invoke(i);
            });
        }

        public void HideWrongOption(bool isShake, TweenCallback callback = null)
        {
            Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg");
            // Raycasts are turned off first so the wrong option can't be pressed while it shrinks.
            WrongOption_RectTransform.Find("底板").GetComponent<Image>().raycastTarget = false;
            Sequence sequence = DOTween.Sequence();
            if (isShake)
            {
                // The shake is +10, -20, +20, -10 degrees over 0.36 s, ending at the starting
                // rotation before the 0.3 s shrink.
                sequence.Append(WrongOption_RectTransform.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.06f).SetEase(Ease.Linear))
                .Append(WrongOption_RectTransform.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.12f).SetEase(Ease.Linear))
                .Append(WrongOption_RectTransform.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.12f).SetEase(Ease.Linear))
                .Append(WrongOption_RectTransform.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.06f).SetEase(Ease.Linear));

            }
            sequence.Append(WrongOption_RectTransform.DOScale(0, 0.3f)).AppendCallback(() =>
            {
                callback?.Invoke();
            })
            .SetLink(WrongOption);
        }

        public Vector3 GetRightOptionPos()
        {
            // World position, usable as a screen-space target by other code.
            return RightOption.transform.position;
        }

        public void ShowTip()
        {
            Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04008.ogg");
            // Two pulses from 1 to 1.1 and back, with 0.1 s gaps: four 0.2 s scales plus three 0.1
            // s gaps make 1.1 s.
            _hintTween = DOTween.Sequence()
                .Append(RightOption_RectTransform.DOScale(1.1f, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(RightOption_RectTransform.DOScale(1, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(RightOption_RectTransform.DOScale(1.1f, 0.2f).SetEase(Ease.Linear))
                .AppendInterval(0.1f)
                .Append(RightOption_RectTransform.DOScale(1, 0.2f).SetEase(Ease.Linear))
                .SetLink(RightOption);
        }

        public void HideTip()
        {
            // Killing leaves the scale wherever the pulse had reached.
            _hintTween.Kill();
            _hintTween = null;
        }

        #endregion

        #region constructors and destructors

        public TwoOptionsGroupWidget(Transform transform) : base(transform)
        {
        }

        protected TwoOptionsGroupWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        #endregion

        #region properties

        public GameObject TipDotLine { get; private set; }

        public GameObject WrongOption { get; private set; }

        public RectTransform WrongOption_RectTransform { get; private set; }

        public GameObject RightOption { get; private set; }

        public RectTransform RightOption_RectTransform { get; private set; }

        #endregion

        #region protected methods

        protected override void InitFinder()
        {
            base.InitFinder();
            // The dotted outline's children are the landing spots used by index in
            // PartMoveToLineTarget.
            TipDotLine = BaseView.FindObject("虚线", transform);
            WrongOption = BaseView.FindObject(nameof(WrongOption), transform);
            WrongOption_RectTransform = WrongOption.GetComponent<RectTransform>();
            RightOption = BaseView.FindObject(nameof(RightOption), transform);
            RightOption_RectTransform = RightOption.GetComponent<RectTransform>();
        }

        #endregion
    }
}
