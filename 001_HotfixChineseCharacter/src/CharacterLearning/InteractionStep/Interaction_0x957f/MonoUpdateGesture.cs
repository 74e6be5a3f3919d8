/*
 * Turns the object's enable, disable and update events into a per-frame poll of the mouse and
 * first touch, reported to subclasses through OnDown, OnDrag and OnUp. _isDown links the three:
 * only a press that did not start over UI sets it, drags and releases are reported only while it
 * is set, and disabling the object clears it. OnDispose removes the event hooks that Initialize
 * adds.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    using UnityEngine;

    public class MonoUpdateGesture: BaseWidgetWithSObject
    {
        protected bool _isDown;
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
        
        private void OnEnable()
        {
            VirOnEnable();
        }
        
        private void OnDisable()
        {
            // Clearing here means a press held through disable gets no OnUp, and later drags are
            // ignored until a new press.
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
                // The branches are exclusive, so a press frame reports only OnDown even though the
                // button also counts as held.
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
                    if (_isDown)
                    {
                        OnDrag();
                    }
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    if (_isDown)
                    {
                        OnUp();
                        // Cleared after OnUp so the override still runs while the press is marked
                        // down.
                        _isDown = false;
                    }
                }
                // Runs every frame that gestures are allowed, with or without input.
                OnUpdate();
            }
        }

        /// <summary>
        /// Returning false suspends both the input polling and OnUpdate.
        /// </summary>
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
        
        protected MonoUpdateGesture(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
