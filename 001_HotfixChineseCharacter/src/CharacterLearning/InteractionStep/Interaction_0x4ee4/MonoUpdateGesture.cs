/*
 * Base widget that turns per-frame mouse or first-touch input into OnDown, OnDrag and OnUp hooks
 * for subclasses. Initialize subscribes to the GameObject's enable, disable and update events, and
 * OnDispose unsubscribes them. OnUpdateMethod checks the down, held and up states in that order,
 * each frame, while IsCanGestureUpdate allows it. OnUpdate runs on every such frame whatever the
 * input. OnDisable clears _isDown so that a press interrupted by disabling isn't carried over.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    [UI_Prefab("interaction_0x4ee4.prefab.StepInfo.0-载入环境与道具.ChineseCharacter.seg_x4ee4.prefab.Common.MonoUpdateGesture.prefab", EUI_ParentID.Widget, true)]
    public class MonoUpdateGesture : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set only when a press begins away from UI, so subclasses can read it to tell such a
        /// press apart from other input.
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
            // The check skips unsubscribing when the GameObject is already gone.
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
                // Because this check comes first, the frame a press begins raises only OnDown and
                // not OnDrag, even though GetMouseButton is also true then.
                if (Input.GetMouseButtonDown(0) ||
                     (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        _isDown = true;
                        OnDown();
                    }
                }
                else if (Input.GetMouseButton(0) ||
                       (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    OnDrag();
                }
                else if (Input.GetMouseButtonUp(0) ||
                        (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    OnUp();
                    _isDown = false;
                }
                OnUpdate();
            }
        }
        protected virtual bool IsCanGestureUpdate() { return true; }
        protected virtual void OnUpdate() { }
        protected virtual void VirOnEnable() { }
        protected virtual void VirOnDisable() { }
        protected virtual void OnDown() { }
        protected virtual void OnDrag() { }
        protected virtual void OnUp() { }
    }
}
