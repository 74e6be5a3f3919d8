/*
 * Base widget that turns per-frame mouse and first-touch input into OnDown, OnDrag and OnUp hooks
 * for subclasses. Input is skipped while IsCanGestureUpdate is false, which by default means while
 * the pointer is over UI. Initialize subscribes to enable, disable and update events, and
 * OnDispose unsubscribes if the object still exists.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    public class MonoUpdateGesture : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set by a press that is not over UI, and cleared on release and on disable.
        /// </summary>
        protected bool _isDown;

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
            if (null != gameObject)
            {
                gameObject.UnHandleOnEnableEvent(OnEnable);
                gameObject.UnHandleOnDisableEvent(OnDisable);
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        void OnEnable()
        {
            VirOnEnable();
        }

        void OnDisable()
        {
            // Disabling clears the press state without calling OnUp.
            _isDown = false;
            VirOnDisable();
        }

        void OnStartRest()
        {
            if (_isDown)
                OnUp();
        }

        void Update()
        {
            OnUpdateMethod();
        }

        /// <summary>
        /// Only one of press, hold and release is handled per frame, checked in that order. With
        /// the mouse held, OnDrag fires every frame even without movement. OnDrag and OnUp fire
        /// whether or not _isDown was set, and OnUpdate runs on every frame the gate allows.
        /// </summary>
        protected virtual void OnUpdateMethod()
        {
            if (IsCanGestureUpdate())
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        _isDown = true;
                        OnDown();
                    }
                }
                else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    OnDrag();
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    OnUp();
                    _isDown = false;
                }

                OnUpdate();
            }
        }

        protected virtual bool IsCanGestureUpdate()
        {
            // By default, gestures are gated off while the pointer is over a UI object.
            return !ChineseCharacterUtility.IsPointerOverUIObject();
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
