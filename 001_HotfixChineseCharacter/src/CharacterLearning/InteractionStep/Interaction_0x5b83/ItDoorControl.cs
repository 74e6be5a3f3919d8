/*
 * Rotates a two-leaf door open and closed around each leaf's local y axis. The leaves turn in
 * opposite directions by openRotate from the angles captured in Initialize. Closing is skipped
 * while animalNeedOpen is above zero, so several animals can share one door.
 */
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using UnityEngine;
using Anim = DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    /// <summary>
    /// 如果是用关模型的话，记得动画需要两份
    /// </summary>
    public class ItDoorControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Degrees added to the left leaf's y and subtracted from the right's. With 120 and both
        /// original y values at 0, the left leaf opens to 120 and the right to -120.
        /// </summary>
        public float openRotate = 120f;
        private Vector3 _leftOriEulerAngle;
        private Vector3 _rightOriEulerAngle;
        public AnimationCurve animationCurve;
        private Transform _leftDoor;
        private Transform _rightDoor;
        /// <summary>
        /// Number of animals currently using the door; ItAnimalItem.BackMethod raises it before
        /// opening and lowers it before closing.
        /// </summary>
        public int animalNeedOpen;
        protected override void Initialize()
        {
            base.Initialize();
            // Child 0 is the left leaf and child 1 the right; their starting angles are the closed
            // pose that CloseDoor returns to.
            _leftDoor = transform.GetChild(0);
            _leftOriEulerAngle = _leftDoor.localEulerAngles;
            _rightDoor = transform.GetChild(1);
            _rightOriEulerAngle = _rightDoor.localEulerAngles;
        }

        /// <summary>
        /// 打开门
        /// </summary>
        /// <param name="callback"></param>
        public void OpenDoor(TweenCallback callback = null)
        {
            // Killing running tweens lets a new open interrupt a closing motion and start from the
            // current angle. Only the right leaf's tween reports completion, which works because
            // both last 0.3 s.
            _leftDoor.DOKill();
            _rightDoor.DOKill();
            _leftDoor.DOLocalRotate(new Vector3(0, _leftOriEulerAngle.y + openRotate, 0), 0.3f, RotateMode.Fast).SetEase(Ease.OutBounce).SetLink(_leftDoor.gameObject);
            _rightDoor.DOLocalRotate(new Vector3(0, _rightOriEulerAngle.y - openRotate, 0), 0.3f, RotateMode.Fast).SetEase(Ease.OutBounce).SetLink(_rightDoor.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 关门
        /// </summary>
        /// <param name="callback"></param>
        public void CloseDoor(TweenCallback callback = null)
        {
            // When the count is not zero, nothing moves and the callback is never invoked.
            if (animalNeedOpen == 0)
            {
                _leftDoor.DOKill();
                _rightDoor.DOKill();
                // Only y is restored; x and z are set to 0 in both the open and the closed
                // targets.
                _leftDoor.DOLocalRotate(new Vector3(0, _leftOriEulerAngle.y, 0), 0.3f, RotateMode.Fast).SetEase(Ease.OutBounce).SetLink(_leftDoor.gameObject);
                _rightDoor.DOLocalRotate(new Vector3(0, _rightOriEulerAngle.y, 0), 0.3f, RotateMode.Fast).SetEase(Ease.OutBounce).SetLink(_rightDoor.gameObject).OnComplete(() =>
                {
                    callback?.Invoke();
                });
            }

        }

        protected ItDoorControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        public void FindOutside(Transform outParent)
        {
        }

    }
}
