/*
 * Makes a transform sway side to side forever with a looping DOTween sequence that starts when the
 * widget initializes. Each loop moves right by flowDistance, left by twice that and right again,
 * so it ends where it began and lasts four times halfDuration. The moves are blendable, so they
 * add to other tweens on the same object. StartRandomFlow rerolls distance, direction and speed
 * before rebuilding, and StopFlow only pauses.
 */
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 飘动云朵类
    /// </summary>
    public class FlowCloudWidget : BaseWidget
    {
        public bool autoFlow;
        public float flowDistance = 0.6f;
        public float halfDuration = 1;
        private Tween _flowTween;
        private Transform _cloud;
        protected FlowCloudWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _cloud = transform;
            autoFlow = true;
            if (autoFlow)
            {
                StartFlow(); //开始运动
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void StartFlow()
        {
            // Kills the old sequence and other tweens on the cloud first, so a restart never runs
            // two sways at once. With 0.6 and 1 the loop is 0.6 right in 1 s, 1.2 left in 2 s,
            // then 0.6 right in 1 s.
            _flowTween?.Kill();
            _cloud?.DOKill();
            _flowTween = DOTween.Sequence()
                .Append(_cloud.DOBlendableMoveBy(Vector3.right * flowDistance, halfDuration).SetEase(Ease.Linear))
                .Append(_cloud.DOBlendableMoveBy(Vector3.right * -2 * flowDistance, 2 * halfDuration).SetEase(Ease.Linear))
                .Append(_cloud.DOBlendableMoveBy(Vector3.right * flowDistance, halfDuration).SetEase(Ease.Linear))
                .SetLoops(-1)
                .SetAutoKill(false)
                .SetLink(_cloud.gameObject);
        }

        public void StartRandomFlow()
        {
            // Distance falls in [0.05, 0.4] and k is ten times that; the 0-or-1 draw picks the
            // sign; halfDuration falls in [max(0.8, k - 0.2), k + 0.4], so wider sways are slower.
            // For example, distance 0.1 gives k 1 and 0.8 to 1.4 s.
            flowDistance = Random.Range(0.05f, 0.4f);
            float k = flowDistance * 10;
            flowDistance = Random.Range(0, 2) > 0 ? flowDistance : -flowDistance;
            halfDuration = Random.Range(Mathf.Max(0.8f, k - 0.2f), k + 0.4f);
            StartFlow();
        }

        public void StopFlow()
        {
            // Pauses without rewinding; StartFlow builds a new sequence rather than resuming this
            // one.
            _flowTween?.Pause();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _flowTween?.Kill();
        }

    }
}
