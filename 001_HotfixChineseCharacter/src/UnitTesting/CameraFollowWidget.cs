/*
 * Keeps this transform trailing a target at a fixed offset, with x and z held inside a box. Init
 * stores the bounds and the starting offset, then starts an endless DOTween sequence in the
 * late-update phase that calls LateUpdate after each 0.01 s interval. The sequence is linked to
 * the game object so it dies with it, and StopFollow kills it early.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class CameraFollowWidget : BaseWidget
    {
        private Transform _target;
        private float _smooth;
        private float _leftMax;
        private float _rightMax;
        private float _topMax;
        private float _bottomMax;
        private Vector3 _offset;
        private Tween _followTween;

        public void Init(Transform target, float smooth = 2.0f, float leftMax = -8f, float rightMax = 33.88f, float topMax = 30f, float bottomMax = -30f)
        {
            _target = target;
            this._smooth = smooth;
            this._leftMax = leftMax;
            this._rightMax = rightMax;
            this._topMax = topMax;
            this._bottomMax = bottomMax;
            // Measured once, so the follower keeps its Init-time relative position; camera
            // (0,10,-5) and target (2,0,0) give offset (-2,10,-5).
            _offset = transform.position - _target.position;
            _followTween = DOTween.Sequence().AppendInterval(0.01f).AppendCallback(LateUpdate).SetUpdate(UpdateType.Late).SetLoops(-1).SetLink(gameObject);
        }

        public void StopFollow()
        {
            _followTween?.Kill();
        }

        private void LateUpdate()
        {
            Vector3 targetPos = _target.position + _offset;

            targetPos.x = Mathf.Clamp(targetPos.x, _leftMax, _rightMax);
            targetPos.z = Mathf.Clamp(targetPos.z, _bottomMax, _topMax);

            // The lerp factor is Time.deltaTime * _smooth; at 0.02 s and smooth 2 it moves 4% of
            // the remaining gap per call, and y is never clamped.
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * _smooth);
        }


        protected CameraFollowWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
