/*
 * Makes a shadow follow a target across the ground. On each LateUpdate, while isFollow is true,
 * the shadow takes the target's x and z and keeps its own y. InitShadow registers the handler but
 * sets isFollow to false, so following starts only when a caller sets isFollow to true. OnDispose
 * unregisters the handler.
 */
using UnityEngine;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UpdateShadow : BaseWidgetWithSObject
    {
        private Transform _target;
        private Transform _shadow;
        private Vector3 _offset = new Vector3(0, 0, 0);
        public bool isFollow = true;

        protected UpdateShadow(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void InitShadow(Transform target)
        {
            isFollow = false;
            _target = target;
            _shadow = transform;
            gameObject.HandleLateUpdateEvent(Update);
        }

        public void Update()
        {
            if (isFollow)
            {
                UpdatePos();
            }
        }

        public void UpdatePos()
        {
            // Only x and z follow the target, so the shadow stays at its own height. For example,
            // with a target at (3,5,2) and the shadow at y 0, the shadow moves to (3,0,2).
            _shadow.position = new Vector3(_target.position.x + _offset.x, _shadow.position.y,
                _target.position.z + +_offset.z);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleLateUpdateEvent(Update);
        }
    }
}
