/*
 * Base widget that turns Unity's per-frame mouse and first-touch input into OnDown, OnDrag and
 * OnUp callbacks for subclasses. Initialize subscribes enable, disable and update handlers on the
 * GameObject and OnDispose removes them. _isDown tracks whether a press that began off the UI is
 * still held, so drags and releases are reported only for such presses. Subclasses can gate input
 * with IsCanGestureUpdate and receive OnUpdate every frame the gate is open.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    /// <summary>
    /// 玩家操作及交互逻辑
    /// </summary>
    public class MonoUpdateGesture: BaseWidgetWithSObject
    {
        protected bool _isDown = false;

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
            // Skips unsubscribing when the GameObject is gone; Unity's overloaded null check also
            // treats a destroyed object as null.
            if (null!=gameObject)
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
            // Clearing _isDown here means a press still held when the object is disabled never
            // produces OnUp.
            _isDown = false;
            VirOnDisable();
        }

        void OnStartRest()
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
            // The branches are exclusive and checked as down, held, up, so a mouse press counts
            // only as a down in the frame it starts.
            if (IsCanGestureUpdate())
            {
                //按下手指
                if (Input.GetMouseButtonDown(0)||(Input.touchCount>0&&Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    // Presses over UI are ignored and leave _isDown false, so the drag and release
                    // that follow are ignored as well.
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
                        // OnUp runs while _isDown is still true; it is cleared afterwards.
                        _isDown = false;
                    }
                }
                // Called every frame the gate is open, whether or not any input happened.
                OnUpdate();
            }
        }

        protected virtual bool IsCanGestureUpdate()
        {
            // Default lets input through every frame; override it to pause gesture handling.
            return true;
        }
        protected virtual void OnUpdate()
        {
            
        }

         protected virtual  void VirOnEnable()
         {
             
         }

         protected virtual  void VirOnDisable()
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
         #region 构造

         protected MonoUpdateGesture(Transform transform) : base(transform) { }

         #endregion

         #region InitFinder

         protected override void InitFinder()
         {
             base.InitFinder();
         }

         #endregion
    }
}
