/*
 * Base for objects the player can interact with by walking into a trigger. If _collider is set
 * before Initialize, its enter and exit events set _isCharacter when an object named "Player"
 * crosses and forward to the empty virtuals EnterMethod and ExitMethod. Init stores the
 * PlayerWidget for subclasses, and OnDispose unsubscribes and disposes the coroutine owner.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class InteractiveBaseWidget : BaseWidget
    {
        protected GameObject _effect;
        protected Collider _collider;
        protected PlayerWidget _playerWidget;
        protected bool _isCharacter;
        protected bool _isInInteractive;
        protected Animator _animator;
        protected ISObject _refSObject;
        
        protected InteractiveBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();
            // The null check makes the collider optional; without one no trigger events are
            // handled.
            if (_collider != null)
            {
                _collider.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
                _collider.gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
            }
        }

        protected override void OnDispose()
        {
            _refSObject?.Dispose();
            if (_collider != null)
            {
                _collider.gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
                _collider.gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
            }
        }

        public void Init(PlayerWidget playerWidget)
        {
            _playerWidget = playerWidget;
        }

        protected void OnTriggerEnter(object obj)
        {
            var collider = (Collider) obj;
            // Matches by object name only, so other colliders are ignored.
            if (collider.name != "Player")
            {
                return;
            }

            _isCharacter = true;
            EnterMethod();
        }

        protected void OnTriggerExit(object obj)
        {
            var collider = (Collider) obj;
            if (collider.name != "Player")
            {
                return;
            }

            _isCharacter = false;
            ExitMethod();
        }

        public virtual void EnterMethod()
        {
            
        }

        public virtual void ExitMethod()
        {
            
        }
        public virtual void HideEffect()
        {
            if (_effect != null)
            {
                _effect.SetActive(false);
            }
        }
    }
}
