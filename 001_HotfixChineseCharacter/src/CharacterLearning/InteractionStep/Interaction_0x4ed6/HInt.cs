/*
 * Shakes a transform to draw attention. HintOnce plays a single tween: lift 0.2 units, wiggle
 * about the chosen axis, hold, then drop back. StartHint builds a looping sequence once and then
 * reuses it. Each loop waits hintInterval, calls the hint callback, wiggles, and calls the
 * stop-hint callback. StartHint rewinds and plays the loop; StopHint rewinds it and leaves it
 * paused.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class HInt : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set to this widget's own transform in InitFinder; StartHint does nothing while it is
        /// null.
        /// </summary>
        public Transform HintTrans { get; private set; }
        /// <summary>
        /// Seconds of stillness at the start of each StartHint loop. It is read only when the
        /// sequence is first built, so later changes have no effect.
        /// </summary>
        public float hintInterval = 5.0f;
        private Tween _hintTween = null;

        public bool isPlayAudio = true;
        /// <summary>
        /// X and Y select the right or up axis; any other value, including Z, rotates about
        /// forward.
        /// </summary>
        public AxisConstraint axis = AxisConstraint.Z;


        private Action _hintCallback;
        private Action _stopHintCallback;

        public void HintOnce()
        {
            var rotateDir = Vector3.zero;
            switch (axis)
            {
                case AxisConstraint.X:rotateDir = Vector3.right;break;
                case AxisConstraint.Y:rotateDir = Vector3.up;break;
                default:rotateDir = Vector3.forward;break;
            }
            
            // The rotations (+5, -10, +10, -5 degrees) and the moves each sum to zero, so a
            // finished shake ends where it began, and blendable tweens let it stack with other
            // tweens on the transform. The whole shake takes 1.26 seconds.
            DOTween.Sequence().SetLink(gameObject)
                .Append(HintTrans.DOBlendableLocalMoveBy(Vector3.up * .2f,.2f).SetLink(gameObject))
                .AppendCallback(() =>
                {
                    
                }).Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * 5f, .06f).SetLink(gameObject)
                    .SetEase(Ease.Linear))
                .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * -10f, .12f).SetLink(gameObject)
                    .SetEase(Ease.Linear))
                .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * 10f, .12f).SetLink(gameObject)
                    .SetEase(Ease.Linear))
                .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * -5f, .06f).SetLink(gameObject)
                    .SetEase(Ease.Linear))
                .AppendInterval(.5f)
                .Append(HintTrans.DOBlendableLocalMoveBy(Vector3.up * -.2f,.2f).SetLink(gameObject));
        }

        public void StartHint()
        {
            if (null == HintTrans)
            {
                return;
            }

            // An inactive object gets no hint, and no sequence is built.
            if (!HintTrans.gameObject.activeInHierarchy)
            {
                return;
            }

            // Built only once; SetAutoKill(false) keeps the sequence alive through pause and
            // rewind so later calls can reuse it.
            if (null == _hintTween)
            {
                var rotateDir = Vector3.zero;
                switch (axis)
                {
                    case AxisConstraint.X:rotateDir = Vector3.right;break;
                    case AxisConstraint.Y:rotateDir = Vector3.up;break;
                    default:rotateDir = Vector3.forward;break;
                }
                var sequence = DOTween.Sequence().SetLink(gameObject);
                // Each loop is 5 seconds of waiting by default, then 0.36 seconds of wiggle that
                // nets zero (+10, -20, +20, -10 degrees).
                sequence.AppendInterval(hintInterval)
                    .AppendCallback(()=>{_hintCallback?.Invoke();})
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * 10f, .06f).SetLink(gameObject)
                        .SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * -20f, .12f).SetLink(gameObject)
                        .SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * 20f, .12f).SetLink(gameObject)
                        .SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateDir * -10f, .06f).SetLink(gameObject)
                        .SetEase(Ease.Linear))
                    .AppendCallback(()=>{_stopHintCallback?.Invoke();})
                    .SetLoops(-1)
                    .SetAutoKill(false);
                _hintTween = sequence;  
            }
            _hintTween.Pause();
            // Goto(0, true) rewinds and plays, so the interval restarts from zero on every call.
            _hintTween.Goto(0, true);
        }

        public void StopHint()
        {
            if (null != _hintTween)
            {
                _hintTween.Pause();
                // Rewinds without playing, so the next StartHint begins again with the full
                // interval.
                _hintTween.Goto(0,false);
            }
        }
        
        

        protected HInt(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HintTrans = transform;
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
