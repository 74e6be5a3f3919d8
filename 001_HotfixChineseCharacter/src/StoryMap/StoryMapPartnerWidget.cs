/*
 * Makes a partner model follow a target transform across the story map, walking only when the
 * target is far enough away sideways. Initialize registers OnUpdate on the game object's update
 * event and OnDispose removes it, and nothing moves until Init has supplied the target. Each
 * update measures the offset to the target. When the horizontal gap passes _maxDistance, the
 * partner steps part of the way, turns toward the target and sets the Move animator bool;
 * otherwise it clears that bool. _isPlayMoving remembers the last value sent, so the animator is
 * written only when the state changes.
 */
using UnityEngine;
using App.Main;
using Cysharp;
using Cysharp.Threading.Tasks;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapPartnerWidget : BaseWidget
    {
        public GameObject Body { get; private set; }
        public Animator Body_Animator { get; private set; }


        public const string AB = "s00.seg/prefab/storymappartner.prefab";

        /// <summary>
        /// Horizontal dead zone in world units; both the start of movement in OnUpdate and the turn
        /// ratio in RotatePartner are measured against it.
        /// </summary>
        private readonly float _maxDistance = 1;
        /// <summary>
        /// Hashed once here so the per-frame SetBool calls take an int instead of a string.
        /// </summary>
        private readonly int _moveBool = Animator.StringToHash("Move");
        private Transform _followTarget;
        private Vector3 _distanceOffset;

        private bool _isPlayMoving = false;


        #region Initialize and Dispose

        protected StoryMapPartnerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Body = BaseView.FindObject("太一_LOD_NOani_0", transform);
            // The body is turned half a turn about Y relative to the root; RotatePartner only ever
            // sets the root's angles, so this stays as a fixed offset under them.
            Body.transform.localEulerAngles = new Vector3(0, 180, 0);
            Body_Animator = Body.GetComponent<Animator>();
        }

        public void Init(Transform followTarget)
        {
            _followTarget = followTarget;
        }

        protected override void Initialize()
        {
            gameObject.HandleUpdateEvent(OnUpdate);
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleUpdateEvent(OnUpdate);
        }

        #endregion

        #region Business

        private void OnUpdate()
        {
            // Until Init gives a target, every update returns here and the partner stays still.
            if (_followTarget.IsNull())
            {
                return;
            }

            _distanceOffset = _followTarget.position - transform.position;
            // Only x decides whether to move, so a purely vertical gap never starts a walk, though
            // y is followed once walking.
            if (_distanceOffset.x > _maxDistance || _distanceOffset.x < -_maxDistance)
            {
                MoveToTarget(_distanceOffset);
                RotatePartner(_distanceOffset);

                PlayMoveAnimation();
            }
            else
            {
                StopMoveAnimation();
            }
        }

        private void MoveToTarget(Vector3 offset)
        {
            // Moving offset times deltaTime each frame makes speed proportional to distance: a gap
            // of 3 at 60 fps gives 0.05 per frame, slowing as the gap shrinks. Z is never changed.
            transform.Translate(offset.x * Time.deltaTime, offset.y * Time.deltaTime, 0, Space.World);
        }

        private void RotatePartner(Vector3 offset)
        {
            // Maps the gap beyond the dead zone to a signed ratio from -1 to 1. With x = 1.5: (1.5
            // - 1) / 1 = 0.5, so the angle is -45 degrees; with x = -2.5: (-2.5 + 1) / 1 = -1.5,
            // clamped to -1, giving 90 degrees. Gaps of 2 or more face fully sideways.
            var ratio = offset.x;
            if (ratio > 0)
            {
                ratio -= _maxDistance;
                ratio /= _maxDistance;
                if (ratio > 1)
                {
                    ratio = 1;
                }
                else if (ratio < 0)
                {
                    ratio = 0;
                }
            }
            else
            {
                ratio += _maxDistance;
                ratio /= _maxDistance;
                if (ratio < -1)
                {
                    ratio = -1;
                }
                else if (ratio > 0)
                {
                    ratio = 0;
                }
            }

            // Assigning the whole vector also sets local x and z rotation to zero.
            transform.localEulerAngles = Vector3.up * -90f * ratio;
        }

        private void PlayMoveAnimation()
        {
            // Repeated calls while already moving do nothing, so the bool is not resent every
            // frame.
            if (_isPlayMoving)
            {
                return;
            }

            _isPlayMoving = true;

            Body_Animator.SetBool(_moveBool, true);
        }

        private void StopMoveAnimation()
        {
            // Only a real change from moving to still reaches the animator.
            if (_isPlayMoving == false)
            {
                return;
            }

            _isPlayMoving = false;

            Body_Animator.SetBool(_moveBool, false);
        }

        #endregion
    }
}
