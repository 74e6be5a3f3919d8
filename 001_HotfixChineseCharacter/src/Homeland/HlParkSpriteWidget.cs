/*
 * Controls one park sprite character: loading it, pressing and dragging it, deciding where a drop
 * lands, and running coroutine states for eating, juice, sitting, kite riding, shaking, flying up,
 * hanging, following and nav-mesh wandering. InitSprite or InitSpriteToSitArea must reach InitEnd
 * before input works, since InitEnd builds the input controller and caches the collider. Presses
 * and drags enter PrepareDragState and end in PrepareEndDragState, which tests UI, building areas,
 * ground and a nearest spot in turn. The flags _isInInteractive, _isDraging, _isClicking,
 * _isInHangingState, _isInPauseState and CurrentSpriteState are shared by every path; StartMove
 * refuses to wander while CheckIsInInteractive reports any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Animancer;
using App.Main;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Aud;
using static XPI.Res;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Overrides the drag and click hooks of HlInteractiveSpriteBaseWidget and calls its movement
    /// helpers (StopMove, GetRandomLocation, GetNearestPos, _nextPos) and animation players.
    /// HlParkProxy is asked which sprites follow, ride a kite or eat, and whether the input limit
    /// is reached.
    /// </summary>
    public class HlParkSpriteWidget : HlInteractiveSpriteBaseWidget
    {
        /// <summary>
        /// StartMove schedules wandering only in 默认. EnterSitState sets one of the two seated
        /// values, chosen by the hit area name, and every exit path sets 默认 again.
        /// </summary>
        public SpriteState CurrentSpriteState { get; private set; }
        
        private HlParkProxy _parkProxy;
        /// <summary>
        /// Name of the seat parent the sprite was dragged off. It is empty when the drag did not
        /// start from a seat. A failed drop uses it to return the sprite to that tool's tip
        /// position instead of _oriPos.
        /// </summary>
        private string _tempSitParentPointName = string.Empty;
        
        #region UI

        /// <summary>
        /// Set at the very end of InitEnd. SetFollowState ignores the sprite until then.
        /// </summary>
        private bool _hasInitEnd;
        public bool HasInitEnd => _hasInitEnd;
        private AnimancerComponent _reactionAnimancer;
        /// <summary>
        /// Cache of reaction clips that PlayAnimaIdle loads on demand. Each init path creates it
        /// anew.
        /// </summary>
        private Dictionary<ReactionType, AnimationClip> _spriteReactionAnimaDic;
        private GameObject _spriteEatEffect;
        private GameObject _specialBoLuoEffect;
        private int _sex;

        public int Sex => _sex;

        /// <summary>
        /// When true, SetFollowState ignores follow requests for this sprite.
        /// </summary>
        public bool isIgnoreFollowState = false;
        /// <summary>
        /// True while ForceMoveToTargetCor runs. It blocks SetFollowState, and it makes
        /// RemoveFollowState leave walking and the nav agent to the forced move.
        /// </summary>
        private bool _isForceMoveToTarget = false;
        public bool IsForceMoveToTarget => _isForceMoveToTarget;
        private ILRSCoroutine.CoroutineID _forceMoveToTargetCor;
        private ILRSCoroutine.CoroutineID _followMoveCor;
        private bool _isInFollowMoveing = false;
        private bool _isInPauseState = false;
        private bool _isInInteractive;
        public bool IsInInteractive => _isInInteractive;
        /// <summary>
        /// Timeout that hides _changeEffect one second after a non-first init. OnDispose removes it
        /// if it was registered.
        /// </summary>
        private ITimeHandler _instanceSpriteCor;

        /// <summary>
        /// Shared buffer for Physics.RaycastNonAlloc. At most 20 hits per ray are seen, and Unity
        /// returns these hits unsorted, so the loops below act on buffer order, not distance.
        /// </summary>
        private RaycastHit[] _hits = new RaycastHit[20];
        #endregion

        private HlParkInputControl _inputControl;
        /// <summary>
        /// Stall-detection tuning. A sample that moved less than _checkDis (0.5) adds the sample
        /// interval to a timer; reaching _resetTime counts as stopped. SetNextPos multiplies both
        /// time values by five.
        /// </summary>
        private float _resetTime = 0.2f;
        private float _checkDis = 0.5f;
        private float _checkDuration = 0.02f;

        private GameObject _shadow;
        private SkinnedMeshRenderer _meshRenderer;
        private ILRSCoroutine.CoroutineID _eatCoroutineID;
        /// <summary>
        /// _hasCook and _oldFood describe the food of the eat coroutine in _eatCoroutineID, so that
        /// RemoveFood can cancel it and shrink that food away when a new meal starts.
        /// </summary>
        private bool _hasCook = false;
        private Transform _oldFood;
        private GameObject _changeEffect;
        private GameObject _shakeEffect;
        private GameObject _fireUpEffect;
        /// <summary>
        /// Tool name of the no-progress seat the sprite occupies. It is sent with the revert
        /// notification when the sprite is dragged off or force-removed.
        /// </summary>
        private string _currentSitToolName;

        /// <summary>
        /// Kite the sprite currently rides. CheckIsMoveToKite reads non-null as already riding, and
        /// the kite branch of the drop check reads it as success.
        /// </summary>
        public HlParkKiteWidget kiteWidget;

        /// <summary>
        /// 是否处于挂机状态
        /// </summary>
        private bool _isInHangingState = false;
        
        /// <summary>
        /// Looping sound handle. PlayAnimaIdle stops and clears it, and the renderer visibility
        /// callbacks pause or resume it.
        /// </summary>
        private IAudioPlaybackInfo _effectLoopInfo;
        protected HlParkSpriteWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// After base disposal, cancels a pending _changeEffect timeout and detaches the renderer
        /// visibility handlers that InitCameraVisData registered.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if(_instanceSpriteCor!=null)
                SGlobal.CurrentScene?.Time?.Remove(_instanceSpriteCor);
            RemoveCameraVisData();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The shadow child is hidden while the sprite is held, seated or on the kite, and
            // shown again after landing or release.
            _shadow = BaseView.FindObject("shadow", transform);
        }

        /// <summary>
        /// Full spawn path. It caches the proxy, camera and original parent, reads the sprite's sex
        /// from table data, names the sprite and places it at targetPos facing 180 degrees, then
        /// awaits the base NormalInitData with the idle animation. If the widget was disposed
        /// during the await it returns before InitEnd, so input is never set up. isFirstInit skips
        /// the name voice and the one-second _changeEffect.
        /// </summary>
        public async UniTask InitSprite(string spriteId, Vector3 targetPos, bool isFirstInit = false,Action initEndCallback = null)
        {
            _changeEffect = BaseView.FindObject("InteractivePoint/通用变身效果01_场景层_Holder", transform);
            EffectManager.ShowHolders(_changeEffect.name, _changeEffect);
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            _mainCamera = _parkProxy.mainCamera;
            _oriParent = transform.parent;
            _reactionAnimancer = transform.GetChild(0).GetComponent<AnimancerComponent>();
            _spriteReactionAnimaDic = new Dictionary<ReactionType, AnimationClip>();
            SpriteId = spriteId;
            _sex = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteSex(SpriteId);
            transform.name = $"场景精灵检测{spriteId}";
            transform.position = targetPos;
            transform.localEulerAngles = Vector3.up * 180f;
            // SuppressCancellationThrow turns cancellation into a normal return, so the IsDisposed
            // check below is what stops the rest of init.
            await NormalInitData(transform.GetChild(0), true, false, SpriteAnimationType.通用_待机).SuppressCancellationThrow();

            if (IsDisposed)
                return;
            
            if (!isFirstInit)
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);
                _changeEffect.SetActive(true);
                // After one second the effect is hidden and its local position is set to (0, 0.3,
                // 0.5).
                _instanceSpriteCor = SGlobal.CurrentScene.Time.AddTimeout(_refObj, () =>
                {
                    _changeEffect.SetActive(false);
                    _changeEffect.transform.localPosition = new Vector3(0, 0.3f, 0.5f);
                }, 1);
            }

            initEndCallback?.Invoke();
            // _oriPos is read after the callback, so any position the callback sets becomes the
            // return point for a later click release or failed drop.
            _oriPos = transform.position;
            InitEnd();
        }

        /// <summary>
        /// Second half of every init path. It reparents the eat effect to the mouth, subscribes
        /// visibility events, caches the BoxCollider, activates the object, sets _hasInitEnd and
        /// creates the input controller. The input handlers use _inputControl and _boxCollider, so
        /// they must not run before this.
        /// </summary>
        private void InitEnd()
        {
            _spriteEatEffect = BaseView.FindObject("InteractivePoint/通用精灵吃东西_Holder", transform);
            _spriteEatEffect.transform.SetParent(MouthTransform);
            _spriteEatEffect.transform.LocalIdentity();
            EffectManager.ShowHolders("通用精灵吃东西_Holder", _spriteEatEffect);
            
            InitCameraVisData();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            gameObject.SetActive(true);
            _hasInitEnd = true;
            // Outside the editor, the UGUI handler held in _onDragData is detached from this
            // object. Positions while dragging then come through the touch callback given to the
            // input controller below.
            if (!Sys.Info.IsEditor)
                gameObject.UnHandleUGUIEvent(_onDragData);
            
            _inputControl = new HlParkInputControl();// 初始化输入控制器
            // Only OnDrag(Touch) and ForceEndInputCallback are supplied; the other slots are null.
            _inputControl.SetInputCallback(transform.name, null, OnDrag, null, ForceEndInputCallback); // 设置输入回调
        }

        // 输入停止的时候，表示状态肯定有些问题
        private void ForceEndInputCallback()
        {
            // Builds a release event on the current EventSystem so that a lost input does not
            // leave the sprite held. ClickUp and EndDrag each act only while their own flag is
            // set, so calling both ends only the active one.
            if (_isClicking || _isDraging)
            {
                PointerEventData data = new PointerEventData(EventSystem.current);
                ClickUp(data);
                EndDrag(data);
            }
        }
        
        /// <summary>
        /// Gate for ClickDown and BeginDrag. It refuses while dragging is switched off (eating,
        /// drinking or on a progress seat). It also refuses when the proxy's input limit is reached
        /// and this controller's input is not already one of the counted inputs.
        /// </summary>
        private bool CheckIsCanInteractive()
        {
            if (!_isCanDrag)
            {
                Log.Info($"{transform.name} _isCanDrag：{_isCanDrag} ", Color.magenta);
                return false;
            }

            if (_parkProxy.CheckIsMaxInput() && !_parkProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                return false;
            }

            Log.Info(transform.name + " 可以交互!!!!!", Color.magenta);
            
            return true;
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
                return;

            if(_isDraging)
                return;

            base.BeginDrag(data);

            _isDraging = true;
            // A press has already run PrepareDragState in ClickDown. A drag that follows a press
            // therefore only turns the click flag into the drag flag and returns, with no second
            // preparation.
            if (_isClicking)
            {
                _isClicking = false;
                return;
            }
            
            PrepareDragState(data);
        }

        /// <summary>
        /// Moves the sprite only while _isDraging is set. A press that has not become a drag leaves
        /// it in place.
        /// </summary>
        protected override void OnDrag(PointerEventData data)
        {
            base.OnDrag(data);
            if (_isDraging)
            {
                transform.position = GetPosition(data.position);
            }
        }
        
        /// <summary>
        /// Touch counterpart of the pointer OnDrag, fed by the input controller. It uses the same
        /// _isDraging check and the same GetPosition mapping.
        /// </summary>
        private void OnDrag(Touch touch)
        {
            if (_isDraging)
            {
                transform.position = GetPosition(touch.position);
            }
        }

        /// <summary>
        /// Ends a real drag with isJudgePutPos true, so the drop position is evaluated by the full
        /// chain of checks.
        /// </summary>
        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            
            if (_isDraging)
            {
                _isDraging = false;
                PrepareEndDragState(data, true);
            }
        }

        /// <summary>
        /// First drop test. It raycasts all UI under the pointer and looks for a hit on layer UI
        /// named 大底板 or 射线检测区; either one returns the sprite to the UI bar. Both branches finish a
        /// pending mission first, then leave drag state, then send the reset notification. 大底板
        /// passes an empty area name, while 射线检测区 passes its parent's name. Other UI hits leave
        /// isSuccess unchanged.
        /// </summary>
        private void OnEndDragCheckUi(PointerEventData data, ref bool isSuccess)
        {
            List<RaycastResult> result = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, result);

            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].gameObject.layer == LayerMask.NameToLayer("UI"))
                {
                    if (result[i].gameObject.name == "大底板")
                    {
                        isSuccess = true;
                        if (_parkProxy.CheckIsExistTargetMissionSprite(SpriteId))
                        {
                            Log.Info("销毁场景精灵，当作任完成");
                            AppCore.Facade.SendNotification("homelandparkcmds_finish_mission", SpriteId);
                        }

                        ExitDragState();
                        AppCore.Facade.SendNotification("hlparkspritecmds_reset_sprite_to_ui_bar", string.Empty, SpriteId, true);
                        return;
                    }
                    else if (result[i].gameObject.name == "射线检测区")
                    {
                        isSuccess = true;
                        if (_parkProxy.CheckIsExistTargetMissionSprite(SpriteId))
                            AppCore.Facade.SendNotification("homelandparkcmds_finish_mission", SpriteId);
                        ExitDragState();
                        AppCore.Facade.SendNotification("hlparkspritecmds_reset_sprite_to_ui_bar",
                            result[i].gameObject.transform.parent.name, SpriteId, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Second drop test. A ray from the pointer, up to 1000 units long, checks each hit in turn
        /// for a seat, 公园_蛋糕店, a kite or the fly-up block. The first hit that matches decides the
        /// outcome and returns.
        /// </summary>
        private void OnEndDragCheckBuildingArea(PointerEventData data, ref bool isSuccess)
        {
            int hitCount = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(data.position), _hits, 1000);
            for (int i = 0; i < hitCount; i++)
            {
                if (_hits[i].transform.name.Contains("坐检测区"))
                {
                    isSuccess = true;
                    transform.DOKill();
                    transform.DOScale(1, 0.125f).SetLink(gameObject);
                    transform.ChangeLayer(0);
                    _parkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
                    _tempSitParentPointName = string.Empty;
                    // The tool name is the hit's great-grandparent and the seat area name is the
                    // hit itself, so seat colliders must sit three levels below their tool object.
                    EnterSitState(_hits[i].transform.parent.parent.parent.name, _hits[i].transform.name);
                    return;
                }
                
                // 放置蛋糕店
                if (_hits[i].transform.name.Contains("公园_蛋糕店"))
                {
                    // SendInteractive gets true only when CheckTargetMissionTypeSprite passes for
                    // 公园_蛋糕店, and false otherwise.
                    if (_parkProxy.CheckTargetMissionTypeSprite(BuildingType.公园_蛋糕店.ToString(),true))
                    {
                        _parkProxy.SendInteractive(BuildingType.公园_蛋糕店.ToString(),true);
                    }
                    else
                    {
                        _parkProxy.SendInteractive(BuildingType.公园_蛋糕店.ToString(),false);
                    }

                    isSuccess = true;
                    // The sprite is marked interacting and hidden rather than placed. Its bubble
                    // is closed and a click mask is shown before the scene switch.
                    _isInInteractive = true;
                    gameObject.SetActive(false);
                    HidePop();
                    _tempSitParentPointName = string.Empty;
                    Log.Info("放置在蛋糕店 切过去");
                    AppCore.Facade.SendNotification("homelandparkcmds_show_click_mask");
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetTempParkSpriteToCakeSprite(SpriteId);
                    // The scene load is delayed by the value ReadToolName returns for 公园_蛋糕店,
                    // which is passed as the timeout length.
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog(
                            "homelandcakesprite.seg/homelandcakesprite.unity");
                    }, AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(BuildingType.公园_蛋糕店.ToString(),HlBuildingType.公园));                    
                    return;
                }

                // 风筝机区域
                if (_hits[i].transform.name.Contains("Kite_"))
                {
                    transform.DOKill();
                    transform.DOScale(1, 0.125f).SetLink(gameObject);
                    // Success is read from kiteWidget right after the notification. The drop
                    // counts only if handling it has already set kiteWidget, as PutToKite does;
                    // otherwise the ground and fallback checks still run.
                    AppCore.Facade.SendNotification("hlparkkitemachinecmds_drag_sprite_to_kite",this,_hits[i].transform);
                    isSuccess = kiteWidget != null;
                    if (isSuccess)
                    {
                        _parkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
                    }
                    _tempSitParentPointName = string.Empty;
                    return;
                }
                
                // 上天
                if (_hits[i].transform.name == "公园_烧烤区-上天检测区块")
                {
                    isSuccess = true;
                    _tempSitParentPointName = string.Empty;
                    _parkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
                    EnterFireUpState();
                    return;
                }
            }
        }

        /// <summary>
        /// Third drop test. A hit on 公园-精灵放置区 places the sprite exactly at the hit point.
        /// </summary>
        private void OnEndDragCheckClickInGround(PointerEventData data, ref bool isSuccess)
        {
            int hitCount = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(data.position), _hits, 1000);
            for (int i = 0; i < hitCount; i++)
            {
                if (_hits[i].transform.name == "公园-精灵放置区")
                {
                    isSuccess = true;
                    transform.position = _hits[i].point;
                    ExitDragState();
                    return;
                }
            }
        }

        /// <summary>
        /// A press enters the held state at once (shadow off, collider off, idle reaction, drag
        /// state) before the pointer moves. ClickUp or a later BeginDrag takes over from there.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (CheckIsCanInteractive() == false)
                return;

            if(_isClicking)
                return;

            base.ClickDown(data);

            _isClicking = true;
            PrepareDragState(data);
        }

        /// <summary>
        /// Release of a press that never became a drag. It ends with isJudgePutPos false, which
        /// sends the sprite back to its start point and walks it away.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            if (_isClicking)
            {
                _isClicking = false;
                PrepareEndDragState(data,false);
            }
        }

        /// <summary>
        /// Shared by ClickDown and BeginDrag. It starts input sampling, hides the shadow, disables
        /// the collider, plays the idle reaction and enters drag state. PrepareEndDragState
        /// reverses the collider, shadow and input steps.
        /// </summary>
        protected override void PrepareDragState(PointerEventData data)
        {
            base.PrepareDragState(data);
            _inputControl.StartInput(transform); // 开启输入采集
            HideShadow();
            _boxCollider.enabled = false;
            PlayAnimaIdle(0.25f);
            SetDragState();
        }

        protected override void PrepareEndDragState(PointerEventData data,bool isJudgePutPos)
        {
            base.PrepareEndDragState(data,isJudgePutPos);
            _boxCollider.enabled = true;
            ShowShadow();
            _inputControl.EndInput(); // 关闭输入采集

            // Plain click. The sprite returns to where the hold began and force-walks to a random
            // spot within ±2 x of a point 2 units to its left. For example, from x=5 the target
            // centre is x=3 and the destination x lies between 1 and 5.
            if (isJudgePutPos == false)
            {
                Log.Info("点击 复原位置吧 跑一段");
                transform.position = _oriPos;
                _navMeshAgent.enabled = true;
                ExitDragState();
                SetForceMoveToTarget(transform.position + Vector3.left * 2, false);
                return;
            }
            
            // The drop tests run in priority order, and each later test runs only while isSuccess
            // is still false: UI targets, building areas, the placement ground, the overall area
            // with nearest-position snapping, and finally a return to the start.
            bool isSuccess = false;
            
            // 检测是否在UI上
            OnEndDragCheckUi(data, ref isSuccess);

            // 检测是否兜底
            if (isSuccess == false)
                OnEndDragCheckBuildingArea(data, ref isSuccess);

            // 整体符合区域
            if (isSuccess == false)
                OnEndDragCheckClickInGround(data, ref isSuccess);

            // 放置失败 找一个里当前落点最近的可放置位置
            if (isSuccess == false)
            {
                Log.Info("放置失败 找一个里当前落点最近的可放置位置");
                int hitCount = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(data.position), _hits, 1000);
                for (int i = 0; i < hitCount; i++)
                {
                    if (_hits[i].transform.name == "整体位置检测区")
                    {
                        // Over 整体位置检测区, the sprite snaps to the position GetNearestPos derives
                        // from the proxy's scene position, kept at the original height.
                        GetNearestPos(_parkProxy.GetSceneSpritePos(transform));
                        _nextPos.y = _oriPos.y;
                        transform.position = _nextPos;
                        ExitDragState();
                        isSuccess = true;
                        break;
                    }
                }
            }
            

            // 拖拽复原位置
            if (isSuccess == false)
            {
                Log.Info("拖拽 复原位置吧");
                // A sprite dragged off a seat goes back to that seat tool's tip position rather
                // than to the point where the hold began.
                if (_tempSitParentPointName == string.Empty)
                {
                    transform.position = _oriPos;    
                }
                else
                {
                    transform.position = _parkProxy.GetToolTipPosByName(_tempSitParentPointName);
                }
                
                ExitDragState();
            }
            
            // Runs after every judged drop, restoring the think pop and the mission facing when
            // the sprite is not busy.
            CheckSpriteStateAfterSomething();
        }
        
        /// <summary>
        /// 是否处于互动状态
        /// </summary>
        public bool CheckIsInInteractive()
        {
            // True if any flag marks the sprite busy: not in 默认, interacting, paused, dragging,
            // pressing or hanging. StartMove uses it to refuse wandering.
            if (CurrentSpriteState != SpriteState.默认 || _isInInteractive || _isInPauseState || _isDraging || _isClicking || _isInHangingState)
            {
                return true;
            }

            return false;
        }

        public void ShowShadow()
        {
            _shadow.SetActive(true);
        }
    
        public void HideShadow()
        {
            _shadow.SetActive(false);
        }

        /// <summary>
        /// Also shows the mission think pop once InitMissionData or InitSaveSpriteMissionData has
        /// created it.
        /// </summary>
        public override void ShowPop()
        {
            base.ShowPop();
            if (_thinkPopWidget == null)
                return;
            
            _thinkPopWidget.ShowPop();
            Log.Info("打开任务浮想框" + transform.name, Color.magenta);
        }

        public override void HidePop()
        {
            base.HidePop();
            if (_thinkPopWidget == null)
                return;
            
            _thinkPopWidget.HidePop();
            Log.Info("关闭任务浮想框" + transform.name, Color.magenta);
        }
        
        /// <summary>
        /// Called from PrepareDragState. It cancels hanging, stops every movement source, hides the
        /// think pop, moves the sprite to layer 4 and registers InEdgeCallback with the proxy under
        /// this input's name.
        /// </summary>
        protected override void SetDragState()
        {
            base.SetDragState();
            _isInHangingState = false;
            StopAllMove();
            HidePop();
            transform.ChangeLayer(4);
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);

            _parkProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback);

            // Picking a sprite up from a no-progress seat frees that seat. The parent name is
            // remembered for a fallback return, the seat is reverted by notification, and the
            // sprite goes back to its original parent in 默认. Progress seats never get here,
            // because they switch dragging off.
            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                _tempSitParentPointName = transform.parent.name;
                
                _shadow.SetActive(true);
                
                // 告诉家园布局底板 复原该区域点的功能
                AppCore.Facade.SendNotification("hlparkspritecmds_revert_sprite_by_drag",_currentSitToolName,transform.parent.name);
                PlayIdle(0.25f);

                CurrentSpriteState = SpriteState.默认;
                _isInInteractive = false;
                transform.SetParent(_oriParent);
            }
            // _oriPos becomes the hold start point used by click release and failed drops. While
            // held, the sprite faces 180 degrees and is tweened up to scale 1.1.
            _oriPos = transform.position;
            transform.localEulerAngles = Vector3.up * 180;
            transform.DOScale(1.1f, 0.125f).SetLink(gameObject);
        }
        
        /// <summary>
        /// Common end of the UI, ground, nearest-spot and fallback drops; the seat, 公园_蛋糕店, kite
        /// and fly-up branches do their own cleanup. It shows the think pop, returns the sprite to
        /// layer 0 and scale 1, drops the edge callback, forgets the seat name and restarts
        /// wandering.
        /// </summary>
        protected override void ExitDragState()
        {
            base.ExitDragState();
            
            ShowPop();
            
            transform.ChangeLayer(0);
            transform.DOKill();
            transform.DOScale(1f, 0.125f).SetLink(gameObject);

            _parkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
            _tempSitParentPointName = string.Empty;
            
            StartMove();
        }

        /// <summary>
        /// A Vector3.zero from the proxy is treated as no edge position and ignored.
        /// </summary>
        protected override void InEdgeCallback(Vector3 pos)
        {
            if (pos != Vector3.zero)
                transform.position = GetPosition(pos);
        }

        /// <summary>
        /// 被动移除精灵--确保能开启对应的购买
        /// </summary>
        public void ForceRemoveSprte(HlSpriteOptionItemWidget spriteOptionItemWidget)
        {
            // Removes the sprite from the scene bookkeeping without a drop. It frees whichever
            // seat the sprite holds, finishes a pending mission, has the proxy drop it from the
            // used sprites, and posts a put callback with false for the given option item. It
            // returns at once if the GameObject is gone.
            if (gameObject == null) return;
            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                // The seat revert is sent only when the parent chain is four levels deep.
                // Otherwise only the state, pose and parent are reset.
                if (transform.parent != null && transform.parent.parent != null &&
                    transform.parent.parent.parent != null && transform.parent.parent.parent.parent != null)
                {
                    AppCore.Facade.SendNotification("hlparkspritecmds_revert_sprite_by_drag",
                        _currentSitToolName, transform.parent.name);
                }

                PlayIdle(0.25f);

                CurrentSpriteState = SpriteState.默认;
                transform.SetParent(_oriParent);
            }
            else if(CurrentSpriteState == SpriteState.坐着进度条)
            {
                // For progress seats, the furniture is named by the great-grandparent and the seat
                // by the parent.
                if (transform.parent !=null && transform.parent.parent != null && transform.parent.parent.parent != null)
                {
                    AppCore.Facade.SendNotification("hlparkspritecmds_force_remove_sprite_in_furniture_with_bar",transform.parent.parent.parent.name,transform.parent.name);
                }

                PlayIdle(0.25f);

                CurrentSpriteState = SpriteState.默认;
                transform.SetParent(_oriParent);
            }
            
            if (_parkProxy.CheckIsExistTargetMissionSprite(SpriteId))
            {
                Log.Info("ForceRemoveSprte 销毁场景精灵，当作任完成");
                AppCore.Facade.SendNotification("homelandparkcmds_finish_mission",SpriteId);
            }

            _parkProxy.RemoveAllUsdeSprite(this);
            AppCore.Facade.SendNotification("hlparkspritecmds_put_success_callback",string.Empty,SpriteId,false,spriteOptionItemWidget);
        }

        /// <summary>
        /// Slows wandering near the mission. It is true when the mission building's check collider
        /// bounds intersect the main camera frustum, and false when there is no mission building.
        /// </summary>
        public bool CheckCurrentSpriteMissionArea()
        {
            if (_missionBuilding == null)
                return false;

            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(_parkProxy.mainCamera),
                _missionBuilding.CheckBoxCollider.bounds);
        }

        /// <summary>
        /// True when this sprite's own collider bounds intersect the camera frustum.
        /// FollowMoveState uses it to keep walking while the sprite is off screen.
        /// </summary>
        public bool CheckCurrentSpriteArea()
        {
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(_parkProxy.mainCamera),
                _boxCollider.bounds);
        }

        /// <summary>
        /// Moves the think pop along with the sprite so both end up on the same layer.
        /// </summary>
        public void ChangeLayerWithThinkPop(int layer)
        {
            if (_thinkPopWidget != null)
                _thinkPopWidget.transform.ChangeLayer(layer);
            transform.ChangeLayer(layer);
        }

        #region 类型切换逻辑

        /// <summary>
        /// 进入吃食物状态
        /// </summary>
        /// <param name="food"></param>
        /// <param name="foodTypeName"></param>
        /// <param name="hasCook"></param>
        public void EnterEatState(Transform food, string foodTypeName, bool hasCook)
        {
            // Replaces any meal in progress. RemoveFood cancels its coroutine and shrinks the old
            // food away before the new food and cooked flag are stored and PlayEatCor starts.
            _isInHangingState = false;
            RemoveFood();
            _hasCook = hasCook;
            _oldFood = food;
            _eatCoroutineID = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatCor(food, foodTypeName, hasCook));
        }

        /// <summary>
        /// Does nothing until an eat coroutine has been started. After that, it cancels the
        /// coroutine, destroys the remembered food with a 0.125 second shrink, and clears _hasCook
        /// when the food was cooked.
        /// </summary>
        private void RemoveFood()
        {
            if (_eatCoroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_eatCoroutineID);
                if (_oldFood != null)
                {
                    if (_hasCook)
                    {
                        DestroyFoodWithScale(_oldFood);
                        _oldFood = null;
                        _hasCook = false;
                    }
                    else
                    {
                        DestroyFoodWithScale(_oldFood);
                        _oldFood = null;
                    }
                }
            }
        }
        
        private void DestroyFoodWithMove(Transform food)
        {
            food.DOKill();
            food.DOMoveY(-4, 0.2f).SetRelative().SetLink(food.gameObject).OnComplete(() =>
            {
                Object.DestroyImmediate(food.gameObject);
            });
        }

        /// <summary>
        /// Kills earlier tweens on the food so they cannot fight the shrink, scales it to zero over
        /// 0.125 seconds, and destroys it on completion.
        /// </summary>
        private void DestroyFoodWithScale(Transform food)
        {
            food.DOKill();
            food.DOScale(0, 0.125f).SetLink(food.gameObject).OnComplete(() =>
            {
                Object.DestroyImmediate(food.gameObject);
            });
        }

        /// <summary>
        /// Eat sequence. It marks the sprite interacting and undraggable and takes it out of
        /// follow. It then turns the sprite to 180 when standing or keeps the seat rotation when
        /// sitting, flies the food to the mouth while shrinking it, and plays the eat clip for its
        /// returned length. Finally it either exits or, for cooked food eaten standing, hands over
        /// to PlayEatReactionProress. The food is destroyed 0.2 seconds after the sequence ends.
        /// </summary>
        private IEnumerator PlayEatCor(Transform food,string foodTypeName, bool hasCook)
        {
            _isInHangingState = false;
            _isInInteractive = true;
            _parkProxy.RemoveCurrentFollowSprite(true,this);
            _oriPos = transform.position;
            _isCanDrag = false;
            PlayAnimaIdle(0.25f);
            HidePop();
            bool isPlayNormalEat = true;
            Vector3 localRotate = Vector3.up * 180;
            float time = 0;

            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                // 坐着吃
                isPlayNormalEat = false;
                localRotate = transform.localEulerAngles;
                time = 0;
            }
            else
            {
                // 站着吃
                StopAllMove();
            }

            bool isChecking = true;
            float resultTime = 1f;
            // Each while loop below waits for a tween's OnComplete to clear isChecking, which
            // turns the tween into a coroutine step.
            transform.DOLocalRotate(localRotate, time).SetLink(gameObject).OnComplete(()=> isChecking = false);
            while (isChecking)
            {
                yield return null;
            }
            
            isChecking = true;
            food.ChangeLayer(4);
            // The move to the mouth takes 0.125 seconds while the shrink takes 0.3, so the next
            // step starts when the food arrives, not when it has vanished.
            food.DOMove(MouthTransform.position, 0.125f).SetLink(food.gameObject).OnComplete(() => isChecking = false);
            food.DOScale(0, 0.3f).SetLink(food.gameObject);
            while (isChecking)
            {
                yield return null;
            }

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01031.ogg");
            
            if (isPlayNormalEat == true)
                resultTime = PlayEat();
            else
                resultTime = PlaySitEat();
            
            // Switching the effect off and then on restarts it even if it was still active.
            _spriteEatEffect.SetActive(false);
            _spriteEatEffect.SetActive(true);
            yield return Coro.Wait(resultTime);
            
            // Seated sprites and uncooked food exit straight away. Only cooked food eaten standing
            // marks the sprite eating in the proxy, checks the 公园_烧烤区 mission and plays the
            // reaction, with the collider off until ExitEatState.
            _spriteEatEffect.SetActive(false);
            
            // 吃完免费食物会退出--之后是一样的
            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                ExitEatState();
            }
            else if(hasCook == false)
            {
                ExitEatState();
            }
            else
            {
                _boxCollider.enabled = false;
                _parkProxy.SetSpriteEat(transform.name);
                CheckIsFinishToolMission(BuildingType.公园_烧烤区.ToString());
                SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatReactionProress(foodTypeName));
            }
            
            Object.Destroy(food.transform.gameObject, 0.2f);
        }
        
        /// <summary>
        /// For food type names containing 烧烤区, it plays the special effect with sound, a happy clip
        /// for its returned length and half a second of idle. During that time the material render
        /// queue is raised to 3003, and afterwards it is set to 2000. Every food then waits 0.1
        /// seconds and calls ExitEatState.
        /// </summary>
        private IEnumerator PlayEatReactionProress(string foodTypeName)
        {
            PlayIdle(0.25f);
            // 如果是烤菠萝--做特殊操作
            if (foodTypeName.Contains("烧烤区"))
            {
                if (_specialBoLuoEffect == null)
                {
                    _specialBoLuoEffect = BaseView.FindObject("InteractivePoint/精灵特殊食物氛围感特效_菠萝_Holder", transform);
                    _specialBoLuoEffect.name.ShowHolders(_specialBoLuoEffect);
                }
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01041.ogg");
                ChangeMaterialRenderQueue(3003);
                _specialBoLuoEffect.SetActive(true);
                yield return Coro.Wait(PlayHappy2(true));
                PlayIdle(0.25f);
                yield return Coro.Wait(0.5f);
                ChangeMaterialRenderQueue(2000);
                _specialBoLuoEffect.SetActive(false);
            }

            yield return Coro.Wait(0.1f);
            ExitEatState();
        }

        /// <summary>
        /// Restores the collider and dragging. A seated sprite returns to the sit pose and stays
        /// put; any other sprite goes idle, resumes wandering and refreshes its think pop and
        /// mission pose. The proxy's eat mark is always cleared.
        /// </summary>
        public void ExitEatState()
        {
            _boxCollider.enabled = true;
            _isCanDrag = true;
            _isInInteractive = false;
            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                PlaySit();
            }
            else
            {
                PlayIdle(0.25f);
                StartMove();
                CheckSpriteStateAfterSomething();
            }
            _parkProxy.RemoveSpriteEat(transform.name);
        }
        
        /// <summary>
        /// Cancels a running eat coroutine but, unlike EnterEatState, does not remove the previous
        /// food object.
        /// </summary>
        public void EnterEatFishState(Transform fish)
        {
            if (_eatCoroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_eatCoroutineID);
            }
            _eatCoroutineID = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatFishCor(fish));
        }
        
        /// <summary>
        /// Same sequence as PlayEatCor, with two differences: standing sprites turn over 0.125
        /// seconds and use StopMove(false) instead of StopAllMove. It always ends in ExitEatState
        /// before the fish is destroyed.
        /// </summary>
        private IEnumerator PlayEatFishCor(Transform fish)
        {
            _isInHangingState = false;
            _isInInteractive = true;
            _parkProxy.RemoveCurrentFollowSprite(true,this);
            _oriPos = transform.position;
            _isCanDrag = false;
            PlayAnimaIdle(0.25f);
            HidePop();
            bool isPlayNormalEat = true;
            Vector3 localRotate = Vector3.up * 180;
            float time = 0.125f;
            Log.Info($"吃鱼=={transform.name}=={CurrentSpriteState}",Color.red);
            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                // 坐着吃
                isPlayNormalEat = false;
                localRotate = transform.localEulerAngles;
                time = 0;
            }
            else
            {
                // 站着吃
                StopMove(false);
            }

            bool isChecking = true;
            float resultTime = 1f;
            transform.DOLocalRotate(localRotate, time).SetLink(gameObject).OnComplete(()=> isChecking = false);
            while (isChecking)
            {
                yield return null;
            }
            
            isChecking = true;
            fish.ChangeLayer(4);
            fish.DOMove(MouthTransform.position, 0.125f).SetLink(fish.gameObject).OnComplete(() => isChecking = false);
            fish.DOScale(0, 0.3f).SetLink(fish.gameObject);
            while (isChecking)
            {
                yield return null;
            }

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01031.ogg");
            
            if (isPlayNormalEat == true)
                resultTime = PlayEat();
            else
                resultTime = PlaySitEat();
            _spriteEatEffect.SetActive(false);
            _spriteEatEffect.SetActive(true);
            yield return Coro.Wait(resultTime);
            
            _spriteEatEffect.SetActive(false);
            ExitEatState();
            
            // 销毁鱼
            Object.Destroy(fish.transform.gameObject, 0.2f);
        }
        #endregion
        #region 类型切换逻辑---果汁

        /// <summary>
        /// 进入喝果汁状态
        /// </summary>
        /// <param name="juiceWidget"></param>
        public void EnterJuiceState(HlParkJuiceWidget juiceWidget)
        {
            // The juice coroutine is not stored in _eatCoroutineID, so EnterEatState and
            // EnterEatFishState cannot cancel it.
            SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatJuice(juiceWidget));
        }

        /// <summary>
        /// Drinking sequence. It marks the sprite eating in the proxy at the start and flies the
        /// cup to the mouth while tilting it to local x of -125. It then lowers the liquid's _high
        /// material value to -0.2 over the drink clip's length, and finally sinks the cup 6 units
        /// in 0.4 seconds, calling SuccessResetTool once it is down. ExitJuiceCupState runs as the
        /// cup starts sinking.
        /// </summary>
        private IEnumerator PlayEatJuice(HlParkJuiceWidget juiceWidget)
        {
            _isInHangingState = false;
            _isInInteractive = true;
            StopAllMove();
            _parkProxy.SetSpriteEat(transform.name);
            _oriPos = transform.position;
            _isCanDrag = false;
            PlayAnimaIdle(0.25f);
            HidePop();
            bool isPlayNormalEat = true;
            Vector3 localRotate = Vector3.up * 180;
            float time = 0.125f;

            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                // 坐着吃
                isPlayNormalEat = false;
                localRotate = transform.localEulerAngles;
                time = 0;
            }

            bool isChecking = true;
            float resultTime = 1f;
            Vector3 foodLocalRorate = Vector3.left * 125f;
            transform.DOLocalRotate(localRotate, time).SetLink(gameObject).OnComplete(() => isChecking = false);
            while (isChecking)
            {
                yield return null;
            }

            isChecking = true;
            juiceWidget.transform.ChangeLayer(4);
            juiceWidget.transform.DOMove(MouthTransform.position, 0.125f).SetLink(juiceWidget.gameObject)
                .OnComplete(() => isChecking = false);
            juiceWidget.transform.DOLocalRotate(foodLocalRorate, 0.2f).SetLink(juiceWidget.gameObject);
            while (isChecking)
            {
                yield return null;
            }

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01160.ogg");

            if (isPlayNormalEat == true)
                resultTime = PlayEat();
            else
                resultTime = PlaySitEat();

            // Reading .material gives this renderer its own material instance, so the _high tween
            // affects only this cup.
            Material juiceWater = BaseView.FindObject("汉字主版本-精灵之家-厨房-普通果汁杯子/汉字主版本-精灵之家-厨房-普通果汁", juiceWidget.transform).GetComponent<MeshRenderer>()
                .material;
            juiceWater.DOFloat(-0.2f, "_high", resultTime).SetLink(juiceWidget.gameObject);
            _spriteEatEffect.SetActive(true);
            yield return Coro.Wait(resultTime);

            juiceWidget.transform.DOMoveY(-6f, 0.4f).SetRelative().SetLink(juiceWidget.gameObject).OnComplete(() =>
            {
                juiceWidget.SuccessResetTool();
            });
            _spriteEatEffect.SetActive(false);
            ExitJuiceCupState();
        }

        /// <summary>
        /// Mirrors ExitEatState, except it does not re-enable the collider, which the juice
        /// sequence never disables.
        /// </summary>
        public void ExitJuiceCupState()
        {
            _isCanDrag = true;
            _isInInteractive = false;
            if (CurrentSpriteState == SpriteState.坐着无进度条)
            {
                PlaySit();
            }
            else
            {
                PlayIdle(0.25f);
                StartMove();
                CheckSpriteStateAfterSomething();
            }

            _parkProxy.RemoveSpriteEat(transform.name);
        }

        #endregion

        #region 坐下的逻辑
        
        /// <summary>
        /// 进入坐下状态
        /// </summary>
        public void EnterSitState(string toolName,string hitSitAreaName)
        {
            // The seat area name decides the kind of seat. A name containing 无进度条 gives 坐着无进度条,
            // which stays draggable and remembers the tool. Any other name gives 坐着进度条, with the
            // collider and dragging off. Then the sprite leaves follow, stops with the nav agent
            // disabled and without facing the camera, plays the sit pose, and sends itself, the
            // tool and the area to the furniture.
            _isInInteractive = true;
            _isInHangingState = false;
            HideShadow();
            if (hitSitAreaName.Contains("无进度条"))
            {
                CurrentSpriteState = SpriteState.坐着无进度条;
                _currentSitToolName = toolName;
            }
            else
            {
                CurrentSpriteState = SpriteState.坐着进度条;
                _boxCollider.enabled = false;
                _isCanDrag = false;
            }

            Log.Info($"当前状态：{CurrentSpriteState} hitSitAreaName{hitSitAreaName}");
            
            PlayAnimaIdle(0.25f);
            _parkProxy.RemoveCurrentFollowSprite(true,this);
            StopAllMove(true, false);
            HidePop();
            PlaySit();
            _parkProxy.SendInteractive(toolName, false);
            AppCore.Facade.SendNotification("hlparkspritecmds_set_sprite_in_furniture_state",this,toolName,hitSitAreaName);
        }

        /// <summary>
        /// 退出坐下状态
        /// </summary>
        public void ExitSitState(Vector3 fallPos,bool hasAnima,float delayMoveTime)
        {
            // Called when a seat releases the sprite. With hasAnima it jumps down to fallPos.
            // Otherwise it lands instantly and returns to 默认; a mission sprite then force-walks
            // near a point 2 units to its left, and any other sprite starts wandering with
            // forceMove true, which skips SetNextPos's initial rest.
            _isInInteractive = false;
            PlayAnimaIdle(0.25f);
            
            transform.SetParent(_oriParent);
            if (hasAnima)
            {
                SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayExitSitPorgress(fallPos));
            }
            else
            {
                ShowPop();
                transform.position = fallPos;
                PlayIdle(0.25f);
                _boxCollider.enabled = true;
                // CurrentSpriteState must be 默认 before StartMove, because StartMove schedules
                // wandering only in that state.
                CurrentSpriteState = SpriteState.默认;
                _navMeshAgent.enabled = true;
                ShowShadow();
                if (IsMissionSprite())
                {
                    SetForceMoveToTarget(transform.position + Vector3.left * 2, false);
                }
                else
                {
                    StartMove(delayMoveTime, true);
                }
                
                _isCanDrag = true;
            }
        }

        /// <summary>
        /// Jump-off animation. After half the prepare clip, the sprite curves over 0.5 seconds
        /// toward a point 0.2 units above fallPos, and the jump loop plays after the other half. On
        /// landing it snaps to that raised point and slides down 0.2 units over half the landing
        /// clip, then returns to 默认 and resumes wandering.
        /// </summary>
        private IEnumerator PlayExitSitPorgress(Vector3 fallPos)
        {
            float time = PlayJumpPrepare();
            yield return Coro.Wait(time * 0.5f);

            bool isMoveing = false;
            CurveMover.Move(gameObject, fallPos + Vector3.up * 0.2f, 0.5f,
                () => { isMoveing = false; }, 0.30f, Ease.Linear);
            yield return Coro.Wait(time * 0.5f);
            PlayJumping();
            while (isMoveing)
            {
                yield return null;
            }
            
            time = PlayJumpEnd();
            transform.position = fallPos + Vector3.up * 0.2f;
            transform.DOMove(fallPos, time * 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(time);
            
            PlayIdle(0.25f);
            _boxCollider.enabled = true;
            CurrentSpriteState = SpriteState.默认;
            _navMeshAgent.enabled = true;
            StartMove();
            CheckSpriteStateAfterSomething();
            
            _shadow.SetActive(true);
            ShowPop();
            _isCanDrag = true;
        }
        #endregion

        #region 风筝机逻辑
        /// <summary>
        /// 放到风筝上去
        /// </summary>
        /// <param name="kiteW"></param>
        public void PutToKite(HlParkKiteWidget kiteW)
        {
            // Attaches the sprite to the kite seat. It finishes the mission if that mission was
            // for 公园_风筝机, then registers the ride with the proxy, which makes StartMove, follow,
            // forced moves and mission poses skip the sprite. The sprite's local position is set
            // to zero and its scale to one, it is turned to -180 on y, and the kite's flight
            // starts.
            if (IsMissionSprite())
            {
                if (_missionBuilding.toolName == BuildingType.公园_风筝机.ToString())
                {
                    AppCore.Facade.SendNotification("homelandparkcmds_finish_mission", SpriteId);
                }
            }
            
            _boxCollider.enabled = false;
            _isInHangingState = false;
            _isInInteractive = true;
            kiteWidget = kiteW;
            kiteWidget.transform.localScale = Vector3.one;
            _parkProxy.RemoveCurrentFollowSprite(true,this);
            _parkProxy.SetSpriteInKite(transform.name);
            _shadow.SetActive(false);
            StopMove();
            transform.SetParent(kiteW.SpritePosTf);
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = new Vector3(0,-180,0);
            // 风筝飞起来  人物展示起来
            kiteWidget.KiteFlyUp(transform);
            HidePop();
            PlayIdle(0.25f);
            PlayAnimaIdle(0.25f);
        }

        /// <summary>
        /// Unregisters the ride and clears kiteWidget and the interacting flag. ExitKite calls it
        /// after landing.
        /// </summary>
        public void DragExitKite()
        {
            _parkProxy.RemoveSpriteInKite(transform.name);
            kiteWidget = null;
            _isInInteractive = false;
            transform.DOKill();
        }


        /// <summary>
        /// Detaches the sprite from the kite, tweens it back to scale 1, and lands it with
        /// ExitKite.
        /// </summary>
        public void ExitKiteState()
        {
            transform.SetParent(_oriParent);
            transform.DOScale(1, 0.2f).SetLink(gameObject);
            SGlobal.CurrentScene.Coroutine.Add(_refObj, ExitKite());
        }

        /// <summary>
        /// Landing works like PlayExitSitPorgress, with three differences: the target is the
        /// nearest scene position at the original height, the curve lasts 0.3 seconds and starts
        /// after 30 percent of the prepare clip, and the nav agent is re-enabled when the curve
        /// completes.
        /// </summary>
        private IEnumerator ExitKite()
        {
            _boxCollider.enabled = false;
            float time = PlayJumpPrepare();
            yield return Coro.Wait(time * 0.3f);
            bool isMoveing = false;
            GetNearestPos(_parkProxy.GetSceneSpritePos(transform));
            _nextPos.y = _oriPos.y;
            Vector3 fallPos = _nextPos;
            CurveMover.Move(gameObject, fallPos + Vector3.up * 0.2f, 0.3f,
                () =>
                {
                    isMoveing = false;
                    _navMeshAgent.enabled = true;
                }, 0.30f, Ease.Linear);
            yield return Coro.Wait(time * 0.5f);
            PlayJumping();
            while (isMoveing)
            {
                yield return null;
            }

            time = PlayJumpEnd();
            transform.position = fallPos + Vector3.up * 0.2f;
            transform.DOMove(fallPos, time * 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(time);
            _shadow.SetActive(true);
            PlayIdle(0.25f);
            PlayAnimaIdle(0.25f);
            DragExitKite();
            transform.ChangeLayer(0);
            _boxCollider.enabled = true;
            StartMove();
            CheckSpriteStateAfterSomething();
            ShowPop();
            ShowShadow();
        }

        /// <summary>
        /// The parameter shadows the field, so this.kiteWidget is the current ride. If the sprite
        /// is pressed, already riding or busy, the offered kite returns to its position; otherwise
        /// the kite and this sprite are passed on by notification.
        /// </summary>
        public void CheckIsMoveToKite(HlParkKiteWidget kiteWidget)
        {
            Log.Info($"==精灵{transform.name}处于被拖拽：{_isClicking}或已经在风筝上：{this.kiteWidget != null}或在其他互动里：{_isInInteractive}====全为false时，才将精灵放到风筝上====",Color.magenta);

            if (_isInInteractive || this.kiteWidget != null || _isClicking)
            {
                kiteWidget.ReturnBackPos();
                return;
            }
            
            AppCore.Facade.SendNotification("hlparkkitemachinecmds_set_fly_sprite_in_kite",kiteWidget,this);
        }
        #endregion

        #region 相吐泡泡的逻辑

        /// <summary>
        /// Shake reaction. It stops the sprite, marks it interacting, disables its collider and
        /// plays two sounds. The cached _shakeEffect appears after 0.1 seconds and ends after the
        /// length PlayShake returns; the sprite then faces the camera, shows its think pop and
        /// calls ExitShakeState.
        /// </summary>
        public void EnterShakeState()
        {
            _isInHangingState = false;
            _isInInteractive = true;
            HidePop();
            StopAllMove();
            PlayAnimaIdle(0.25f);
            _boxCollider.enabled = false;
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06003.ogg");
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06004.ogg");
            if (_shakeEffect == null)
            {
                _shakeEffect = BaseView.FindObject("InteractivePoint/通用眩晕效果01_Holder", transform);
                _shakeEffect.name.ShowHolders(_shakeEffect);
            }

            SGlobal.CurrentScene.Time.AddTimeout(_refObj, () =>
            {
                _shakeEffect.SetActive(true);
                SGlobal.CurrentScene.Time.AddTimeout(_refObj, () =>
                {
                    SetFaceToCamera(false);
                    ShowPop();
                    _shakeEffect.SetActive(false);
                    ExitShakeState();
                }, PlayShake());
            }, 0.1f);
        }

        /// <summary>
        /// A fade time of zero switches straight to idle before wandering resumes.
        /// </summary>
        private void ExitShakeState()
        {
            _isInInteractive = false;
            _boxCollider.enabled = true;
            PlayIdle(0f);
            StartMove();
        }

        #endregion

        #region 火箭上天逻辑
        
        /// <summary>
        /// Fly-up reaction. With _fireUpEffect on, the sprite rises 5 units in 0.5 seconds. It is
        /// then moved to a random spot within ±1 x of its position, 5 units above it, and after a 1
        /// second delay it falls 5 units in 0.5 seconds and exits. For example, from x=3 the
        /// landing x lies between 2 and 4.
        /// </summary>
        public void EnterFireUpState()
        {
            if (_fireUpEffect == null)
            {
                _fireUpEffect = BaseView.FindObject("InteractivePoint/精灵脚底着火特效_Holder", transform);
                _fireUpEffect.name.ShowHolders(_fireUpEffect);
            }

            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06033.ogg");
            _fireUpEffect.SetActive(true);
            _isInHangingState = false;
            _isInInteractive = true;
            _boxCollider.enabled = false;
            StopAllMove();
            transform.DOKill();
            
            transform.DOLocalMoveY(5,0.5f).SetRelative().SetLink(gameObject).OnComplete(() =>
            {
                transform.ChangeLayer(0);
                GetRandomLocationWithLimit(new Vector2(transform.position.x - 1,transform.position.x + 1));
                transform.position = new Vector3(_nextPos.x,_nextPos.y + 5,_nextPos.z);
                transform.DOLocalMoveY(-5,0.5f).SetDelay(1).SetRelative().SetLink(gameObject).OnComplete(() =>
                {
                    ExitFireUpState();
                });
            });
        }

        /// <summary>
        /// Turns off _fireUpEffect and restores interaction, the nav agent, wandering, the think
        /// pop and the shadow after the fall.
        /// </summary>
        private void ExitFireUpState()
        {
            _fireUpEffect.SetActive(false);
            _isInInteractive = false;
            _boxCollider.enabled = true;
            _navMeshAgent.enabled = true;
            StartMove();
            CheckSpriteStateAfterSomething();
            ShowPop();
            ShowShadow();
        }
        
        /// <summary>
        /// Only a sprite in 默认 that is not interacting, dragging or pressing can hang. Hanging
        /// marks it interacting, so StartMove stays blocked until ExitHangingState.
        /// </summary>
        public void SetHangingState()
        {
            // 在精灵里调用，但是由小镇调用
            if (_isInInteractive || CurrentSpriteState != SpriteState.默认 || _isDraging || _isClicking)
                return;

            _isInInteractive = true;
            _isInHangingState = true;
            StopAllMove(false);
            SetFaceToCamera(false);
        }

        /// <summary>
        /// Ignored unless the sprite is hanging, so it never clears an interaction that another
        /// state started.
        /// </summary>
        public void ExitHangingState()
        {
            if (_isInHangingState == false)
            {
                return;
            }
            
            _isInInteractive = false;
            _isInHangingState = false;
            StartMove();
        }
        #endregion

        /// <summary>
        /// Plays the idle reaction clip on the child Animancer with the given fade. It first stops
        /// any looping sound. On first use it loads the clip synchronously into the cache,
        /// returning without playing if loading failed or the widget is disposed. It skips the
        /// replay when the clip is already playing, so the fade does not restart.
        /// </summary>
        private void PlayAnimaIdle(float duration = 0.25f)
        {
            if (_effectLoopInfo != null)
            {
                _effectLoopInfo.Stop(false,true);
                _effectLoopInfo = null;
            }
            
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.待机))
            {
                var loadRes = AppCore.Res.Load<AnimationClip>(
                    "homelandpark.seg/animation/精灵_公园_待机.anim");
                if (!loadRes.IsLoaded || IsDisposed)
                {
                    return;
                }

                _spriteReactionAnimaDic.Add(ReactionType.待机, loadRes.Result);
            }

            if (_reactionAnimancer.IsPlayingClip(_spriteReactionAnimaDic[ReactionType.待机]))
            {
                return;
            }
            _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.待机], duration);
        }
        
        private bool _hasInit;
        private bool _isVisible;
        /// <summary>
        /// Subscribes once, guarded by _hasInit, to the visible and invisible events of the first
        /// SkinnedMeshRenderer under the animated model. If none exists, it logs an error and no
        /// handlers are set.
        /// </summary>
        private void InitCameraVisData()
        {
            if(_hasInit)
                return;
            
            _hasInit = true;
            if (_meshRenderer == null)
            {
                _meshRenderer = _animancer.transform.GetComponentInChildren<SkinnedMeshRenderer>();
                if (_meshRenderer == null)
                {
                    Log.Error($"{transform.name} 不存在组件 SkinnedMeshRenderer 检查");
                    return;
                }
            }
            
            _meshRenderer.gameObject.HandleOnBecameVisibleEvent(BecameVisible);
            _meshRenderer.gameObject.HandleOnBecameInvisibleEvent(BecameInvisible);
        }
        
        /// <summary>
        /// Clears _hasInit and detaches both handlers, so a later init can subscribe again.
        /// </summary>
        private void RemoveCameraVisData()
        {
            if(_hasInit == false)
                return;
            
            _hasInit = false;
            if (_meshRenderer != null)
            {
                _meshRenderer.gameObject.UnHandleOnBecameVisibleEvent(BecameVisible);
                _meshRenderer.gameObject.UnHandleOnBecameInvisibleEvent(BecameInvisible);
            }
        }

        /// <summary>
        /// Becoming visible resumes the looping sound, if one is held.
        /// </summary>
        private void BecameVisible()
        {
            _isVisible = true;

            if (_effectLoopInfo != null)
            {
                _effectLoopInfo.Play();
            }
        }

        /// <summary>
        /// Becoming invisible pauses the looping sound instead of stopping it, so BecameVisible can
        /// resume it.
        /// </summary>
        private void BecameInvisible()
        {
            _isVisible = false;
            
            if (_effectLoopInfo != null)
            {
                _effectLoopInfo.Pause();
            }
        }
        
        #region 任务逻辑
        /// <summary>
        /// IsMissionSprite treats a non-null _thinkPopWidget with a non-empty ToolName as a mission
        /// sprite.
        /// </summary>
        private HlParkSpriteThinkPopWidget _thinkPopWidget;
        /// <summary>
        /// Stored by the mission init methods and invoked through OnClickMissionCallback, which the
        /// think pop receives at init.
        /// </summary>
        private Action<string> _clickMissionCallback;
        private HlParkBuildingBaseWidget _missionBuilding;
        public HlParkBuildingBaseWidget MissionBuilding => _missionBuilding;

        public void OpenThinkPopClick()
        {
            if(_thinkPopWidget!=null)
                _thinkPopWidget.SetIsCanClick(true);
        }

        /// <summary>
        /// Does nothing without a mission building. Otherwise it asks the proxy to read the mission
        /// line for that tool and the sprite's sex.
        /// </summary>
        public void ReadMissionVoice()
        {
            if (_missionBuilding == null)
            {
                return;
            }
            _parkProxy.ReadSpriteMissionWord(_missionBuilding.toolName, _sex);
        }

        /// <summary>
        /// This is async void, so callers cannot await it and learn of completion only through
        /// endCallback. It loads the tool-mission prefab with the widget's token, creates and
        /// initializes the think pop, and passes whether the building's HasGetChangeTool is
        /// positive. The think pop is shown with the mission pose only when the sprite is idle in
        /// 默认; otherwise it stays hidden until ShowPop runs later.
        /// </summary>
        public async void InitMissionData(HlParkBuildingBaseWidget buildingBaseWidget, string toolName,
            Action<string> clickCallback, Action endCallback = null)
        {
            // The building is stored before loading, so it stays set even when loading fails or
            // the widget is disposed.
            _missionBuilding = buildingBaseWidget;
            var loadRes = await AppCore.Res.LoadAsync<GameObject>(
                $"homeland.seg/prefab/道具任务带图浮想框.prefab",Token);
            if (!loadRes.IsLoaded || IsDisposed)
            {
                return;
            }

            _thinkPopWidget = AddWidget<HlParkSpriteThinkPopWidget>(
                UnityEngine.Object.Instantiate(loadRes.Result).transform);
            _thinkPopWidget.NormalInit(SpriteId, transform);
            
            await _thinkPopWidget.InitThinkPop(SpriteId, toolName, _missionBuilding.HasGetChangeTool>0, OnClickMissionCallback).SuppressCancellationThrow();
            
            if (!loadRes.IsLoaded || IsDisposed)
            {
                return;
            }

            _clickMissionCallback = clickCallback;
            endCallback?.Invoke();

            if (_isDraging || _isInInteractive || CurrentSpriteState != SpriteState.默认)
            {
                _thinkPopWidget.HidePop();
            }
            else
            {
                
                _thinkPopWidget.ShowPop();
                SetToolMissionAnima(toolName);
            }
        }

        /// <summary>
        /// Same flow as InitMissionData for a save-sprite think pop naming saveSpriteId. No mission
        /// building is stored and no mission pose is applied.
        /// </summary>
        public async void InitSaveSpriteMissionData(string saveSpriteId, Action<string> clickCallback, Action endCallback = null)
        {
            var loadRes = await AppCore.Res.LoadAsync<GameObject>(
                $"homeland.seg/prefab/救精灵浮想框.prefab",Token);
            if (!loadRes.IsLoaded || IsDisposed)
            {
                return;
            }

            _thinkPopWidget = AddWidget<HlParkSpriteThinkPopWidget>(
                UnityEngine.Object.Instantiate(loadRes.Result).transform);
            _thinkPopWidget.NormalInit(SpriteId, transform);
            await _thinkPopWidget.InitSaveSpriteThinkPop(SpriteId, saveSpriteId, OnClickMissionCallback).SuppressCancellationThrow();
            
            if (!loadRes.IsLoaded || IsDisposed)
            {
                return;
            }

            _clickMissionCallback = clickCallback;
            endCallback?.Invoke();

            if (_isDraging || _isInInteractive || CurrentSpriteState != SpriteState.默认)
            {
                _thinkPopWidget.HidePop();
            }
            else
            {
                _thinkPopWidget.ShowPop();
            }
        }
        
        /// <summary>
        /// 放置精灵统一走方法--系统逻辑用；主动放置系统另走方法
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="toolName">道具名或者场景名</param>
        /// <param name="hitTransName"></param>
        public async UniTask InitSpriteToSitArea(string spriteId, string toolName,string hitTransName)
        {
            // Spawn path for a sprite that starts seated. It does the same setup as InitSprite up
            // to NormalInitData, but without placing the sprite, looking up _sex, reading its name
            // or playing _changeEffect. It ends by calling EnterSitState with the given names.
            _changeEffect = BaseView.FindObject("InteractivePoint/通用变身效果01_场景层_Holder", transform);
            _changeEffect.name.ShowHolders(_changeEffect);
            
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            _mainCamera = _parkProxy.mainCamera;
            _oriParent = transform.parent;
            SpriteId = spriteId;
            transform.name = $"场景精灵检测{spriteId}";
            
            _reactionAnimancer = transform.GetChild(0).GetComponent<AnimancerComponent>();
            _spriteReactionAnimaDic = new Dictionary<ReactionType, AnimationClip>();
            
            await NormalInitData(transform.GetChild(0), true, false, SpriteAnimationType.通用_待机).SuppressCancellationThrow();

            if(IsDisposed)
                return;
            
            Log.Info($"放置精灵：{spriteId} 道具名：{toolName} 检测区名：{hitTransName}");

            InitEnd();
            
            EnterSitState(toolName,hitTransName);
        }
        
        /// <summary>
        /// Indirection so the think pop can hold a callback fixed at init, while
        /// _clickMissionCallback is assigned afterwards and cleared by CompleteMission.
        /// </summary>
        private void OnClickMissionCallback(string str)
        {
            _clickMissionCallback?.Invoke(str);
        }

        /// <summary>
        /// Runs after a drop or after an eat, juice, sit, kite or fly-up sequence ends. If the
        /// sprite is no longer interacting, it shows the think pop, and a mission sprite is also
        /// stopped and turned to the camera through SetToolMissionAnima.
        /// </summary>
        private void CheckSpriteStateAfterSomething()
        {
            if (_thinkPopWidget != null && !_isInInteractive)
            {
                ShowPop();
            }
            
            if (IsMissionSprite() && !_isInInteractive)
            {                
                SetToolMissionAnima(_thinkPopWidget.ToolName);
            }
        }

        /// <summary>
        /// 强制精灵来到当前任务建筑位置
        /// </summary>
        public void ForceMoveSpriteToTargetPos()
        {
            // Teleports rather than walks. It stops all movement, places the sprite at the mission
            // tip position at its current height, and applies the mission pose with isIgnoreTime
            // true.
            PlayAnimaIdle();
            StopAllMove();

            Vector3 targetPos = _missionBuilding.GetMissionTipPos();
            targetPos.y = transform.position.y;
            transform.position = targetPos;
            
            SetToolMissionAnima(_missionBuilding.toolName,true);
        }

        /// <summary>
        /// Sprites riding a kite are skipped. Otherwise the sprite turns toward the camera, stops
        /// while keeping the nav agent, and has the agent enabled again.
        /// </summary>
        private void SetToolMissionAnima(string toolName,bool isIgnoreTime = false)
        {
            if (_parkProxy.CheckIsSpriteInKite(transform.name))
            {
                return;
            }
            SetFaceToCamera(isIgnoreTime);
            StopMove(false);
            _navMeshAgent.enabled = true;
        }

        /// <summary>
        /// Places the sprite at pos at its current height, facing 180 degrees, with movement
        /// stopped and the nav agent on.
        /// </summary>
        public void MoveSpriteToTargetPos(Vector3 pos)
        {
            PlayAnimaIdle(0.25f);
            StopAllMove();

            pos.y = transform.position.y;
            transform.position = pos;
            transform.localEulerAngles = Vector3.up * 180;

            _navMeshAgent.enabled = true;
        }

        /// <summary>
        /// Finishes the mission and sends SendInteractive with true only when this sprite has a
        /// think pop and a mission building whose tool is toolName. Every other case sends false.
        /// </summary>
        private void CheckIsFinishToolMission(string toolName)
        {

            if (_thinkPopWidget != null)
            {
                if (_missionBuilding != null)
                {
                    if (_missionBuilding.toolName == toolName)
                    {
                        AppCore.Facade.SendNotification("homelandparkcmds_finish_mission", SpriteId);
                        _parkProxy.SendInteractive(toolName,true);
                        return;
                    }
                }
            }
            _parkProxy.SendInteractive(toolName,false);
        }

        /// <summary>
        /// 完成任务--游乐区的任务不一样
        /// </summary>
        public void CompleteMission()
        {
            // Reports the park task finish with the tool name, forgets the building and disposes
            // the think pop. After this, IsMissionSprite returns false and StartMove no longer
            // refuses on mission grounds.
            _clickMissionCallback = null;
            if (_missionBuilding != null)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskFinish(SharjahEventProxy.SpriteHomeTaskModule.公园, _missionBuilding.toolName);
                _missionBuilding = null;
            }
            
            if (_thinkPopWidget != null)
            {
                _thinkPopWidget.Dispose(true);
                _thinkPopWidget = null;
            }
        }

        public bool IsMissionSprite()
        {
            if (_thinkPopWidget != null && !_thinkPopWidget.ToolName.IsNullOrEmpty())
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// True only on a progress seat, where the collider and dragging are switched off.
        /// </summary>
        public bool IsInSitWithProgress()
        {
            if (CurrentSpriteState != SpriteState.坐着进度条)
                return false;
            
            return true;
        }

        /// <summary>
        /// Position of the think pop shifted 0.45 right and 0.3 up. It reads _thinkPopWidget, so a
        /// think pop must exist.
        /// </summary>
        public Vector3 GetMisstionPopPos()
        {
            return _thinkPopWidget.transform.position + Vector3.right * 0.45f + Vector3.up * 0.3f;
        }
        #endregion
        
        /// <summary>
        /// Entry point for wandering, with a default delay of 5 seconds. After the base call it
        /// refuses while the sprite is busy, while it is a mission sprite, or while it rides a
        /// kite. Otherwise it replaces any running move coroutine with a new SetNextPos, but only
        /// in 默认.
        /// </summary>
        public override void StartMove(float delayTime = 5,bool forceMove = false)
        {
            base.StartMove(delayTime, forceMove);
            if (CheckIsInInteractive())
            {
                return;
            }

            if (IsMissionSprite())
            {
                return;
            }
            
            
            // 如果正在飞，则不移动
            if (_parkProxy.CheckIsSpriteInKite(transform.name))
            {
                return;
            }

            if (_moveCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_moveCoroutine);
                _moveCoroutine = null;
            }

            if (_moveCoroutine == null && CurrentSpriteState == SpriteState.默认)
            {
                _moveCoroutine = SGlobal.CurrentScene.Coroutine.Add(_refObj, SetNextPos(delayTime, forceMove));
            }
        }

        /// <summary>
        /// Endless wander loop that ends only when the coroutine is removed. It picks a random
        /// point at the current height and rests before walking: 5 seconds while the mission
        /// building is on screen, otherwise delayTime plus 0.1 to 1.5 seconds, and no rest when
        /// forceMove is set. It then walks to the point and monitors arrival below.
        /// </summary>
        private IEnumerator SetNextPos(float delayTime,bool forceMove)
        {
            _navMeshAgent.enabled = true;
            yield return Coro.Wait(0.2f);
            GetRandomLocation();
            _nextPos.y = transform.position.y; // 确保y轴不变

            if (forceMove == false)
            {
                // 任务建筑的位置上降低跑动效率
                if(CheckCurrentSpriteMissionArea())
                {
                    yield return Coro.Wait(5f);
                }
                else
                {
                    yield return Coro.Wait(delayTime); // 初始化时搞一个延时
                    yield return Coro.Wait(UnityEngine.Random.Range(0.1f, 1.5f));
                }
            }
            
            PlayWalk();
            SetNavMeshAgentIsStop(false);
            _navMeshAgent.SetDestination(_nextPos);
            bool isCheckPos = true; // 检测是否应该继续变化下一个坐标
            Vector3 currentPos = transform.position;
            float currentTime = 0f;
            yield return Coro.Wait(0.2f);
            
            while (isCheckPos)
            {
                // Samples are taken every 0.1 seconds, and each one that moved less than 0.5 adds
                // 0.1 to currentTime. After 10 such samples (1.0 second) with agent speed at or
                // below 0.2, the sprite stops, faces the camera, rests, and heads for a new point.
                if (_navMeshAgent.velocity.magnitude <= 0.2f && currentTime >= _resetTime * 5)
                {
                    currentTime = 0f;
                    StopWalk();
                    SetNavMeshAgentIsStop(true);
                    SetFaceToCamera(false);
                    
                    // 任务建筑的位置上降低跑动效率
                    if(CheckCurrentSpriteMissionArea())
                    {
                        yield return Coro.Wait(5f);
                    }
                    else
                    {
                        // The integer overload of Random.Range excludes the maximum, so the rest
                        // lasts 2, 3 or 4 seconds.
                        yield return Coro.Wait(Random.Range(2, 5));
                    }
                    
                    GetRandomLocation();
                    _nextPos.y = transform.position.y;
                    yield return Coro.Wait(0.1f);
                    _navMeshAgent.SetDestination(_nextPos);
                    SetNavMeshAgentIsStop(false);
                    PlayWalk();
                    yield return Coro.Wait(0.2f);
                }
                currentPos = transform.position;
                yield return Coro.Wait(_checkDuration * 5);
                if (Vector3.Distance(currentPos, transform.position) < _checkDis)
                {
                    currentTime += _checkDuration * 5;
                }
                else
                {
                    currentTime = 0f;
                }
            }
        }

        /// <summary>
        /// The pause flag is read by CheckIsInInteractive, so StartMove stays blocked until
        /// ContinueMove. Only a sprite in 默认 is actually stopped and turned to the camera.
        /// </summary>
        public void PauseSpriteMove()
        {
            _isInPauseState = true;
            if (CurrentSpriteState == SpriteState.默认)
            {
                SetFaceToCamera(false);
                StopAllMove(false);
            }
        }

        /// <summary>
        /// Clears the pause flag first, because StartMove would otherwise still see the sprite as
        /// busy.
        /// </summary>
        public void ContinueMove()
        {
            _isInPauseState = false;
            StartMove();
        }

        #region 跟随逻辑

        /// <summary>
        /// Makes the sprite walk within the x range limitV2, where x is the minimum and y the
        /// maximum. It is ignored before init ends, during a forced move, when isIgnoreFollowState
        /// is set, or while riding a kite. A mission sprite already inside the range is stopped and
        /// marked following, but no coroutine starts.
        /// </summary>
        public void SetFollowState(Vector2 limitV2)
        {
            if(HasInitEnd == false || _isForceMoveToTarget || isIgnoreFollowState)
                return;
            
            // 精灵在风筝--被流星砸到时不会移动
            if (_parkProxy.CheckIsSpriteInKite(transform.name))
            {
                return;
            }
            
            StopMove(false);
            _isInFollowMoveing = true;
            if (IsMissionSprite())
            {
                // 自动跳到任务建筑下面不受影响
                if (transform.position.x >= limitV2.x && transform.position.x <= limitV2.y)
                {
                    return;
                }
            }

            Log.Info("当前选择跟随精灵：" + transform.name);
            _followMoveCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, FollowMoveState(limitV2));
        }

        /// <summary>
        /// 跟随人物位置
        /// </summary>
        /// <returns></returns>
        private IEnumerator FollowMoveState(Vector2 limitV2)
        {
            // Follow loop. It walks to random points inside limitV2, sampling every 0.02 seconds,
            // and counts as arrived after 0.2 seconds of little motion with speed at or below 0.2.
            // While its own bounds are off camera it keeps walking, for at most two such retries.
            // Then a mission sprite stops for good with its mission pose, and any other sprite
            // rests 2 to 4 seconds and picks another point in the range.
            GetRandomLocationWithLimit(limitV2);
            _nextPos.y = transform.position.y;
            _navMeshAgent.enabled = true;
            yield return Coro.Wait(0.1f);
            PlayAnimaIdle(0.25f);
            PlayWalk();
            SetNavMeshAgentIsStop(false);
            _navMeshAgent.SetDestination(_nextPos);
            bool isCheckPos = true; // 检测是否应该继续变化下一个坐标
            yield return Coro.Wait(0.2f);
            Vector3 currentPos = transform.position;
            float currentTime = 0f;
            int tryCount = 0;
            while (isCheckPos)
            {
                if (_navMeshAgent.velocity.magnitude <= 0.2f  && currentTime >= _resetTime)
                {
                    // 如果是跟随而来的 确保建筑存在
                    if (CheckCurrentSpriteArea() == false && tryCount < 2)
                    {
                        Log.Info("场景跟随精灵 距离太远 继续走");
                        currentTime = 0;
                        tryCount++;
                    }
                    else
                    {
                        currentTime = 0f;
                        SetNavMeshAgentIsStop(true);

                        // 随机位置  判断当前跟随的精灵是不是任务精灵
                        if (IsMissionSprite())
                        {
                            isCheckPos = false;
                            StopWalk();
                            SetToolMissionAnima(_thinkPopWidget.ToolName);
                        }
                        else
                        {
                            SetFaceToCamera(false);
                            StopWalk();
                            yield return Coro.Wait(Random.Range(2, 5));
                            GetRandomLocationWithLimit(limitV2);
                            _nextPos.y = transform.position.y;
                            yield return Coro.Wait(0.1f);
                            _navMeshAgent.SetDestination(_nextPos);
                            SetNavMeshAgentIsStop(false);
                            PlayWalk();
                        }
                    }
                }

                currentPos = transform.position;
                yield return Coro.Wait(_checkDuration);
                if (Vector3.Distance(currentPos, transform.position) < _checkDis)
                {
                    currentTime += _checkDuration;
                }
                else
                {
                    currentTime = 0f;
                }
            }
            
        }
        
        /// <summary>
        /// Cancels the follow coroutine. Walking and the agent are stopped only when no forced move
        /// is running, since ForceMoveToTargetCor then drives the same nav agent.
        /// </summary>
        public void RemoveFollowState()
        {
            if (_isInFollowMoveing == true)
            {
                if (_isForceMoveToTarget == false)
                {
                    StopWalk();
                    SetFaceToCamera(false);
                    SetNavMeshAgentIsStop(true);
                }

                _isInFollowMoveing = false;
                SGlobal.CurrentScene.Coroutine.Remove(_followMoveCor);
                _followMoveCor = null;
            }
        }
        #endregion

        #region 强制移动逻辑
        /// <summary>
        /// Skips the walk when the sprite is already within 0.2 units of the mission tip position.
        /// </summary>
        public void SetForceMoveToTargetFurniturePos()
        {
            if (Vector3.Distance(_missionBuilding.GetMissionTipPos(), transform.position) < 0.2f)
            {
                return;
            }
            
            SetForceMoveToTarget(_missionBuilding.GetMissionTipPos());
        }

        /// <summary>
        /// Sprites riding a kite are left alone. Otherwise every other movement stops without
        /// turning to the camera, and ForceMoveToTargetCor starts. With isRightPos false, the real
        /// destination is a random point within ±2 x of targetPos.
        /// </summary>
        public void SetForceMoveToTarget(Vector3 targetPos,bool isRightPos = true)
        {
            // 如果正在飞，则不移动
            if (_parkProxy.CheckIsSpriteInKite(transform.name))
            {
                return;
            }
            
            StopAllMove(true, false);
            _isForceMoveToTarget = true;
            _forceMoveToTargetCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, ForceMoveToTargetCor(targetPos,isRightPos));
        }


        /// <summary>
        /// A sprite more than 4.5 units on x from the camera is first teleported into the band 4.5
        /// to 5.5 units away on the same side. For example, with the camera at x=10, a sprite at
        /// x=16 lands between 14.5 and 15.5. After 0.2 seconds of little motion with speed at or
        /// below 0.1, it stops, hides the tip effect for exact targets, and either takes the
        /// mission pose or faces the camera.
        /// </summary>
        private IEnumerator ForceMoveToTargetCor(Vector3 targetPos,bool isRightPos)
        {
            targetPos.y = transform.position.y;
            // 如果小人不在范围 直接移到范围
            if (transform.position.x - _parkProxy.mainCamera.transform.position.x > 4.5f)
            {
                GetRandomLocationWithLimit(new Vector2(_parkProxy.mainCamera.transform.position.x + 4.5f,
                    _parkProxy.mainCamera.transform.position.x + 5.5f));
                _nextPos.y = transform.position.y;
                transform.position = _nextPos;
            }
            
            if (_parkProxy.mainCamera.transform.position.x - transform.position.x > 4.5f)
            {
                GetRandomLocationWithLimit(new Vector2(_parkProxy.mainCamera.transform.position.x - 5.5f,
                    _parkProxy.mainCamera.transform.position.x - 4.5f));
                _nextPos.y = transform.position.y;
                transform.position = _nextPos;
            }
            
            _navMeshAgent.enabled = true;
            PlayAnimaIdle(0.25f);
            PlayWalk();
            SetNavMeshAgentIsStop(false);

            // 坐标没有到目标过近--变换坐标
            if (isRightPos == false)
            {
                GetRandomLocationWithLimit(new Vector2(targetPos.x - 2, targetPos.x + 2));
                _nextPos.y = targetPos.y;
                targetPos = _nextPos;
            }
            _navMeshAgent.SetDestination(targetPos);
            yield return Coro.Wait(0.2f);
            bool isCheckPos = true; // 检测是否应该继续变化下一个坐标
            Vector3 currentPos = transform.position;
            float currentTime = 0f;
            
            while (isCheckPos)
            {
                if (_navMeshAgent.velocity.magnitude <= 0.1f && currentTime >= _resetTime)
                {
                    isCheckPos = false;
                    if (isRightPos)
                    {
                        _parkProxy.HideTipPosEffect();    
                    }
                    StopWalk();
                    SetNavMeshAgentIsStop(true);
                    
                    if (IsMissionSprite())
                    {
                        SetToolMissionAnima(_thinkPopWidget.ToolName);
                    }
                    else
                    {
                        SetFaceToCamera(false);    
                    }
                    yield return Coro.Wait(1f);
                    // The flag is cleared only after the 1 second wait, so follow requests stay
                    // blocked during it. Wandering resumes only for sprites that are neither
                    // following nor on a mission.
                    _isForceMoveToTarget = false;
                    if (_isInFollowMoveing) // 如果跟随者
                    {
                        break;
                    }
                    
                    if (IsMissionSprite()) // 如果是任务精灵
                    {
                        break;
                    }
                    
                    StartMove();
                    break;
                }
                
                currentPos = transform.position;
                yield return Coro.Wait(_checkDuration);
                if (Vector3.Distance(currentPos, transform.position) < _checkDis)
                {
                    currentTime += _checkDuration;
                }
                else
                {
                    currentTime = 0f;
                }
            }
        } 
        
        /// <summary>
        /// Cancels a running forced move, stopping the walk and hiding the tip effect. The turn to
        /// the camera happens whenever isFaceCamera is true, even if no forced move was running.
        /// </summary>
        public void RemoveForceMoveToTarget(bool isFaceCamera)
        {
            if (_isForceMoveToTarget == true)
            {
                StopWalk();
                SetNavMeshAgentIsStop(true);
                _isForceMoveToTarget = false;
                SGlobal.CurrentScene.Coroutine.Remove(_forceMoveToTargetCor);
                _forceMoveToTargetCor = null;
                _parkProxy.HideTipPosEffect();
            }
            
            if(isFaceCamera)
                SetFaceToCamera(false);
        }
        #endregion

        /// <summary>
        /// Stops every movement source. It takes the sprite out of the proxy's follow set, stops
        /// wandering (disabling the nav agent by default) and cancels a forced move.
        /// </summary>
        public void StopAllMove(bool isDisEnableNav = true, bool isFaceCamera = true)
        {
            _parkProxy.RemoveCurrentFollowSprite(true,this);
            StopMove(isDisEnableNav);
            RemoveForceMoveToTarget(isFaceCamera);
        }

        /// <summary>
        /// Keys for _spriteReactionAnimaDic. 待机 is the only key, and PlayAnimaIdle loads its clip.
        /// </summary>
        public enum ReactionType
        {
            待机,
        }
    }
}
