/*
 * Bobs an object up and down in an endless loop with one reusable DOTween sequence. The sequence
 * is built on the first StartFlow, and Initialize starts it when isAutoFlow is set. StopFlow
 * pauses it in place and OnDispose kills it.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class FlowWidget : BaseWidget
    {
        public bool isAutoFlow = true;//自动
        public float flowDis = 0.05f;
        private Tween _flowTween;
        protected override void Initialize()
        {
            base.Initialize();
            if (isAutoFlow)
            {
                StartFlow();
            }
        }
        /// <summary>
        /// Duration scales with distance. flowDis 0.05 gives time 1s, so the loop moves up 0.05
        /// over 1s, down 0.1 over 2s and up 0.05 over 1s: 4s in all, with no net movement.
        /// Auto-kill is off so pause and resume reuse the sequence, and blendable moves let other
        /// position tweens add to the bob.
        /// </summary>
        private void InitFlow()
        {
            float time = flowDis * 20;
            _flowTween = DOTween.Sequence().SetAutoKill(false).SetLoops(-1).
                Append(transform.DOBlendableMoveBy(Vector3.up * flowDis, time).SetEase(Ease.Linear)).
                Append(transform.DOBlendableMoveBy(Vector3.up * -2 * flowDis, 2 * time).SetEase(Ease.Linear)).
                Append(transform.DOBlendableMoveBy(Vector3.up * flowDis, time).SetEase(Ease.Linear)).
                Pause();
        }
        public void StartFlow()
        {
            if (_flowTween == null)
            {
                InitFlow();
            }
            // Resumes from wherever StopFlow paused it.
            _flowTween.PlayForward();
        }
        public void StopFlow()
        {
            if (_flowTween != null)
            {
                _flowTween.Pause();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_flowTween != null)
            {
                _flowTween.Kill();
            }
        }
        protected FlowWidget(Transform transform)
            :base(transform)
        {
        }
    }
}
