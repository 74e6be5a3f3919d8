/*
 * Pulses a transform's scale in an endless loop. Each 1.4 s cycle grows to (1+offset) of the
 * original scale in 0.35 s, shrinks to (1-offset) in 0.7 s, and returns in 0.35 s; with offset
 * 0.06 and scale 1 that is 1.06, then 0.94, then 1. The sequence is built lazily and paused, and
 * it is never auto-killed, so StartFlow, PauseFlow, StopFlow and Reset all drive one reused tween.
 * `isPlaying` tracks the state, and the kill callback clears `_tween` so the next StartFlow
 * rebuilds the sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class ScaleWidget : BaseWidget
    {
        /// <summary>
        /// Read only in Initialize.
        /// </summary>
        public bool isAutoFlow = true; //是否自动开始
        public bool isPlaying; //是否正在播放缩放
        /// <summary>
        /// Read when the sequence is built, so a change takes effect only after the tween is killed
        /// and rebuilt.
        /// </summary>
        public float offset = 0.06f; //缩放系数
        private Tween _tween; //缩放的Tween
        private float _oriScacle; //原始的大小

        #region public Func

        public float OriScale
        {
            get { return _oriScacle; }
            private set { _oriScacle = value; }
        }

        #endregion

        protected ScaleWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Only X is captured. DOScale with a float sets all three axes, so a non-uniform scale
            // becomes uniform once the pulse runs.
            this._oriScacle = transform.localScale.x;
            if (isAutoFlow)
            {
                StartFlow();
            }
        }

        private void InitFlow()
        {
            float scaleUpTime = 0.35f;

            var seq=DOTween.Sequence()
                .Append(transform.DOScale(_oriScacle * (1 + offset), scaleUpTime).SetEase(Ease.Linear))
                .Append(transform.DOScale(_oriScacle * (1 - offset), 2 * scaleUpTime).SetEase(Ease.Linear))
                .Append(transform.DOScale(_oriScacle, scaleUpTime).SetEase(Ease.Linear))
                .SetLoops(-1)
                .SetAutoKill(false)
                .SetUpdate(UpdateType.Late)
                .Pause()
                .SetTarget(transform).OnKill(() =>
                {
                    _tween = null;
                    isPlaying = false;
                });
            _tween = seq;
        }
        public void StartFlow()
        {
            if (_tween == null)
            {
                InitFlow();
            }
            // Resumes from the current position in the cycle rather than restarting it.
            _tween.PlayForward();
            isPlaying = true;
        }

        public void PauseFlow()
        {
            if (_tween != null)
            {
                _tween.Pause();
            }

            isPlaying = false;
        }

        public void StopFlow()
        {
            if (_tween != null)
            {
                // Jumps to 1 s into the cycle, in the shrinking segment, at about 0.949 of the
                // original scale when offset is 0.06. Goto without `andPlay` leaves the tween
                // paused there.
                _tween.Goto(1);
            }

            isPlaying = false;
        }

        public void Reset()
        {
            if (_tween != null)
            {
                // Jumps to the start of the cycle and leaves it paused.
                _tween.Goto(0);
            }

            isPlaying = false;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_tween != null)
            {
                // Kill fires OnKill, which nulls `_tween`.
                _tween.Kill();
            }

            isPlaying = false;
        }
    }
}
