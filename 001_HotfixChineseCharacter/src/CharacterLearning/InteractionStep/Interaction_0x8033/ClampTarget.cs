/*
 * Drives the shape of one target that the tweezers grab: it stretches along the local Y axis while
 * being pulled, pulses as a hint, and springs back when pulled out. ScalePoint is the widget's own
 * transform and carries the stretch and hint scaling, while the separate named child
 * PullOutScalePoint carries the pull-out bounce.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class ClampTarget : BaseWidgetWithSObject
    {
        public Transform Target { get; private set; }
        public Collider Coll { get; private set; }
        public Transform ClampPoint { get; private set; }
        public Transform ScalePoint { get; private set; }

        public Transform PullOutScalePoint { get; private set; }
        public float scaleEnd = 2;
        /// <summary>
        /// PullDir is the local up axis of ScalePoint, the same axis that UpdateShape stretches.
        /// </summary>
        public float pullDis=-80;
        public Vector3 PullDir
        {
            get { return ScalePoint.up; }
        }
        private Tween _hintTween;
        protected override void Initialize()
        {
            base.Initialize();
            ResetShape();
        }

        protected ClampTarget(Transform transform) : base(transform)
        {
           
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Target = transform;
            // The collider sits on the first child of the named point, and ClampPoint is the first
            // child of the collider's object.
            PullOutScalePoint = BaseView.FindObject("扯出来Duang点",transform).transform;
            Coll = PullOutScalePoint.GetChild(0).GetComponent<Collider>();
            ClampPoint = Coll.transform.GetChild(0).transform;
            ScalePoint = transform;
        }

        public void ResetShape()
        {
            // Kills tweens on ScalePoint before setting scale to one, so an unfinished tween
            // cannot overwrite the reset.
            ScalePoint.DOKill();
            ScalePoint.localScale = Vector3.one;
            PullOutScalePoint.localScale = Vector3.one;
        }

        public void PlayPullOut(bool isPullRight = true)
        {
            if (isPullRight)
            {
                // Snaps to full stretch and then springs back to 1 over 0.5 s with an overshoot.
                PullOutScalePoint.localScale=new Vector3(1,scaleEnd,1);
                PullOutScalePoint.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(PullOutScalePoint.gameObject);
            }
            else
            {
                // Stretches over 0.1 s, then springs back from 0.12 s, so the two tweens on the
                // point do not overlap.
                PullOutScalePoint.DOScale(new Vector3(1,scaleEnd,1), 0.1f)
                    .SetLink(PullOutScalePoint.gameObject);
                PullOutScalePoint.DOScale(1, 0.5f).SetDelay(0.12f).SetEase(Ease.OutBack).SetLink(PullOutScalePoint.gameObject);
            }
        }
        public void Hint()
        {
            // Kill(true) completes the previous hint tween before it is replaced; the new one
            // loops forever between unit scale and 1.15 on Y.
            _hintTween?.Kill(true);
            _hintTween = ScalePoint.DOScale(new Vector3(1, 1.15f, 1), 0.25f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetLink(ScalePoint.gameObject);
        }
        
        public void Hint(Vector3 scaleVec,float loopHintTime)
        {
            _hintTween?.Kill(true);
            _hintTween = ScalePoint.DOScale(scaleVec, loopHintTime).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetLink(ScalePoint.gameObject);
        }

        public void StopHint()
        {
            _hintTween?.Kill(true);
            ScalePoint.localScale = Vector3.one;
        }


        /// <summary>
        /// Maps percent linearly to a Y scale from 1 to scaleEnd; with scaleEnd 2, a percent of 0.5
        /// gives 1.5. Each tween lasts one frame so the shape follows the input, negative values
        /// are ignored, and values above 1 stretch past scaleEnd.
        /// </summary>
        public void UpdateShape(float percent)
        {
            if (percent >= 0)
            {
                ScalePoint.DOScale(new Vector3(1, 1+(scaleEnd-1)*percent, 1), Time.deltaTime)
                    .SetLink(ScalePoint.gameObject);
            }
        }

        public void SetCollState(bool isEnable)
        {
            Coll.enabled = isEnable;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
