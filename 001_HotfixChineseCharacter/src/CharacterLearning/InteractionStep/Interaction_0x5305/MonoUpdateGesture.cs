/*
 * Turns mouse button 0, or the first touch, into down, drag and up hooks for subclasses to
 * override. Update calls OnUpdateMethod every frame. A press counts only when IsCanGestureUpdate
 * allows it and the pointer is not over a UI object. A release calls OnUp only for a press that
 * was counted. While updates are allowed, OnDrag runs every held frame and OnUpdate runs every
 * frame. Enable, disable and update handlers are registered in Initialize and removed again in
 * OnDispose.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class MonoUpdateGesture : BaseWidgetWithSObject
    {
        /// <summary>
        /// True from a counted press until its release or until the object is disabled.
        /// </summary>
        protected bool _isDown = false;

        protected MonoUpdateGesture(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleOnDisableEvent(OnDisable);
            gameObject.HandleUpdateEvent(Update);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnEnableEvent(OnEnable);
            gameObject.UnHandleOnDisableEvent(OnDisable);
            gameObject.UnHandleUpdateEvent(Update);
        }

        private void OnEnable()
        {
            VirOnEnable();
        }

        private void OnDisable()
        {
            // Clears the press without calling OnUp, so a press still held when the object is
            // disabled never gets an OnUp.
            _isDown = false;
            VirOnDisable();
        }

        private void OnStartRest()
        {
            if (_isDown)
            {
                OnUp();
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        private void Update()
        {
            OnUpdateMethod();
        }

        protected virtual void OnUpdateMethod()
        {
            // Press and release share one if/else chain, so in a frame that reports both only the
            // press is handled.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (!IsCanGestureUpdate())
                {
                    return;
                }

                if (!ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    _isDown = true;
                    OnDown();
                }
            }
            else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                // The release branch does not ask IsCanGestureUpdate, so a counted press still
                // gets its OnUp even while updates are switched off.
                if (_isDown)
                {
                    OnUp();
                    _isDown = false;
                }
            }

            // When this returns false, OnDrag and OnUpdate are skipped for that frame while
            // _isDown keeps its value.
            if (IsCanGestureUpdate())
            {
                if (_isDown)
                {
                    OnDrag();
                }

                OnUpdate();
            }
        }

        protected virtual bool IsCanGestureUpdate()
        {
            return true;
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void VirOnEnable()
        {
        }

        protected virtual void VirOnDisable()
        {
        }

        protected virtual void OnDown()
        {
        }

        protected virtual void OnDrag()
        {
        }

        protected virtual void OnUp()
        {
        }
    }
}
