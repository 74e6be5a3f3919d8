/*
 * Turns mouse and first-touch input anywhere on screen into OnDown, OnDrag, OnUp and OnUpdate
 * hooks for subclasses. It is driven by the GameObject's update event, hooked in Initialize and
 * unhooked in OnDispose. A press counts only when IsCanGestureUpdate allows it and the pointer is
 * not over UI. A release fires OnUp only for a recorded press, even if gestures were disabled in
 * between, and disabling the object clears the press without calling OnUp.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class MonoUpdateGesture : BaseWidgetWithSObject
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
            // Cleared without calling OnUp, so a press still held when the object is disabled is
            // dropped silently.
            _isDown = false;
            VirOnDisable();
        }

        /// <summary>
        /// restart后的 up
        /// </summary>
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
        /// <summary>
        /// 新的监听方式，监听整个屏幕范围的输入。正常执行顺序 OnDown OnDrag OnUp
        /// </summary>
        protected virtual void OnUpdateMethod()
        {
            // && binds before ||, so this means a left mouse press, or a first touch in its Began
            // phase.
            if (Input.GetMouseButtonDown(0)||Input.touchCount>0&&Input.GetTouch(0).phase == TouchPhase.Began)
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
            }else if (Input.GetMouseButtonUp(0)||Input.touchCount>0&&Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // Because of the else-if, a release in the same frame as a press is not seen, and
                // the press stays recorded until a later release.
                if (_isDown)
                {
                    OnUp();
                    _isDown = false;
                }
            }
            
            // Also runs in the press frame, so a new press gets OnDown, then OnDrag, then OnUpdate
            // in one frame. After a release _isDown is false, so no drag follows.
            if (IsCanGestureUpdate())
            {
                if (_isDown)
                {
                    OnDrag();
                }
                OnUpdate();
            }
        }

        /// <summary>
        /// 手势相关方法是否可用。不可用时不调用 OnDown OnDrag OnUpdate，只调用 OnUp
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
