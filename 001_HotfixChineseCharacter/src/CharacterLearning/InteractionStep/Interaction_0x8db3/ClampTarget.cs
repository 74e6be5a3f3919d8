/*
 * Animates a pulled target by scaling it on Y. UpdateShape stretches it toward scaleEnd in
 * proportion to the pull, PlayPullOut makes the pull-out point spring back, and Hint loops a yoyo
 * scale until StopHint resets it. The collider can be switched so the target only accepts input
 * when allowed.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{


    public class ClampTarget : BaseWidgetWithSObject
    {
        public GameObject Swollen { get; private set; }
        public Transform Target { get; private set; }
        public Collider Coll { get; private set; }
        public float scaleEnd = 0.5f;
        public float pullDis = 30;
        public Transform ClampPoint { get; private set; }
        public Transform ScalePoint { get; private set; }
        public Transform PullOutScalePoint { get; private set; }
        /// <summary>
        /// The pull direction is the up axis of this transform.
        /// </summary>
        public Vector3 PullDir => ScalePoint.up;
        private Tween _hintTween;
       



        protected ClampTarget(Transform transform) : base(transform)
        {
        }



        protected override void InitFinder()
        {
            base.InitFinder();
            Target = transform;

            Coll = BaseView.FindObject("扯出来duang点/新汉字-新字教学-头足心-男生受伤-刺单", transform).GetComponent<Collider>();

            ClampPoint = BaseView.FindObject("扯出来duang点/新汉字-新字教学-头足心-男生受伤-刺单/镊子点", transform).transform;
            ScalePoint = transform;
            PullOutScalePoint = BaseView.FindObject("扯出来duang点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Kills every tween on ScalePoint, including a hint loop, and restores scale 1.
        /// </summary>
        public void ResetShape()
        {
            ScalePoint.DOKill();
            ScalePoint.localScale = Vector3.one;
        }

        /// <summary>
        /// A right pull snaps Y to scaleEnd and springs back over 0.5 seconds. Otherwise Y tweens
        /// to scaleEnd in 0.1 seconds and springs back after a 0.12 second delay.
        /// </summary>
        public void PlayPullOut(bool isPullRight = true)
        {
            if (isPullRight)
            {
                PullOutScalePoint.localScale = new Vector3(1, scaleEnd, 1);
                PullOutScalePoint.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutElastic).SetLink(gameObject);     
            }
            else
            {
                PullOutScalePoint.DOScale(new Vector3(1, scaleEnd, 1), 0.1f).SetLink(gameObject);
                PullOutScalePoint.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutElastic).SetDelay(0.12f).SetLink(gameObject);
            }
        }

        public void Hint(Vector3 scaleVec, float loopHintTime)
        {
            // Kill(true) completes the old loop before the new one starts, so only one hint runs.
            _hintTween?.Kill(true);
            // A loop count of -1 with yoyo repeats until StopHint kills it.
            _hintTween = ScalePoint.DOScale(scaleVec, loopHintTime).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetLink(gameObject);
        }

        public void StopHint()
        {
            _hintTween?.Kill(true);
            ScalePoint.localScale = Vector3.one;
        }

        public void UpdateShape(float percent)
        {
            // A negative percent leaves the shape unchanged.
            if (percent >= 0)
            {
                // Y is 1 + (scaleEnd - 1) * percent. With scaleEnd 0.5, a percent of 0 gives 1,
                // 0.5 gives 0.75 and 1 gives 0.5. The duration is one frame, so this is meant to
                // be called every frame.
                ScalePoint.DOScale(new Vector3(1, 1 + (scaleEnd - 1) * percent, 1), Time.deltaTime).SetLink(gameObject);
            }
        }

        public void SetCollState(bool isEnable)
        {
            Coll.enabled = isEnable;
        }
    }
}
