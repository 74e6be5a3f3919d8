/*
 * Keeps a shadow transform under a moving target by copying the target's x and z, plus an offset,
 * on each update tick, while the shadow keeps its own height. StartFollow creates the update
 * handler once through ChineseCharacterUtility.AddUpdate and starts it, and StopFollow pauses it.
 * _refObj, made in Initialize, is the object that registration uses, and it is disposed in
 * OnDispose.
 */
using System;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UpdateShadowWidget : BaseWidget
    {
        private bool _isFollow;
        private Vector3 _offset;
        private ITimeHandler _updateHandler;
        private ISObject _refObj;

        /// <summary>
        /// SetFollowTarget must be called before StartFollow, because UpdatePos reads target on
        /// every tick.
        /// </summary>
        public Transform target;
        public Transform shadow;

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
        }

        public void SetFollowTarget(Transform target)
        {
            this.target = target;
        }

        public void SetFollowOffset(Vector3 offset)
        {
            _offset = offset;
        }

        public void StartFollow()
        {
            _isFollow = true;
            // The handler is made only once, so repeated StartFollow calls just call Start on the
            // same handler rather than adding more.
            if (_updateHandler == null)
            {
                _updateHandler = ChineseCharacterUtility.AddUpdate(_refObj, Update);
            }

            _updateHandler.Start();
        }

        public void StopFollow()
        {
            _isFollow = false;
            if (_updateHandler != null)
            {
                _updateHandler.Pause();
            }
        }

        public void Update(float deltaTime)
        {
            // _isFollow is checked in addition to the handler's pause, so a tick after StopFollow
            // does nothing.
            if (!_isFollow)
            {
                return;
            }

            UpdatePos();
        }

        public void UpdatePos()
        {
            // Example: target (3, 1, 5), offset (0.2, 0, -0.1) and shadow y 0.05 give a shadow
            // position of (3.2, 0.05, 4.9).
            shadow.position = new Vector3(target.position.x + _offset.x, shadow.position.y,
                target.position.z + _offset.z);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ((IDisposable) _refObj).Dispose();
        }

        protected UpdateShadowWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The shadow is the widget's own transform.
            shadow = transform;
        }
    }
}
