/*
 * A base widget that checks for a new press each frame through an update event hooked on
 * Initialize and unhooked on dispose. A press is a left mouse button going down or a first touch
 * beginning. Presses over UI are ignored. Subclasses gate checking through IsCanGestureUpdate and
 * react in OnDown.
 */
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class MonoUpdateGesture : BaseWidgetWithSObject
    {
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleUpdateEvent(Update);
        }

        /// <summary>
        /// Set true on an accepted press; nothing in this class resets it.
        /// </summary>
        protected bool _isDown;

        private void Update()
        {
            OnUpdateMethod();
        }

        protected virtual void OnUpdateMethod()
        {
            if (IsCanGestureUpdate())
            {
                // Counts only the frame a press begins, not a held button or a moving touch.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    // A press over UI leaves _isDown unchanged and skips OnDown.
                    if (ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        return;
                    }
                    _isDown = true;
                    OnDown();
                }
            }
        }

        protected virtual bool IsCanGestureUpdate()
        {
            return true;
        }

        protected virtual void OnDown()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The unhook is skipped when the game object is already gone.
            if (null != gameObject)
            {
                gameObject.UnHandleUpdateEvent(Update);
            }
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
