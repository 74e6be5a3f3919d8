/*
 * Base widget that polls mouse and first-touch input every frame and turns it into OnDown, OnDrag
 * and OnUp calls for subclasses. Initialize hooks the GameObject's enable, disable and update
 * events, and OnDispose unhooks them. IsCanGestureUpdate can gate the polling, and _isDown records
 * whether a press began away from UI.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.RemoteControl;
using App.Main;
using Babybus.CodingTools;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class MonoUpdateGesture:BaseWidgetWithSObject
    {
        protected bool _isDown;
        protected MonoUpdateGesture(Transform transform) : base(transform){}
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
            if (null!=gameObject)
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
            // Clearing _isDown on disable keeps a press from surviving a deactivate and reactivate
            // cycle.
            _isDown = false;
            VirOnDisable();
        }

        void OnStartRest()
        {
            if (_isDown)OnUp();
        }

        void Update()
        {
            OnUpdateMethod();
        }

        protected virtual void OnUpdateMethod()
        {
            if (IsCanGestureUpdate())
            {
                // The branches are exclusive and checked in order, so a frame that starts a press
                // does not also drag; a press over UI is not recorded as down.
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
                    // OnDrag fires for any held button or moving touch, even when the press
                    // started over UI and _isDown is false.
                    OnDrag();
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    // OnUp also runs regardless of _isDown, which is cleared after the callback so
                    // OnUp can still read it as true.
                    OnUp();
                    _isDown = false;
                }
                // OnUpdate runs on every frame the gate allows, after any gesture callback.
                OnUpdate();
            }
        }
        protected virtual bool IsCanGestureUpdate()
        {
            return true;
        }
        protected virtual void OnUpdate(){}

        protected virtual void VirOnEnable()
        {
        }

        protected virtual void VirOnDisable()
        {
        }

        protected virtual void OnDown(){}

        protected virtual void OnDrag(){}

        protected virtual void OnUp(){}
    }
}
