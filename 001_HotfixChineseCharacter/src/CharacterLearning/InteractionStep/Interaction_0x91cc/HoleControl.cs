/*
 * Controls a hole on a horizontal plane that the player drags around. Initialize records the
 * starting scale, collapses the hole to zero and registers Update. Show grows it back and fixes
 * the drag plane at its height. InitHole must supply the camera and the press/release callbacks
 * before dragging is enabled, since Update and the TV handlers call them directly. A press is
 * accepted when a ray from the pointer hits a collider whose name contains "Drag". Each following
 * move projects the pointer onto the drag plane and restarts a move tween toward that point,
 * clamping the position to the map bounds on every tween update.
 */
using System;
using Animancer;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using TMPro;
using UnityEngine.AI;
using UnityEngine.UI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class HoleControl : BaseWidgetWithSObject
    {
        //点击区域[左剪，右剪，前剪，后剪]
        public Vector2 collReduceFacters = new Vector2(0f, 0f);

        //跟随速度
        public float fallowSpeed = 2.5f;

        //拖拽因子
        public float dragFactor = 0.015f;
        
        //指示器相对于洞洞的偏移
        public Vector3 offset = new Vector3(0f, 0f, 0.9f);

        //地图边界加载(true自动,false写死)
        public bool isAutoCountLimit = true;
        //是否可以拖拽
        public bool isDragable;

        /// <summary>
        /// Used by InitHole to forward the under/leave callbacks. When it is null those callbacks
        /// are dropped.
        /// </summary>
        public AddForceToItem addForce;

        //地图四个边界
        public Vector4 mapOutLimit = new Vector4(3.9f, 3.9f, 2.35f, 2.3744f);

        //洞洞的Out范围
        public Vector4 holeOutLimit;

        /// <summary>
        /// Scratch bounds, recomputed on every tween update by the fixed-formula clamps.
        /// </summary>
        private float _x0;
        private float _x1;
        private float _z0;
        private float _z1;
        private float _holeScale;
        private Vector3 _fixedPos;
        /// <summary>
        /// Accumulated scale target for GoBigger. It starts from _oriScale.
        /// </summary>
        private float _currentScale = 1f;
        /// <summary>
        /// Screen pixels per second for the TV-driven cursor.
        /// </summary>
        private float _moveSpeed = 300f;

        public Transform Hole { get; private set; }

        public Transform CharacterEffect { get; private set; }

        public GameObject OrangeEffect { get; private set; }

        public GameObject RockEffect { get; private set; }

        public GameObject RightEffect { get; private set; }

        public GameObject FallIntoEffect { get; private set; }

        private Camera _cam;
        private Ray _ray;
        private float _followDuration;
        private Vector3 _targetPos;
        /// <summary>
        /// True from an accepted press until release. UpdateInput uses it to choose between looking
        /// for a press and handling move/release.
        /// </summary>
        private bool _isHitHole;
        private Plane _dragPlane;
        private float _rayPlaneDistance;

        private Vector3 _lastPos;
        private Vector3 _currentPos;
        private Tween _moveTween;
        private Action _onDownHole;
        private Action _onUpHole;

        private float _oriScale;
        private EffectHolder _holeEffect;

        //tv操作相关
        private bool _isTv;
        private Vector2 _screenPos;

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        protected HoleControl(Transform transform) : base(transform) { }

        #region 初始化以及隐藏

        protected override void Initialize()
        {
            base.Initialize();

            _oriScale = Hole.localScale.x;
            _currentScale = _oriScale;
            // These extents replace any earlier value each time Initialize runs.
            holeOutLimit = new Vector4(0.445f, 0.436f, 0.416f, 0.369f);
            _holeEffect = Hole.GetComponentInChildren<EffectHolder>();
            Start();

            // Update is driven through the game object's update event rather than called by hand.
            gameObject.HandleUpdateEvent(Update);

            _isTv = ChineseCharacterUtility.IsTV();
        }

        private void Start()
        {
            Hole.localScale = Vector3.zero;
        }
        
        public void Show()
        {
            Hole.DOScale(_oriScale, 0.4f).SetLink(Hole.gameObject);
            _holeEffect.Play();
            // Dragged points land on this plane, so the hole keeps the height it had when Show
            // ran. Dragging therefore depends on Show having been called.
            _dragPlane = new Plane(Vector3.up, Hole.position);
        }

        /// <summary>
        /// The effect loads asynchronously. CharacterEffect stays unset until the load finishes,
        /// and it is hidden when assigned.
        /// </summary>
        public async void LoadCharacter(string character)
        {
            var characterEffectRes = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.Container);
            // The widget can be disposed while the load is pending. Returning here avoids
            // instantiating into a torn-down object.
            if (IsDisposed)
                return;
            
            // The effect is parented to the hole's parent, not to the hole, so it is not affected
            // by the hole's scale tweens.
            GameObject characterEffect = UnityEngine.Object.Instantiate(characterEffectRes.Result, transform.parent);
            ChineseCharacterUtility.ChangeLayer(characterEffect.transform, 13);
            characterEffect.transform.localEulerAngles = new Vector3(18, 0, 0);
            characterEffect.transform.localScale *= 1.2f;
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.蓝色);
            characterEffectWidget.SetOutLineColor(ColorType.白色);
            characterEffect.SetActive(false);
            CharacterEffect = characterEffect.transform;
        }
        
        public void Hide()
        {
            // _oriScale is left as it was, so a later Show restores the original size.
            Hole.DOScale(0, 0.3f).SetLink(Hole.gameObject);
        }

        #endregion

        #region 移动洞洞

        /// <summary>
        /// Stores the camera and callbacks used by Update and the TV handlers. onLeaveItem is
        /// forwarded only when onUnderItem is non-null and addForce is set.
        /// </summary>
        public void InitHole(Camera cam, Transform outParent, Action down, Action up, Action<FallIntoHoleItem> onUnderItem = null, Action<FallIntoHoleItem> onLeaveItem = null)
        {
            _cam = cam;
            _onDownHole = down;
            _onUpHole = up;

            if (onUnderItem != null)
            {
                if (addForce != null)
                {
                    addForce.SetOnUnderCallback(onUnderItem, onLeaveItem);
                }
            }

            AddTVInput();
        }

        public void SetDragable(bool isDragable)
        {
            this.isDragable = isDragable;
        }

        private void Update()
        {
            // If dragging is turned off while a press is held, the else branch fires the release
            // callback once and clears the press state, so the callers still get the release.
            if (isDragable)
            {
                UpdateInput();
            }
            else if (_isHitHole)
            {
                _onUpHole();
                _isHitHole = false;
            }
        }
        private void UpdateInput()
        {
            if (!_isHitHole)
            {
                //处理点击
                if (Input.GetMouseButtonDown(0) ||
                    (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    //UI点击
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        _lastPos = Input.mousePosition;
                        _ray = _cam.ScreenPointToRay(_lastPos);
                        // Casts up to 50 units. The first hit in the returned array whose name
                        // contains "Drag" starts the drag.
                        RaycastHit[] hits = Physics.RaycastAll(_ray, 50f);
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.name.Contains("Drag"))
                            {
                                _isHitHole = true;
                                _onDownHole();
                                // Starting the target at the current position keeps the first move
                                // relative to where the hole already is.
                                _targetPos = Hole.position;
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                //处理抬起
                if (Input.GetMouseButtonUp(0) ||
                    (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    // The flag is cleared before the callback runs, so a callback that checks the
                    // state sees the drag as ended.
                    _isHitHole = false;
                    _onUpHole();
                }
                //处理滑动
                else if (Input.GetMouseButton(0) ||
                         (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    //UI拖拽
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        _ray = _cam.ScreenPointToRay(Input.mousePosition);
                        // The hit distance from the plane raycast is what turns the screen point
                        // into a world point on the drag plane.
                        _dragPlane.Raycast(_ray, out _rayPlaneDistance);
                        UpdateHolePos2(_ray.GetPoint(_rayPlaneDistance));
                    }
                }
            }
        }
        
                /// <summary>
                /// Moves the target by a screen-space delta: delta.x feeds world x and delta.y
                /// feeds world z, both scaled by dragFactor, and the hole's height is kept. The
                /// clamp is the fixed-formula one, but here the upper z bound uses slope -0.3.
                /// </summary>
                private void UpdateHolePos(Vector3 delta)
        {
            _targetPos = new Vector3(_targetPos.x + delta.x * dragFactor, Hole.position.y,
                _targetPos.z + delta.y * dragFactor);
            _followDuration = Vector3.Distance(Hole.position, _targetPos) / fallowSpeed;
            _moveTween?.Kill();
            _moveTween = Hole.DOMove(_targetPos, _followDuration).SetLink(Hole.gameObject).OnUpdate(() =>
                {
                    _holeScale = Hole.localScale.x;
                    _x0 = 0.56f * _holeScale - 3.975f;
                    _x1 = -0.57f * _holeScale + 3.89f;
                    _z0 = 0.48f * _holeScale - 2.24f;
                    _z1 = -0.3f * _holeScale + 2.1f;

                    _fixedPos = Hole.position;
                    if (_fixedPos.x < _x0)
                    {
                        _fixedPos.x = _x0;
                    }

                    else if (_fixedPos.x > _x1)
                    {
                        _fixedPos.x = _x1;
                    }

                    if (_fixedPos.z < _z0)
                    {
                        _fixedPos.z = _z0;
                    }

                    else if (_fixedPos.z > _z1)
                    {
                        _fixedPos.z = _z1;
                    }

                    Hole.position = _fixedPos;
                }
            );
        }

        private void UpdateHolePos2(Vector3 pos)
        {
            // Each call kills the previous tween and starts a new one toward the latest point. The
            // hole therefore chases the pointer rather than queuing moves. For example, 0.5 units
            // away at 2.5 gives 0.2 s.
            _targetPos = pos;
            _followDuration = Vector3.Distance(Hole.position, _targetPos) / fallowSpeed;
            _moveTween?.Kill();
            _moveTween = Hole.DOMove(_targetPos, _followDuration).SetLink(Hole.gameObject).OnUpdate(() =>
                {
                    _holeScale = Hole.localScale.x;
                    _fixedPos = Hole.position;

                    if (isAutoCountLimit)
                    {
                        // At scale 1 the x range is -3.9 + 0.445 = -3.455 to 3.9 - 0.436 = 3.464,
                        // and the z range is -2.35 + 0.416 = -1.934 to 2.3744 - 0.369 = 2.0054. A
                        // larger hole gets a tighter range.
                        if (_fixedPos.x - holeOutLimit.x * _holeScale < -mapOutLimit.x)
                        {
                            _fixedPos.x = -mapOutLimit.x + holeOutLimit.x * _holeScale;
                        }
                        else if (_fixedPos.x + holeOutLimit.y * _holeScale > mapOutLimit.y)
                        {
                            _fixedPos.x = mapOutLimit.y - holeOutLimit.y * _holeScale;
                        }

                        if (_fixedPos.z - holeOutLimit.z * _holeScale < -mapOutLimit.z)
                        {
                            _fixedPos.z = -mapOutLimit.z + holeOutLimit.z * _holeScale;
                        }
                        else if (_fixedPos.z + holeOutLimit.w * _holeScale > mapOutLimit.w)
                        {
                            _fixedPos.z = mapOutLimit.w - holeOutLimit.w * _holeScale;
                        }
                    }
                    else
                    {
                        // At scale 1 these give x from -3.415 to 3.32 and z from -1.76 to 1.85.
                        _x0 = 0.56f * _holeScale - 3.975f;
                        _x1 = -0.57f * _holeScale + 3.89f;
                        _z0 = 0.48f * _holeScale - 2.24f;
                        _z1 = -0.25f * _holeScale + 2.1f;

                        if (_fixedPos.x < _x0)
                        {
                            _fixedPos.x = _x0;
                        }

                        else if (_fixedPos.x > _x1)
                        {
                            _fixedPos.x = _x1;
                        }

                        if (_fixedPos.z < _z0)
                        {
                            _fixedPos.z = _z0;
                        }

                        else if (_fixedPos.z > _z1)
                        {
                            _fixedPos.z = _z1;
                        }
                    }

                    Hole.position = _fixedPos;
                }
            );
        }

        #endregion

        #region 表现表演

        public void GoBigger(float offset)
        {
            GameObject characterEffect = null;
            if (Hole != null)
            {
                characterEffect = Hole.gameObject;
            }

            // _currentScale grows with each call before the tween starts. From 1 with offset 0.2,
            // successive calls target 1.2, then 1.4.
            Hole.DOScale(_currentScale += offset, 0.5f).SetEase(Ease.Linear).SetLink(characterEffect);
        }

        public float Goto(Vector3 pos, float speed)
        {
            // This stops every tween on the hole, including drag and scale tweens, before the new
            // move starts.
            Hole.DOKill();
            float d = Vector3.Distance(Hole.position, pos) / speed;
            Hole.DOMove(pos, d).SetLink(Hole.gameObject);
            // The returned duration lets the caller wait for the move to finish.
            return d;
        }

        public void GoScale(float s, float d = 0.3f)
        {
            // _currentScale is not updated here, so a later GoBigger continues from its own
            // accumulated value.
            Hole.DOScale(s, d).SetLink(Hole.gameObject);
        }

        public void StopMove()
        {
            // Only the drag tween is stopped. Moves started by Goto and scale tweens keep running.
            _moveTween?.Kill();
        }
        #endregion
        #region TV

        private void AddTVInput()
        {
            if (_isTv)
            {
                // The input window is shown, and move-button press/release are routed to OnDownTv
                // and OnUpTv, only when running on TV.
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
            }
        }

        private void OnDownTv()
        {
            var direction = _playerInputProxy.GetMoveDirection2D(1f);
            // The virtual cursor starts one step from the widget's screen position in the stick
            // direction, and the press is accepted only if that point's ray hits a "Drag"
            // collider.
            _screenPos = (Vector2) _cam.WorldToScreenPoint(transform.position) +
                         direction * Time.deltaTime * _moveSpeed;
            _lastPos = _screenPos;
            _ray = _cam.ScreenPointToRay(_lastPos);
            RaycastHit[] hits = Physics.RaycastAll(_ray, 50f);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains("Drag"))
                {
                    _isHitHole = true;
                    _onDownHole();
                    _targetPos = Hole.position;
                    // Time.deltaTime is read on each hold call, but direction is captured once at
                    // press time, so the cursor keeps moving the same way for the whole hold.
                    _playerInputWidget.SetHoldMoveButtonCallBack(()=>OnUpdateTv(Time.deltaTime,direction));
                    return;
                }
            }
        }

        private void OnUpTv()
        {
            _isHitHole = false;
            _onUpHole();
        }

        private void OnUpdateTv(float t,Vector2 offset)
        {
            // At _moveSpeed 300 and a 0.016 s frame, the cursor moves 4.8 pixels along offset, and
            // the hole follows through the same UpdateHolePos2 path used for touch.
            _screenPos += t * _moveSpeed * offset;
            _ray = _cam.ScreenPointToRay(_screenPos);
            _dragPlane.Raycast(_ray, out _rayPlaneDistance);
            UpdateHolePos2(_ray.GetPoint(_rayPlaneDistance));
        }

        #endregion

        protected void OnApplicationPause(bool focus)
        {
            // This clears the press flag without calling the release callback.
            if (!focus)
            {
                _isHitHole = false;
            }
        }

        protected virtual void OnDisable()
        {
            // This clears the press flag without calling the release callback.
            _isHitHole = false;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Hole is this widget's own transform, and the effect objects are looked up by name
            // beneath it.
            Hole = transform;
            OrangeEffect = BaseView.FindObject("果汁喷溅效果", transform);
            RockEffect = BaseView.FindObject("石块喷出效果", transform);
            RightEffect = BaseView.FindObject("木头掉入正确反馈", transform);
            FallIntoEffect = BaseView.FindObject("道具通用消失特效", transform);
        }
    }
}
