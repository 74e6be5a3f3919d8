/*
 * Runs a target that a clamp pulls on: the root squashes along its local y in step with pull
 * progress, pulses as a hint, and a child point springs back with an elastic ease on release. The
 * collider and ClampPoint are found on the first child of the node that InitFinder finds by name,
 * and PullOutScalePoint is that node itself. Target and ScalePoint are both the root, so squash,
 * hint and reset all act on the same transform.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public class ClampTarget : BaseWidgetWithSObject
    {
        public Transform Target { get; private set; }
        public Collider Coll { get; private set; }
        public Transform ClampPoint { get; private set; }
        public Transform ScalePoint { get; private set; }
        public Transform PullOutScalePoint { get; private set; }

        public float scaleEnd = 0.5f;
        public float pullDis = 30f;

        public GameObject Swollen { get; set; }

        /// <summary>
        /// The root's up axis, along which the squash and pull are measured.
        /// </summary>
        public Vector3 PullDir
        {
            get { return ScalePoint.up; }
        }

        public void ResetShape()
        {
            // Killing the running scale tweens first stops a pending UpdateShape or hint tween
            // from overwriting the reset.
            ScalePoint.DOKill();
            ScalePoint.localScale = Vector3.one;
        }

        public void PlayPullOut(bool isPullRight = true)
        {
            if (isPullRight)
            {
                // For a correct pull the y scale snaps straight to scaleEnd, then springs back to
                // 1 over 0.5s.
                PullOutScalePoint.localScale = new Vector3(1f, scaleEnd, 1f);
                PullOutScalePoint.DOScale(1f, 0.5f).SetEase(Ease.OutElastic).SetLink(gameObject);
            }
            else
            {
                // Otherwise it squashes over 0.1s, and the spring-back starts after 0.12s, just
                // after the squash ends, so the two tweens don't overlap.
                PullOutScalePoint.DOScale(new Vector3(1f, scaleEnd, 1f), 0.1f).SetLink(gameObject);
                PullOutScalePoint.DOScale(1f, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.12f).SetLink(gameObject);
            }
        }

        private Tween _hintTween;

        public void Hint(Vector3 scaleVec, float loopHintTime)
        {
            // Kill(true) completes the old hint tween before a new one replaces it.
            _hintTween?.Kill(true);
            // Loops forever, going back and forth between the current scale and scaleVec, each leg
            // lasting loopHintTime.
            _hintTween = ScalePoint.DOScale(scaleVec, loopHintTime).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
                .SetLink(gameObject);
        }

        public void StopHint()
        {
            _hintTween?.Kill(true);
            ScalePoint.localScale = Vector3.one;
        }

        public void UpdateShape(float percent)
        {
            if (percent >= 0)
            {
                // y = 1 + (scaleEnd - 1) * percent; with scaleEnd 0.5, a percent of 0.4 gives 0.8
                // and 1 gives 0.5. Negative percents are ignored. Each tween lasts one frame, so
                // calls every frame follow the latest value.
                ScalePoint.DOScale(new Vector3(1f, 1f + (scaleEnd - 1) * percent, 1f), Time.deltaTime)
                    .SetLink(gameObject);
            }
        }

        protected ClampTarget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Target = transform;
            Coll = BaseView.FindObject("扯出来duang点", transform).transform.GetChild(0).GetComponent<Collider>();
            ClampPoint = BaseView.FindObject("扯出来duang点", transform).transform.GetChild(0).GetChild(0).transform;
            ScalePoint = transform;
            PullOutScalePoint = BaseView.FindObject("扯出来duang点", transform).transform;
        }

        public void SetCollState(bool isEnable)
        {
            Coll.enabled = isEnable;
        }
    }
}
