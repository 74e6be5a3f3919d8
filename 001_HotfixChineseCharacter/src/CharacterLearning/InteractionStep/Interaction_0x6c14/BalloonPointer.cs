/*
 * Swings a pointer back and forth with a looping rotation sequence that StartTween builds once and
 * then restarts from the beginning. Show zeroes the rotation and activates the pointer; Hide
 * deactivates it and pauses and rewinds the tween.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class BalloonPointer : BaseWidgetWithSObject
    {
        public Transform Pointer { get; private set; }
        public float rotateAngle = 52;
        public float halfDuration = 1.5f;
        private Tween _rotateTween;

        protected BalloonPointer(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Pointer = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Show()
        {
            ResetPointer();
            Pointer.gameObject.SetActive(true);
        }

        public void Hide()
        {
            Pointer.gameObject.SetActive(false);
            // The null checks let Hide run before StartTween has built the tween.
            _rotateTween?.Pause();
            _rotateTween?.Goto(0);
        }

        public void ResetPointer()
        {
            Pointer.localEulerAngles = default;
        }
        
        public void StartTween()
        {
            if (_rotateTween == null)
            {
                // Swings +52, -104, +52 degrees over 1.5, 3 and 1.5 s, so each loop ends at its
                // start angle.
                _rotateTween = DOTween.Sequence().SetLink(Pointer.gameObject).Append(Pointer
                    .DOBlendableLocalRotateBy(Vector3.forward * rotateAngle, halfDuration).SetEase(Ease.Linear)
                    .SetLink(Pointer.gameObject)).Append(Pointer
                    .DOBlendableLocalRotateBy(Vector3.forward * (-2) * rotateAngle, 2 * halfDuration)
                    .SetEase(Ease.Linear).SetLink(Pointer.gameObject)).Append(Pointer
                    .DOBlendableLocalRotateBy(Vector3.forward * rotateAngle, halfDuration).SetEase(Ease.Linear)
                    .SetLink(Pointer.gameObject)).SetLoops(-1).Pause().SetAutoKill(false);
            }

            _rotateTween.Goto(0, true);
        }

        public void PausePointer()
        {
            // Requires a prior StartTween; _rotateTween is null until then.
            _rotateTween.Pause();
        }
    }
}
