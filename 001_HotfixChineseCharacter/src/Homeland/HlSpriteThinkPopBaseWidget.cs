/*
 * Base class for a thought-bubble pop that floats over a target transform in the scene. NormalInit
 * must run first: it stores the target, reparents the pop beside the target, registers pointer
 * down/up and per-frame update handlers, and hides the pop. ShowPop places the pop at target
 * position plus _offsetPos, scales it in when it was hidden, and turns on following. The update
 * handler then keeps the pop at that position each frame until HidePop. Subclasses override
 * ClickDown and ClickUp, and can use CheckIsIgnoreClick to drop presses that moved too far.
 */
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpriteThinkPopBaseWidget : BaseWidget
    {
        /// <summary>
        /// These fields are protected so subclasses can read the target and set _offsetPos and
        /// _showScale before ShowPop.
        /// </summary>
        protected string _spriteId;
        protected Transform _targetTrans;
        protected Vector3 _offsetPos;
        protected bool _isCanClick;
        protected bool _isClicking;
        protected Vector3 _downPos;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickDownData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickUpData;
        private bool _isCheckPos;
        /// <summary>
        /// _showScale is the scale the pop-in tween grows to.
        /// </summary>
        protected float _showScale = 1f;
        private BoxCollider _boxCollider;

        protected HlSpriteThinkPopBaseWidget(Transform transform) : base(transform) { }

        //挂载 初始化信息
        public void NormalInit(string spriteId, Transform targetTrans)
        {
            _spriteId = spriteId;
            _targetTrans = targetTrans;
            // The collider is cached here, so SetBoxCollider throws a NullReferenceException if it
            // is called before NormalInit.
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            transform.name = _spriteId + "_道具任务浮想框";
            transform.SetParent(_targetTrans.parent);
            // This tilts the pop 30 degrees around X. ShowPop repeats the tilt each time it
            // reparents.
            transform.localEulerAngles = Vector3.right * 30;
            _clickDownData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerDownEvent, ClickDown);
            _clickUpData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerUpEvent, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            gameObject.HandleUpdateEvent(UpdateCheckPos);
            // The pop stays hidden until ShowPop.
            gameObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The handlers registered in NormalInit are removed only while the GameObject still
            // exists.
            if(gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
                gameObject.UnHandleUpdateEvent(UpdateCheckPos);
            }
        }

        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        //虚函数
        protected virtual void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {
            // The 2D screen position of the press is kept as a Vector3 with z = 0.
            // CheckIsIgnoreClick later compares against it.
            _downPos = data.position;
        }

        //设置boxcollider可用
        public void SetBoxCollider(bool isEnable)
        {
            _boxCollider.enabled = isEnable;
        }

        //虚函数
        protected virtual void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {
            
        }

        //虚函数
        public virtual void ShowPop()
        {
            // The position is set on every call, so a visible pop snaps back to the target as
            // well.
            transform.position = _targetTrans.position + _offsetPos;
            //判断是否在层级结构中 没在的话说明还未显示
            if (!gameObject.activeInHierarchy)
            {
                //每次产生时重新设置父物体
                transform.SetParent(_targetTrans.parent);
                transform.localEulerAngles = Vector3.right * 30;
                gameObject.SetActive(true);
                // The pop grows from zero to _showScale over 0.15 seconds. SetLink ties the tween
                // to this GameObject's lifetime. This runs only when the pop was hidden, so
                // repeated ShowPop calls don't restart the animation.
                transform.localScale = Vector3.zero;
                transform.DOScale(_showScale, 0.15f).SetLink(gameObject);
            }
            // This turns on per-frame following in UpdateCheckPos.
            _isCheckPos = true;
        }

        public void HidePop()
        {
            // The scale tween is stopped before hiding so it doesn't keep running on the inactive
            // object.
            transform.DOKill();
            gameObject.SetActive(false);
            _isCheckPos = false;
        }

        //更新位置 确保跟随目标物体
        private void UpdateCheckPos()
        {
            // This runs on every update after NormalInit, but moves the pop only between ShowPop
            // and HidePop.
            if (_isCheckPos)
            {
                transform.position = _targetTrans.position + _offsetPos;
            }
        }

        //判断是否忽略点击
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // The threshold is a screen distance of 30. For example, a press at (100,100) released
            // at (120,125) is about 32 apart, so it is ignored as a drag. A release at (110,110)
            // is about 14 apart and counts as a click.
            if (Vector3.Distance(currentPos, _downPos) > 30)
            {
                return true;
            }
            return false;
        }
    }
}
