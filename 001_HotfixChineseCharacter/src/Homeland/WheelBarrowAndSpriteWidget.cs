/*
 * Controls one supermarket customer: a sprite seated in a wheelbarrow that wanders the nav mesh,
 * responds to drag and click, carries a stack of goods up to a capacity, and owns floating mission
 * frames for shopping, changing cart and the cashier. Init builds the cart, shopping bag, input
 * handlers and sprite, and then movement runs as scene coroutines or async loops that share the
 * agent and the move flags. A drag runs from PrepareDragState through OnDrag, which clamps with
 * SetLimitPos, to PrepareEndDragState, which tries a UI drop, then the candy stand, then the scene
 * floor. Goods pushed onto the stack can fill the cart or finish the shopping list; either opens
 * the cashier mission. From there EnterCashierPart, PeekNewOne, CheckIsAllToolOut and
 * AutoMoveOutSideCor take the cart through checkout and outside.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using App.Main;
using Animancer;
using static Hotfix.Audio;
using DG.Tweening;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Init depends on SpritePoint, WheelBarrowPoint, _shoppingBagPoint and _toolShowParent, which
    /// InitFinder fills, so InitFinder has to run before Init.
    /// </summary>
    public class WheelBarrowAndSpriteWidget : BaseWidget
    {
        public const string AB = "homelandsupermarket.seg/prefab/wheelbarrowandsprite.prefab";
        
        /// <summary>
        /// Parent under which the seated sprite widget is created in Init.
        /// </summary>
        public GameObject SpritePoint { get; private set; }
        /// <summary>
        /// Parent of the instantiated wheelbarrow model; GenerateWheelBarrow places each new model
        /// at its local origin.
        /// </summary>
        public GameObject WheelBarrowPoint { get; private set; }

        /// <summary>
        /// Sprite widget created in Init; PlayIdle drives its sitting animation along with the
        /// cart's idle clip.
        /// </summary>
        HlSuperMarketSpriteWidget _spriteWidget;
        GameObject _wheelBarrow;
        public string spriteId;
        public int sex;
        /// <summary>
        /// Filled from the table data in Init and passed to ReadSpriteMissionWord so mission lines
        /// match the sprite.
        /// </summary>
        int _sex;
        public int CurrentWheelBarrowTypeNum => _currentWheelBarrowTypeNum;
        /// <summary>
        /// Starts at -1 so that the first GenerateWheelBarrow call, with any type, is not skipped
        /// by its same-type early return.
        /// </summary>
        int _currentWheelBarrowTypeNum = -1;
        HlSuperMarketProxy _superMarketProxy;
        AnimancerComponent _wheelBarrowAnimancer;
        
        #region 导航相关字段
        /// <summary>
        /// Shared by wandering, follow moves, forced moves and cashier warps; StopMove with true
        /// disables it, and each mover re-enables it before use.
        /// </summary>
        protected NavMeshAgent _navMeshAgent;
        /// <summary>
        /// Non-null while the wandering Move coroutine runs; StartMove only adds a new one when
        /// this is null, so at most one wander loop exists.
        /// </summary>
        protected ILRSCoroutine.CoroutineID _moveCoroutine;
        private ILRSCoroutine.CoroutineID _forceMoveToTargetCor;
        /// <summary>
        /// Owner object passed when the Move coroutine is added; it is created in Initialize and
        /// disposed in OnDispose.
        /// </summary>
        protected ISObject _refObj;
        /// <summary>
        /// Set while MoveToTargetCamera walks the cart toward the camera; RemoveForceMoveToTarget
        /// stops the walk and clears it.
        /// </summary>
        private bool _isForceMoveToTarget;
        #endregion
        
        #region 跟随相关字段
        private ILRSCoroutine.CoroutineID _followMoveCor;
        /// <summary>
        /// While true, StartMove does not start wandering; it only re-enables the agent and warps
        /// it onto the current position.
        /// </summary>
        public bool _isInFollowMoving;
        #endregion

        //任务Panel
        HlLoadMaskWidget _loadMaskWidget;
        HlSuperMarketCarMission _superMarketCarMission;
        HlSuperMarketCashierMission _superMarketCashierMission;
        public HlSuperMarketMission _superMarketMission;
        /// <summary>
        /// Set when the whole shopping list is done and the cashier mission is created; destroying
        /// the cashier frame resets it.
        /// </summary>
        public bool isFinishShopCashier;

        /// <summary>
        /// This property and the next two return null when their mission frame does not exist.
        /// </summary>
        public GameObject SuperMarketCashierGo => _superMarketCashierMission != null ? _superMarketCashierMission.gameObject : null;
        public GameObject SuperMarketBuyMission => _superMarketMission != null ? _superMarketMission.gameObject : null;
        public GameObject SuperMarketCarMission => _superMarketCarMission != null ? _superMarketCarMission.gameObject : null;

        Transform _spriteInWheelBarrowParent;
        /// <summary>
        /// Set by InstanceMission and InstanceGuideMission; cleared when the cart changes to the
        /// wanted type, when a mission is finished or when the sprite is dropped on the UI bar.
        /// Show uses it to restore the frames.
        /// </summary>
        public bool isHasMission;
        /// <summary>
        /// Set when the cashier mission is created; Show uses it to bring back the cashier frame
        /// after Hide.
        /// </summary>
        public bool isWaitingCashier;
        /// <summary>
        /// SetInter sets this together with _isCanDrag; CheckIsCanInteractive needs both to be
        /// true.
        /// </summary>
        bool _isInteractive = true;
        /// <summary>
        /// True between AutoMoveOutSideCor and MoveOutSideSpriteInSide; it changes the clamping,
        /// the drop handling and the random destinations.
        /// </summary>
        public bool isOutSide;

        #region 拖拽相关对象
        private Plane _dragPlane;
        private UGUIEventHandleData _beginDragData;
        private UGUIEventHandleData _onDragData;
        private UGUIEventHandleData _endDragData;
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        
        protected bool _isCanDrag;
        /// <summary>
        /// A press may reach both ClickDown and BeginDrag. When ClickDown has already set
        /// _isClicking, BeginDrag clears it and skips a second PrepareDragState, so the release
        /// ends through EndDrag alone.
        /// </summary>
        protected bool _isDraging;
        protected bool _isClicking;
        private HlSuperMarketInputControl _inputControl;
        protected Ray _ray;
        /// <summary>
        /// Hits from the most recent IsInSide cast; the field is reused rather than kept for later
        /// reads.
        /// </summary>
        protected RaycastHit[] _hits;
        float _distance;
        /// <summary>
        /// Horizontal screen margin in pixels that GetPosition clamps the pointer into. On a
        /// 1920-pixel-wide screen the usable range is 200 to 1720.
        /// </summary>
        float _screenLeftEdge;
        float _screenRightEdge;

        GameObject _shadow;
        protected BoxCollider _boxCollider;
        /// <summary>
        /// Right clamp for indoor drags. AutoMoveOutSideCor raises it to 18.26 and
        /// MoveOutSideSpriteInSide brings it back to 14.
        /// </summary>
        private float _rightEdge = 14;
        private float _leftEdge = -27.8F;
        /// <summary>
        /// Non-null while a warning voice started by SetLimitPos plays; PlayVoice clears it, so
        /// another warning can start only after the current one ends.
        /// </summary>
        private ILRSCoroutine.CoroutineID _voiceCor;
        #endregion
        public bool isInCashier;

        #region 手推车上的货物相关变量
        /// <summary>
        /// Position recorded when an outdoor drag starts; OnEndDragCheckScene goes back to it when
        /// the drop misses the walking floor.
        /// </summary>
        Vector3 _tempPos;

        bool _isMoving;

        Transform _shoppingBagPoint;
        public GameObject shoppingBag;
        Vector3 _nextPos;
        /// <summary>
        /// Set by Hide and cleared by Show; while set, StartMove does not start wandering.
        /// </summary>
        bool _isHide;

        /// <summary>
        /// Toggled by the visibility events hooked on the cart model; MoveToTargetCamera uses it to
        /// decide whether the cart must walk into view.
        /// </summary>
        bool _isVisible;
        /// <summary>
        /// Stall detection in Move samples every _checkDuration * 5 = 0.1 s. A sample counts as
        /// stalled when the cart moved less than _checkDis. A new destination is chosen after
        /// _resetTime * 5 = 1 s of stalled samples.
        /// </summary>
        private float _resetTime = 0.2f;
        private float _checkDis = 0.5f;
        private float _checkDuration = 0.02f;
        #endregion
        
        #region 出户外相关变量

        private ILRSCoroutine.CoroutineID _autoMoveOutSideCor;

        #endregion

        protected WheelBarrowAndSpriteWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child objects are looked up by these exact names under this transform.
            SpritePoint = BaseView.FindObject("SpirtePoint", transform);
            WheelBarrowPoint = BaseView.FindObject("WheelBarrowPoint", transform);
            _shoppingBagPoint = BaseView.FindObject("ShoppingBagPoint", transform).transform;
            // Its first child becomes _showToolPoint in Init, the anchor where goods sit on the
            // cart.
            _toolShowParent = BaseView.FindObject("ShowToolParent", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Created before any StartMove, because the Move coroutine is registered against this
            // owner.
            _refObj = new SObjectInternal();
        }

        public async void Init(string spriteid, int wheelBarrowTypeNum)
        {
            // _boxCollider must be fetched before GenerateWheelBarrow, which rescales it for the
            // chosen cart type.
            _navMeshAgent = transform.GetComponent<NavMeshAgent>();
            _boxCollider = transform.GetComponent<BoxCollider>();
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
            spriteId = spriteid;
            _sex = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteSex(spriteId);
            // Loads the cart model, sets the goods capacity and hooks the visibility events before
            // anything plays animations on it.
            GenerateWheelBarrow(wheelBarrowTypeNum);
            // The shopping bag is created once, hidden, under its point; it is shown only when the
            // cart goes outside.
            if (null == shoppingBag)
            {
                var shoppingBagRef = AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/cashier/shoppingbag.prefab");
                shoppingBag = GameObject.Instantiate(shoppingBagRef.Result, _shoppingBagPoint);
                shoppingBag.transform.localPosition = new Vector3(0, 0.2F, 0.45F);
                shoppingBag.transform.localScale = new Vector3(0.9F, 0.9F, 0.9F);
                shoppingBag.SetActive(false);
            }
            // Needs _superMarketProxy, already fetched above, for the drag plane and camera.
            InitDragPart();
            _showToolPoint = _toolShowParent.GetChild(0);
            _spriteWidget = AddWidget<HlSuperMarketSpriteWidget>(SpritePoint.transform);
            // The widget can be disposed while the sprite loads, so after this await nothing runs
            // unless it is still alive.
            await _spriteWidget.InitSprite(spriteid);
            if (IsDisposed == true || null == gameObject)
            {
                return;
            }
            PlayIdle();
            
            if (IsDisposed == true || null == gameObject)
            {
                return;
            }
            // Turning the object off and on again fires its disable and enable callbacks once the
            // cart and the sprite are in place.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        void BecameVisible()
        {
            _isVisible = true;
        }
        void BecameInvisible()
        {
            _isVisible = false;
        }

        void PlayIdle()
        {
            _spriteWidget.PlaySit();
            PlayWheelBarrowAnima(WheelBarrowAnimationType.购物车_超市_待机);
        }

        Dictionary<WheelBarrowAnimationType, AnimationClip> _wheelBarrowAnimaDic;
        /// <summary>
        /// Returns the played clip's length in seconds, or 0 when nothing plays. Each clip is
        /// loaded through AppCore.Res.Load on first use and cached by type. When the load is not
        /// finished or the widget is disposed, nothing is cached and the next call tries again.
        /// With isPlay false the call only warms the cache.
        /// </summary>
        float PlayWheelBarrowAnima(WheelBarrowAnimationType wheelBarrowAnimationType, bool isPlay = true, float dadeDuration = 0.25f, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (_wheelBarrowAnimaDic == null)
            {
                _wheelBarrowAnimaDic = new Dictionary<WheelBarrowAnimationType, AnimationClip>();
            }
            if (!_wheelBarrowAnimaDic.ContainsKey(wheelBarrowAnimationType))
            {
                IRes<AnimationClip> animationClipRef = AppCore.Res.Load<AnimationClip>(GetWheelBarrowAnimationClipPath(wheelBarrowAnimationType));
                if (animationClipRef.IsLoaded == false)
                {
                    return 0;
                }

                if (IsDisposed == true)
                {
                    return 0;
                }
                _wheelBarrowAnimaDic.TryAdd(wheelBarrowAnimationType, animationClipRef.Result);
            }
            if (null == _wheelBarrowAnimancer)
            {
                return 0;
            }
            
            if (isPlay)
            {
                // Cross-fades over dadeDuration using the given Animancer fade mode.
                return _wheelBarrowAnimancer.Play(_wheelBarrowAnimaDic[wheelBarrowAnimationType], dadeDuration, mode).Length;
            }
            
            return 0;
        }

        string GetWheelBarrowAnimationClipPath(WheelBarrowAnimationType animationType)
        {
            // The enum member name is the file name, so 购物车_超市_移动 maps to
            // homelandsupermarket.seg/animation/购物车_超市_移动.anim.
            return $"homelandsupermarket.seg/animation/{animationType}.anim";
        }

        //在跟随移动中被销毁需要取消跟随状态
        public void RemoveFollowState()
        {
            // The walk is stopped only when no forced camera walk is running, so
            // RemoveForceMoveToTarget stays in charge of that case.
            if (_isInFollowMoving == true)
            {
                if (_isForceMoveToTarget == false)
                {
                    StopWalk();
                    SetNavMeshAgentIsStop(true);
                }
                _isInFollowMoving = false;
                SGlobal.CurrentScene.Coroutine.Remove(_followMoveCor);
                _followMoveCor = null;
            }
        }

        public void StopWalk()
        {
            // Stopping a walk means going back to the sitting pose and the cart idle clip; the
            // agent itself is stopped separately.
            PlayIdle();
        }

        public void SetNavMeshAgentIsStop(bool isStop)
        {
            if (null != _navMeshAgent)
            {
                // Unity rejects isStopped on an agent that is disabled or not placed on a nav
                // mesh, so both conditions are checked first.
                if (_navMeshAgent.enabled && _navMeshAgent.isOnNavMesh)
                {
                    _navMeshAgent.isStopped = isStop;
                }
            }
        }

        public void RemoveForceMoveToTarget()
        {
            if (_isForceMoveToTarget == true)
            {
                StopWalk();
                SetNavMeshAgentIsStop(true);
                _isForceMoveToTarget = false;
            }
        }

        /// <summary>
        /// Replaces the cart model with type num and plays the swap sound and effect. If a
        /// cart-change mission wants exactly this type, the mission is completed. For example, num
        /// 2 checks the target 超市_答题_购物车_02.
        /// </summary>
        public async void ChangeOutLook(int num)
        {
            Audio.Sound.Play("homelandaudio.seg/homelandsupermarket/audio/sound/sfxcgjld07006.ogg");
            EffectPlayer.Play("购物车消失特效");
            GenerateWheelBarrow(num);
            PlayIdle();
            _isVisible = true;
            if (null != _superMarketCarMission && _superMarketCarMission.CheckMissionFinish($"超市_答题_购物车_0{num}") == true)
            {
                // Destroying the cart frame also reports the 超市_答题 task as finished.
                HideFloatingCarFrame(true);
                isHasMission = false;
                _superMarketProxy.RemoveCurrentMissionSprite(this);
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_finish_mission");
            }

            // Cancellation through _token is suppressed, so the disposal check below is the guard
            // before the effect is hidden.
            await UniTask.DelaySeconds(1.25F, cancellationToken: _token).SuppressCancellationThrow();
            if (IsDisposed == true)
            {
                return;
            }
            EffectPlayer.Hide("购物车消失特效");
        }

        public async void ShowToolIn()
        {
            // Two 0.3 s waits: the first delays the fly-in feedback effect, the second sets how
            // long it stays visible.
            await UniTask.DelaySeconds(0.3F, cancellationToken: _token).SuppressCancellationThrow();
            if (IsDisposed == true)
            {
                return;
            }
            EffectPlayer.Play("道具飞入反馈特效");
            await UniTask.DelaySeconds(0.3F, cancellationToken: _token).SuppressCancellationThrow();
            if (IsDisposed == true)
            {
                return;
            }
            EffectPlayer.Hide("道具飞入反馈特效");
        }

        /// <summary>
        /// 收银部分
        /// </summary>
        public void EnterCashierPart()
        {
            // Cleared before moving, so that a later StartMove is not redirected into the follow
            // branch.
            _isInFollowMoving = false;
            
            gameObject.SetActive(true);
            // The agent is kept enabled here, because Warp on a disabled agent would not move it
            // to the cashier position.
            StopAllMove(false);
            SetNavMeshAgentIsStop(true);
            _navMeshAgent.Warp(_superMarketProxy.cashierSpritePos);
            transform.localEulerAngles = new Vector3(0, 90, 0);
            // All three floating frames are destroyed, and each destroy reports its task as
            // finished.
            HideFloatingFrame(true);
            HideFloatingFrameCashier(true);
            HideFloatingCarFrame(true);
            
            // The top item on the stack becomes draggable for checkout. The cart itself is locked
            // from drag, click and raycast hits.
            SetToolShowPointCanDrag();
            SetInter(false);
            SetBoxColEnable(false);
        }

        /// <summary>
        /// 得到购物任务数据
        /// </summary>
        /// <returns>返回bool,true:true,false,string,vector3 </returns>
        public (bool flag, string type, Vector3 toolPos) GetBuyMission()
        {
            // Without a shopping mission the result is (false, null, Vector3.one); callers read
            // flag before using the other two.
            if (_superMarketMission != null)
            {
                var meta = _superMarketMission.GetOneMission();
                return (true, meta.Item1, meta.Item2);
            }

            return (false, null, Vector3.one);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unhooks the visibility handlers from the current cart model; GenerateWheelBarrow
            // hooked them on the same child.
            _wheelBarrow.transform.GetChild(0).GetChild(1).gameObject.UnHandleOnBecameVisibleEvent(BecameVisible);
            _wheelBarrow.transform.GetChild(0).GetChild(1).gameObject.UnHandleOnBecameInvisibleEvent(BecameInvisible);
            
            if (_refObj != null)
            {
                _refObj.Dispose();
                _refObj = null;
            }
        }

        #region 初始化相关
        private void InitDragPart()
        {
            // The 200-pixel margin is applied on both sides: right edge = Screen.width - 200.
            _screenLeftEdge = 200F;
            _screenRightEdge = Screen.width - _screenLeftEdge;
            _beginDragData = new UGUIEventHandleData(UGUIEventName.PointerDown, BeginDrag);
            _onDragData = new UGUIEventHandleData(UGUIEventName.Drag, OnDrag);
            _endDragData = new UGUIEventHandleData(UGUIEventName.PointerUp, EndDrag);
            _clickDownData = new UGUIEventHandleData(UGUIEventName.ClickDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.ClickUp, ClickUp);
            gameObject.HandleUGUIEvent(_beginDragData);
            gameObject.HandleUGUIEvent(_onDragData);
            gameObject.HandleUGUIEvent(_endDragData);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            gameObject.HandleApplicationPauseEvent(ApplicationFocus);
            // The plane faces along the camera's forward axis and passes through the world origin,
            // so GetPosition maps any screen point to a fixed depth slice.
            _dragPlane = new Plane(_superMarketProxy.mainCamera.transform.forward, Vector3.zero);
            _inputControl = new HlSuperMarketInputControl();
            // Registers the Touch overload of OnDrag and the force-end handler with the shared
            // input control, keyed by this object's name.
            _inputControl.SetInputCallback(transform.name, null, OnDrag, null, ForceEndInputCallback);
            _isCanDrag = true;
        }

        /// <summary>
        /// Ends a held press from outside, using an empty event so the normal release code runs.
        /// Only the path whose flag is set does anything.
        /// </summary>
        private void ForceEndInputCallback()
        {
            if (_isClicking == true || _isDraging == true)
            {
                PointerEventData data = new(EventSystem.current);
                ClickUp(data);
                EndDrag(data);
            }
        }
        #endregion

        /// <summary>
        /// 检查小人是否可以进行拖拽/点击操作
        /// </summary>
        /// <returns>检查结果</returns>
        private bool CheckIsCanInteractive()
        {
            if (!_isCanDrag || !_isInteractive)
            {
                XPI.Log.Info($"{transform.name} _isCanDrag：{_isCanDrag} ", Color.magenta);
                return false;
            }

            if (_inputControl == null)
            {
                XPI.Log.Info("inputcontrol为空" + spriteId);
                return false;
            }
            
            if(_superMarketProxy.CheckIsMaxInput() && !_superMarketProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                return false;
            }

            XPI.Log.Info($"{transform.name} 可以交互!!!!!", Color.magenta);
            return true;
        }

        private void ShowShadow()
        {
            if (null == _shadow)
            {
                // The shadow is found lazily at child 0, child 2 of the cart model, so it follows
                // whichever model is current.
                _shadow = _wheelBarrow.transform.GetChild(0).GetChild(2).gameObject;
            }
            _shadow.SetActive(true);
        }

        private void HideShadow()
        {
            if (null == _shadow)
            {
                _shadow = _wheelBarrow.transform.GetChild(0).GetChild(2).gameObject;
            }
            _shadow.SetActive(false);
        }
        /// <summary>
        /// 设置当前任务板块的局部渲染层级为 需要靠上还是靠下
        /// </summary>
        /// <param name="isUp"></param>
        void SetFloatingLayer(bool isUp)
        {
            if (_superMarketMission != null)
            {
                _superMarketMission.transform.ChangeLayer(isUp? 0: 4);
            }

            if (_superMarketCarMission != null)
            {
                _superMarketCarMission.transform.ChangeLayer(isUp ? 0 : 4);
            }

            if (_superMarketCashierMission != null)
            {
                _superMarketCashierMission.transform.ChangeLayer(isUp ? 0 : 4);
            }
        }
        #region 拖拽相关方法

        /// <summary>
        /// 手推车拖拽过程中的渲染层级等优化
        /// </summary>
        private void SetDragState()
        {
            // Wandering stops and the agent is disabled, so the agent does not pull the transform
            // back while the drag sets its position directly.
            StopAllMove(true);
            transform.ChangeLayer(4);
            // While the pointer is at a screen edge, the proxy calls InEdgeCallback, which keeps
            // the cart under the pointer.
            _superMarketProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback, true);
            // Grows to 1.1 in 0.125 s; SetLink ties the tween to this GameObject so it ends with
            // it.
            transform.DOScale(1.1F, 0.125F).SetLink(gameObject);
        }

        private void ExitDragState()
        {
            transform.ChangeLayer(0);
            // Kills the grow tween without completing it, then eases back to scale 1 from wherever
            // it stopped.
            transform.DOKill(false);
            transform.DOScale(1F, 0.125F).SetLink(gameObject);
            _superMarketProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
        }

        /// <summary>
        /// Vector3.zero means there is no position to apply; any other value is treated like a drag
        /// position.
        /// </summary>
        private void InEdgeCallback(Vector3 pos)
        {
            if (pos != Vector3.zero)
            {
                Vector3 currentPos = SetLimitPos(GetPosition(pos));
                transform.position = currentPos;
            }
        }

        System.Collections.IEnumerator PlayVoice(string voiceKey)
        {
            if (voiceKey != null)
            {
                // Waits for the voice clip plus 0.2 s before allowing another warning.
                yield return Coro.Wait(Audio.Voice.Play(voiceKey).Length + 0.2F);
            }
            // Runs with a null key too, so a coroutine started without a voice still releases the
            // gate at once.
            SGlobal.CurrentScene.Coroutine.Remove(_voiceCor);
            _voiceCor = null;
        }

        void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            _isDraging = true;
            if (_isClicking == true)
            {
                _isClicking = false;
                return;
            }
            PrepareDragState(data);
        }
        void OnDrag(PointerEventData data)
        {
            // Only an active drag moves the cart; the cart is turned to yaw 180 while it follows
            // the pointer.
            if (_isDraging == true)
            {
                Vector3 currentPos = SetLimitPos(GetPosition(data.position));
                transform.position = currentPos;
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }

        /// <summary>
        /// Touch-driven twin of the pointer handler, called by the input control.
        /// </summary>
        void OnDrag(Touch touch)
        {
            if (_isDraging == true)
            {
                Vector3 currentPos = SetLimitPos(GetPosition(touch.position));
                transform.position = currentPos;
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }

        void EndDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            // The release runs once: the flag is cleared before PrepareEndDragState.
            if (_isDraging == true)
            {
                _isDraging = false;
                PrepareEndDragState(data);
            }
        }

        void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            // A click behaves like a short drag: it enters the same drag state and leaves through
            // PrepareEndDragState in ClickUp.
            _isClicking = true;
            PrepareDragState(data);
        }

        void ClickUp(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            if (_isClicking == true)
            {
                _isClicking = false;
                PrepareEndDragState(data);
            }
        }

        /// <summary>
        /// Indoors, x is clamped to [_leftEdge, _rightEdge]; an x of 20 becomes 14 and -30 becomes
        /// -27.8. Outdoors the position is returned unclamped.
        /// </summary>
        Vector3 SetLimitPos(Vector3 pos)
        {
            if (!isOutSide)
            {
                // Pushing past x 14 indoors plays a warning voice unless one is already playing.
                if (pos.x > 14F && _voiceCor == null)
                {
                    string key = null;
                    if (IsHasGoods())
                    {
                        key = "homelandsupermarket.seg/audio/voice/vjld07100.ogg";
                    }

                    // When a shopping mission exists, its line replaces the goods line, so the
                    // mission warning takes priority.
                    if (_superMarketMission != null)
                    {
                        key = "homelandsupermarket.seg/audio/voice/vjld07098.ogg";
                    }

                    if (key != null)
                    {
                        _voiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayVoice(key));
                    }
                }
                if (pos.x > _rightEdge)
                {
                    pos.x = _rightEdge;
                }
                else if (pos.x < _leftEdge)
                {
                    pos.x = _leftEdge;
                }
            }
            return pos;
        }

        /// <summary>
        /// 手推车开始拖拽/点击之前的准备工作
        /// </summary>
        /// <param name="data">UGUI事件附带数据</param>
        void PrepareDragState(PointerEventData data)
        {
            // Turns the cart to yaw 180, starts tracking input and hides the shadow, tool popups
            // and mission-frame layering before the drag state begins.
            transform.localEulerAngles = new Vector3(0, 180, 0);
            _inputControl.StartInput(transform);
            HideShadow();
            SetFloatingLayer(false);
            _superMarketProxy.HideAllToolPop();
            // The collider stays off until PrepareEndDragState switches it back on.
            _boxCollider.enabled = false;
            SetDragState();
            if (isOutSide)
            {
                _tempPos = transform.position;
            }
        }

        /// <summary>
        /// Restores the cart's visuals and input, then checks drop targets in order: UI bar, then
        /// candy stand, then scene floor. Each later check runs only if the earlier ones did not
        /// succeed.
        /// </summary>
        private void PrepareEndDragState(PointerEventData data)
        {
            ShowShadow();
            SetFloatingLayer(true);
            _boxCollider.enabled = true;
            _inputControl.EndInput();
            bool isSuccess = false;
            OnEndDragCheckUi(data, ref isSuccess);
            if(isSuccess == false)
            {
                OnEndDragCheckInCandyRoom(data, ref isSuccess);
            }
            if(isSuccess == false)
            {
                // The UI and candy-stand branches call ExitDragState themselves; the scene branch
                // needs it called here.
                ExitDragState();
                OnEndDragCheckScene(data, ref isSuccess);
            }
        }

        /// <summary>
        /// Casts from the mouse position and uses the x of the first hit on the object named
        /// 整体位置检测区_水平. With no such hit, x stays 100, which counts as outside. Inside means x &lt;
        /// 14.
        /// </summary>
        bool IsInSide()
        {
            float xPos = 100F;
            _ray = _superMarketProxy.mainCamera.ScreenPointToRay(Input.mousePosition);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; ++i)
            {
                if (!_hits[i].transform.name.Contains("整体位置检测区_水平"))
                {
                    continue;
                }

                xPos = _hits[i].point.x;
                break;
            }
            return xPos < 14;
        }

        /// <summary>
        /// On an application pause event, a held press is released through the normal release
        /// paths.
        /// </summary>
        private void ApplicationFocus(object b)
        {
            if (_isClicking == true || _isDraging == true)
            {
                PointerEventData data = new(EventSystem.current);
                ClickUp(data);
                EndDrag(data);
            }
        }

        /// <summary>
        /// Clamps the screen x into the margins, then intersects the camera ray with the drag
        /// plane. For example, a pointer at x 50 on a 1920-pixel screen is treated as x 200.
        /// </summary>
        protected Vector3 GetPosition(Vector2 position)
        {
            position.x = Mathf.Clamp(position.x, _screenLeftEdge, _screenRightEdge);
            _ray = _superMarketProxy.mainCamera.ScreenPointToRay(position);
            _dragPlane.Raycast(_ray, out _distance);
            return _ray.GetPoint(_distance);
        }

        private void OnEndDragCheckUi(PointerEventData data, ref bool isSuccess)
        {
            // UI raycast at the release point; only hits on layer 5 are considered.
            var findRes = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, findRes);
            for (int i = 0; i < findRes.Count; ++i)
            {
                if (findRes[i].gameObject.layer != 5)
                {
                    continue;
                }

                // Dropping on 大底板 cancels any running mission, discards the carried goods and
                // sends the sprite back to the bar with an empty slot name.
                if (findRes[i].gameObject.name == "大底板")
                {
                    isSuccess = true;
                    
                    if (isHasMission == true)
                    {
                        isHasMission = false;
                        _superMarketProxy.RemoveCurrentMissionSprite(this);
                        HideFloatingFrame(true);
                        HideFloatingFrameCashier(true);
                        HideFloatingCarFrame(true);
                        HideShoppingBag();
                        ClearAllGoods();
                        AppCore.Facade.SendNotification("hlsupermarketspritecmds_finish_mission");
                    }
                    ExitDragState();
                    AppCore.Facade.SendNotification("homelandcmds_reset_sprite_to_ui_bar", string.Empty, spriteId, true);
                    return;
                }

                // Same as the 大底板 case, but the hit object's parent name is passed as the slot to
                // return to.
                if (findRes[i].gameObject.name == "射线检测区")
                {
                    isSuccess = true;
                    if (isHasMission == true)
                    {
                        isHasMission = false;
                        _superMarketProxy.RemoveCurrentMissionSprite(this);
                        HideFloatingFrame(true);
                        HideFloatingFrameCashier(true);
                        HideFloatingCarFrame(true);
                        HideShoppingBag();
                        ClearAllGoods();
                        AppCore.Facade.SendNotification("hlsupermarketspritecmds_finish_mission");
                    }
                    ExitDragState();
                    AppCore.Facade.SendNotification("homelandcmds_reset_sprite_to_ui_bar", findRes[i].gameObject.transform.parent.name, spriteId, true);
                    return;
                }
            }
        }

        private void OnEndDragCheckScene(PointerEventData data, ref bool isSuccess)
        {
            // Indoors a drop needs no repositioning; the cart only resumes wandering below.
            if (isOutSide)
            {
                if (IsInSide())
                {
                    MoveOutSideSpriteInSide();
                }
                else
                {
                    bool isFloor = false;
                    RaycastHit[] hits = Physics.RaycastAll(_superMarketProxy.mainCamera.ScreenPointToRay(data.position));
                    for (int i = 0; i < hits.Length; ++i)
                    {
                        // An outdoor drop onto the named walking floor snaps the cart there at y
                        // 0.
                        if (null != hits[i].transform && hits[i].transform.name == "汉字主版本_精灵岛_超市_行走区域")
                        {
                            isFloor = true;
                            transform.position = new Vector3(hits[i].point.x, 0, hits[i].point.z);
                            break;
                        }
                    }

                    if (isFloor == false)
                    {
                        // Off the floor, the cart goes back to where the drag started if that was
                        // outdoors (x > 14); otherwise it goes to the fixed outdoor spot (16.7, 0,
                        // 0.14).
                        if (_tempPos.x > 14)
                        {
                            transform.position = _tempPos;
                        }
                        else
                        {
                            transform.position = new Vector3(16.7F, 0, 0.14F);
                        }
                    }
                }
                
            }
            // ContinueMove restarts wandering, after the 5 s wait, only when the cart ended up
            // indoors.
            ContinueMove(true);
        }

        /// <summary>
        /// 当前开始拖拽停止倒落下后检测当前位置有没有目标物体
        /// </summary>
        void OnEndDragCheckInCandyRoom(PointerEventData data, ref bool isSuccess)
        {
            var meta = _superMarketProxy.IsHitSomething("家具");
            // Succeeds only when the proxy hit a 家具 object whose first child name contains 糖果小摊.
            if (meta.Item1 == true && null != meta.Item2 && meta.Item2.childCount > 0 && meta.Item2.transform.GetChild(0).name.Contains("糖果小摊"))
            {
                isSuccess = true;
                ExitDragState();
                if (isOutSide)
                {
                    // An outdoor cart dropped on the stand is first brought indoors, so
                    // ContinueMove can restart its wandering.
                    MoveOutSideSpriteInSide();
                }
                ContinueMove(true);
                AppCore.Facade.SendNotification("homelandsupermarketcmds_auto_enter_candy_room", spriteId);
            }
        }

        public void ForceMoveOutSideSpriteInSide()
        {
            if (isOutSide == true)
            {
                MoveOutSideSpriteInSide();
            }
        }

        /// <summary>
        /// 小人从户外移到户内
        /// </summary>
        private void MoveOutSideSpriteInSide()
        {
            // Restores the indoor clamp and input limit.
            _rightEdge = 14;
            HideShoppingBag();
            isOutSide = false;
            _inputControl.SetInputLimit(HlSuperMarketProxy.SuperMarketLimitAreaType.室内限制区);
            // If goods were moved into the bag, the bag transform is sent out so the goods can be
            // shown outside; then the carried-goods bookkeeping is reset.
            if (shoppingBag.transform.childCount > 0)
            {
                XPI.Log.Info("场外移到场内 购物袋内有道具 直接生成在外面");
                AppCore.Facade.SendNotification("homelandsupermarketcmds_show_out_side_shopping_bag", shoppingBag.transform);
            }
            else
            {
                XPI.Log.Info("场外移到场内 购物袋内没有有道具 不生成购物袋");
            }

            ClearAllGoods();
        }

        public void SetBoxColEnable(bool isEnable)
        {
            _boxCollider.enabled = isEnable;
        }
        #endregion

        /// <summary>
        /// One flag drives both the drag and the interaction gates, and the five UI handlers are
        /// removed or added to match.
        /// </summary>
        public void SetInter(bool isCanDrag)
        {
            _isCanDrag = isCanDrag;
            _isInteractive = isCanDrag;
            if (!isCanDrag)
            {
                XPI.Log.Info("禁止交互", Color.green);
                gameObject.UnHandleUGUIEvent(_beginDragData);
                gameObject.UnHandleUGUIEvent(_onDragData);
                gameObject.UnHandleUGUIEvent(_endDragData);
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
            }
            else
            {
                XPI.Log.Info("重新开始交互", Color.green);
                gameObject.HandleUGUIEvent(_beginDragData);
                gameObject.HandleUGUIEvent(_onDragData);
                gameObject.HandleUGUIEvent(_endDragData);
                gameObject.HandleUGUIEvent(_clickDownData);
                gameObject.HandleUGUIEvent(_clickUpData);
            } 
        }

        #region 任务相关方法……
        /// <summary>
        /// 显示购物车任务
        /// </summary>
        public void ShowFloatingFrame()
        {
            if (_superMarketMission == null)
            {
                return;
            }

            // A frame is shown only while the cart itself is active, so Show calls cannot bring a
            // frame back for a hidden cart.
            if(gameObject.activeSelf == true)
            {
                _superMarketMission.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏购物车任务
        /// </summary>
        /// <param name="isDestroy"></param>
        public void HideFloatingFrame(bool isDestroy)
        {
            if (_superMarketMission == null)
            {
                return;
            }

            // Destroying reports the 超市_购物 task as finished and drops the widget. After that the
            // field is null, so later hide calls do nothing and the report is not sent twice.
            if (isDestroy == true)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskFinish(SharjahEventProxy.SpriteHomeTaskModule.超市, "超市_购物");
                RemoveWidget(_superMarketMission, true);
                _superMarketMission = null;
            }
            else
            {
                _superMarketMission.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示购车任务
        /// </summary>
        public void ShowFloatingCarFrame()
        {
            if (_superMarketCarMission == null)
            {
                return;
            }

            if (gameObject.activeSelf == true)
            {
                _superMarketCarMission.gameObject.SetActive(true);
            }
        }

        public void HideFloatingCarFrame(bool isDestroy)
        {
            if (_superMarketCarMission == null)
            {
                return;
            }

            // Same pattern as the shopping frame; destroying reports the 超市_答题 task.
            if (isDestroy == true)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskFinish(SharjahEventProxy.SpriteHomeTaskModule.超市, "超市_答题");
                RemoveWidget(_superMarketCarMission, true);
                _superMarketCarMission = null;
            }
            else
            {
                _superMarketCarMission.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示收银台任务
        /// </summary>
        public void ShowFloatingFrameCashier()
        {
            if (_superMarketCashierMission == null)
            {
                return;
            }

            if (gameObject.activeSelf == true)
            {
                _superMarketCashierMission.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏收银台任务
        /// </summary>
        /// <param name="isDestroy"></param>
        public void HideFloatingFrameCashier(bool isDestroy)
        {
            if (_superMarketCashierMission == null)
            {
                return;
            }

            // Destroying also resets isFinishShopCashier and reports the 超市_收银 task.
            if (isDestroy == true)
            {
                isFinishShopCashier = false;
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskFinish(SharjahEventProxy.SpriteHomeTaskModule.超市, "超市_收银");
                RemoveWidget(_superMarketCashierMission, true);
                _superMarketCashierMission = null;
            }
            else
            {
                _superMarketCashierMission.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 结束购物任务
        /// </summary>
        /// <param name="toolName"></param>
        public void FinishShopMission(string toolName)
        {
            // Marks one list item bought. When the whole list is done, the shopping frame is
            // destroyed and the cashier mission takes its place.
            if (_superMarketMission != null)
            {
                _superMarketMission.SetMissionFinish(toolName);
                if (_superMarketMission.CheckFinishAllMission() == true)
                {
                    //当前精灵的购物任务全部完成
                    HideFloatingFrame(true);
                    InstanceCashierMission();
                    isFinishShopCashier = true;
                }
            }
        }

        /// <summary>
        /// 结束收银任务
        /// </summary>
        public void FinishCashierMission()
        {
            // Ends the whole mission for this sprite in the proxy and notifies listeners; the
            // frames are handled by the callers.
            isHasMission = false;
            _superMarketProxy.RemoveCurrentMissionSprite(this);
            AppCore.Facade.SendNotification("hlsupermarketspritecmds_finish_mission");
        }

        /// <summary>
        /// 实例化收银台任务
        /// </summary>
        public void InstanceCashierMission()
        {
            // At most one cashier frame exists; calls while one is present do nothing.
            if (_superMarketCashierMission != null)
            {
                return;
            }
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskSend(SharjahEventProxy.SpriteHomeTaskModule.超市, "超市_收银");
            if (_superMarketProxy.isFirstInGuide == false)
            {
                Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07135.ogg");
            }
            isWaitingCashier = true;
            // The frame is created under this object's parent, not under the cart, and is attached
            // to the cart's transform through Init.
            GameObject floatingFrame = GameObject.Instantiate(AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/mission/floatingframe_cashier.prefab").Result, transform.parent);
            _superMarketCashierMission = AddWidget<HlSuperMarketCashierMission>(floatingFrame.transform);
            // Clicking the frame records this sprite as the one waiting in the proxy, then calls
            // ClickCashier on the cashier widget.
            _superMarketCashierMission.Init(transform, () =>
            {
                //加载收银台
                _superMarketProxy.currentWaitToCashierSprite = this;
                _superMarketProxy._cashierWidget.ClickCashier();
            });
            
            // A hidden cart gets a hidden frame; Show brings it back later through
            // isWaitingCashier.
            if (gameObject.activeSelf == true)
            {
                _superMarketCashierMission.gameObject.SetActive(true);
                _superMarketCashierMission.transform.ChangeLayer(gameObject.layer);
            }
            else
            {
                _superMarketCashierMission.gameObject.SetActive(false);
            }
        }

        private void InstanceShoppingCarMission(List<string> toolNameList)
        {
            GameObject floatingFrame = GameObject.Instantiate(AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/mission/floatingframe_car.prefab").Result, transform.parent);
            _superMarketCarMission = AddWidget<HlSuperMarketCarMission>(floatingFrame.transform);
            // Picks a random list index. List index i stands for cart type i + 2, so an index
            // matching the current cart moves to the next one. Example: 3 options, current type 3,
            // random 1: 1 + 2 == 3, so the index becomes 2 and the target is 超市_答题_购物车_04.
            int randomIndex = 0;
            if (toolNameList.Count > 1)
            {
                randomIndex = UnityEngine.Random.Range(0, toolNameList.Count);
            }

            if (randomIndex + 2 == _currentWheelBarrowTypeNum)
            {
                randomIndex = (randomIndex + 1) % toolNameList.Count;
            }

            // Stores the chosen index, not the cart type.
            currentFloatingCarType = randomIndex;
            _superMarketCarMission.Init(toolNameList[randomIndex], transform, OnClickFloatingFrame);
            if (gameObject.activeSelf == true)
            {
                _superMarketCarMission.gameObject.SetActive(true);
                _superMarketCarMission.transform.ChangeLayer(gameObject.layer);
            }
            else
            {
                _superMarketCarMission.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Creates a fixed one-item shopping mission with the single tool 超市_果蔬_水果摊_西瓜. No click
        /// callback is passed.
        /// </summary>
        public void InstanceGuideMission()
        {
            isHasMission = true;
            GameObject floatingFrame = GameObject.Instantiate(AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/mission/floatingframe_shop.prefab").Result, transform.parent);
            _superMarketMission = AddWidget<HlSuperMarketMission>(floatingFrame.transform);
            List<string> toolList = new List<string>();
            toolList.Add("超市_果蔬_水果摊_西瓜");
            _superMarketMission.Init(1, toolList, transform);
        }

        /// <summary>
        /// Index into the cart-option list picked by InstanceShoppingCarMission; -1 until one is
        /// picked.
        /// </summary>
        public int currentFloatingCarType = -1;
        /// <summary>
        /// Handles a click on a mission frame. When the sprite is already in the mission's area, it
        /// only plays the line and resumes wandering. Otherwise it blocks input and locks the
        /// camera, then teleports the cart to the matching furniture, or to a fixed spot for cart
        /// missions, behind a black mask. Camera and input are released when the mask ends.
        /// </summary>
        void OnClickFloatingFrame(string toolName)
        {
            if (_superMarketProxy.isFirstInGuide == true)
            {
                _superMarketProxy.isInGuide = false;
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_stop_buy_mission_guide");
            }
            // No teleport is needed here; wandering restarts with the 5 s wait.
            if (_superMarketProxy.CheckCurrentSpriteMissionArea(toolName))
            {
                if (toolName.Contains("购物车") == false)
                {
                    SetFloatingFrameClick(true);
                    ReadMissionVoice(toolName);
                }
                else
                {
                    Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07099.ogg");
                }

                StopAllMove(false);
                ContinueMove(true);
                return;
            }
            // The mask widget is created once, on the guide layer, and reused for later clicks.
            if (_loadMaskWidget == null)
            {
                IRes<GameObject> loadMaskRes = AppCore.Res.Load<GameObject>("homeland.seg/prefab/hlloadmask.prefab");
                _loadMaskWidget = AddWidget<HlLoadMaskWidget>(GameObject.Instantiate(loadMaskRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform);
            }
            AppCore.Facade.SendNotification("homelandsupermarketcmds_show_click_mask");
            _superMarketProxy.ForceEndAllInput();
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_open_camera_lock_state", "点击任务浮想款遮罩过场开始");
            _loadMaskWidget.ShowBlackMask(() =>
            {
                // Runs while the screen is covered, so the camera move and warp are not seen.
                var data = _superMarketProxy.GetMissionFurniture(toolName);
                if (data == null)
                {
                    if (toolName.Contains("购物车") == true)
                    {
                        Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07099.ogg");
                        
                        Vector3 pos = Vector3.zero;
                        Vector3 euler = Vector3.zero;
                        // Cart missions have no furniture, so each target name has a fixed spot
                        // and facing. For example, 超市_答题_购物车_03 goes to (-8.933, 0, 0.273) at yaw
                        // -147.
                        switch (toolName)
                        {
                            case "超市_答题_购物车_02":
                                pos = new Vector3(9.11F, 0, 0.19F);
                                euler = new Vector3(0F, -147F, 0F);
                                break;
                            case "超市_答题_购物车_03":
                                pos = new Vector3(-8.933F, 0, 0.273F);
                                euler = new Vector3(0F, -147F, 0F);
                                break;
                            case "超市_答题_购物车_04":
                                pos = new Vector3(-1.88F, 0, -0.14F);
                                euler = new Vector3(0F, -209F, 0F);
                                break;
                        }

                        _superMarketProxy.SuperMarketCameraWidget.AutoMoveToTaregt(pos.x);
                        StopAllMove(false);
                        // The current height is kept and only x and z come from the target.
                        pos.y = transform.position.y;
                        transform.localEulerAngles = euler;
                        _navMeshAgent.Warp(pos);
                    }
                    else
                    {
                        XPI.Log.Info(toolName);
                    }
                    return;
                }
                _superMarketProxy.SuperMarketCameraWidget.AutoMoveToTaregt(data.transform.position.x);
                StopAllMove(false);
                Vector3 pos1 = data._spritePos.position;
                pos1.y = transform.position.y;
                transform.localEulerAngles = data._spritePos.localEulerAngles;
                _navMeshAgent.Warp(pos1);
            }, () =>
            {
                if (toolName.Contains("购物车") == false)
                {
                    SetFloatingFrameClick(true);
                }
                StopAllMove(false);
                AppCore.Facade.SendNotification("hlsupermarketcameracmds_close_camera_lock_state", "点击任务浮想款遮罩过场完毕");
                AppCore.Facade.SendNotification("homelandsupermarketcmds_hide_click_mask");
                if (toolName.Contains("购物车") == false)
                {
                    ReadMissionVoice(toolName);
                }
            });
        }

        /// <summary>
        /// Returns distinct random ints from [start, end), since Random.Range with ints excludes
        /// the upper bound. At most min(randomListCount, 5) values are returned; RandomList(0, 4,
        /// 3) yields three different values out of 0 to 3.
        /// </summary>
        List<int> RandomList(int start, int end, int randomListCount)
        {
            List<int> ran = new List<int>();
            int index = 0;
            while (index < randomListCount && index <= 4)
            {
                int num = Random.Range(start, end);
                if (false == ran.Contains(num))
                {
                    ran.Add(num);
                    index++;
                }
            }
            return ran;
        }
        
        /// <summary>
        /// 设置购物车浮想框可点击
        /// </summary>
        /// <param name="isCanClick">true/false</param>
        public void SetFloatingFrameClick(bool isCanClick)
        {
            if (_superMarketMission == null)
            {
                return;
            }
            // Forwards to the shopping frame; without one the call does nothing.
            _superMarketMission.SetMissionClick(isCanClick);
        }

        public void ReadMissionVoice(string toolName)
        {
            _superMarketProxy.ReadSpriteMissionWord(toolName, _sex);
        }

        /// <summary>
        /// 向当前超市小人中添加一个购物任务
        /// </summary>
        /// <param name="toolNameData">这个任务指定的购物名称</param>
        public void InstanceMission(int randomType, List<string> toolNameData = null)
        {
            isHasMission = true;
            
            List<string> floatingMissionList = new List<string>();
            if (randomType == 0)
            {
                if (toolNameData != null)
                {
                    switch (toolNameData[0].ToInt())
                    {
                        case 0:
                            floatingMissionList.Add("超市_答题_购物车_02");
                            break;
                        case 1:
                            floatingMissionList.Add("超市_答题_购物车_03");
                            break;
                        case 2:
                            floatingMissionList.Add("超市_答题_购物车_04");
                            break;
                    }
                }
                else
                {
                    floatingMissionList.Add("超市_答题_购物车_02");
                    floatingMissionList.Add("超市_答题_购物车_03");
                    floatingMissionList.Add("超市_答题_购物车_04");
                }
                
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskSend(SharjahEventProxy.SpriteHomeTaskModule.超市, "超市_答题");

                InstanceShoppingCarMission(floatingMissionList);
                return;
            }
            // The shopping frame is created once and reused when the mission is refilled.
            if (_superMarketMission == null)
            {
                GameObject floatingFrame = GameObject.Instantiate(AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/mission/floatingframe_shop.prefab").Result, transform.parent);
                floatingFrame.transform.position = new Vector3(0, 1F, -0.3F);
                _superMarketMission = AddWidget<HlSuperMarketMission>(floatingFrame.transform);
            }

            // Random.Range with ints excludes the maximum, so 2, 3 or 4 items.
            int missionCount = UnityEngine.Random.Range(2, 5);
            if (toolNameData == null)
            {
                var buyMissionRandomlist = RandomList(0, 4, missionCount);
                var superMarketTabList = Finder.All<HlSuperMarketTool>();
                Dictionary<string, List<string>> totalDic = new Dictionary<string, List<string>>();
                for (int i = 0; i < buyMissionRandomlist.Count; i++)
                {
                    List<string> data = new List<string>();
                    for (int j = 0; j < superMarketTabList.Count; j++)
                    {
                        // Builds the candidate list for each randomly chosen area. It skips 家具 and
                        // 棒棒糖 entries, and any 打折 item except today's discounted one. During 春节 it
                        // skips 普通采购 items; at other times it skips 限定 items. It also skips tools
                        // on the proxy's lock list and duplicates.
                        if (superMarketTabList[j].Area ==
                            ((HlSuperMarketProxy.SuperMarketAreaType)buyMissionRandomlist[i]).ToString())
                        {
                            if (false == superMarketTabList[j].ID.Contains("家具") &&
                                false == superMarketTabList[j].ID.Contains("棒棒糖"))
                            {
                                if (superMarketTabList[j].ID.Contains("打折") == false || superMarketTabList[j].ID.Equals(_superMarketProxy.todayDiscountToolName))
                                {
                                    if (!(_superMarketProxy.type == HolidayType.春节&&superMarketTabList[j].ID.Contains("普通采购")))
                                    {
                                        if (!(_superMarketProxy.type != HolidayType.春节&&superMarketTabList[j].ID.Contains("限定")))
                                        {
                                            if (_superMarketProxy.lockToolNameList == null ||
                                                _superMarketProxy.lockToolNameList.Count <= 0 ||
                                                !_superMarketProxy.lockToolNameList.Contains(superMarketTabList[j].ID))
                                                if (data.Contains(superMarketTabList[j].ID) == false)
                                                {
                                                    data.Add(superMarketTabList[j].ID);
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Each area appears once, because RandomList returns distinct numbers.
                    totalDic.Add(((HlSuperMarketProxy.SuperMarketAreaType)buyMissionRandomlist[i]).ToString(), data);
                }

                List<string> totalKeys = totalDic.Keys.ToList();
                // One random tool per non-empty area. An area with no candidates contributes
                // nothing, so the final list can be shorter than missionCount.
                for (int i = 0; i < totalKeys.Count; i++)
                {
                    if (totalDic[totalKeys[i]].Count == 0)
                    {
                        continue;
                    }
                    int randomIndex = Random.Range(0, totalDic[totalKeys[i]].Count);
                    floatingMissionList.Add(totalDic[totalKeys[i]][randomIndex]);
                }

                // Shuffles the picks so the list is not in area order.
                floatingMissionList.OutOfOrder();
                
                // Removes tools already in the cart. After RemoveAt, i is stepped back so the
                // element that shifted into slot i is checked too.
                for (int i = 0; i < floatingMissionList.Count; i++)
                {
                    for (int j = 0; j < _toolList.Count; j++)
                    {
                        if (floatingMissionList[i].Equals(_toolList[j].ToolName))
                        {
                            floatingMissionList.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }

                // Caps the count to what is left; with 3 wanted and 2 left, 2 are used.
                if (missionCount > floatingMissionList.Count)
                {
                    missionCount = floatingMissionList.Count;
                }
            }
            else
            {
                floatingMissionList = toolNameData;
                missionCount = toolNameData.Count;
            }
            
            // Ends with an error log and no mission frame shown when nothing remains.
            if (missionCount == 0)
            {
                XPI.Log.Error("没有可选任务, 此处不出现任务");
                return;
            }

            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskSend(SharjahEventProxy.SpriteHomeTaskModule.超市, "超市_购物");
            _superMarketMission.Init(missionCount, floatingMissionList, transform, OnClickFloatingFrame);
            // The frame takes the cart's layer when shown; a hidden cart keeps it hidden until
            // Show.
            if (gameObject.activeSelf == true)
            {
                _superMarketMission.gameObject.SetActive(true);
                _superMarketMission.transform.ChangeLayer(gameObject.layer);
            }
            else
            {
                _superMarketMission.gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// 隐藏收银界面 从收银界面出来，设置收银精灵隐藏
        /// </summary>
        public void Hide()
        {
            // Hides the cart and deactivates the frames without destroying them, so Show can
            // restore them.
            _isHide = true;
            gameObject.SetActive(false);
            HideFloatingFrame(false);
            HideFloatingFrameCashier(false);
            HideFloatingCarFrame(false);
        }

        public void Show()
        {
            _isHide = false;
            gameObject.SetActive(true);
            if (isWaitingCashier == true)
            {
                ShowFloatingFrameCashier();
            }
            if (isHasMission == true)
            {
                ShowFloatingFrame();
                ShowFloatingCarFrame();
            }
        }
        
        public bool CheckMission(string toolName)
        {
            if (isHasMission == false)
            {
                return false;
            }
            // A cart-change target counts only while its frame exists and is active.
            if (toolName.Contains("购物车"))
            {
                return _superMarketCarMission != null && _superMarketCarMission.gameObject.activeSelf;
            }
            // A cart-only task or a finished shopping list leaves no shopping mission to check.
            return _superMarketMission != null && _superMarketMission.CheckContainMission(toolName);
        }

        private void StartMove(bool isInterval = false)
        {
            // During a follow, the agent is only re-enabled and snapped onto the current position,
            // for example after a drag, and no wandering starts.
            if (_isInFollowMoving == true)
            {
                _navMeshAgent.enabled = true;
                _navMeshAgent.Warp(this.transform.position);
                return;
            }

            if (_isHide == true)
            {
                return;
            }

            if (isInCashier == true)
            {
                return;
            }

            if (_moveCoroutine == null)
            {
                _moveCoroutine = SGlobal.CurrentScene.Coroutine.Add(_refObj, Move(isInterval));
            }
        }

        /// <summary>
        /// Endless wander loop: walk to a random point, then watch for a stall. It ends only when
        /// the coroutine is removed. The optional 5 s wait gives time after a drop before moving.
        /// </summary>
        private System.Collections.IEnumerator Move(bool isInterval = false)
        {
            if (null == _navMeshAgent)
            {
                yield break;
            }
            _navMeshAgent.enabled = true;

            if (isInterval == true)
            {
                XPI.Log.Info("等待了5s之后再移动", Color.green);
                yield return Coro.Wait(5f);
            }
            
            //延时一下 避免开始就拖拽导致怪异
            yield return Coro.Wait(0.2f);
            GetRandomLocation();
            // The destination keeps the cart's current height.
            _nextPos.y = transform.position.y;
            PlayWheelBarrowAnima(WheelBarrowAnimationType.购物车_超市_移动);
            SetNavMeshAgentIsStop(false);
            _navMeshAgent.SetDestination(_nextPos);

            bool isCheckPos = true;
            Vector3 currentPos = transform.position;
            float currentTime = 0f;
            yield return Coro.Wait(0.2F);
            while (isCheckPos == true)
            {
                // After about 1 s of samples moving under 0.5 units, with the agent's speed at 0.2
                // or less, the cart idles for 2 to 4 s and then heads to a new point.
                if (_navMeshAgent.velocity.magnitude <= 0.2f && currentTime >= _resetTime * 5)
                {
                    currentTime = 0;
                    StopWalk();
                    SetNavMeshAgentIsStop(true);
                    // Integer Random.Range excludes the top value, so the pause is 2, 3 or 4
                    // seconds.
                    yield return Coro.Wait(UnityEngine.Random.Range(2, 5));
                    GetRandomLocation();
                    _nextPos.y = transform.position.y;
                    yield return Coro.Wait(0.1F);
                    _navMeshAgent.SetDestination(_nextPos);
                    SetNavMeshAgentIsStop(false);
                    PlayWheelBarrowAnima(WheelBarrowAnimationType.购物车_超市_移动);
                    yield return Coro.Wait(0.2F);
                }
                
                currentPos = transform.position;
                yield return Coro.Wait(_checkDuration * 5);
                if (Vector3.Distance(currentPos, transform.position) < _checkDis)
                {
                    currentTime += _checkDuration * 5;
                }
                else
                {
                    currentTime = 0;
                }
            }
        }

        #region 导航相关方法

        /// <summary>
        /// 生成随机导航目的地
        /// </summary>
        protected virtual void GetRandomLocation()
        {
            Vector3 randomPoint = Vector3.zero;

            Vector3[] verticles = new Vector3[3];
            NavMeshTriangulation triangulation = NavMesh.CalculateTriangulation();
            if (triangulation.indices.Length < 3)
            {
                _nextPos = randomPoint;
                XPI.Log.Error("triangulation.indices.Length小于3 检查检查");
                return;
            }
            // The start index is the first corner of a randomly picked triangle, so index + 2 stays
            // in bounds and the area lookup index / 3 is that triangle.
            int randomStartTriangulationIndex = HlInteractiveSpriteBaseWidget.RandomTriangleStart(triangulation.indices);
            verticles[0] = triangulation.vertices[triangulation.indices[randomStartTriangulationIndex]];
            verticles[1] = triangulation.vertices[triangulation.indices[randomStartTriangulationIndex + 1]];
            verticles[2] = triangulation.vertices[triangulation.indices[randomStartTriangulationIndex + 2]];
            randomPoint = (verticles[0] + verticles[1] + verticles[2]) / 3;
            int count = 0;
            while (!IsWalkableArea(triangulation.areas[randomStartTriangulationIndex / 3]) || Vector3.Distance(transform.position, randomPoint) < 1.5F)
            {
                randomStartTriangulationIndex = HlInteractiveSpriteBaseWidget.RandomTriangleStart(triangulation.indices);
                verticles[0] = triangulation.vertices[triangulation.indices[randomStartTriangulationIndex]];
                verticles[1] = triangulation.vertices[triangulation.indices[randomStartTriangulationIndex + 1]];
                verticles[2] = triangulation.vertices[triangulation.indices[randomStartTriangulationIndex + 2]];
                randomPoint = (verticles[0] + verticles[1] + verticles[2]) / 3;
                count++;
                if (count > 10000)
                {
                    XPI.Log.Info("随机次数过多 跳出循环", Color.red);
                    _nextPos = Vector3.zero;
                    return;
                }
            }

            if (isOutSide == false)
            {
                // Indoor targets past x 14 get a new x from the integer range 0 to 13; y and z are
                // kept.
                if (randomPoint.x > 14F)
                {
                    randomPoint = new Vector3(UnityEngine.Random.Range(0, 14), randomPoint.y, randomPoint.z);
                }
            }
            else
            {
                // Outdoor targets left of 15.5 get a random x in [15.5, 17.1].
                if (randomPoint.x < 15.5F)
                {
                    randomPoint = new Vector3(UnityEngine.Random.Range(15.5F, 17.1F), randomPoint.y, randomPoint.z);
                }
            }
            _nextPos = randomPoint;
        }

        /// <summary>
        /// 检查随机导航点所在位置是否可以行走
        /// </summary>
        /// <param name="area">地形类型</param>
        /// <returns>area是否属于Walkable地形</returns>
        private bool IsWalkableArea(int area)
        {
            // The triangulation stores an area index for each triangle, and it is compared with
            // the index of the area named Walkable.
            return area == NavMesh.GetAreaFromName("Walkable");
        }
        
        /// <summary>
        /// 暂停小人移动
        /// </summary>
        public void PauseSpriteMove()
        {
            // Keeps the agent enabled, unlike the default StopAllMove.
            StopAllMove(false);
        }

        /// <summary>
        /// 从暂停状态继续开始移动
        /// </summary>
        public void ContinueMove(bool isInterval = false)
        {
            // Wandering stays off during the first guide, and ContinueMove does not start it while
            // the cart is outdoors.
            if (_superMarketProxy.isFirstInGuide == true)
            {
                return;
            }
            if (!isOutSide)
            {
                StartMove(isInterval);
            }
        }

        #endregion

        #region 出户外相关方法

        /// <summary>
        /// 停止自动走出户外的协程
        /// </summary>
        public void StopAutoMoveOutSideCor()
        {
            // Cancels the auto-walk and puts the cart straight at its destination, then runs
            // MoveOver, so an interrupted walk ends in the same state as a finished one.
            if (_autoMoveOutSideCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_autoMoveOutSideCor);
                _autoMoveOutSideCor = null;
            }

            _navMeshAgent.Warp(new Vector3(16.8F, 0F, 0.3F));
            MoveOver();
        }

        public void AutoMoveOutSide()
        {
            // Registered on the scene rather than on _refObj, so StopMove does not cancel it;
            // StopAutoMoveOutSideCor does.
            _autoMoveOutSideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AutoMoveOutSideCor());
        }

		/// <summary>
        /// 请求扣钱成功 倒计时结束后 手推车自动走出户外
        /// </summary>
        System.Collections.IEnumerator AutoMoveOutSideCor()
        {
            //只有在收银界面进行交互时才会调用这个移动，不用检查是否为收银界面了，所有判断都在外部完成
            //1.将状态设为半退出状态，防止进行其他交互
            _superMarketProxy.state = (int)SuperMarketState.半退出;
            //2.设置摄像机锁定状态，防止摄像机交互
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_open_camera_lock_state", "手推车自动到户外");
            //3.播放语音
            Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07127.ogg");
            //4.更改状态，将各类参数进行对应的修改
            SetListToOutDoorBag();
            // Goods are moved into the bag first, because ClearAllGoods empties the tool list that
            // the move reads.
            ClearAllGoods();
            _superMarketProxy._cashierWidget.ExitCashierPart();
            // The agent is enabled before Warp so the warp and the path apply.
            _navMeshAgent.enabled = true;
            // Starts just inside the 14 edge and walks to (16.8, 0, 0.3) at speed 1.5. In the 2.5
            // s wait that covers up to 3.75 units, more than the 3.2 needed.
            _navMeshAgent.Warp(new Vector3(13.6F, 0F, 0.3F));
            isInCashier = false;
            isOutSide = true;
            _rightEdge = 18.26F;
            _navMeshAgent.isStopped = false;
            _navMeshAgent.SetDestination(new Vector3(16.8F, 0F, 0.3F));
            _navMeshAgent.speed = 1.5F;
            ShowShoppingBag();
            yield return Coro.Wait(2.5F);
            // MoveOver runs after the fixed wait, whether or not the agent has arrived.
            MoveOver();
        }

        /// <summary>
        /// Ends the trip outside. It unlocks the camera, notifies listeners and finishes any open
        /// mission. It then restores interaction, the collider, normal speed and the default input
        /// limit, and starts wandering, which GetRandomLocation keeps outdoors while isOutSide
        /// holds.
        /// </summary>
        void MoveOver()
        {
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_close_camera_lock_state", "手推车自动到户外");
            AppCore.Facade.SendNotification("hlsupermarketspritecmds_continue_sprite_move");
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_move_out_side_finish");
            if (isHasMission == true)
            {
                FinishCashierMission();
            }
            SetInter(true);
            SetBoxColEnable(true);
            _navMeshAgent.speed = 1;
            // StartMove is called directly, because ContinueMove would not start wandering
            // outdoors.
            StartMove();
            _inputControl.SetInputLimit(HlSuperMarketProxy.SuperMarketLimitAreaType.默认);
            _superMarketProxy.state = (int)SuperMarketState.户外;
            _superMarketProxy.outSideArea.SetIsCanInteractive(true);
            _superMarketProxy.ResetCurrentCashierSprite();

            AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").ShowOtherFalseCheckIsNight();
        }

        /// <summary>
        /// 显示   购物袋 在户外的手推车上
        /// </summary>
        public void ShowShoppingBag()
        {
            // Set to layer 0 before it is shown.
            shoppingBag.transform.ChangeLayer(0);
            shoppingBag.gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏户外手推车上的购物袋
        /// </summary>
        public void HideShoppingBag()
        {
            // Safe to call before Init has created the bag.
            if (null == shoppingBag)
            {
                return;
            }
            
            shoppingBag.gameObject.SetActive(false);
        }
        #endregion
        
        #region 跟随相关方法

        /// <summary>
        /// Walks the cart into the camera's view when it is off-screen. It waits until the agent is
        /// on a nav mesh, then heads to the camera's x, capped at 14, at z 0, checking every 0.2 s
        /// until within 0.2 units. A camera at x 20 gives the destination (14, 0, 0).
        /// </summary>
        public async void MoveToTargetCamera()
        {
            if (_superMarketProxy.isFirstInGuide == false)
            {
                // Follow mode is set here unless the first guide is running.
                _isInFollowMoving = true;
            }

            if (_isVisible == false)
            {
                await UniTask.DelaySeconds(0.2F, cancellationToken: _token).SuppressCancellationThrow();
                if (IsDisposed == true)
                {
                    return;
                }
            }
            
            while (_navMeshAgent != null && _navMeshAgent.isOnNavMesh == false)
            {
                await UniTask.DelaySeconds(0.2F, cancellationToken: _token).SuppressCancellationThrow();
                if (IsDisposed == true)
                {
                    return;
                }
            }

            // A cart that is already visible after the waits does not walk.
            if (_isVisible == true)
            {
                return;
            }
            if (_navMeshAgent == null)
            {
                return;
            }
            StopAllMove(false);
            _isForceMoveToTarget = true;
            //设置为目标的z轴坐标，朝向目标
            var targetPos = _superMarketProxy.mainCamera.transform.position;
            // Warp onto the current position before SetDestination re-seats the agent on the mesh.
            _navMeshAgent.Warp(transform.position);
            _navMeshAgent.SetDestination(new Vector3(targetPos.x > 14F ? 14F: targetPos.x, 0F, 0F));
            bool isMoving = true;
            while (isMoving)
            {
                if (IsDisposed)
                {
                    return;
                }
                if (_navMeshAgent == null || transform == null)
                {
                    return;
                }
                if (Vector3.Distance(_navMeshAgent.destination, transform.position) < 0.2F)
                {
                    SetNavMeshAgentIsStop(true);
                    StopWalk();
                    isMoving = false;
                    continue;
                }

                await UniTask.DelaySeconds(0.2F, cancellationToken: _token).SuppressCancellationThrow();
                if (IsDisposed == true)
                {
                    return;
                }
                
            }
        }
        #endregion

        /// <summary>
        /// 停止所有移动
        /// </summary>
        public void StopAllMove(bool isDisEnableNav = true)
        {
            // The default disables the agent; pass false when a Warp or path must follow.
            StopMove(isDisEnableNav);
            RemoveForceMoveToTarget();
        }

        protected virtual void StopMove(bool isDisEnableAav)
        {
            // Idle and agent stop run only when a wander coroutine was running; disabling the
            // agent does not depend on that.
            if (null != _moveCoroutine)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_moveCoroutine);
                _moveCoroutine = null;
                StopWalk();
                if (_navMeshAgent.enabled == true)
                {
                    SetNavMeshAgentIsStop(true);
                }
            }

            if (isDisEnableAav)
            {
                _navMeshAgent.enabled = false;
            }
        }

        /// <summary>
        /// Goods capacity for the current cart; GenerateWheelBarrow sets 20, 15 or 12 for types 0,
        /// 1 and 2, and other types keep the previous value.
        /// </summary>
        private int _totalGoodMaxNum = 20;
        
        /// <summary>
        /// 根据类型生成手推车
        /// </summary>
        /// <param name="num"></param>
        void GenerateWheelBarrow(int num)
        {
            // Asking for the current type again is a no-op, so no model is rebuilt.
            if (_currentWheelBarrowTypeNum == num)
            {
                return;
            }
            
            // The sprite's seat in the old model is hidden before the new model replaces it.
            if (_spriteInWheelBarrowParent != null)
            {
                _spriteInWheelBarrowParent.gameObject.SetActive(false);
            }

            switch (num)
            {
                case 0:
                    _totalGoodMaxNum = 20;
                    break;
                case 1:
                    _totalGoodMaxNum = 15;
                    break;
                case 2:
                    _totalGoodMaxNum = 12;
                    break;
            }
            transform.localEulerAngles = Vector3.zero;
            // Prefab numbering starts at 01, so type 0 loads wheelbarrow_01.prefab.
            IRes<GameObject> wheelBarrowRef = AppCore.Res.Load<GameObject>($"homelandsupermarket.seg/model/wheelbarrow_0{num + 1}.prefab");
            var oldWheelBarrow = _wheelBarrow;
            _wheelBarrow = GameObject.Instantiate(wheelBarrowRef.Result, WheelBarrowPoint.transform);
            _wheelBarrow.transform.localPosition = Vector3.zero;
            // The old model is destroyed after the new one exists; on the first call the old
            // reference is null.
            GameObject.Destroy(oldWheelBarrow);
            
            _wheelBarrowAnimancer = _wheelBarrow.GetComponent<AnimancerComponent>();
            _spriteInWheelBarrowParent = _wheelBarrow.transform.GetChild(0).GetChild(1);
            // Visibility events are hooked on the new cart's renderer child.
            _wheelBarrow.transform.GetChild(0).GetChild(1).gameObject.HandleOnBecameVisibleEvent(BecameVisible);
            _wheelBarrow.transform.GetChild(0).GetChild(1).gameObject.HandleOnBecameInvisibleEvent(BecameInvisible);
            _currentWheelBarrowTypeNum = num;
            // The collider is scaled by (3 - num): type 0 gives ×3, size (3.153, 2.379, 1.782);
            // type 2 keeps the base size (1.051, 0.793, 0.594).
            _boxCollider.center = new Vector3(0.067F, 0.534F, 0.645F) * (3 - num);
            _boxCollider.size = new Vector3(1.051F, 0.793F, 0.594F) * (3 - num);
        }
        
        public Transform ShowToolPoint => _showToolPoint;
        
        /// <summary>
        /// True when one more item would go over capacity. With a capacity of 20, 19 items give
        /// false and 20 give true.
        /// </summary>
        public bool CheckIsFullGoods()
        {
            return _currentGoodNum + 1 > _totalGoodMaxNum;
        }

        /// <summary>
        /// True once the count has reached capacity.
        /// </summary>
        public bool IsFullGoods()
        {
            return _currentGoodNum >= _totalGoodMaxNum;
        }
        
        #region 保存任务相关内容

        /// <summary>
        /// Number of items placed since the last ClearAllGoods.
        /// </summary>
        public int _currentGoodNum = 0;
        Transform _showToolPoint;
        Transform _toolShowParent;
        /// <summary>
        /// The newest item is on top and is the only one shown on the cart. Created on the first
        /// push.
        /// </summary>
        private Stack<HlSuperMarketToolBaseWidget> _toolStack;
        /// <summary>
        /// Items in placement order; UpdateToolData removes entries by the same index as
        /// toolStrList, so the two lists must stay aligned.
        /// </summary>
        private List<HlSuperMarketToolBaseWidget> _toolList = new List<HlSuperMarketToolBaseWidget>();
        /// <summary>
        /// Names in placement order. A 棒棒糖 entry carries a suffix chosen from the tool's child
        /// count.
        /// </summary>
        public List<string> toolStrList = new List<string>();
        
        /// <summary>
        /// 每次放置一个新的道具都会更新item
        /// </summary>
        /// <param name="tool"></param>
        public void PushToolStack(HlSuperMarketToolBaseWidget tool, bool isNeedJump = true)
        {
            // The first push creates the stack and limits input to the indoor area.
            if (_toolStack == null)
            {
                _toolStack = new Stack<HlSuperMarketToolBaseWidget>();
                //同时设置手推车在室内的时候 交互区域为走可走区域 其他交互禁止
                if (_inputControl != null)
                {
                    _inputControl.SetInputLimit(HlSuperMarketProxy.SuperMarketLimitAreaType.室内限制区);
                }
                else
                {
                    XPI.Log.Error("null!!!!!!!!!!!!!!");
                }
                
            }
            else
            {
                if (_toolStack.Count > 0)
                {
                    // The previous top is hidden, so only the newest item shows on the cart.
                    _toolStack.Peek().gameObject.SetActive(false);
                }
            }
            //如果加的工具是棒棒糖 那么删除之前加过的工具
            if (tool.ToolName.Contains("棒棒糖"))
            {
                // A new 棒棒糖 replaces the one added before, so the cart holds at most one.
                UpdateToolData();
            }
            _toolStack.Push(tool);
            _toolList.Add(tool);
            if (tool.ToolName.Contains("棒棒糖"))
            {
                int count = tool.transform.childCount;
                string templete = null;
                // Child count 3 gives suffix _2, 4 gives _1, and any other count gives _3.
                switch (count)
                {
                    case 3:
                        templete = "_2";
                        break;
                    case 4:
                        templete = "_1";
                        break;
                    default:
                        templete = "_3";
                        break;
                }
                toolStrList.Add(tool.ToolName + templete);
            }
            else
            {
                toolStrList.Add(tool.ToolName);
            }

            _currentGoodNum++;

            // Reaching capacity ends the shopping and cart missions and moves to the cashier
            // mission, showing the existing frame or creating one.
            if (_currentGoodNum >= _totalGoodMaxNum)
            {
                HideFloatingFrame(true);
                HideFloatingCarFrame(true);
                if (_superMarketCashierMission != null)
                {
                    ShowFloatingFrameCashier();
                }
                else
                {
                    InstanceCashierMission();
                }
            }
            JumpNewTool(tool, isNeedJump);
        }

        public void UpdateToolStrList(List<string> toolList)
        {
            toolStrList = toolList;
        }

        /// <summary>
        /// Uses the last 棒棒糖 entry in toolStrList. It pops the items stacked above it, destroys it
        /// and pushes the others back in their order. It then removes the same index from both
        /// lists. Example: 5 items with the 棒棒糖 at index 1: pop 3, destroy 1, push the 3 back.
        /// </summary>
        private void UpdateToolData()
        {
            //找到之前添加的棒棒糖所在的位置
            int hasAddIndex = 0;
            bool isFind = false;
            for (int i = 0; i < toolStrList.Count; i++)
            {
                if (toolStrList[i].Contains("棒棒糖"))
                {
                    hasAddIndex = i;
                    isFind = true;
                }
            }

            if (isFind)
            {
                List<HlSuperMarketToolBaseWidget> tempStackList = new List<HlSuperMarketToolBaseWidget>();
                int count = _toolStack.Count;
                for (int i = 0; i < count - hasAddIndex - 1; i++)
                {
                    tempStackList.Add(_toolStack.Pop());
                }
                //删除棒棒糖
                var obj = _toolStack.Pop();
                UnityEngine.Object.Destroy(obj.gameObject);
                for (int i = tempStackList.Count - 1; i >= 0; i--)
                {
                    _toolStack.Push(tempStackList[i]);
                }
                toolStrList.RemoveAt(hasAddIndex);
                _toolList.RemoveAt(hasAddIndex);
            }
        }

        /// <summary>
        /// 删除栈顶的元素 每次删除都是将
        /// </summary>
        public void PopToolStack()
        {
            // Removes only the top of the stack; the lists and the count stay as they are.
            if (_toolStack == null || _toolStack.Count == 0)
            {
                XPI.Log.Info("购物车上什么东西都没有" + transform.name);
                return;
            }
            _toolStack.Pop();
        }

        /// <summary>
        /// 激活栈顶元素，每次下次激活 只做显示激活 不做拖拽激活 当元素从行李箱被拿出 进入收银的时候 会做拖拽激活
        /// </summary>
        public void PeekNewOne()
        {
            // Expects the stack to have been created by an earlier push.
            if (_toolStack.Count > 0)
            {
                var tool = _toolStack.Peek();
                // The new top becomes draggable for checkout and scales in.
                tool.SetIsCanDrag(true);
                tool.SetInCashier(true);
                tool.BoxCollider.enabled = true;
                ShowNewTool(tool);
            }
        }

        /// <summary>
        /// 只有所有道具都被拿出的时候 才能进行结算
        /// </summary>
        public void CheckIsAllToolOut()
        {
            // Checkout starts once the stack is empty. Phone payment shows the phone widget;
            // otherwise the cash view opens with the money bag. Both show the total.
            if (_toolStack.Count == 0)
            {
                //现在允许数钱
                _superMarketProxy.state = (int)SuperMarketState.收钱;
                _superMarketProxy._cashierWidget.ChangePhoneType();
                if (_superMarketProxy.isPhoneType == true)
                {
                    Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07123.ogg");
                    _superMarketProxy.PhoneWidget.Show();
                }
                else
                {
                    AppCore.Facade.SendNotification("hlsupermarketcameracmds_enter_cash_part");
                    _superMarketProxy.CashWidget.Init();
                    _superMarketProxy.CashWidget.Show();
                    _superMarketProxy._cashierWidget.OutMoneyBag(true);
                    if (_superMarketProxy.isFirstInGuide == false)
                    {
                        Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07124.ogg");
                    }
                }
                _superMarketProxy._cashierWidget.UpdatePriceAndName("共收款", _superMarketProxy.totalMoney, false);
            }
        }

        /// <summary>
        /// 当栈被激活之后，该方法会被调用，每次都是对栈的栈顶进行操作
        /// </summary>
        public void ShowNewTool(HlSuperMarketToolBaseWidget tool)
        {
            // Running tweens are killed first, so the captured scale does not keep changing.
            tool.transform.DOKill(false);
            tool.transform.SetParent(_showToolPoint);
            float tempScale = tool.transform.localScale.x;
            tool.transform.localScale = Vector3.zero;
            tool.gameObject.SetActive(true);
            tool.transform.DOScale(tempScale, 0.3F).SetLink(tool.gameObject);
        }

        private void JumpNewTool(HlSuperMarketToolBaseWidget tool, bool isNeedJump)
        {
            tool.transform.DOKill(false);
            tool.transform.SetParent(_showToolPoint);
            tool.transform.gameObject.SetActive(true);

            // The table's SizeInBasket sets the size on the cart; 0 means unset and becomes 1.2.
            float scaleFactor = Finder.Get<HlSuperMarketTool>(tool.ToolName).SizeInBasket;
            if (scaleFactor == 0F)
            {
                scaleFactor = 1.2F;
            }

            // With a jump, the item hops to the anchor, turns and scales over 0.3 s; without one
            // it is placed at once.
            if (isNeedJump)
            {
                tool.transform.DOLocalJump(Vector3.zero, 0.3F, 1, 0.3F).SetLink(tool.gameObject);
                tool.transform.DOLocalRotate(new Vector3(0, -90, 0), 0.3F).SetLink(tool.gameObject);
                tool.transform.DOScale(scaleFactor, 0.3F).SetLink(tool.gameObject);
            }
            else
            {
                tool.transform.localPosition = Vector3.zero;
                tool.transform.localScale = Vector3.one * scaleFactor;
                tool.transform.localEulerAngles = new Vector3(0, -90, 0);
            }
            // Dragging uses 1.2 × the cart size; for example 1.2 becomes 1.44.
            tool.SetDragScaleFactor(scaleFactor * 1.2F);
        }

        /// <summary>
        /// 激活栈顶精灵可拖拽
        /// </summary>
        public void SetToolShowPointCanDrag()
        {
            // Does nothing when the stack was never created or is empty.
            if (_toolStack != null && _toolStack.Count > 0)
            {
                var obj = _toolStack.Peek();
                obj.SetIsCanDrag(true);
                obj.SetInCashier(true);
                obj.BoxCollider.enabled = true;   
            }
        }

        /// <summary>
        /// 检查是否还在运输道具  有任务或无任务
        /// </summary>
        /// <returns>true 正在运输道具 false 没有任务可以进入下一个阶段</returns>
        public bool IsHasGoods()
        {
            return _toolStack != null && _toolStack.Count > 0;
        }

        public Vector3 GetOneGoodPos()
        {
            // Needs a non-empty stack; use IsHasGoods first.
            return _toolStack.Peek().transform.position;
        }

        /// <summary>
        /// 当收银员返回手推车之后，批量删除道具
        /// </summary>
        public void ClearAllGoods()
        {
            // Counts and lists reset even when the stack is missing or empty.
            _currentGoodNum = 0;
            _toolList.Clear();
            toolStrList.Clear();
            if (_toolStack == null || _toolStack.Count == 0)
            {
                return;
            }

            // Only the stack references are dropped; the tool objects are not destroyed here.
            _toolStack.Clear();
        }

        /// <summary>
        /// 当小人在户外等待时，直接将之前购物中掉落的道具回收，包括真实道具和尚未移到购物袋中的道具都进行回收
        /// </summary>
        public void SetListToOutDoorBag()
        {
            // Every placed item, shown or not, is moved into the hidden shopping bag at zero
            // scale. Later code checks the bag's child count to decide whether goods must be shown
            // outside.
            if (_toolList != null && _toolList.Count > 0)
            {
                int count = _toolList.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    var tool = _toolList[i];
                    tool.transform.DOKill(false);
                    tool.transform.SetParent(shoppingBag.transform);
                    tool.transform.localPosition = Vector3.zero;
                    tool.transform.localScale = Vector3.zero;
                    tool.gameObject.SetActive(false);
                }
            }
        }


        #endregion

        #region 销毁进入户外精灵的任务

        /// <summary>
        /// 强制移除精灵，离开当前场景，系统刷新状态
        /// </summary>
        public void DestroySelf()
        {
            XPI.Log.Info(spriteId + "  ForceRemoveSprite 销毁场景精灵，当作任完成");
            // The sprite's open mission is finished before its frames are destroyed below.
            if (isHasMission == true)
            {
                FinishCashierMission();
            }
            if (isOutSide)
            {
                // An outdoor sprite hands its bag out so the goods stay in the scene after it is
                // gone.
                if (shoppingBag.transform.childCount > 0)
                {
                    XPI.Log.Info("销毁场景精灵 购物袋内有道具 直接生成在外面");
                    AppCore.Facade.SendNotification("homelandsupermarketcmds_show_out_side_shopping_bag", shoppingBag.transform);
                }
                else
                {
                    XPI.Log.Info("销毁场景精灵 购物袋内没有有道具 不生成购物袋");
                }
            }
            HideFloatingFrame(true);
            HideFloatingFrameCashier(true);
            HideFloatingCarFrame(true);
            HideShoppingBag();
            ClearAllGoods();
            // The spriteId field is still read after Dispose to release the sprite's added assets.
            Dispose(true);
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClearAssetsAdd(spriteId);
        }
        #endregion

        /// <summary>
        /// Member names are used as animation file names by GetWheelBarrowAnimationClipPath, so
        /// renaming a member changes the asset path.
        /// </summary>
        enum WheelBarrowAnimationType
        {
            购物车_超市_待机 = 0,
            购物车_超市_移动 = 1,
        }
    }
}
