/*
 * Base class for draggable tool items. InitNormalData must run after construction: it registers
 * drag, click and pause handlers, records the original local position and scale, and computes
 * screen-edge margins. A drag gesture either moves the tool through OnDragAction while _isDraging
 * is set, or goes to the scroll callbacks from SetScrollCallback so an outer list can scroll
 * instead. SetDragState and RemoveDragState bracket a tool drag with input control, a scale tween,
 * a layer change and edge callbacks. Application pause and forced stops fake a ClickUp and then an
 * EndDrag to close any interaction in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using DG.Tweening;
using static Hotfix.Audio;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlToolBaseWidget : BaseWidget
    {
        //是否可拖拽 为了控制当入场后才存在拖拽
        protected bool _isCanDrag;
        //是否在拖拽中
        protected bool _isDraging;
        //是否在点击中
        protected bool _isClicking;
        //是否是节日道具
        protected bool _isHolidayTool;
        //拖拽缩放系数
        protected float _dragScale = 1.2f;
        //拖拽中心点偏移 这个是三维空间坐标的偏移
        protected Vector3 _dragOffset = Vector3.zero;
        /// <summary>
        /// InitNormalData sets this to the widget's own transform when it is still null, so a
        /// subclass can point it at another transform beforehand.
        /// </summary>
        protected Transform _dragTrans;
        //移除物体状态的时间
        protected float _removeTime = 0.15f;
        //相机和射线
        protected Camera _mainCamera;
        protected Ray _ray;
        protected RaycastHit[] _hits;
        /// <summary>
        /// Plane.Raycast writes this distance along _ray in GetPosition.
        /// </summary>
        private float _distance;
        //拖拽使用射线平面
        protected Plane _dragPlane;
        //控制当前道具是否可交互
        protected bool _isCanInteractive = true;
        //原始的缩放记录
        protected Vector3 _oriScale;
        /// <summary>
        /// This field is public and also has the setter SetIsNeedHangingSprite.
        /// </summary>
        public bool _isNeedHangingSptie = true;
        protected Vector3 _oriLocalPos;
        //拖拽触发检测
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _beginDragData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _onDragData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _endDragData;
        //是需要增加检测点击
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickDownData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickUpData;
        protected System.Action<UnityEngine.EventSystems.PointerEventData> _beginScrollDragCallback;
        protected System.Action<UnityEngine.EventSystems.PointerEventData> _onDragScrollCallback;
        protected System.Action<UnityEngine.EventSystems.PointerEventData> _endScrollDragCallback;
        //边界检测
        private float _screenLeftEdge;
        private float _screenRightEdge;
        protected float _screenHeightMinEdge;
        protected float _screenHeightMaxEdge;
        //外部获取
        public bool IsDraging { get { return _isDraging; } }
        public float RemoveTime { get { return _removeTime; } }
        //临时变量
        protected PointerEventData _tempDragEventData;
        //输入控制接口
        protected HlInputControlBase _inputControl;
        protected List<string> _tempHangingSptieName;
        /// <summary>
        /// This tracks the current tint, so CheckFlowerIsEnough recolours only when affordability
        /// changes.
        /// </summary>
        private bool _isInGreyState;
        /// <summary>
        /// While this is set, CheckFlowerIsEnough leaves the colour alone.
        /// </summary>
        protected bool _isShowing;
        protected BoxCollider _boxCollider;

        public void SetIsNeedHangingSprite(bool isNeed)
        {
            _isNeedHangingSptie = isNeed;
        }

        protected virtual void InitNormalData()
        {
            if (_dragTrans == null)
            {
                _dragTrans = transform;
            }
            //事件处理
            _beginDragData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnBeginDragEvent, BeginDrag);
            _onDragData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnDragEvent, OnDrag);
            _endDragData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnEndDragEvent, EndDrag);
            _clickDownData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerDownEvent, ClickDown);
            _clickUpData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerUpEvent, ClickUp);
            gameObject.HandleUGUIEvent(_beginDragData);
            gameObject.HandleUGUIEvent(_onDragData);
            gameObject.HandleUGUIEvent(_endDragData);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            gameObject.HandleApplicationPauseEvent(ApplicationFocus);

            // These are recorded after _dragTrans is resolved. _oriScale is the base for the drag
            // scale tween.
            _oriLocalPos = _dragTrans.localPosition;
            _oriScale = _dragTrans.localScale;

            // The margins are 50 on the left and right, 20 at the bottom and 80 at the top, read
            // once from the current screen size. On a 1920x1080 screen, x is kept within 50 to
            // 1870 and y within 20 to 1000.
            _screenLeftEdge = 50;
            _screenRightEdge = Screen.width - _screenLeftEdge;
            _screenHeightMinEdge = 20;
            _screenHeightMaxEdge = Screen.height - 80;

            //非编辑器下开启多点触摸时取消拖拽事件
            if (!Sys.Info.IsEditor && Input.multiTouchEnabled)
            {
                gameObject.UnHandleUGUIEvent(this._onDragData);
            }

            _tempHangingSptieName = new List<string>();
        }

        //判断当前更新中是否可交互
        protected bool CheckIsCanInteractive()
        {
            // A missing transform means the object is gone, so interaction is refused before any
            // field is read.
            if (transform == null)
            {
                Log.Info("对象没了 直接判定不可交互", Color.red);
                return false;
            }
            if (!_isCanDrag || !_isCanInteractive)
            {
                Log.Info(string.Format("{0} _isCanDrag：{1}  _isCanInteractive：{2}", transform.name, _isCanDrag, _isCanInteractive), Color.magenta);
                return false;
            }
            // Drag permission and the interactive flag must both be true. Subclasses then add
            // their own checks through CheckCurrentAllInput.
            return CheckCurrentAllInput();
        }

        //在CheckIsCanInteractive的方法中被调用 是否能交互
        protected virtual bool CheckCurrentAllInput()
        {
            return true;
        }

        protected void StartInput()
        {
            _inputControl.StartInput(transform, false, default);
        }

        protected void EndInput()
        {
            _inputControl.EndInput();
        }

        //强制改变交互
        protected virtual void ForceEndInputCallback()
        {
            if (_isClicking || _isDraging)
            {
                // The synthetic event carries no pointer position. ClickUp runs before EndDrag,
                // matching the pause and forced-stop paths.
                PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                ClickUp(eventData);
                EndDrag(eventData);
            }
        }

        protected override void OnDispose()
        {
            // All handlers from InitNormalData are removed before base disposal, including
            // _onDragData even if it was already removed for multi-touch.
            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(this._beginDragData);
                gameObject.UnHandleUGUIEvent(this._onDragData);
                gameObject.UnHandleUGUIEvent(this._endDragData);
                gameObject.UnHandleUGUIEvent(this._clickDownData);
                gameObject.UnHandleUGUIEvent(this._clickUpData);
                gameObject.UnHandleApplicationPauseEvent(ApplicationFocus);
            }
            base.OnDispose();
        }

        //外部滑动绑定
        public void SetScrollCallback(System.Action<UnityEngine.EventSystems.PointerEventData> beginDragCallback,
        System.Action<UnityEngine.EventSystems.PointerEventData> onDragCallback,
        System.Action<UnityEngine.EventSystems.PointerEventData> endDragCallback)
        {
            _beginScrollDragCallback = beginDragCallback;
            _onDragScrollCallback = onDragCallback;
            _endScrollDragCallback = endDragCallback;
        }

        public virtual void SetIsCanDrag(bool isCanDrag)
        {
            _isCanDrag = isCanDrag;
        }

        //虚函数接口 检测花朵是否足够
        public virtual void CheckFlowerIsEnough(int price)
        {
            // A price of 0 never changes the tint, and neither does any call during a drag or
            // while _isShowing is set.
            if(price == 0 || _isDraging || _isShowing)
            {
                return;
            }
            bool isEnough = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(price);
            if (isEnough)
            {
                // Colour changes only on a transition. For example, starting untinted, an
                // affordable price returns at once. An unaffordable price greys the tool once, and
                // repeated unaffordable checks then return without recolouring.
                if (!_isInGreyState)
                {
                    return;
                }
                _isInGreyState = false;
                SetNormalColor();
            }
            else
            {
                if (_isInGreyState)
                {
                    return;
                }
                _isInGreyState = true;
                SetGreyColor();
            }

        }

        //虚函数接口
        public virtual void SetNormalColor()
        {
            ChangeColor(new Color(1, 1, 1, 1));
        }
        //虚函数接口
        public virtual void SetGreyColor()
        {
            // Grey is 67% of full brightness with full alpha. ChangeColor is an empty hook here,
            // so subclasses apply it.
            ChangeColor(new Color(0.67f, 0.67f, 0.67f, 1f));
        }

        public void SetDragScaleFactor(float scale)
        {
            _dragScale = scale;
        }

        //改变颜色 可被重写
        protected virtual void ChangeColor(Color color)
        {
        }

        //虚函数实现接口
        protected virtual void BeginDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            // The base only passes the gesture on to the outer scroll handler. Subclasses decide
            // whether a press turns into a tool drag.
            _beginScrollDragCallback?.Invoke(data);
        }

        //虚函数实现接口
        protected virtual void OnDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            // While a tool drag is active, the pointer moves the tool and the scroll handler is
            // skipped.
            if(_isDraging)
            {
                OnDragAction(data.position);
                return;
            }
            _onDragScrollCallback?.Invoke(data);
        }

        protected virtual void OnDrag(UnityEngine.Touch touch)
        {
            if (_isDraging)
            {
                OnDragAction(touch.position);
                return;
            }
            // A PointerEventData is built from the touch so the scroll callback gets the same
            // argument type as the event path. Only position is set on it.
            _tempDragEventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            _tempDragEventData.position = touch.position;
            _onDragScrollCallback?.Invoke(_tempDragEventData);
        }

        protected virtual void OnDragAction(Vector3 pos)
        {

        }

        //虚函数实现接口
        protected virtual void EndDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            _endScrollDragCallback?.Invoke(data);
        }

        //虚函数实现接口
        protected virtual void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {

        }

        /// <summary>
        /// This is an empty hook in the base class.
        /// </summary>
        protected virtual void UpdateDuringDown()
        {

        }

        //虚函数实现接口
        protected virtual void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {

        }

        /// <summary>
        /// This is registered as the application pause handler. Its argument is ignored, and it
        /// ends any active click or drag the same way as a forced stop.
        /// </summary>
        private void ApplicationFocus(object b)
        {
            if (_isClicking || _isDraging)
            {
                PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                ClickUp(eventData);
                EndDrag(eventData);
            }
        }

        public virtual void ForceStopInteractive()
        {
            if (_isClicking || _isDraging)
            {
                PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                ClickUp(eventData);
                EndDrag(eventData);
            }
        }

        //屏幕点转世界坐标 
        public virtual Vector3 GetPosition(Vector2 position)
        {
            //限幅
            position.x = Mathf.Clamp(position.x, _screenLeftEdge, _screenRightEdge);
            position.y = Mathf.Clamp(position.y, _screenHeightMinEdge, _screenHeightMaxEdge);
            _ray = _mainCamera.ScreenPointToRay(position);
            // The hit distance along the ray is stored in _distance. _dragOffset is added in world
            // space after the hit point is found.
            _dragPlane.Raycast(_ray, out _distance);
            return _ray.GetPoint(_distance) + _dragOffset;
        }

        protected virtual void InEdgeCallback(Vector3 pos)
        {
            // Vector3.zero is treated as "no position". Any other screen position moves the drag
            // transform onto the drag plane.
            if (pos != Vector3.zero && _dragTrans != null)
            {
                _dragTrans.position = GetPosition(pos);
            }
        }

        //虚函数
        protected virtual void SetDragState()
        {
            // In order, this takes input control, plays the pickup sound, grows the tool to
            // _oriScale × _dragScale over 0.125 seconds, raises its layer and installs the edge
            // callback. RemoveDragState undoes the input, tween, layer and callback steps.
            StartInput();
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _dragTrans.DOScale(_oriScale * _dragScale, 0.125f).SetLink(_dragTrans.gameObject);
            SetDragLayer();
            SetDragEdgCallback();
        }
        //设置边界接口 虚函数
        protected virtual void SetDragEdgCallback()
        {

        }

        //虚函数 isSuccess表示是否是成功使用
        protected virtual void RemoveDragState(bool isSuccess)
        {
            EndInput();
            // DOKill(true) completes running tweens on the drag transform at once, leaving them at
            // their end values rather than halfway. The isSuccess flag is not used in the base
            // class.
            _dragTrans.DOKill(true);
            ResetDragLayer();
            RemoveDragEdgCallback();
        }

        //移除边界检测接口 虚函数
        protected virtual void RemoveDragEdgCallback()
        {
        }

        //设置拖拽过程中的层级
        protected void SetDragLayer()
        {
            if (_dragTrans != null)
            {
                // The drag layer is 4 and the normal layer is 0. CloseBoxCollider and
                // OpenBoxCollider use the same pair.
                ChineseCharacterUtility.ChangeLayer(_dragTrans, 4);
            }
        }

        protected void ResetDragLayer()
        {
            if (_dragTrans != null)
            {
                ChineseCharacterUtility.ChangeLayer(_dragTrans, 0);
            }
        }

        //控制道具类 在构造函数已经确保transform和gameobject的存在
        protected HlToolBaseWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The collider may be missing, so OpenBoxCollider and CloseBoxCollider check for null.
            _boxCollider = gameObject.GetComponent<BoxCollider>();
        }
        public virtual void OpenBoxCollider()
        {
            if(_boxCollider != null)
            {
                _boxCollider.enabled = true;
            }
            ResetDragLayer();
        }
        /// <summary>
        /// Closing turns off hits on the collider and moves the tool to the drag layer.
        /// OpenBoxCollider reverses both steps.
        /// </summary>
        public virtual void CloseBoxCollider()
        {
            if (_boxCollider != null)
            {
                _boxCollider.enabled = false;
            }
            SetDragLayer();
        }

        public void SetIsCanInteractive(bool isCan)
        {
            _isCanInteractive = isCan;
        }
    }
}
