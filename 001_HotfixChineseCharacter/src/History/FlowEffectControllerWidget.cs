/*
 * Gives an object a looping idle sway: a DOTween sequence rocks it by the configured rotation one
 * way, then the opposite way, while it bobs down and back. Set the public amounts and duration
 * before NewSequence, which builds the sequence paused. StartFlow, StopFlow and KillFlow all act
 * on the tween NewSequence stores, so NewSequence must run first.
 */
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class FlowEffectControllerWidget : BaseWidget
    {
        /// <summary>
        /// x轴旋转角度
        /// </summary>
        public float rotationAmountX = 1;

        /// <summary>
        /// y轴旋转角度
        /// </summary>
        public float rotationAmountY = 1;

        /// <summary>
        /// z轴旋转角度
        /// </summary>
        public float rotationAmountZ = 1;

        /// <summary>
        /// Downward bob distance in local units, reached at the midpoint of each bob.
        /// </summary>
        public float moveAmount = 0.01f;
        /// <summary>
        /// Length of one out-and-back rotation and of one bob leg. With the default 1.6, each
        /// rotation half is 1.6 s and one full loop is 3.2 s.
        /// </summary>
        public float duration = 1.6f;

        private bool _isRandomFlow;
        private float _halfDuration;
        public void NewSequence(bool isPlayOnAwake, bool isRandomFlow)
        {
            _isRandomFlow = isRandomFlow;
            _halfDuration = duration * 0.5f;
            // The rotation axes are read from the transform as it is posed now; later
            // reorientation does not change the tween. Blendable tweens add to other tweens on the
            // same transform. Each rotation runs out and back with Yoyo, so the pose returns to
            // its start between the two rotations.
            var seq = DOTween.Sequence();
            seq.Append(transform.DOBlendableLocalRotateBy(transform.right * rotationAmountX
                                                        + transform.up * rotationAmountY
                                                        + transform.forward * rotationAmountZ, _halfDuration,
                         RotateMode.Fast)
                     .SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                 .Append(transform.DOBlendableLocalRotateBy(transform.right * -rotationAmountX +
                                                            transform.up * -rotationAmountY +
                                                            transform.forward * -rotationAmountZ, _halfDuration,
                         RotateMode.Fast)
                     .SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                     .Insert(0, transform.DOBlendableLocalMoveBy(Vector3.up * -moveAmount, duration)
                         .SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                     .SetEase(Ease.Linear).SetLink(gameObject).SetLoops(-1, LoopType.Restart).Pause();
            _flowTween = seq;
            if (isPlayOnAwake)
            {
                StartFlow();
            }
        }

        public void StartFlow()
        {
            if (_isRandomFlow)
            {
                // Jumps to a random point in the first duration seconds and plays from there, so
                // several objects built alike do not sway in step.
                _flowTween.Goto(Random.Range(0, duration), true);
            }
            else
            {
                _flowTween.Play();
            }
        }

        public void StopFlow()
        {
            _flowTween.Pause();
        }

        public void KillFlow()
        {
            _flowTween.Kill();
        }
        private DG.Tweening.Tween _flowTween;
        #region 默认开始代码

        protected FlowEffectControllerWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
