/*
 * Plays six reusable DOTween effects on target transforms: a back-and-forth shake, a squash
 * bounce, a shorter shake, an elastic pop-in, a stepped pop-in and a drop into place. Each effect
 * follows one pattern. Its start method builds a sequence with auto-kill off on first use, then
 * rewinds it to 0 and plays it. Its Stop method rewinds it to 0 and leaves it paused, and its
 * Reset method kills it and clears the field so the next start rebuilds it. Durations, angles,
 * loop counts and target values are read only while a sequence is built, so edits to them take
 * effect after the matching Reset. OnDisable stops and resets all six.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class DragShakeTipHint : BaseWidgetWithSObject
    {
        public Transform HintTrans { get; private set; }
        public Transform DuangTrans { get; private set; }
        public Transform LRCTrans { get; private set; }
        public Transform OEDuangTrans { get; private set; }
        public Transform OurOEDuangTrans { get; private set; }
        public Transform PutDownTrans { get; private set; }

        [Header("/////（左右左中）抖动参数(通用)/////")]
        public float hintRotate = 10f;
        /// <summary>
        /// Base step time: the four moves take 1, 2, 2 and 1 steps, so 0.06 gives 0.36 s per loop
        /// and 0.72 s for a shakeNum of 2.
        /// </summary>
        public float hintTime = 0.06f;
        public int shakeNum = 2;
        public bool isPlayAudio = true;
        public AxisConstraint axis = AxisConstraint.Z;

        [Header("/////Duang一下参数/////")]
        public Vector3 duangScaleVec = new Vector3(1.25f, 0.9f, 1);
        public Vector3 duangLastScaleVec = new Vector3(1, 1, 1);
        /// <summary>
        /// The squash takes duangTime and the settle takes twice that, so 0.15 gives 0.45 s in all.
        /// </summary>
        public float duangTime = 0.15f;

        [Header("/////左右中抖动参数/////")]
        public float hintLRCRotate = 10f;
        public float hintLRCTime = 0.06f;
        public int lRCShakeNum = 2;
        public bool isLRCPlayAudio = true;
        public AxisConstraint lRCAxis = AxisConstraint.Z;

        [Header("/////OutElasticDuang一下参数/////")]
        public Vector3 oEDuangOriScaleVec = new Vector3(0, 0, 0);
        public Vector3 oEDuangScaleVec = new Vector3(1, 1, 1);
        public float oEDuangTime = 0.5f;

        [Header("/////OurOutElasticDuang一下参数/////")]
        public Vector3 ourOEDuangOriScaleVec = new Vector3(0, 0, 0);
        public Vector3 ourOEDuangScaleVec = new Vector3(1, 1, 1);
        /// <summary>
        /// Multipliers on ourOEDuangScaleVec for the overshoot steps; the third step uses
        /// plusMulScale minus 0.15.
        /// </summary>
        public float plusMulScale = 1.2f;
        public float reduceMulScale = 0.85f;
        /// <summary>
        /// Split into fifths: three steps of one fifth each and a final OutBack step of two fifths,
        /// so 0.5 gives 0.1, 0.1, 0.1 and 0.2 s.
        /// </summary>
        public float ourOEDuangTime = 0.5f;

        [Header("///// 放置效果参数/////")]
        public Vector3 putDownEulerAngleVec = new Vector3(0, 0, 0);
        public Vector3 putDownPosVec = new Vector3(0, 0.5f, 0);
        public Vector3 putDownLastPosVec = new Vector3(0, 0, 0);
        public Vector3 putDownLastScaleVec = new Vector3(1, 1, 1);
        public float putDownTime = 0.1f;

        /// <summary>
        /// Sequences are cached with auto-kill off so they survive completion and can be rewound
        /// and replayed; null means a sequence is not built yet or was killed by a Reset method.
        /// </summary>
        private Tween _hintTween;
        /// <summary>
        /// These callback fields are read when the sequence reaches them, so a newer value replaces
        /// an older one without a rebuild.
        /// </summary>
        private Action _hintCallback;
        private Action _stopHintCallback;
        private Tween _duangTween;
        private TweenCallback _duangCallback;
        private Tween _hintLRCTween;
        private Sequence _oeDuangTween;
        private Sequence _ourOEDuangTween;
        private TweenCallback _ourOEDuangCallback;
        private Tween _putDownTween;

        protected DragShakeTipHint(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Only Initialize assigns these six targets, falling back to this widget's own
            // transform whenever one is null.
            if (HintTrans == null) HintTrans = transform;
            if (DuangTrans == null) DuangTrans = transform;
            if (LRCTrans == null) LRCTrans = transform;
            if (OEDuangTrans == null) OEDuangTrans = transform;
            if (OurOEDuangTrans == null) OurOEDuangTrans = transform;
            if (PutDownTrans == null) PutDownTrans = transform;
        }

        /// <summary>
        /// The sequence invokes these at the start and end of each loop, so they bracket every
        /// shake.
        /// </summary>
        public void SetHintCallback(Action hintCallback, Action stopHintCallback)
        {
            _hintCallback = hintCallback;
            _stopHintCallback = stopHintCallback;
        }
        public void HintOnce()
        {
            Vector3 v = Vector3.zero;
            // Only X and Y pick their own axis; Z and every other value rotate around forward.
            switch (axis)
            {
                case AxisConstraint.X:
                    v = Vector3.right;
                    break;
                case AxisConstraint.Y:
                    v = Vector3.up;
                    break;
                default:
                    v = Vector3.forward;
                    break;
            }

            // Built once: later calls reuse this sequence even if axis, hintRotate, hintTime or
            // shakeNum have changed, until ResetHint clears it.
            if (_hintTween == null)
            {
                // The relative, blendable rotations sum to zero (r - 2r + 2r - r), so each loop
                // returns the target to its starting angle and can combine with other blendable
                // rotations on it.
                _hintTween = DOTween.Sequence().SetLink(gameObject)
                    .AppendCallback(() =>
                    {
                        _hintCallback?.Invoke();
                    })
                    .Append(HintTrans.DOBlendableLocalRotateBy(v * hintRotate, hintTime, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(HintTrans.DOBlendableLocalRotateBy(v * -hintRotate * 2, hintTime * 2, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(HintTrans.DOBlendableLocalRotateBy(v * hintRotate * 2, hintTime * 2, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(HintTrans.DOBlendableLocalRotateBy(v * -hintRotate, hintTime, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .AppendCallback(() =>
                    {
                        _stopHintCallback?.Invoke();
                    })
                    .SetLoops(shakeNum).SetAutoKill(false);
            }

            // Pause and then Goto(0, true) rewind to the start and play, so a call in the middle
            // of a shake restarts it instead of stacking a second one.
            _hintTween.Pause();
            _hintTween.Goto(0, true);
        }
        public void StopHint()
        {
            if (_hintTween != null)
            {
                _hintTween.Pause();
                // Goto with false snaps back to the start and stays paused, which undoes any
                // partial rotation.
                _hintTween.Goto(0, false);
            }
        }
        public void ResetHint()
        {
            if (_hintTween != null)
            {
                // Kill(false) ends the sequence without jumping to its end; clearing the field
                // lets HintOnce rebuild with the current parameters.
                _hintTween.Kill(false);
                _hintTween = null;
            }
        }
        public void SetDuangMethod(TweenCallback callback = null)
        {
            _duangCallback = callback;
            if (_duangTween == null)
            {
                // The callback is read when the tween reaches it, so each call's callback runs.
                _duangTween = DOTween.Sequence()
                    .SetLink(gameObject)
                    .Append(DuangTrans.DOScale(duangScaleVec, duangTime).SetLink(gameObject).SetEase(Ease.OutQuad))
                    .Append(DuangTrans.DOScale(duangLastScaleVec, duangTime * 2).SetLink(gameObject).SetEase(Ease.OutBack))
                    .SetAutoKill(false).AppendCallback(() =>
                    {
                        _duangCallback?.Invoke();
                    });
            }
            // As in HintOnce, a call in the middle of a bounce restarts it; the restart begins
            // from the scale the target had when the squash first ran, because the tween keeps
            // that start value.
            _duangTween.Pause();
            _duangTween.Goto(0, true);
        }
        public void StopDuangMethod()
        {
            if (_duangTween != null)
            {
                _duangTween.Pause();
                _duangTween.Goto(0, false);
            }
        }
        public void ResetDuangHint()
        {
            if (_duangTween != null)
            {
                _duangTween.Kill(false);
                _duangTween = null;
            }
        }

        public void LRCShake()
        {
            Vector3 v = Vector3.zero;
            switch (lRCAxis)
            {
                case AxisConstraint.X:
                    v = Vector3.right;
                    break;
                case AxisConstraint.Y:
                    v = Vector3.up;
                    break;
                default:
                    v = Vector3.forward;
                    break;
            }

            if (_hintLRCTween == null)
            {
                // Same build-once pattern as HintOnce, with three moves that also sum to zero.
                _hintLRCTween = DOTween.Sequence().SetLink(gameObject)
                    .AppendCallback(() =>
                    {
                    })
                    .Append(LRCTrans.DOBlendableLocalRotateBy(v * hintLRCRotate, hintLRCTime, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(LRCTrans.DOBlendableLocalRotateBy(v * -hintLRCRotate * 2, hintLRCTime * 2, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(LRCTrans.DOBlendableLocalRotateBy(v * hintLRCRotate, hintLRCTime, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                    .SetLoops(lRCShakeNum).SetAutoKill(false);
            }

            _hintLRCTween.Pause();
            _hintLRCTween.Goto(0, true);
        }

        public void StopLRCHint()
        {
            if (_hintLRCTween != null)
            {
                _hintLRCTween.Pause();
                _hintLRCTween.Goto(0, false);
            }
        }
        public void ResetLRCHint()
        {
            if (_hintLRCTween != null)
            {
                _hintLRCTween.Kill(false);
                _hintLRCTween = null;
            }
        }

        public void SetOutElasticDuangMethod(TweenCallback callback = null)
        {
            // The callback argument is captured only when the sequence is built, so callbacks
            // passed later are not used until ResetOEDuangHint clears it.
            if (_oeDuangTween == null)
            {
                _oeDuangTween = DOTween.Sequence()
                    .SetLink(gameObject);
                // Setting the scale before the tween first runs makes oEDuangOriScaleVec its start
                // value, which Goto(0) returns to on every replay.
                OEDuangTrans.localScale = oEDuangOriScaleVec;
                _oeDuangTween.Append(OEDuangTrans.DOScale(oEDuangScaleVec, oEDuangTime).SetLink(gameObject).SetEase(Ease.OutElastic))
                    .AppendCallback(() =>
                    {
                        callback?.Invoke();
                    }).SetAutoKill(false);
            }
            _oeDuangTween.Pause();
            _oeDuangTween.Goto(0, true);
        }
        public void StopOEDuangHint()
        {
            if (_oeDuangTween != null)
            {
                _oeDuangTween.Pause();
                _oeDuangTween.Goto(0, false);
                // Rewinding leaves the start scale, which is zero by default, so the end scale is
                // set next to leave the target fully shown.
                OEDuangTrans.localScale = oEDuangScaleVec;
            }
        }
        public void ResetOEDuangHint()
        {
            if (_oeDuangTween != null)
            {
                _oeDuangTween.Kill(false);
                _oeDuangTween = null;
            }
        }

        public void SetOurOutElasticDuangMethod(TweenCallback callback = null)
        {
            // Stored in a field that is read when the sequence reaches it, so each call's callback
            // is the one that runs, unlike in SetOutElasticDuangMethod.
            _ourOEDuangCallback = callback;
            if (_ourOEDuangTween == null)
            {
                _ourOEDuangTween = DOTween.Sequence().SetLink(gameObject);
                // As in the elastic pop-in, this sets the start value that each rewind returns to.
                OurOEDuangTrans.localScale = ourOEDuangOriScaleVec;
                // With the defaults the scale goes to 1.2, then 0.85, then 1.05 (1.2 - 0.15) times
                // the end scale, and settles at 1.
                _ourOEDuangTween.Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec * plusMulScale, ourOEDuangTime / 5).SetLink(gameObject).SetEase(Ease.Linear))
                    .Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec * reduceMulScale, ourOEDuangTime / 5).SetLink(gameObject).SetEase(Ease.Linear))
                    .Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec * (plusMulScale + -0.15f), ourOEDuangTime / 5).SetLink(gameObject).SetEase(Ease.Linear))
                    .Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec, ourOEDuangTime / 5 * 2).SetLink(gameObject).SetEase(Ease.OutBack))
                    .AppendCallback(() =>
                    {
                        _ourOEDuangCallback?.Invoke();
                    }).SetAutoKill(false);
            }
            _ourOEDuangTween.Pause();
            _ourOEDuangTween.Goto(0, true);
        }
        public void StopOurOEDuangHint()
        {
            if (_ourOEDuangTween != null)
            {
                _ourOEDuangTween.Pause();
                _ourOEDuangTween.Goto(0, false);
                // Leaves the target at its final scale rather than the rewound start scale.
                OurOEDuangTrans.localScale = ourOEDuangScaleVec;
            }
        }
        public void ResetOurOEDuangHint()
        {
            if (_ourOEDuangTween != null)
            {
                _ourOEDuangTween.Kill(false);
                _ourOEDuangTween = null;
            }
        }

        public void SetPutDownMethod(TweenCallback callback = null)
        {
            // Runs on every call, before the tween starts, so the target snaps to this angle and
            // raised position (0.5 up by default) before dropping.
            PutDownTrans.localEulerAngles = putDownEulerAngleVec;
            PutDownTrans.localPosition = putDownPosVec;

            if (_putDownTween == null)
            {
                _putDownTween = DOTween.Sequence()
                    .SetLink(gameObject)
                    .Append(PutDownTrans.DOLocalMove(putDownLastPosVec, putDownTime).SetLink(gameObject).SetEase(Ease.InQuad))
                    .Join(PutDownTrans.DOScale(putDownLastScaleVec, putDownTime).SetLink(gameObject).SetEase(Ease.OutBack))
                    .SetAutoKill(false).AppendCallback(() =>
                    {
                        // This is the first call's callback, captured when the sequence was built.
                        callback?.Invoke();
                    });
            }
            _putDownTween.Pause();
            _putDownTween.Goto(0, true);
        }
        public void StopPutDownMethod()
        {
            if (_putDownTween != null)
            {
                _putDownTween.Pause();
                _putDownTween.Goto(0, false);
            }
        }
        public void ResetPutDownHint()
        {
            if (_putDownTween != null)
            {
                _putDownTween.Kill(false);
                _putDownTween = null;
            }
        }

        /// <summary>
        /// Each effect is stopped before it is reset, so its target returns to its start, or to the
        /// end scale for the two pop-ins, before the kill; the cleared fields make the next use
        /// rebuild.
        /// </summary>
        private void OnDisable()
        {
            StopHint();
            ResetHint();
            StopDuangMethod();
            ResetDuangHint();
            StopLRCHint();
            ResetLRCHint();
            StopOEDuangHint();
            ResetOEDuangHint();
            StopOurOEDuangHint();
            ResetOurOEDuangHint();
            StopPutDownMethod();
            ResetPutDownHint();
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
