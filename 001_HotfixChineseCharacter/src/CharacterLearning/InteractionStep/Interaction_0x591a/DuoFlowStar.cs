/*
 * Moves an object back and forth along one world axis in an endless loop of blendable relative
 * moves. Initialize caches the transform and registers OnDestroy with the object's destroy event.
 * StartFlow builds a paused sequence once, with auto-kill off, and after that only plays it;
 * StopFlow pauses it and OnDestroy kills it. Initialize must run before StartFlow, since the
 * sequence targets the cached transform.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    // Life Circle: Awake() => InitFinder() => Initialize() => OnDestroy()
    public class DuoFlowStar : BaseWidgetWithSObject
    {
        /// <summary>
        /// Distance and half period are read only when the sequence is first built, so set them
        /// before the first StartFlow call; later changes do not affect an existing tween.
        /// </summary>
        public float flowDistance = 0.2f;
        public float halfDuration = 1f;
        public AxisConstraint axis = AxisConstraint.Y;

        private Tween _flowTween;

        private Transform _objTF;
        
        protected DuoFlowStar(UnityEngine.Transform transform) : base(transform) { }
    
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    
        public void FindOutside(UnityEngine.Transform outParent)
        {
            
        }

        protected override void Initialize()
        {
            base.Initialize();
            _objTF = transform;

            gameObject.HandleOnDestroyEvent(OnDestroy);
        }
        
        public void StartFlow()
        {
            Vector3 dir = GetAxisResult();

            // The three legs bring the object back to its start. With flowDistance 0.2 and
            // halfDuration 1 it moves +0.2 in 1 s, -0.4 in 2 s and +0.2 in 1 s, a 4 s cycle
            // repeated forever (-1 loops). Auto-kill is off so Pause and Play can reuse the same
            // sequence.
            if (_flowTween == null)
            {
                _flowTween = DOTween.Sequence().SetLink(_objTF.gameObject)
                                    .Append(_objTF.DOBlendableMoveBy(dir * flowDistance, halfDuration).SetEase(Ease.Linear).SetLink(_objTF.gameObject))
                                    .Append(_objTF.DOBlendableMoveBy(dir * -2 * flowDistance, 2 * halfDuration).SetEase(Ease.Linear).SetLink(_objTF.gameObject))
                                    .Append(_objTF.DOBlendableMoveBy(dir * flowDistance, halfDuration).SetEase(Ease.Linear).SetLink(_objTF.gameObject))
                                    .SetLoops(-1)
                                    .SetAutoKill(false)
                                    .Pause();
            }
            _flowTween.Play();
        }

        Vector3 GetAxisResult()
        {
            switch (axis)
            {
                case AxisConstraint.X:
                    return Vector3.right;
                case AxisConstraint.Y:
                    return Vector3.up;
                case AxisConstraint.Z:
                    return Vector3.forward;
                // Any other axis value gives a zero direction, so the sequence runs but moves
                // nothing.
                default:
                    return Vector3.zero;
            }
        }
        
        public void StopFlow()
        {
            _flowTween?.Pause();
        }

        void OnDestroy()
        {
            _flowTween?.Kill();
        }
    }
}
