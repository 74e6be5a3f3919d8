/*
 * Turns per-frame mouse and touch input into press, drag and release hooks that subclasses
 * override. Initialize subscribes the private enable, disable and update handlers to the game
 * object's events, and OnDispose removes them. On each update, when IsCanGestureUpdate allows, at
 * most one of OnDown, OnDrag or OnUp fires, followed by OnUpdate; _isDown records a press that
 * began off the UI.
 */
using PureMVC;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class MonoUpdateGesture:BaseWidgetWithSObject
    {
        protected bool _isDown=false;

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
        
        #region 手势操作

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

        private void OnEnable()
        {
            VirOnEnable();
        }

        private void OnDisable()
        {
            // Clearing the flag here means a press cut off by disabling is not seen as still held
            // once the object is enabled again.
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
        
        private void Update()
        {
            OnUpdateMethod();
        }

        protected virtual void OnUpdateMethod()
        {
            if (IsCanGestureUpdate())
            {
                // The else-if order matters: GetMouseButton is also true on the press frame, so
                // checking the press first keeps OnDrag from firing then. A held mouse reports
                // OnDrag every frame, while touch reports it only on Moved frames.
                if (Input.GetMouseButtonDown(0) ||
                    Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // A press that starts over a UI element raises no OnDown and leaves _isDown
                    // false.
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        _isDown = true;
                        OnDown();
                    }
                }
                else if (Input.GetMouseButton(0) ||
                         Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    OnDrag();
                }
                else if (Input.GetMouseButtonUp(0) ||
                         Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // OnUp runs before the flag is cleared, so overrides can still read _isDown as
                    // true.
                    OnUp();
                    _isDown = false;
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
        #endregion
    }
}
