/*
 * Controls one sprite in the homeland house scene. It sets up the sprite's effects and its
 * reaction animations, lets the player click or drag it, and on release tries a fixed chain of
 * drop targets before putting the sprite back where it was. Each interaction (eating, drinking,
 * sitting, bubble, balloon, bedroom light, ball, wind spin, paint, hanging) raises the shared busy
 * flags, stops walking and hides the pop. When it ends it clears those flags and normally calls
 * StartMove and CheckSpriteStateAfterSomething. Walking runs as scene coroutines: random
 * wandering, following within an x range, and forced moves to a target. Each of these decides it
 * has arrived by polling the agent's velocity and how far the sprite moved. The mission fields
 * (_missionFurniture, _missFridgeToolType, _thinkPopWidget) decide whether the sprite wanders or
 * stands in a mission pose, and most interactions report to them through CheckIsFinishToolMission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Animancer;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations;
using UnityEngine.EventSystems;
using App.Main;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Aud;
using static XPI.Res;
using Debug = XPI.Log;
using EG = UnityEngine;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.Homeland {
    
    /// <summary>
    /// Members used here but not declared in this class, such as _isDraging, _isClicking,
    /// _isCanDrag, _oriPos, _nextPos, _navMeshAgent, _boxCollider, _animancer, _sprite and
    /// _sceneLimit, are inherited and shared with the base. Each override below calls the base
    /// method first and then adds this class's steps.
    /// </summary>
    public class HlHouseSpriteWidget : HlInteractiveSpriteBaseWidget {

        #region 字段
        private HlHouseProxy _houseProxy;
        private bool _hasInitEnd;
        /// <summary>
        /// Cache of reaction clips keyed by ReactionType. Each Play helper loads its clip on first
        /// use and stores it here, so later calls reuse it. Both init methods create the dictionary
        /// before anything plays, so calling a Play helper before init would fail on a null
        /// dictionary.
        /// </summary>
        private Dictionary<ReactionType, AnimationClip> _spriteReactionAnimaDic;
        /// <summary>
        /// _spriteEatEffect is found and moved onto the mouth bone in InitEnd. The other effect
        /// objects below start null and are looked up the first time a reaction needs them, then
        /// reused.
        /// </summary>
        private GameObject _spriteEatEffect;
        private GameObject _spriteDisEffect;
        private GameObject _changeEffect;
        private GameObject _trailEffect;
        private GameObject _specialMoGuLiEffect;
        private GameObject _specialShuiGuoSalaEffect;
        private GameObject _specialMaLaTangEffect;
        private GameObject _specialBoLuoEffect;
        private GameObject _specialDanTaEffect;
        private GameObject _elephantEffect;
        private GameObject _spriteGushEffect;
        private GameObject _spriteDanceEffect;
        private GameObject _spriteWantToiletEffect;
        private GameObject _spriteHungryEffect;
        private GameObject _eatFireEffect;
        /// <summary>
        /// Ice overlay widget. It is created once, on the first ice-type food, by the fridge
        /// reaction or the cooked-food reaction, and both reactions share it afterwards.
        /// </summary>
        private HlHouseNormalIceEffectWidget _iceEffect;
        private GameObject _fangPiEffect;
        /// <summary>
        /// Set only in InitSprite from the table proxy. A sprite created through
        /// InitSpriteToSitArea keeps 0. Every sound choice compares it with 1 and uses the other
        /// clip in every other case.
        /// </summary>
        private int _sex;
        private bool _isForceMoveToTarget;
        /// <summary>
        /// Handle of the running ForceMoveToTargetCor. RemoveForceMoveToTarget uses it to stop the
        /// coroutine before a new forced move starts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _forceMoveToTargetCor;
        /// <summary>
        /// Set by PauseSpriteMove and cleared by ContinueMove. While set, CheckIsInInteractive
        /// reports the sprite as busy and SetChuiFenStata is ignored.
        /// </summary>
        private bool _isInPauseState;
        /// <summary>
        /// Main busy flag. Interactions set it on entry and clear it on exit. StartMove,
        /// CheckSpriteStateAfterSomething and the balloon checks all refuse to act while it is
        /// true.
        /// </summary>
        private bool _isInInteractive;
        /// <summary>
        /// Set in SetDragState when the sprite is dragged out of the bath tub. The next
        /// ExitDragState reads it and clears it, then hands the sprite back to the proxy as a
        /// temporary tub sprite.
        /// </summary>
        private bool _isFromTub;
        /// <summary>
        /// Timeout handle that hides the change effect one second after a non-first InitSprite.
        /// OnDispose removes it so the callback cannot fire after disposal.
        /// </summary>
        private ITimeHandler _instanceSpriteCor;
        /// <summary>
        /// Second probe point for the balloon drop check. It is used when the probe just above the
        /// sprite's pivot hits no balloon.
        /// </summary>
        private Transform _stackPoint;
        /// <summary>
        /// Created in InitEnd. Its InputName is the key under which the proxy stores this sprite's
        /// edge callback and counts it toward the input limit.
        /// </summary>
        private HlHouseInputControl _inputControl;
        private bool _isInGuide;
        private bool _isInGuideDrag;
        private GameObject _shadow;
        private SkinnedMeshRenderer _meshRenderer;
        private GameObject _sleepEffect;
        /// <summary>
        /// Only one automatic bath tool is tracked. AddCabinetTool force-stops the previous one
        /// before storing the new one.
        /// </summary>
        private HlHouseBathCabinetToolWidget _currentAutoTool;
        private Transform _washEffectParent;
        /// <summary>
        /// Wash foam objects per WashEffectType, created once per type with one object per child of
        /// _washEffectParent. _currentShowType holds the type or types now shown, and
        /// ShowWashEffect leaves it with exactly one.
        /// </summary>
        private Dictionary<WashEffectType, List<GameObject>> _washEffectDic;
        private List<WashEffectType> _currentShowType;
        /// <summary>
        /// Non-null while the sprite hangs from a balloon. IsInBalloon is just this null test.
        /// ResetSpriteParamer sets it back to null.
        /// </summary>
        public HlHouseBalloonWidget balloonWidget;
        private ParentConstraint _parentConstraint;
        /// <summary>
        /// A single looping sound handle shared by the toilet-wish effect and the hungry effect. It
        /// is paused while the mesh is off camera and stopped by PlayAnimaIdle.
        /// </summary>
        private IAudioPlaybackInfo _effectLoopInfo;
        private bool _hasInit;
        /// <summary>
        /// Tracks the skinned mesh's camera visibility. A loop sound started while the mesh is
        /// invisible is paused at once and resumes in BecameVisible.
        /// </summary>
        private bool _isVisible;
        /// <summary>
        /// Stall thresholds for the walk loops. Follow and forced moves poll every _checkDuration
        /// (0.02 s) and treat the sprite as stopped after 0.2 s of polls that each moved less than
        /// _checkDis (0.5) with agent speed at most 0.2. Wandering multiplies both times by 5: it
        /// polls every 0.1 s and needs 1 s of such polls.
        /// </summary>
        private float _resetTime = 0.2f;
        private float _checkDis = 0.5f;
        private float _checkDuration = 0.02f;
        #endregion
    
        #region 属性 
        /// <summary>
        /// Changed only inside this class. Only SpriteState.默认 lets wandering start. EnterSitState
        /// picks between the two sitting states.
        /// </summary>
        public SpriteState CurrentSpriteState { get; private set; }
        public bool HasInitEnd{get{
                return _hasInitEnd;
            }}

        /// <summary>
        /// FridgeFoodType.空 means the current mission is not for a fridge food. ReadMissionVoice
        /// then reads the furniture's tool name instead.
        /// </summary>
        public FridgeFoodType MissFridgeToolType {
            get {
                return _missFridgeToolType;
            }
        }

        public int Sex {
            get {
                return _sex;
            }
        }

        public bool IsForceMoveToTarget {
            get {
                return _isForceMoveToTarget;
            }
        }

        public bool IsInInteractive {
            get {
                return _isInInteractive;
            }
        }

        public HlHouseFurnitureBaseWidget MissionFurniture {
            get {
                return _missionFurniture;
            }
        }
        #endregion

        #region 生命周期
        protected HlHouseSpriteWidget(Transform transform) : base(transform) {
        }

        /// <summary>
        /// Caches the "shadow" child once. Drag, sitting, bubble and balloon states hide it and
        /// their exits show it again.
        /// </summary>
        protected override void InitFinder(){
            base.InitFinder();
            _shadow = BaseView.FindObject("shadow",transform);
        }

        /// <summary>
        /// The base dispose runs first. Then the pending change-effect timeout is removed and the
        /// mesh visibility handlers are unhooked, so no callback reaches this widget afterwards.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if(_instanceSpriteCor!=null){
                SGlobal.CurrentScene?.Time?.Remove(_instanceSpriteCor);
            }
            RemoveCameraVisData();
        }
        #endregion

        #region 协程初始化
        /// <summary>
        /// Setup order matters here. The change effect, house proxy, camera, original parent and
        /// reaction animancer are resolved first. Then the id, the table sex and the transform name
        /// are set, and the base NormalInitData is awaited. Anything disposed during that await
        /// returns before touching the scene again. Finally the callback runs, _oriPos is captured
        /// and InitEnd wires input.
        /// </summary>
        public async UniTask InitSprite(string spriteId,Vector3 targetPos,bool isFirstInit = false,Action initEndCallback = null){
            _changeEffect = BaseView.FindObject("InteractivePoint/通用变身效果01_场景层_Holder",transform);
            EffectManager.ShowHolders(_changeEffect.name,_changeEffect);
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            _mainCamera = _houseProxy.mainCamera;
            _oriParent = transform.parent;
            _reactionAnimancer = transform.GetChild(0).GetComponent<AnimancerComponent>();
            _spriteReactionAnimaDic = new Dictionary<ReactionType, AnimationClip>();
            SpriteId = spriteId;

            _sex = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteSex(SpriteId);

            // The transform name doubles as a key: proxy calls such as SetSpriteEat,
            // RemoveSpriteEat and SetSpriteInBalloon use it, and so does the input callback
            // registration in InitEnd.
            transform.name = "场景精灵检测"+spriteId;
            transform.position = targetPos;
            transform.localEulerAngles = Vector3.up * 180;
            // SuppressCancellationThrow turns a cancelled load into a normal return. The
            // IsDisposed check right after is what stops the rest of the setup in that case.
            await NormalInitData(transform.GetChild(0),true,false,SpriteAnimationType.通用_待机).SuppressCancellationThrow();
            if(IsDisposed){
                return;
            }
            // A first init (scene load) skips the name reading and the one-second change effect,
            // which only run when a sprite is added later.
            if(!isFirstInit){
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);
                _changeEffect.SetActive(true);  
                _instanceSpriteCor = SGlobal.CurrentScene.Time.AddTimeout(_refObj,()=>{
                    _changeEffect.SetActive(false);
                    // After the effect is hidden, its local position is reset to (0, 0.3, 0.5),
                    // where the eating and juice reactions later replay it.
                    _changeEffect.transform.localPosition = new Vector3(0,0.3f,0.5f);
                },1f);
                
            }
            // The callback runs before InitEnd, so inside it HasInitEnd is still false and drag
            // input is not wired yet.
            initEndCallback?.Invoke();
            _oriPos = transform.position; 
            InitEnd();
        }

        /// <summary>
        /// Used when a saved sprite is restored straight onto a seat. Unlike InitSprite it sets no
        /// position, no sex and no change effect, and after InitEnd it goes directly into
        /// EnterSitState with the given tool and sit-area names.
        /// </summary>
        public async UniTask InitSpriteToSitArea(string spriteId,string toolName,string hitTransName){
            _changeEffect = BaseView.FindObject("InteractivePoint/通用变身效果01_场景层_Holder",transform);
            EffectManager.ShowHolders(_changeEffect.name,_changeEffect);
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            _mainCamera = _houseProxy.mainCamera;
            _oriParent = transform.parent;
            SpriteId = spriteId;
            transform.name = "场景精灵检测"+spriteId;
            _reactionAnimancer = transform.GetChild(0).GetComponent<AnimancerComponent>();
            _spriteReactionAnimaDic  = new Dictionary<ReactionType, AnimationClip>();
            
            await NormalInitData(transform.GetChild(0),true,false,SpriteAnimationType.通用_待机).SuppressCancellationThrow();
            if(IsDisposed){
                return;
            }
            XPI.Log.Info($"放置精灵：{spriteId} 道具名：{toolName} 检测区名：{hitTransName}");
            InitEnd();
            EnterSitState(toolName,hitTransName);
        }

        /// <summary>
        /// Finishes setup shared by both init paths. It clamps the scene limit, attaches the eating
        /// effect to the mouth, hooks camera visibility, caches the box collider, marks the sprite
        /// as ready and registers input callbacks.
        /// </summary>
        private void InitEnd(){
            if(_houseProxy.isCloseGarden){
                // With the garden closed, the right scene limit becomes 34.5. SetForceMoveToTarget
                // clamps any target x to this value.
                _sceneLimit.y = 34.5f;
            }
            _stackPoint = BaseView.FindObject("InteractivePoint/StackPoint",transform).transform;
            _spriteEatEffect = BaseView.FindObject("InteractivePoint/通用精灵吃东西_Holder",transform);
            _spriteEatEffect.transform.SetParent(MouthTransform);
            _spriteEatEffect.transform.LocalIdentity();
            EffectManager.ShowHolders("通用精灵吃东西_Holder",_spriteEatEffect);

            if(gameObject == null || IsDisposed){
                return;
            }
            InitCameraVisData();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            gameObject.SetActive(true);
            
            _hasInitEnd = true;

            // Outside editor mode the UGUI drag handler _onDragData is detached, and drag movement
            // then arrives through the callbacks registered with _inputControl below.
            if(!_houseProxy.IsEditor){
                gameObject.UnHandleUGUIEvent(_onDragData);
            }
            _inputControl = new HlHouseInputControl();
            _inputControl.SetInputCallback(transform.name,null,OnDrag,null,ForceEndInputCallback);
        }
        #endregion

        /// <summary>
        /// Called when the input control ends input on its own. It builds a fresh pointer event on
        /// the current EventSystem and runs ClickUp then EndDrag. Each of those acts only if its
        /// own flag is set, so at most one drop path runs. The new event carries the default zero
        /// screen position, which the drop raycasts then use.
        /// </summary>
        private void ForceEndInputCallback(){
            if(_isClicking || _isDraging){
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                ClickUp(pointer);
                EndDrag(pointer);
            }
        }

        #region 拖拽事件
        /// <summary>
        /// Returns false when dragging is disabled. It also returns false when the proxy is already
        /// at its input limit and this sprite's input name is not among the active inputs.
        /// Otherwise it returns true.
        /// </summary>
        private bool CheckIsCanInteractive(){
            if(_isCanDrag == false){
                Debug.Info($"{transform.name} _isCanDrag：{_isCanDrag} ", Color.magenta);
                return false;
            }else if(_houseProxy.CheckIsMaxInput() && _houseProxy.CheckIsContainTargetInput(_inputControl.InputName) == false){
                return false;
            }

            Debug.Info($"{transform.name} 可以交互!!!!!", Color.magenta);
            return true;
        }

        /// <summary>
        /// A press first goes through ClickDown, which prepares the drag. When the press turns into
        /// a drag, this method only clears _isClicking and returns, so preparation is not repeated.
        /// The later ClickUp then does nothing, and EndDrag finishes with drop-target checks
        /// enabled.
        /// </summary>
        protected override void BeginDrag(PointerEventData data){
            if(CheckIsCanInteractive() == false){
                return;
            }else if(_isDraging){
                return;    
            }
            base.BeginDrag(data);
            _isDraging = true;
            if(_isClicking == true){
                _isClicking = false;
                return;
            };

            PrepareDragState(data);
        }

        protected override void OnDrag(PointerEventData data){
            base.OnDrag(data);
            if(_isDraging){
                // The screen point is turned into a world hit position and then passed through
                // CorrectionPos, so the sprite cannot poke through the low ceiling span.
                var hitPos = GetPosition(data.position);
                transform.position = CorrectionPos(hitPos);
            }
            // The notification is sent on every drag event, whether or not this sprite is the one
            // being dragged.
            AppCore.Facade.SendNotification("homelandspritehousecmds_drag_sprite_between_wall");
        }

        /// <summary>
        /// Touch variant of the drag move, with the same position correction and notification as
        /// the pointer variant.
        /// </summary>
        private void OnDrag(Touch touch){
            if(_isDraging){
                var hitPos = GetPosition(touch.position);
                transform.position = CorrectionPos(hitPos);
            }
            
            AppCore.Facade.SendNotification("homelandspritehousecmds_drag_sprite_between_wall");
        }

        /// <summary>
        /// dis_y is the height from the pivot to the top of the box collider. Inside the x band
        /// 32.6 to 33.8 the sprite is lowered so that top stays at y 1.9. Example: size.y 0.8 and
        /// center.y 0.4 give dis_y 0.8; a hit at y 1.5 would put the top at 2.3, so pos.y becomes
        /// 1.9 - 0.8 = 1.1.
        /// </summary>
        private Vector3 CorrectionPos(Vector3 hitPos){
            var pos = hitPos;
            var dis_y = _boxCollider.size.y*0.5f+_boxCollider.center.y;
            if(hitPos.x >= 32.6f && hitPos.x <= 33.8f && hitPos.y + dis_y > 1.9f){
                pos.y = 1.9f - dis_y;;
            }
            return pos;
        }

        /// <summary>
        /// A real drag ends with isJudgePutPos true, so the full chain of drop targets is tried. A
        /// plain click (ClickUp) passes false instead.
        /// </summary>
        protected override void EndDrag(PointerEventData data){
            base.EndDrag(data);
            if(_isDraging == true){
                _isDraging = false;
                PrepareEndDragState(data,true);
            };
        }

        /// <summary>
        /// During the toilet guide only a sit area whose name contains the toilet sit-area text is
        /// accepted. The tool name is read from that hit's great-grandparent, and the guide
        /// completes right after seating. Any other drop sends the sprite back to _oriPos.
        /// </summary>
        private void OnEndDragCheckInGuide(PointerEventData data,ref bool isSuccess){
            _ray = _mainCamera.ScreenPointToRay(data.position);
            // Every collider along the ray within 1000 units is returned. The loop takes the first
            // matching entry in array order, not the nearest one.
            _raycastHits = Physics.RaycastAll(_ray,1000);
            for(var i =0;i < _raycastHits.Length;i++){
                if(_raycastHits[i].transform.name.Contains("坐检测区_厕所_家具_厕所")){
                    isSuccess = true;
                    transform.DOKill();
                    transform.DOScale(1,0.125f).SetLink(gameObject);
                    transform.ChangeLayer(LayerMask.NameToLayer("Default"));
                    _tempSitParentPointName = string.Empty;
                    EnterSitState(_raycastHits[i].transform.parent.parent.parent.name,_raycastHits[i].transform.name);
                    CompleteToiletGuide();
                    return;
                }
            }
            // The guide drag flag is cleared here. ExitDragState returns early in guide mode, so
            // no edge callback or wandering restarts.
            _isInGuideDrag = false;
            transform.position = _oriPos;
            ExitDragState();
        }

        /// <summary>
        /// Checks the UI under the pointer. Dropping on 大底板 sends the sprite back to the UI bar
        /// with an empty slot name. Dropping on 射线检测区 passes that area's parent name as the slot.
        /// In both cases a mission sprite is reported finished before it leaves the scene.
        /// </summary>
        private void OnEndDragCheckUi(PointerEventData data,ref bool isSuccess){
            var raycast = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data,raycast);
            for(var i=0;i<raycast.Count;i++){
                if(raycast[i].gameObject.layer == LayerMask.NameToLayer("UI")){
                    if(raycast[i].gameObject.name == "大底板"){
                        isSuccess = true;
                        if(_houseProxy.CheckIsExistTargetMissionSprite(SpriteId)){
                            Debug.Info($"销毁场景精灵，当作任完成");
                            AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
                        }
                        // The drag state is exited before the reset-to-bar notification, so scale,
                        // layer and edge callbacks are restored before the handler removes the
                        // sprite.
                        ExitDragState();
                        AppCore.Facade.SendNotification("homelandcmds_reset_sprite_to_ui_bar",string.Empty,SpriteId,true);
                        break;
                    }else if(raycast[i].gameObject.name == "射线检测区"){
                        isSuccess = true;
                        if(_houseProxy.CheckIsExistTargetMissionSprite(SpriteId)){
                            AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
                        }
                        ExitDragState();
                        AppCore.Facade.SendNotification("homelandcmds_reset_sprite_to_ui_bar",raycast[i].gameObject.transform.parent.name,SpriteId,true);
                        break;
                    }
                    
                } 
            }
        }

        /// <summary>
        /// Any hit whose name contains 坐检测区 seats the sprite. The hierarchy is assumed to be
        /// tool/…/…/sit area, so parent.parent.parent gives the tool name passed to EnterSitState.
        /// The drag edge callback is removed here because this path skips ExitDragState.
        /// </summary>
        private void OnEndDragCheckSitArea(PointerEventData data,ref bool isSuccess){
            _ray = _mainCamera.ScreenPointToRay(data.position);
            _raycastHits = Physics.RaycastAll(_ray,1000);
            for(var i =0;i < _raycastHits.Length;i++){
                if(_raycastHits[i].transform.name.Contains("坐检测区")){
                    isSuccess = true;
                    transform.DOKill();
                    transform.DOScale(1,0.125f).SetLink(gameObject);
                    transform.ChangeLayer(LayerMask.NameToLayer("Default"));
                    _houseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName,true);
                    _tempSitParentPointName = string.Empty;
                    EnterSitState(_raycastHits[i].transform.parent.parent.parent.name,_raycastHits[i].transform.name);
                    break;
                }
            }
        }

        /// <summary>
        /// The bedroom light catches the sprite only while it is showing, is not already catching
        /// one, and the sprite's x lies between 30.2 and 31.2. The drop itself is judged by the
        /// sprite's position, not by a raycast.
        /// </summary>
        private void OnEndDragCheckBedRoomLight(ref bool isSuccess){
            if(_houseProxy.bedRoomLight.IsShowing && !_houseProxy.bedRoomLight.isInCatchSprite && transform.position.x >= 30.2f && transform.position.x <= 31.2f){
                isSuccess = true;
                transform.DOKill();
                transform.DOScale(1,0.125f).SetLink(gameObject);
                _houseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName,true);
                _tempSitParentPointName = string.Empty;
                EnterLightState();
                
            }
        }

        /// <summary>
        /// The first pass rejects the drop outright if any hit is 放置屏蔽区, whatever order the hits
        /// come in. Only then does the second pass look for the floor area, which places the sprite
        /// at the exact hit point.
        /// </summary>
        private void OnEndDragCheckEmptyArea(PointerEventData data,ref bool isSuccess){
            _ray = _mainCamera.ScreenPointToRay(data.position);
            _raycastHits = Physics.RaycastAll(_ray,1000);
            for(var i =0;i < _raycastHits.Length;i++){
                if(_raycastHits[i].transform.name == "放置屏蔽区"){
                    return;
                }
            }
            for(var i =0;i < _raycastHits.Length;i++){
                if(_raycastHits[i].transform.name == "精灵之家-精灵放置区"){
                    Debug.Info($"放置到地板上吧：{_raycastHits[i].transform.name}");
                    isSuccess = true;
                    transform.position = _raycastHits[i].point;
                    ExitDragState();
                    _houseProxy.CheckSpritePutPos(this);
                    break;
                }else if(_raycastHits[i].transform.name == FurnitureType.厨房_家具_榨汁机.ToString() ||
                _raycastHits[i].transform.name == FurnitureType.客厅_家具_茶几.ToString() || 
                _raycastHits[i].transform.name == FurnitureType.卧室_家具_床.ToString()||
                _raycastHits[i].transform.name == FurnitureType.卧室_反馈道具_香薰机.ToString()||
                _raycastHits[i].transform.name == FurnitureType.卧室_反馈道具_蜡烛.ToString()||
                _raycastHits[i].transform.name == FurnitureType.种植区_新家具_种子车.ToString()){
                    AppCore.Facade.SendNotification("homelandspritehousecmds_check_furniture_is_can_unlock",_raycastHits[i].transform.name);
                }
            }
        }

        /// <summary>
        /// Probes a point 0.3 above the sprite's pivot first and the stack point second, each by
        /// projecting to the screen and casting a ray. Success is only whatever IsInBalloon reads
        /// after the put-to-balloon notification, so the drop counts only if the balloon machine
        /// actually bound the sprite.
        /// </summary>
        private void OnEndDragCheckBallonArea(PointerEventData data,ref bool isSuccess){
            var pos = transform.position + Vector3.up*0.3f;
            pos = _mainCamera.WorldToScreenPoint(pos);
            _ray = _mainCamera.ScreenPointToRay(pos);
            _raycastHits = Physics.RaycastAll(_ray,1000);
            for(var i =0;i < _raycastHits.Length;i++){
                if(_raycastHits[i].transform.name.Contains("Balloon")){
                    transform.DOKill();
                    transform.DOScale(1,0.125f).SetLink(gameObject);
                    AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_put_sprite_to_balloon",_raycastHits[i].transform,transform);
                    isSuccess = IsInBalloon;
                    if(isSuccess){
                        _houseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName,true);
                    }
                    _tempSitParentPointName = string.Empty;
                    break;
                }
            }
            if(!isSuccess){
                pos = _mainCamera.WorldToScreenPoint(_stackPoint.position);
                _ray = _mainCamera.ScreenPointToRay(pos);
                _raycastHits = Physics.RaycastAll(_ray,1000);
                for(var i =0;i < _raycastHits.Length;i++){
                    if(_raycastHits[i].transform.name.Contains("Balloon")){
                        transform.DOKill();
                        transform.DOScale(1,0.125f).SetLink(gameObject);
                        AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_put_sprite_to_balloon",_raycastHits[i].transform,transform);
                        isSuccess = IsInBalloon;
                        if(isSuccess){
                            _houseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName,true);
                        }
                        _tempSitParentPointName = string.Empty;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Used as the last real target. If the pointer is over 整体位置检测区, the sprite snaps to the
        /// nearest valid position the proxy reports and keeps its original height.
        /// </summary>
        private void OnEndDragCheckOutArea(PointerEventData data,ref bool isSuccess){
            _ray = _mainCamera.ScreenPointToRay(data.position);
            _raycastHits = Physics.RaycastAll(_ray,1000);
            for(var i =0;i < _raycastHits.Length;i++){
                if(_raycastHits[i].transform.name == "整体位置检测区"){
                    GetNearestPos(_houseProxy.GetSceneSpritePos(transform));
                    _nextPos.y = _oriPos.y;
                    transform.position = _nextPos;
                    ExitDragState();
                    isSuccess = true;
                    _houseProxy.CheckSpritePutPos(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Name of the seat the sprite was dragged off, set in SetDragState. If every drop target
        /// fails, the sprite returns to that tool's tip position instead of _oriPos. Every
        /// successful target clears it.
        /// </summary>
        private string _tempSitParentPointName = string.Empty;

        /// <summary>
        /// Busy or input-limited sprites ignore the press. A second press while one is in progress
        /// is ignored too.
        /// </summary>
        protected override void ClickDown(PointerEventData data){
            if(CheckIsCanInteractive() == false){
                return;
            }else if(_isClicking){
                return;
            }
            base.ClickDown(data);
            _isClicking = true;
            PrepareDragState(data);
        }

        /// <summary>
        /// A press released without turning into a drag ends with isJudgePutPos false. The sprite
        /// goes back to _oriPos and walks a short way to the left.
        /// </summary>
        protected override void ClickUp(PointerEventData data){
            base.ClickUp(data);
            if(_isClicking == true){
                _isClicking = false;
                PrepareEndDragState(data,false);
            };
        }

        /// <summary>
        /// Starts a drag or click: input tracking starts, the shadow hides, the collider turns off
        /// so the drop raycasts cannot hit the sprite itself, and the idle reaction plays.
        /// SetDragState then detaches the sprite from whatever it was in.
        /// </summary>
        protected override void PrepareDragState(PointerEventData data){
            base.PrepareDragState(data);
            
            _inputControl.StartInput(transform);
            if(_isInGuide){
                _isInGuideDrag = true;
            }
            HideShadow();
            _boxCollider.enabled = false;
            PlayAnimaIdle();
            SetDragState();
            
            AppCore.Facade.SendNotification("homelandspritehousecmds_begin_drag_sprite_between_wall",this);
        }

        /// <summary>
        /// Restores shadow, collider and input, then picks where the sprite lands. Outside the
        /// guide the checks run in order UI bar, balloon, sit area, bedroom light, floor, nearest
        /// valid spot, and each runs only while isSuccess is still false. If all fail, the sprite
        /// returns to its seat tip or to _oriPos.
        /// </summary>
        protected override void PrepareEndDragState(PointerEventData data,bool isJudgePutPos){
            base.PrepareEndDragState(data,isJudgePutPos);

            ShowShadow();
            _boxCollider.enabled = true;
            _inputControl.EndInput();
            AppCore.Facade.SendNotification("homelandspritehousecmds_enddrag__sprite_between_wall");

            var isSuccess =false;
            if(_isInGuide){    
                OnEndDragCheckInGuide(data,ref isSuccess);
                if(IsInBalloon == false && CurrentSpriteState == SpriteState.默认 && _isInInteractive == false){
                    CheckSpriteStateAfterSomething();
                }
            }else{
                // Click path: the sprite returns to _oriPos with its nav agent on, and
                // SetForceMoveToTarget sends it to a random point within 2 units of the spot 2
                // units to its left.
                if(isJudgePutPos == false){
                    Debug.Info($"点击 复原位置吧 跑一段");
                    transform.position = _oriPos;
                    _navMeshAgent.enabled = true;
                    ExitDragState();
                    SetForceMoveToTarget(transform.position+Vector3.left*2,false);
                    return;        
                }
                OnEndDragCheckUi(data,ref isSuccess);
                if(isSuccess == false){
                    OnEndDragCheckBallonArea(data,ref isSuccess);
                }
                if(isSuccess == false){
                    OnEndDragCheckSitArea(data,ref isSuccess);
                }
                if(isSuccess == false){
                    OnEndDragCheckBedRoomLight(ref isSuccess);
                }
                if(isSuccess == false){
                    OnEndDragCheckEmptyArea(data,ref isSuccess);
                }
                if(isSuccess == false){
                    Debug.Info($"放置失败 找一个里当前落点最近的可放置位置");
                    OnEndDragCheckOutArea(data,ref isSuccess);
                }
                if(isSuccess == false){
                    Debug.Info($"拖拽 复原位置吧");
                    // An empty name means the sprite was not on a seat when the drag began.
                    if(_tempSitParentPointName == string.Empty){
                        transform.position = _oriPos;
                    }else{
                        transform.position = _houseProxy.GetToolTipPosByName(_tempSitParentPointName);
                    }
                    ExitDragState();
                }
                // Only a free sprite gets its pop and mission pose back here. Seated, ballooned or
                // busy sprites are restored by their own exit paths.
                if(IsInBalloon == false && CurrentSpriteState == SpriteState.默认 && _isInInteractive == false){
                    CheckSpriteStateAfterSomething();
                }
            }
        }

        /// <summary>
        /// 当前精灵是否不可按任何
        /// </summary>
        /// <returns></returns>
        public bool CheckIsInInteractive(){
            // True means the sprite is busy: not in the default state, hanging from a balloon, in
            // an interaction, paused, dragged, clicked or hanging in the wind. StartMove returns
            // early whenever this is true.
            if(CurrentSpriteState != SpriteState.默认 || IsInBalloon || _isInInteractive || 
                _isInPauseState || _isDraging || _isClicking || _isInHangingState){
                return true;
            }
            return false;
        }

        public void ShowShadow(){
            _shadow.SetActive(true);
        }

        public void HideShadow(){
            _shadow.SetActive(false);
        }

        /// <summary>
        /// Both the pop calls below are skipped when no think pop exists, which is the case for
        /// sprites without a mission.
        /// </summary>
        public void SetThinkPopIsCanClick(bool isCanClick){
            if(_thinkPopWidget == null){
                return;
            }
            _thinkPopWidget.SetIsCanClick(isCanClick);
        }
        
        public override void ShowPop(){
            base.ShowPop();
            if(_thinkPopWidget == null){
                return;
            }
            _thinkPopWidget.ShowPop();
        }

        public override void HidePop(){
            base.HidePop();
            if(_thinkPopWidget == null){
                return;
            }
            _thinkPopWidget.HidePop();
        }

        /// <summary>
        /// In guide mode this only hides the guide, records the start position, faces the camera
        /// and scales up. Outside the guide it registers the edge callback and detaches the sprite
        /// from a no-progress seat or a balloon first, so _oriPos records where the drag really
        /// started.
        /// </summary>
        protected override void SetDragState(){
            base.SetDragState();
            _isInHangingState = false;
            StopAllMove(true);
            HidePop();
            // Layer 4 is used while dragging. ExitDragState and the successful drop paths put the
            // sprite back on Default.
            transform.ChangeLayer(4);
            if(_isInGuide){
                AppCore.Facade.SendNotification("appcmd_hide_guide");
                _oriPos = transform.position;
                transform.localEulerAngles = Vector3.up*180;
                transform.DOScale(1.1f,0.125f).SetLink(gameObject);
                return;
            }
            
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);
            _houseProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName,InEdgeCallback,true);

            // Only seats without a progress bar can be left by dragging. Progress-bar seats turn
            // off the collider and drag in EnterSitState.
            if(CurrentSpriteState == SpriteState.坐着无进度条){
                _tempSitParentPointName = transform.parent.name;
                _shadow.SetActive(true);
                if(_houseProxy.RemoveCurrentBathTubSprite(transform.name)){
                    _houseProxy.RemoveTempFormTubSprite(this);
                    _isFromTub = true;
                }
                var str = transform.parent.name;
                // Seat parents are named "tool|point". Splitting at "|" gives the tool, so
                // "客厅_家具_茶几|精灵点位 (2)" gives "客厅_家具_茶几". Both the tool and the full name are sent
                // so the furniture can free that point.
                var sitParentName = transform.parent.name.Split("|")[0];
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_drag",sitParentName,str);
                PlayIdle();
                CurrentSpriteState =SpriteState.默认;
                _isInInteractive = false;
                // SetParent keeps the world position, so the _oriPos captured below is the seat's
                // position in the scene.
                transform.SetParent(_oriParent);
            }else if(IsInBalloon){
                balloonWidget.SetLeaveSprite(false);
                SpriteLeaveBallloon();
            }
            _oriPos = transform.position;
            transform.localEulerAngles = Vector3.up*180;
            transform.DOScale(1.1f,0.125f).SetLink(gameObject);
        }

        /// <summary>
        /// Restores pop, layer and scale. Outside the guide it drops the edge callback and the seat
        /// name, hands a tub sprite back to the proxy, then restarts wandering after a 5 s delay.
        /// </summary>
        protected override void ExitDragState(){
            base.ExitDragState();
            ShowPop();
            transform.ChangeLayer(LayerMask.NameToLayer("Default"));
            transform.DOKill();
            transform.DOScale(1,0.125f).SetLink(gameObject);
            if(_isInGuide){
                return;
            }
            _houseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName,true);
            _tempSitParentPointName = string.Empty;
            var time = 5f;
            if(_isFromTub){
                _isFromTub = false;
                _houseProxy.SetTempFormTubSprite(this);
            }
            StartMove(time);
        }

        /// <summary>
        /// Edge callback from the proxy while a drag is held near the screen edge. A zero vector
        /// means no new position, and the sprite stays where it is.
        /// </summary>
        protected override void InEdgeCallback(Vector3 pos){
            if(pos != Vector3.zero){
                var hitPos = GetPosition(pos);
                transform.position = CorrectionPos(hitPos);
            }
        }

        /// <summary>
        /// Pulls the sprite out of any seat without animation, counts a pending mission as done,
        /// and removes it from the proxy's used sprites. It then sends the put-success callback
        /// with an empty slot name and false, together with the option item.
        /// </summary>
        public void ForceRemoveSprte(HlSpriteOptionItemWidget spriteOptionItemWidget){
            if(gameObject == null){
                return;
            }
            if(CurrentSpriteState == SpriteState.坐着无进度条){
                // The parent chain is checked three levels up before sending, since the furniture
                // names are read from that chain.
                if(transform.parent != null && transform.parent.parent!=null && transform.parent.parent.parent!=null){
                    var str = transform.parent.name;
                    var sitParentName = transform.parent.name.Split("|")[0];
                    AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_drag",sitParentName,str);
                }
                PlayIdle();
                CurrentSpriteState =SpriteState.默认;
                transform.SetParent(_oriParent);
            }else if(CurrentSpriteState == SpriteState.坐着进度条){
                if(transform.parent != null && transform.parent.parent!=null && transform.parent.parent.parent!=null){
                    AppCore.Facade.SendNotification("hlhousespritecmds_force_remove_sprite_in_furniture_with_bar",transform.parent.parent.parent.name,transform.parent.name);
                }
                PlayIdle();
                CurrentSpriteState =CurrentSpriteState = SpriteState.默认;
                transform.SetParent(_oriParent);
            }

            if(_houseProxy.CheckIsExistTargetMissionSprite(SpriteId)){
                Debug.Info($"ForceRemoveSprte 销毁场景精灵，当作任完成");
                AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
            }
            _houseProxy.RemoveAllUsdeSprite(this);
            AppCore.Facade.SendNotification("hlhousespritecmds_put_success_callback",string.Empty,SpriteId,false,spriteOptionItemWidget);
        }
        #endregion

        /// <summary>
        /// 是否有看到任务精灵的场景
        /// </summary>
        /// <returns></returns>
        public bool CheckCurrentSpriteMissionArea(){
            if(_missionFurniture == null){
                return false;
            }
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(_houseProxy.mainCamera), _missionFurniture.CheckBoxCollider.bounds);
        }

        /// <summary>
        /// Frustum test on the sprite's own collider. Follow mode uses it to keep walking while the
        /// sprite is still off screen.
        /// </summary>
        private bool CheckCurrentSpriteArea(){
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(_houseProxy.mainCamera), _boxCollider.bounds);
        }

        public void ChangeLayerWithThinkPop(int layer)
        {
            if(_thinkPopWidget != null){
                _thinkPopWidget.transform.ChangeLayer(layer);
            }
            transform.ChangeLayer(layer);
        }

        #region 喂食物引导
        /// <summary>
        /// Created by the mission init methods and disposed in CompleteMission. While it exists
        /// with a tool name, IsMissionSprite is true and wandering is replaced by the mission pose.
        /// </summary>
        private HlHouseSpriteThinkPopWidget _thinkPopWidget;
        public bool IsInGuide 
        {
            get {
                return _isInGuide;
            }
        }

        private bool _isFeed;
        public bool IsFeed {
            get {
                return _isFeed;
            }
        }
        public bool IsInGuideDrag { 
            get {
                return _isInGuideDrag;
            }
        }

        /// <summary>
        /// Dragging stays off for the whole feeding guide. It is completed by FeedFoodInGuide, then
        /// the cooked-food reaction, then ExitEatState, which calls CompleteFeedGuide.
        /// </summary>
        public void StartFeedGuide(){
            _isInGuide = true;
            _isCanDrag = false;
            _houseProxy.SetCurrentGuideSprite(this);
        }

        public void FeedFoodInGuide(Transform food, string foodTypeName) {
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompleteFeedGuide();
            PlayAnimaIdle();
            SGlobal.CurrentScene.Coroutine.Add(_refObj, FeedInGuideCor(food, foodTypeName));
        }

        /// <summary>
        /// Moves the food to the mouth in 0.125 s while it shrinks to zero over 0.3 s. The loop
        /// waits on the move's completion flag before the eating animation starts. The reaction
        /// gets null ingredients, so only the food type picks it.
        /// </summary>
        private IEnumerator FeedInGuideCor(Transform food,string foodTypeName) {
            _isFeed = true;
            HidePop();
            var isChecking = true;
            food.DOMove(MouthTransform.position,0.125f).SetLink(food.gameObject).OnComplete(
                ()=>{
                    isChecking = false;
                }
            );
            food.DOScale(0,0.3f).SetLink(food.gameObject);
            while(isChecking){
                yield return null;
            }
            _spriteEatEffect.SetActive(true);
            yield return Coro.Wait(PlayEat());
            PlayIdle();
            SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatCookFoodReactionProress(foodTypeName,null));
        }

        /// <summary>
        /// Ends the feeding guide without restoring dragging or _isInInteractive. Those stay as the
        /// eat path left them.
        /// </summary>
        private void CompleteFeedGuide(){
            _spriteEatEffect.SetActive(false);
            _isInGuide = false;
            CompleteMission();
            _houseProxy.RemoveCurrentGuideSprite();
        }
        #endregion

        #region 上厕所引导
        /// <summary>
        /// Marks the guide and registers this sprite with the proxy, but leaves dragging unchanged
        /// until StartToiletGuide enables it.
        /// </summary>
        public void PrepareToiletGuide(){
            _isInGuide = true;
            _houseProxy.SetCurrentGuideSprite(this);
        }

        public void StartToiletGuide(){
            _isCanDrag = true;
        }
        public void PuaseGuideToiletState(){
            PlayAnimaIdle();
        }

        public void SetGuideToiletState(){
            PlayReadyToilet();
        }

        /// <summary>
        /// Called when the guide drag lands on the toilet. It clears both guide flags, finishes the
        /// mission (which disposes the think pop) and unregisters the guide sprite.
        /// </summary>
        public void CompleteToiletGuide(){
            _isInGuide = false;
            _isInGuideDrag = false;
            CompleteMission();
            _houseProxy.RemoveCurrentGuideSprite();
        }
        #endregion

        #region 坐着状态

        /// <summary>
        /// 食物道具交互
        /// </summary>
        /// <param name="food">食物</param>
        public void EnterEatState(Transform food, string foodTypeName, bool hasCook, HlToolDes[] foodIngredients) {
            CheckIsFinishToolMission(FurnitureType.厨房_家具_锅.ToString(), true);
            RemoveFood();
            _hasCook = hasCook;
            _oldFood = food;
            _eatCoroutineID = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatCor(food, foodTypeName, hasCook,foodIngredients));
        }

        
        private bool _hasCook = false;
        private Transform _oldFood;
        private ILRSCoroutine.CoroutineID _eatCoroutineID;
        /// <summary>
        /// Acts only while a meal coroutine is tracked. Cooked food sinks out of view and uncooked
        /// food shrinks away, both destroyed at the end of the tween. The id is cleared so the same
        /// food is not removed twice.
        /// </summary>
        private void RemoveFood() {
            if (_eatCoroutineID != null) {
                SGlobal.CurrentScene.Coroutine.Remove(_eatCoroutineID);
                if (_oldFood != null) {
                    if (_hasCook) {
                        DestroyFoodWithMove(_oldFood);
                        _oldFood = null;
                        _hasCook = false;
                    } else {
                        DestroyFoodWithScale(_oldFood);
                        _oldFood = null;
                    }
                }
                _eatCoroutineID = null;
            }
        }

        private void DestroyFoodWithMove(Transform food){
            food.DOKill();
            // SetRelative makes -4 an offset, so the food drops 4 units below where it is and is
            // destroyed when the 0.2 s tween completes.
            food.DOMoveY(-4, 0.2f).SetRelative().SetLink(food.gameObject).OnComplete(()=>{
                EG.Object.DestroyImmediate(food.gameObject);
            });
        }

        private void DestroyFoodWithScale(Transform food){
            food.DOKill();
            food.DOScale(0,0.125f).SetLink(food.gameObject).OnComplete(()=>{
                EG.Object.DestroyImmediate(food.gameObject);
            });
        }

        private string _currentSitToolName;
        /// <summary>
        /// A sprite sitting without a progress bar keeps its rotation and uses the sit-eat
        /// animation. Any other sprite turns to face 180° and uses the standing eat animation.
        /// Cooked food tilts toward the mouth, uncooked food shrinks. Afterwards a seated sprite
        /// simply sits again, while a free sprite runs the cooked or fridge reaction coroutine.
        /// </summary>
        private IEnumerator PlayEatCor(Transform food,string foodTypeName,bool hasCook, HlToolDes[] foodIngredients) {
            _isInHangingState = false;
            _isInInteractive = true;
            _houseProxy.RemoveCurrentFollowSprite(true,this);
            _oriPos = transform.position;
            _isCanDrag = false;
            PlayAnimaIdle();
            HidePop();

            bool isPlayNormalEat = true;
            var eulerAngles = Vector3.up * 180;
            float time = 0f;
            if (CurrentSpriteState == SpriteState.坐着无进度条) {
                isPlayNormalEat = false;
                eulerAngles = transform.localEulerAngles;
                // With time 0 the rotate tween finishes on its next update, so the wait loop below
                // ends at once.
                time = 0f;
            }
            bool isChecking = true;
            float aniDuration = 1;
            if (hasCook) {
                Vector3 foodLocalRorate = Vector3.right * 60;
                if (transform.parent != _oriParent) {
                    // At this one tea-table point the z tilt is adjusted, with a different angle
                    // when the proxy reports the food as containing 碗.
                    if (transform.parent.name == "客厅_家具_茶几|精灵点位 (2)") {
                        if(_houseProxy.CheckFoodIsContainWan(foodTypeName)){
                            foodLocalRorate.z = -24.573f;
                        }else{
                            foodLocalRorate.z = -21.183f;
                        }
                    }
                }
                transform.DOLocalRotate(eulerAngles, time).SetLink(gameObject).OnComplete(
                    () => {
                    isChecking = false;
                }); 
                while (isChecking) {
                    yield return null;
                }
                isChecking = true;
                food.ChangeLayer(4);
                food.DOMove(MouthTransform.position,0.125f).SetLink(food.gameObject).OnComplete(
                    () => {
                    isChecking = false;
                });
                food.DOLocalRotate(foodLocalRorate, 0.2f).SetLink(food.gameObject);
                while (isChecking) {
                    yield return null;
                }
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01031.ogg");
                if (isPlayNormalEat) {
                    aniDuration = PlayEat();
                } else {
                    aniDuration = PlaySitEat();
                }
                // Turning the effect off and on again restarts it even if it is still active from
                // a previous meal.
                _spriteEatEffect.SetActive(false);
                _spriteEatEffect.SetActive(true);
                yield return Coro.Wait(aniDuration);
                _spriteEatEffect.SetActive(false);
                if(CurrentSpriteState == SpriteState.坐着无进度条){
                    PlaySit();
                    ExitEatState();
                }else{
                    // The collider stays off and the proxy marks the sprite as eating until the
                    // reaction coroutine ends in ExitEatState.
                    _boxCollider.enabled = false;
                    _houseProxy.SetSpriteEat(transform.name);
                    PlayIdle();
                    SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatCookFoodReactionProress(foodTypeName,foodIngredients));
                }
                food.DOMoveY(-4, 0.3f).SetRelative().SetLink(food.gameObject).OnComplete(()=>{
                    EG.Object.Destroy(food.gameObject, 0.2f);
                });
            } else {
                transform.DOLocalRotate(eulerAngles, time).SetLink(gameObject).OnComplete(
                    () => {
                    isChecking = false;
                }); 
                while (isChecking) {
                    yield return null;
                }
                isChecking = true;
                food.ChangeLayer(4);
                food.DOMove(MouthTransform.position,0.125f).SetLink(food.gameObject).OnComplete(
                () => {
                    isChecking = false;
                });
                food.DOScale(0,0.3f).SetLink(food.gameObject);
                while (isChecking) {
                    yield return null;
                }
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01031.ogg");
                if (isPlayNormalEat) {
                    aniDuration = PlayEat();
                } else {
                    aniDuration = PlaySitEat();
                }
                _spriteEatEffect.SetActive(false);
                _spriteEatEffect.SetActive(true);
                yield return Coro.Wait(aniDuration);
                _spriteEatEffect.SetActive(false);
                
                if(CurrentSpriteState == SpriteState.坐着无进度条){
                    PlaySit();
                    ExitEatState();
                }else{
                    _boxCollider.enabled = false;
                    _houseProxy.SetSpriteEat(transform.name);
                    PlayIdle();
                    SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatFridgeReactionProress(foodTypeName));
                }
                EG.Object.Destroy(food.gameObject, 0.2f);
            }
            // Cleared once the food is handled, so RemoveFood will not destroy food that is
            // already tweening away. The reaction coroutine started above is not tracked by this
            // id.
            _eatCoroutineID = null;
        }

        /// <summary>
        /// 吃冰箱的食物的后续
        /// </summary>
        /// <param name="fridgeFoodTypeName"></param>
        /// <returns></returns>
        private IEnumerator PlayEatFridgeReactionProress(string fridgeFoodTypeName) {
            HidePop();
            var type = ChineseCharacterUtility.GetEnumByString<FridgeFoodType>(fridgeFoodTypeName);
            AppCore.Facade.SendNotification("homelandspritehousecmds_finish_fridge_tool_mission",type,SpriteId);

            switch (type) {
                case FridgeFoodType.厨房_冰箱_彩色菠萝:
                case FridgeFoodType.厨房_冰箱_端午限定_豆沙粽子:
                    if(_specialBoLuoEffect == null){
                        _specialBoLuoEffect = BaseView.FindObject("InteractivePoint/精灵特殊食物氛围感特效_菠萝_Holder",transform);
                        EffectManager.ShowHolders(_specialBoLuoEffect.name,_specialBoLuoEffect);
                    }

                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01041.ogg");
                    // Render queue 3003 is used while the effect shows and set back to 2000
                    // afterwards, as the other special reactions do.
                    ChangeMaterialRenderQueue(3003);
                    _specialBoLuoEffect.SetActive(true);
                    yield return Coro.Wait(PlayHappy2());
                    
                    PlayIdle();
                    yield return Coro.Wait(0.5f);
                    ChangeMaterialRenderQueue(2000);
                    _specialBoLuoEffect.SetActive(false);
                    
                    break;
                case FridgeFoodType.厨房_冰箱_辣椒:
                case FridgeFoodType.厨房_冰箱_端午限定_辣椒粽子:
                    CheckGushEffect();
                    _eatFireEffect.SetActive(true);
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01151.ogg");
                    if(_sex == 1){
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01152.ogg");
                    }else{
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01153.ogg");
                    }
                    // Before the gush animation the sprite snaps to a y rotation of -200 in 0.1 s.
                    transform.DOLocalRotate(Vector3.down*200,0.1f).SetLink(gameObject);
                    yield return Coro.Wait(PlayGush(()=>{
                        if(_spriteGushEffect != null){
                            _spriteGushEffect.SetActive(true);
                        }
                    }));
                    
                    PlayIdle();
                    yield return Coro.Wait(1.5f);
                    _spriteGushEffect.SetActive(false);
                    _eatFireEffect.SetActive(false);
                    break;
                case FridgeFoodType.厨房_冰箱_端午限定_牛肉粽子:
                    // The sprite model hides while the proxy shows its cow effect at this
                    // position. The change effect flashes at the start and again after 2.833 s,
                    // for about 3.8 s in total. It is moved to layer 4 the first time if still on
                    // layer 0.
                    _sprite.SetActive(false);
                    _houseProxy.ShowNiuEffect(transform.position);
                    _changeEffect.SetActive(false);
                    _changeEffect.SetActive(true);
                    if(_changeEffect.layer == 0){
                        _changeEffect.transform.ChangeLayer(4);
                    }
                    yield return Coro.Wait(2.833f);
                    _changeEffect.SetActive(false);
                    _changeEffect.SetActive(true);
                    _houseProxy.HideNiuEffect();
                    _sprite.SetActive(true);
                    yield return Coro.Wait(1f);
                    _changeEffect.SetActive(false);
                    break;
                case FridgeFoodType.厨房_冰箱_端午限定_冰淇淋粽子:
                    if(_iceEffect == null){
                        _iceEffect = AddWidget<HlHouseNormalIceEffectWidget>(BaseView.FindObject("InteractivePoint/精灵冰块特效_Holder",transform).transform);
                        var iceEffectPosName = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.HlSpriteInfo>(SpriteId.ToLower()).IceEffectPosName;
                        _iceEffect.gameObject.GetComponent<EffectHolder>().positionKey = iceEffectPosName;
                    }
                    // Setting Speed to 0 freezes the body animation's current state during the ice
                    // effect. The same state is set back to 1 after HideEffect.
                    _animancer.Playable.States.Current.Speed = 0;
                    {
                        float iceTime = 0;
                        _iceEffect.ShowEffect(() => {
                            iceTime = 3;
                        });
                        // iceTime is counted up in 0.02 s steps. If the ice effect finishes early,
                        // its callback sets iceTime to 3 and this loop ends at once. Otherwise the
                        // wait is capped at about 2 s (roughly 100 steps).
                        while(iceTime <= 2){
                            iceTime += 0.02f;
                            yield return Coro.Wait(0.02f);
                        }
                        _iceEffect.HideEffect();
                        _animancer.Playable.States.Current.Speed = 1;
                    }

                    break;
                case FridgeFoodType.厨房_冰箱_黄油:
                    break;
                case FridgeFoodType.厨房_冰箱_鱼:
                    break;
                case FridgeFoodType.厨房_树_蘑菇:
                    break;
            }
            yield return Coro.Wait(0.1f);
            ExitEatState();
        }

        /// <summary>
        /// 辣椒的喷火特效
        /// </summary>
        private void CheckGushEffect(){
            if(_spriteGushEffect == null){
                _spriteGushEffect = BaseView.FindObject("InteractivePoint/精灵喷火特效_Holder",transform);
                _spriteGushEffect.transform.SetParent(MouthTransform);
                _spriteGushEffect.transform.LocalIdentity();
                switch  (SpriteId.ToLower()){
                    case "lu01":
                    case "lu02":
                    case "lu03":
                    case "lu04":
                    case "lu05":
                        _spriteGushEffect.transform.localPosition = Vector3.down*0.031f;
                        break;
                    case "se01":
                    case "se02":
                    case "se03":
                    case "se04":
                        _spriteGushEffect.transform.localPosition = Vector3.left*0.178f;
                        break;
                }
                
                EffectManager.ShowHolders(_spriteGushEffect.name,_spriteGushEffect);
            }
            if(_eatFireEffect == null){
                _eatFireEffect = BaseView.FindObject("InteractivePoint/精灵火焰特效_Holder",transform);
                var pelvis = GetTransform(_animancer.transform,"pelvis");
                if(pelvis == null){
                    pelvis = transform;
                }
                _eatFireEffect.transform.SetParent(pelvis);
                _eatFireEffect.transform.LocalIdentity();
                var fireEffectPosName = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.HlSpriteInfo>(SpriteId.ToLower()).FireEffectPosName;
                _eatFireEffect.GetComponent<EffectHolder>().positionKey = fireEffectPosName;
                EffectManager.ShowHolders(_eatFireEffect.name,_eatFireEffect);
            }
        }

        /// <summary>
        /// 吃到了特殊食物
        /// </summary>
        /// <param name="foodTypeName"></param>
        /// <returns></returns>
        private IEnumerator PlayEatCookFoodReactionProress(string foodTypeName, HlToolDes[] foodIngredients) { 
            float time = 0;
            float delayTime = 0.5f;
            HidePop();
            bool aloneIsSpecial = false;
            var type = ChineseCharacterUtility.GetEnumByString<FinishFoodType>(foodTypeName);
            // The guide passes null ingredients, which skips this scan.
            if(foodIngredients != null && type != FinishFoodType.糊掉的食物){
                for(var i = 0;i < foodIngredients.Length;i++){
                    if(foodIngredients[i] == HlToolDes.厨房_冰箱_辣椒){
                        aloneIsSpecial = true;
                        break;
                    }
                }
            }
            if(type == FinishFoodType.辣椒粽子){
                aloneIsSpecial = true;
            }
            if(aloneIsSpecial){
                CheckGushEffect();
                _eatFireEffect.SetActive(true);
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01151.ogg");

                if(_sex == 1){
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01152.ogg");
                }else{
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01153.ogg");
                }
                transform.DOLocalRotate(Vector3.down*200,0.1f).SetLink(gameObject);
                yield return Coro.Wait(PlayGush(()=>{
                    if(_spriteGushEffect != null){
                        _spriteGushEffect.SetActive(true);
                    }
                }));
                PlayIdle();
                yield return Coro.Wait(1.5f);
                _spriteGushEffect.SetActive(false);
                _eatFireEffect.SetActive(false);
            }else{
                switch(type){
                    case FinishFoodType.哈密瓜棒冰:
                    case FinishFoodType.冰淇淋粽子:
                        if(_iceEffect == null){
                            _iceEffect = AddWidget<HlHouseNormalIceEffectWidget>(BaseView.FindObject("InteractivePoint/精灵冰块特效_Holder",transform).transform);
                            var iceEffectPosName = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.HlSpriteInfo>(SpriteId.ToLower()).IceEffectPosName;
                            _iceEffect.gameObject.GetComponent<EffectHolder>().positionKey = iceEffectPosName;
                        }
                        _animancer.Playable.States.Current.Speed = 0;
                        {
                            float iceTime = 0;
                            _iceEffect.ShowEffect(() => {
                                iceTime = 3;
                            });
                            // This is the same ice wait as in the fridge branch: up to about 2 s
                            // in 0.02 s steps, cut short when the effect's callback sets iceTime to
                            // 3.
                            while(iceTime <= 2){
                                iceTime += 0.02f;
                                yield return Coro.Wait(0.02f);
                            }
                            _iceEffect.HideEffect();
                            _animancer.Playable.States.Current.Speed = 1;
                        }

                        break;
                    case FinishFoodType.好多鱼:
                    case FinishFoodType.汉堡:
                    case FinishFoodType.煎蛋:
                    case FinishFoodType.牛奶布丁:
                    case FinishFoodType.糖拌西红柿:
                    case FinishFoodType.苹果派:
                    case FinishFoodType.西瓜果冻:
                    case FinishFoodType.西红柿炒蛋:
                    case FinishFoodType.蔬菜大杂烩:
                        if(_sex == 1){
                            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01034_1.ogg");
                        }else{
                            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01034_4.ogg");
                        }
                        // The int overload excludes the upper bound, so the result is 0, 1 or 2,
                        // one per voice clip.
                        switch(UnityEngine.Random.Range(0,3)){
                            case 0:
                                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01201.ogg");
                                break;
                            case 1:
                                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01202.ogg");
                                break;
                            default:
                                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01203.ogg");
                                break;
                        }
                        
                        yield return Coro.Wait(PlayJingXia());
                        PlayAnimaIdle();
                        break;
                    case FinishFoodType.串串:
                    case FinishFoodType.炒虾仁:
                    case FinishFoodType.水果沙拉:
                    case FinishFoodType.油焖大虾:
                    case FinishFoodType.炖苹果:
                    case FinishFoodType.烤鸡:
                    case FinishFoodType.芝士牛肉饼:
                    case FinishFoodType.蓝莓饼干:
                    case FinishFoodType.肉肉大乱炖:
                        if(_sex == 1){
                            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01034_3.ogg");
                        }else{
                            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01034_2.ogg");
                        }
                        yield return Coro.Wait(PlayChouChu());
                        PlayAnimaIdle();
                        break;
                    case FinishFoodType.冰糖草莓:
                    case FinishFoodType.哈密瓜奶油蛋糕:
                    case FinishFoodType.奶香丸子汤:
                    case FinishFoodType.小蛋糕:
                    case FinishFoodType.烤辣椒:
                    case FinishFoodType.芝士虾:
                    case FinishFoodType.草莓蛋糕:
                    case FinishFoodType.薯片:
                        if(_trailEffect == null){
                            _trailEffect = BaseView.FindObject("InteractivePoint/通用道具拖尾01_Holder",transform);
                            EffectManager.ShowHolders(_trailEffect.name,_trailEffect);
                            
                            // When the trail effect is first created, the first two grandchildren
                            // of its first child are switched off for this use.
                            _trailEffect.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                            _trailEffect.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                        }
                        _trailEffect.SetActive(true);
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01037.ogg");
                        yield return Coro.Wait(PlayLuanCuan());
                        _trailEffect.SetActive(false);
                        PlayAnimaIdle();
                        break;
                    case FinishFoodType.牛排:
                    case FinishFoodType.牛肉粽子:
                        _sprite.SetActive(false);
                        _houseProxy.ShowNiuEffect(transform.position);
                        _changeEffect.SetActive(false);
                        _changeEffect.SetActive(true);
                        if(_changeEffect.layer == 0){
                            _changeEffect.transform.ChangeLayer(4);
                        }
                        yield return Coro.Wait(2.833f);
                        _changeEffect.SetActive(false);
                        _changeEffect.SetActive(true);
                        _houseProxy.HideNiuEffect();
                        _sprite.SetActive(true);
                        yield return Coro.Wait(1f);
                        _changeEffect.SetActive(false);
                        break;
                    case FinishFoodType.蘑古力:
                        if(_specialMoGuLiEffect == null){
                            _specialMoGuLiEffect = BaseView.FindObject("InteractivePoint/莫古力反馈特效_Holder",transform);
                            EffectManager.ShowHolders(_specialMoGuLiEffect.name,_specialMoGuLiEffect);
                        }

                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01040.ogg");
                        ChangeMaterialRenderQueue(3003);
                        _specialMoGuLiEffect.SetActive(true);
                        // The happy clip plus the delay add up to at least 3.8 s of effect time.
                        // Example: a 2.5 s clip gives delayTime 1.3; a 4.0 s clip gives 0.
                        time = PlayHappy2();
                        if(time<3.8f){
                            delayTime = 3.8f-time;
                        }else{
                            delayTime = 0;
                        }
                        yield return Coro.Wait(time);
                        
                        PlayIdle();
                        yield return Coro.Wait(delayTime);
                        ChangeMaterialRenderQueue(2000);
                        _specialMoGuLiEffect.SetActive(false);
                        
                        break;
                    case FinishFoodType.豪华水果沙拉:
                        if(_specialShuiGuoSalaEffect == null){
                            _specialShuiGuoSalaEffect = BaseView.FindObject("InteractivePoint/豪华水果沙拉反馈特效_Holder",transform);
                            EffectManager.ShowHolders(_specialShuiGuoSalaEffect.name,_specialShuiGuoSalaEffect);
                        }
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01041.ogg");
                        ChangeMaterialRenderQueue(3003);
                        _specialShuiGuoSalaEffect.SetActive(true);
                        time = PlayHappy2();
                        if(time<3.8f){
                            delayTime = 3.8f-time;
                        }else{
                            delayTime = 0;
                        }
                        yield return Coro.Wait(time);
                        
                        PlayIdle();
                        yield return Coro.Wait(delayTime);
                        ChangeMaterialRenderQueue(2000);
                        _specialShuiGuoSalaEffect.SetActive(false);
                        break;
                    case FinishFoodType.麻辣烫:
                        if(_specialMaLaTangEffect == null){
                            _specialMaLaTangEffect = BaseView.FindObject("InteractivePoint/麻辣烫反馈特效_Holder",transform);
                            EffectManager.ShowHolders(_specialMaLaTangEffect.name,_specialMaLaTangEffect);
                        }
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01036.ogg");
                        ChangeMaterialRenderQueue(3003);
                        _specialMaLaTangEffect.SetActive(true);
                        time = PlayHappy2();
                        if(time<3.8f){
                            delayTime = 3.8f-time;
                        }else{
                            delayTime = 0;
                        }
                        yield return Coro.Wait(time);
                        
                        PlayIdle();
                        yield return Coro.Wait(delayTime);
                        ChangeMaterialRenderQueue(2000);
                        _specialMaLaTangEffect.SetActive(false);
                        break;
                    case FinishFoodType.彩色菠萝派:
                    case FinishFoodType.特殊食物_山楂棒:
                    case FinishFoodType.特殊食物_鳕鱼肠:
                    case FinishFoodType.特殊食物_薯条:
                    case FinishFoodType.特殊食物_刨冰:
                    case FinishFoodType.特殊食物_洋葱圈:
                    case FinishFoodType.特殊食物_小馒头:
                    case FinishFoodType.特殊食物_糖葫芦:
                    case FinishFoodType.豆沙粽子:
                        if(_specialBoLuoEffect == null){
                            _specialBoLuoEffect = BaseView.FindObject("InteractivePoint/精灵特殊食物氛围感特效_菠萝_Holder",transform);
                            EffectManager.ShowHolders(_specialBoLuoEffect.name,_specialBoLuoEffect);
                        }

                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01041.ogg");
                        ChangeMaterialRenderQueue(3003);
                        _specialBoLuoEffect.SetActive(true);
                        yield return Coro.Wait(PlayHappy2());
                        
                        PlayIdle();
                        yield return Coro.Wait(0.5f);
                        ChangeMaterialRenderQueue(2000);
                        _specialBoLuoEffect.SetActive(false);
                        break;
                    case FinishFoodType.蛋挞:
                        if(_specialDanTaEffect == null){
                            _specialDanTaEffect = BaseView.FindObject("InteractivePoint/精灵特殊食物氛围感特效_蛋挞_Holder",transform);
                            EffectManager.ShowHolders(_specialDanTaEffect.name,_specialDanTaEffect);
                        }

                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01036.ogg");
                        ChangeMaterialRenderQueue(3003);
                        _specialDanTaEffect.SetActive(true);
                        yield return Coro.Wait(PlayHappy2());
                        
                        PlayIdle();
                        yield return Coro.Wait(0.5f);
                        ChangeMaterialRenderQueue(2000);
                        _specialDanTaEffect.SetActive(false);
                        break;
                    case FinishFoodType.糊掉的食物:
                    case FinishFoodType.辣椒粽子:
                    case FinishFoodType.粽子拼盘:
                    // Burnt food, 辣椒粽子 (when not caught above), 粽子拼盘 and any unlisted type play
                    // the fart effect for 2 s. The 沮丧 effect is only prepared here, not shown.
                    default:
                        if(_spriteDisEffect == null){
                            _spriteDisEffect = BaseView.FindObject("InteractivePoint/通用沮丧特效01_Holder", transform);
                            EffectManager.ShowHolders(_spriteDisEffect.name,_spriteDisEffect);
                        }
                        if(_fangPiEffect == null){
                            _fangPiEffect = BaseView.FindObject("InteractivePoint/精灵放屁特效_Holder", transform);
                            EffectManager.ShowHolders(_fangPiEffect.name,_fangPiEffect);
                        }
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01156.ogg");
                        _fangPiEffect.SetActive(true);
                        yield return Coro.Wait(2f);
                        _fangPiEffect.SetActive(false);
                        break;
                }
            }
            yield return Coro.Wait(0.1f);
            ExitEatState();
        }

        /// <summary>
        /// Ends any food reaction and re-enables the collider. In the guide it completes the guide
        /// instead. Otherwise it restores dragging and clears the busy flag. A seated sprite stays
        /// put, while a free one wanders again and gets its pop or mission pose back.
        /// </summary>
        public void ExitEatState(){
            _boxCollider.enabled = true;
            if(_isInGuide){
                CompleteFeedGuide();
            }else{
                _isCanDrag = true;
                _isInInteractive = false;
                if(CurrentSpriteState != SpriteState.坐着无进度条){
                    StartMove();
                    CheckSpriteStateAfterSomething();
                }
                _houseProxy.RemoveSpriteEat(transform.name);
            }
        }

        /// <summary>
        /// 吃水果交互
        /// </summary>
        /// <param name="fruit">水果</param>
        public void EnterEatFruitState(Transform fruit) {
            if (_eatCoroutineID != null) {
                SGlobal.CurrentScene.Coroutine.Remove(_eatCoroutineID);
                if (_oldFood != null) {
                    DestroyFoodWithScale(_oldFood);
                    _oldFood = null;
                }
            }
            _eatCoroutineID = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatFruitCor(fruit));
        }
        
        /// <summary>
        /// Standing sprites stop walking and turn in 0.125 s. Sprites on a no-progress seat turn
        /// instantly. After eating, a seated sprite just sits and is unlocked right away. A
        /// standing sprite plays the happy clip and then leaves through ExitEatFruitState.
        /// </summary>
        private IEnumerator PlayEatFruitCor(Transform fruit) {
            _isInHangingState = false;
            _isInInteractive = true;
            _houseProxy.RemoveCurrentFollowSprite(true,this);
            _oriPos = transform.position;
            _isCanDrag = false;
            PlayAnimaIdle();
            HidePop();
            bool isPlayNormalEat = true;
            var eulerAngles = Vector3.up * 180;
            float time = 0.125f;
            if (CurrentSpriteState == SpriteState.坐着无进度条) {
                isPlayNormalEat = false;
                eulerAngles = transform.localEulerAngles;
                time = 0f;
            }else{
                StopMove(false);
            }
            bool isChecking = true;
            float aniDuration = 1;
            transform.DOLocalRotate(eulerAngles, time).SetLink(gameObject).OnComplete(
                () => {
                    isChecking = false;
                }); 
            while (isChecking) {
                yield return null;
            }
            isChecking = true;
            fruit.ChangeLayer(4);
            fruit.DOMove(MouthTransform.position,0.125f).SetLink(fruit.gameObject).OnComplete(
            () => {
            isChecking = false;
            });
            fruit.DOScale(0,0.3f).SetLink(fruit.gameObject);
            while (isChecking) {
                yield return null;
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01031.ogg");
            if (isPlayNormalEat) {
                aniDuration = PlayEat();
            } else {
                aniDuration = PlaySitEat();
            }
            _spriteEatEffect.SetActive(false);
            _spriteEatEffect.SetActive(true);
            yield return Coro.Wait(aniDuration);
            _spriteEatEffect.SetActive(false);
            
            // The eating mark is set before the branch, so the seated branch clears it again at
            // once.
            _boxCollider.enabled = false;
            _houseProxy.SetSpriteEat(transform.name);
            if(CurrentSpriteState == SpriteState.坐着无进度条){
                PlaySit();
                _boxCollider.enabled = true;
                _isCanDrag = true;
                _houseProxy.RemoveSpriteEat(transform.name);
            }else{
                yield return Coro.Wait(PlayHappy2());
                ExitEatFruitState();
            }
            EG.Object.Destroy(fruit.gameObject, 0.2f);
            _eatCoroutineID = null;
        }

        /// <summary>
        /// Full restore for a standing sprite after fruit: idle, collider, drag, proxy eating mark,
        /// wandering, then mission pose and pop. _isInInteractive is cleared last, after StartMove
        /// and CheckSpriteStateAfterSomething have already run.
        /// </summary>
        public void ExitEatFruitState(){
            PlayIdle();
            _boxCollider.enabled = true;
            _isCanDrag = true;
            _houseProxy.RemoveSpriteEat(transform.name);
            StartMove();
            CheckSpriteStateAfterSomething();
            ShowPop();
            _isInInteractive = false;
        }

        // 果汁的坐着状态
        public void EnterJuiceCupState(JuiceType juiceType, Transform teaCup) {
            RemoveDrink();
            _oldDrink = teaCup;
            CheckIsFinishToolMission(FurnitureType.厨房_家具_榨汁机.ToString(), true);
            _drinkCoroutineID = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayEatJuice(juiceType, teaCup));
        }

        private ILRSCoroutine.CoroutineID _drinkCoroutineID;
        private Transform _oldDrink;
        
        /// <summary>
        /// Acts only while a drink coroutine is tracked. It sinks the old cup 4 units and destroys
        /// it 0.2 s after the tween ends.
        /// </summary>
        private void RemoveDrink() {
            if (_drinkCoroutineID != null) {
                SGlobal.CurrentScene.Coroutine.Remove(_drinkCoroutineID);
                if (_oldDrink != null) {
                    DestroyDrinkWithMove(_oldDrink);
                    _oldDrink = null;
                }
                _drinkCoroutineID = null;
            }
        }

        private void DestroyDrinkWithMove(Transform trans) {
            trans.DOKill();
            trans.DOMoveY(-4, 0.3f).SetRelative().SetLink(trans.gameObject).OnComplete(()=>{
                EG.Object.Destroy(trans.gameObject, 0.2f);
            });
        }

        /// <summary>
        /// For colorful juice on a standing sprite, the camera is locked and a click mask shown.
        /// ExitJuiceCupState releases both using the same lock key string.
        /// </summary>
        private IEnumerator PlayEatJuice(JuiceType juiceType, Transform teaCup) { 
            _isInHangingState = false;
            _isInInteractive = true;
            _houseProxy.RemoveCurrentFollowSprite(true,this);
            _houseProxy.SetSpriteEat(transform.name);
            _oriPos = transform.position;
            _isCanDrag = false;
            PlayAnimaIdle();
            HidePop();
            bool isPlayNormalEat = true;

            var eulerAngles = Vector3.up * 180;
            float time = 0.125f;
            if (CurrentSpriteState == SpriteState.坐着无进度条) {
                isPlayNormalEat = false;
                eulerAngles = transform.localEulerAngles;
                time = 0f;
            }else{
                if(juiceType == JuiceType.彩色果汁){
                    AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state",transform.name+"PlayEatJuice 彩色果汁");
                    AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
                }
                StopMove(false);
            }
            bool isChecking = true;
            float aniDuration = 1;
            Vector3 foodLocalRorate = Vector3.right * 60;
            transform.DOLocalRotate(eulerAngles, time).SetLink(gameObject).OnComplete(
                () => {
                isChecking = false;
            });
            while (isChecking) {
                yield return null;
            }
            isChecking = true;
            teaCup.ChangeLayer(4);
            teaCup.DOMove(MouthTransform.position,0.125f).SetLink(teaCup.gameObject).OnComplete(
                () => {
                isChecking = false;
            });
            teaCup.DOLocalRotate(foodLocalRorate, 0.2f).SetLink(teaCup.gameObject);
            while (isChecking) {
                yield return null;
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01160.ogg");
            if (isPlayNormalEat) {
                aniDuration = PlayEat();
            } else {
                aniDuration = PlaySitEat();
            }
            MeshRenderer juice;
            // The juice mesh path depends on whether the cup's name contains 大象杯子. The cup must
            // contain one of the two child paths, or GetComponent below has nothing to read.
            if (teaCup.name.Contains("大象杯子")) {
                juice = BaseView.FindObject("汉字主版本-精灵之家-厨房-大象果汁杯/汉字主版本-精灵之家-厨房-大象果汁",teaCup).GetComponent<MeshRenderer>(); 
            }else{
                juice = BaseView.FindObject("汉字主版本-精灵之家-厨房-普通果汁杯子/汉字主版本-精灵之家-厨房-普通果汁",teaCup).GetComponent<MeshRenderer>(); 
            }
            // Tweens the material's "_high" float to -0.2 over the drinking clip's length, so the
            // juice level falls while the sprite drinks.
            juice.material.DOFloat(-0.2f, "_high", aniDuration).SetLink(teaCup.gameObject);
            _spriteEatEffect.SetActive(false);
            _spriteEatEffect.SetActive(true);
            yield return Coro.Wait(aniDuration);
            teaCup.DOMoveY(-4, 0.3f).SetRelative().SetLink(teaCup.gameObject).OnComplete(()=>{
                EG.Object.Destroy(teaCup.gameObject,0.2f);
            });
            _spriteEatEffect.SetActive(false);
            if(CurrentSpriteState == SpriteState.坐着无进度条){
                PlaySit();
                ExitEatState();
            }else{
                PlayIdle();
                SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayJuiceCupReactionProress(juiceType));
            }
            _drinkCoroutineID = null;
        }

        /// <summary>
        /// 果汁后续反馈
        /// </summary>
        /// <param name="juiceType"></param>
        /// <returns></returns>
        private IEnumerator PlayJuiceCupReactionProress(JuiceType juiceType) {
            switch (juiceType) {
                case JuiceType.彩色果汁:
                    if(_elephantEffect == null){
                        // The elephant prefab is loaded synchronously and instantiated once, then
                        // kept hidden and reused.
                        _elephantEffect = EG.Object.Instantiate<GameObject>(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/交互道具/反馈大象.prefab").Result);
                        _elephantEffect.transform.ChangeLayer(4);
                        _elephantEffect.SetActive(false);
                    }
                    _elephantEffect.transform.position = _sprite.transform.position;
                    var xRisMin = _houseProxy.mainCamera.transform.position.x - _sprite.transform.position.x;
                    // The y rotation turns the elephant toward the camera: 180 minus 9° per unit
                    // of x offset. Example: camera 2 units right of the sprite gives 180 - 18 =
                    // 162°.
                    _elephantEffect.transform.localEulerAngles = new Vector3(-4, 180 - xRisMin * 9, 0);
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01149.ogg");
                    _sprite.SetActive(false);
                    _changeEffect.SetActive(false);
                    _changeEffect.SetActive(true);
                    _elephantEffect.SetActive(true);
                    if(_changeEffect.layer == 0){
                        _changeEffect.transform.ChangeLayer(4);
                    }
                    yield return Coro.Wait(3f);
                    
                    _changeEffect.SetActive(false);
                    _changeEffect.SetActive(true);
                    _sprite.SetActive(true);
                    _elephantEffect.SetActive(false);
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01015.ogg");
                    yield return Coro.Wait(1f);
                    _changeEffect.SetActive(false);
                    break;
                case JuiceType.黑色果汁:
                    if(_spriteDisEffect == null){
                        _spriteDisEffect = BaseView.FindObject("InteractivePoint/通用沮丧特效01_Holder", transform);
                        EffectManager.ShowHolders(_spriteDisEffect.name, _spriteDisEffect);
                    }
                    if (_fangPiEffect == null) {
                        _fangPiEffect = BaseView.FindObject("InteractivePoint/精灵放屁特效_Holder", transform);
                        EffectManager.ShowHolders(_fangPiEffect.name, _fangPiEffect);
                    }
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01156.ogg");
                    _fangPiEffect.SetActive(true);
                    yield return Coro.Wait(2.0f);
                    _fangPiEffect.SetActive(false);
                    break;
                default:
                    
                    if(_spriteDanceEffect == null){
                        _spriteDanceEffect = BaseView.FindObject("InteractivePoint/精灵跳舞特效_Holder",transform);
                        EffectManager.ShowHolders(_spriteDanceEffect.name,_spriteDanceEffect);
                    }
                    _spriteDanceEffect.SetActive(true);
                    ChangeMaterialRenderQueue(3003);
                    yield return Coro.Wait(PlayDance1());
                    _spriteDanceEffect.SetActive(false);
                    ChangeMaterialRenderQueue(2000);
                    PlayIdle();
                    break;
            }
            yield return Coro.Wait(0.1f);
            ExitJuiceCupState(juiceType);
        }

        /// <summary>
        /// Releases the camera lock and click mask only for colorful juice on a standing sprite,
        /// matching where PlayEatJuice set them.
        /// </summary>
        public void ExitJuiceCupState(JuiceType juiceType){
            _isCanDrag = true;
            _isInInteractive = false;
            _houseProxy.RemoveSpriteEat(transform.name);
            if(CurrentSpriteState != SpriteState.坐着无进度条){
                if(juiceType == JuiceType.彩色果汁){
                    AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state",transform.name+"PlayEatJuice 彩色果汁");
                    AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
                }
                StartMove();
                CheckSpriteStateAfterSomething();
            }
        }

        // 茶的坐着状态
        public void EnterTeaCupState(Transform teaCup) {
            CheckIsFinishToolMission(FurnitureType.客厅_家具_茶几.ToString(), true);
            SGlobal.CurrentScene.Coroutine.Add(_refObj, EnterTeaCupCor(teaCup));
        }

        /// <summary>
        /// Marks the sprite as eating and busy, turns it like the other drinks, and tilts the cup
        /// per tea-table point. It then waits for the drinking clip and calls ExitTeaCupState with
        /// animation on.
        /// </summary>
        private IEnumerator EnterTeaCupCor(Transform teaCup) {
            _isInHangingState = false;
            _isInInteractive = true;
            _oriPos = transform.position;
            _isCanDrag = false;
            _houseProxy.SetSpriteEat(transform.name);
            _houseProxy.RemoveCurrentFollowSprite(true,this);
            bool isPlayNormalEat = true;

            var eulerAngles = Vector3.up * 180;
            float time = 0.125f;
            if (CurrentSpriteState == SpriteState.坐着无进度条) {
                isPlayNormalEat = false;
                eulerAngles = transform.localEulerAngles;
                time = 0f;
            }else{
                StopMove(false);
            }
            HidePop();
            PlayAnimaIdle();
            bool isChecking = true;
            float aniDuration = 1;
            transform.DOLocalRotate(eulerAngles, time).SetLink(gameObject).OnComplete(
                () => {
                isChecking = false;
            });
            while (isChecking) {
                yield return null;
            }
            isChecking = true;
            Vector3 foodLocalRorate = Vector3.left * 60;
            // The tilt is tuned only for the two tea-table points named here. Any other seat keeps
            // a plain -60° x tilt.
            if (transform.parent != _oriParent) {
                if (transform.parent.name == "客厅_家具_茶几|精灵点位 (1)") {
                    foodLocalRorate.z = -17.153f;
                }else if(transform.parent.name == "客厅_家具_茶几|精灵点位 (2)"){
                    foodLocalRorate.x = -51.536f;
                    foodLocalRorate.y = 58.077f;
                    foodLocalRorate.z = -13.094f;
                }
            }
            teaCup.DOMove(MouthTransform.position,0.125f).SetLink(teaCup.gameObject).OnComplete(
                () => {
                isChecking = false;
            });
            teaCup.DOLocalRotate(foodLocalRorate, 0.3f).SetLink(teaCup.gameObject);
            while (isChecking) {
                yield return null;
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01032.ogg");
            if (isPlayNormalEat) {
                aniDuration = PlayEat();
            } else {
                aniDuration = PlaySitEat();
            }
            yield return Coro.Wait(aniDuration);
            ExitTeaCupState(true);
        }

        /// <summary>
        /// 退出喝茶动作
        /// </summary>
        public void ExitTeaCupState(bool isAni){
            _isCanDrag = true;
            _isInInteractive = false;
            _houseProxy.RemoveSpriteEat(transform.name);
            _houseProxy.teaTableWidget.CompleteTeaCup(isAni);
            if(CurrentSpriteState != SpriteState.坐着无进度条){
                PlayIdle();
                StartMove();
                CheckSpriteStateAfterSomething();
            }else{
                PlaySit();
            }
            if(!isAni){
                var audio = Audio.Sound.GetInfo("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01032.ogg");
                if(audio != null){
                    audio.Stop(false, true);
                }
            }
        }

        // 其他坐着状态
        private void EnterSitState(string toolName, string hitSitAreaName){
            _isInHangingState = false;
            _isInInteractive = true;
                _shadow.SetActive(false);
                if(hitSitAreaName.Contains("无进度条")){
                    CurrentSpriteState = SpriteState.坐着无进度条;
                    _currentSitToolName = toolName;
                }else{
                    CurrentSpriteState = SpriteState.坐着进度条;
                    _boxCollider.enabled = false;
                    _isCanDrag = false;
                }
                Debug.Info($"当前状态：{CurrentSpriteState}{hitSitAreaName}");
                PlayAnimaIdle();
                _houseProxy.RemoveCurrentFollowSprite(true,this);
                StopMove(true);
                HidePop();
                if( hitSitAreaName.Contains("厕所")){
                    PlayInToilet();
                }else if(hitSitAreaName.Contains("浴缸")){
                    _houseProxy.SetCurrentBathTubSprite(this);
                    PlaySit();
                }else if(hitSitAreaName.Contains("床")){
                    // The sleep effect is created at the mouth on the first bed visit and only
                    // reactivated after that.
                    if(null == _sleepEffect){
                        _sleepEffect = _houseProxy.InstantiateSleepEffect(MouthTransform);
                    }else{
                        _sleepEffect.SetActive(true);
                    }
                    PlaySleep();
                    if(_missionFurniture != null){
                        if(_missionFurniture.toolName == FurnitureType.卧室_家具_床.ToString()){
                            AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
                        }
                    }
                }else if(hitSitAreaName.Contains("衣柜")){

                }else{
                    _houseProxy.SendInteractive(toolName,false);
                    PlaySit();
                }
                // The tub is left out here because ShowWashEffect finishes the tub mission when
                // washing starts.
                if(toolName != FurnitureType.洗澡区_家具_浴缸.ToString()){
                    CheckIsFinishToolMission(toolName, true);
                }
                AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_in_furniture_state",this,toolName,hitSitAreaName);
        }

        // 退出坐着状态
        public void ExitSitState(Vector3 fallPos,bool hasAnima = true,float delayMoveTime = 0f){
            RemoveFood();
            RemoveDrink();
            _boxCollider.enabled = false;
            _isInInteractive = false;
            PlayAnimaIdle();
            transform.SetParent(_oriParent);
            if(hasAnima){
                SGlobal.CurrentScene.Coroutine.Add(_refObj,PlayExitSitPorgress(fallPos));
            }else{
                ShowPop();
                HideWashEffect();
                transform.position = fallPos;
                PlayIdle();
                _boxCollider.enabled = true;
                CurrentSpriteState = SpriteState.默认;
                _navMeshAgent.enabled = true;
                _shadow.SetActive(true);
                if(IsMissionSprite()){
                    SetForceMoveToTarget(transform.position+Vector3.left*2,false);
                }else{
                    StartMove(delayMoveTime,true);
                }
                _isCanDrag = true;
            }

        }

        /// <summary>
        /// Half of the prepare clip plays before the curve move starts toward 0.2 above the landing
        /// point (0.5 s, height 0.3). The jump-end clip then drops the sprite to fallPos in half
        /// its length, and the free state is restored after the full clip.
        /// </summary>
        private IEnumerator PlayExitSitPorgress(Vector3 fallPos){
            var time = PlayJumpPrepare();
            yield return Coro.Wait(time*0.5f);
            var isMoveing = false;
            CurveMover.Move(gameObject,fallPos + Vector3.up*0.2f,0.5f,()=>{
                isMoveing = false;
            },0.3f,Ease.Linear);
            yield return Coro.Wait(time*0.5f);
            PlayJumping();
            while(isMoveing){
                yield return null;
            }
            time = PlayJumpEnd();
            transform.position = fallPos + Vector3.up*0.2f;
            transform.DOMove(fallPos,time*0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(time);
            
            PlayIdle();
            _boxCollider.enabled = true;
            CurrentSpriteState = SpriteState.默认;
            _navMeshAgent.enabled = true;
            if(IsMissionSprite()){
                SetForceMoveToTarget(transform.position+Vector3.left*2,false);
            }else{
                StartMove();
            }
            _shadow.SetActive(true);
            ShowPop();
            _isCanDrag = true;
            _houseProxy.RemoveSpriteEat(transform.name);
        }
        #endregion
        
        #region 泡泡状态
        /// <summary>
        /// 检查当前精灵是否能加入泡泡
        /// </summary>
        public void CheckEnterBubbleState(){
            _houseProxy.paopaoWidget.CanEnterBubbleState(CheckIsInInteractive());
        }

        // 进入泡泡状态 - 泡泡使用
        public void EnterBubbleState() {
            _isCanDrag = false;
            _isInInteractive = true;
            StopMove(true);
            HidePop();
            _shadow.SetActive(false);
            _boxCollider.enabled = false;
        }

        // 退出泡泡状态
        public void ExitBubbleState() {
            _isInInteractive = false;
            SGlobal.CurrentScene.Coroutine.Add(_refObj, JumpFromBubble());
        }

        /// <summary>
        /// Jumps down from the bubble to the ground directly below (same x and z, y 0). The sprite
        /// stays on layer 4 until it has landed, then returns to Default and starts wandering.
        /// </summary>
        private IEnumerator JumpFromBubble() {
            transform.ChangeLayer(4);
            var time = PlayJumpPrepare();
            yield return Coro.Wait(time*0.5f);
            var isMoveing = false;
            var fallPos = new Vector3(transform.position.x, 0, transform.position.z);
            CurveMover.Move(gameObject,fallPos + Vector3.up*0.2f,0.5f,()=>{
                isMoveing = false;
            },0.3f,Ease.Linear);
            yield return Coro.Wait(time*0.5f);
            PlayJumping();
            while(isMoveing){
                yield return null;
            }
            time = PlayJumpEnd();
            transform.position = fallPos + Vector3.up*0.2f;
            transform.DOMove(fallPos,time*0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(time);
            
            transform.ChangeLayer(LayerMask.NameToLayer("Default"));
            PlayIdle();
            _boxCollider.enabled = true;
            CurrentSpriteState = SpriteState.默认;
            _isCanDrag = true;
            StartMove();
            _boxCollider.enabled = true;
            _shadow.SetActive(true);
            ShowPop();
        }
        #endregion

        #region 喷泉状态
        public void EnterOnFountainState(){
            PlayAnimaIdle();
        }

        public void ExitOnFountainState(){
            PlayInToilet();
        }
        #endregion

        #region 洗澡状态
        public void HideSleepEffect(){
            _sleepEffect.SetActive(false);
        }

        public bool HasWashEffect(){
            if(_currentShowType == null || _currentShowType.Count == 0){
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finishes a pending tub mission first. On the first call the foam parent is built on a
        /// body bone: Spine1 for R01, otherwise ribcage, Head or head, with the root as fallback.
        /// Each tool maps to one foam type. Showing a new type pops in its effects and shrinks the
        /// previous type away over 0.35 s. Repeating the shown type does nothing.
        /// </summary>
        public void ShowWashEffect(string  toolName){
            if(_missionFurniture != null){
                if(_missionFurniture.toolName == FurnitureType.洗澡区_家具_浴缸.ToString()){
                    AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
                }
            }
            var type = ChineseCharacterUtility.GetEnumByString<BathCabinetToolType>(toolName);
            if(_washEffectParent == null){
                _currentShowType = new List<WashEffectType>();
                _washEffectDic = new Dictionary<WashEffectType, List<GameObject>>();
                Transform bubbleInPosTrans = null;
                if(SpriteId == "R01"){
                    bubbleInPosTrans = GetTransform(transform,"Spine1");
                }else{
                    bubbleInPosTrans = GetTransform(transform,"ribcage");
                    if(bubbleInPosTrans == null){
                        bubbleInPosTrans = GetTransform(transform,"Head");
                    }
                    if(bubbleInPosTrans == null){
                        bubbleInPosTrans = GetTransform(transform,"head");
                    }
                }
                
                if(bubbleInPosTrans == null){
                    XPI.Log.Info($"{transform.name}没有肥皂泡挂载节点",Color.red);
                    bubbleInPosTrans = transform;
                }
                _washEffectParent = _houseProxy.GenerateWashEffectParent(SpriteId,bubbleInPosTrans).transform;
                _washEffectParent.LocalIdentity();
            }
            WashEffectType washEffectType = _houseProxy.GenerateWashEffectType(type);
            if(_currentShowType.Contains(washEffectType)){
                return;
            }
            if(_washEffectDic.ContainsKey(washEffectType)){
                for(var i = 0;i < _washEffectDic[washEffectType].Count;i++){
                    ShowEffect(_washEffectDic[washEffectType][i]);
                }
            }else{
                _washEffectDic.Add(washEffectType,new List<GameObject>());
                // One foam object is made per child of the parent, each with the wash position key
                // from the sprite table. They are then cached per type, so later calls only show
                // them again.
                for(var i = 0;i < _washEffectParent.childCount;i++){
                    _washEffectDic[washEffectType].Add(_houseProxy.GenerateWashEffect(washEffectType,_washEffectParent.GetChild(i)));
                    var washEffectPosName = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.HlSpriteInfo>(SpriteId.ToLower()).WashEffectPosName;
                    _washEffectDic[washEffectType][i].GetComponent<EffectHolder>().positionKey = washEffectPosName;
                    EffectManager.ShowHolders(_washEffectDic[washEffectType][i].name,_washEffectDic[washEffectType][i]);
                    ShowEffect(_washEffectDic[washEffectType][i]);
                }
            }
            for(var i =0;i<_currentShowType.Count;i++){
                if(_washEffectDic.ContainsKey(_currentShowType[i])){
                    for(var j =0;j < _washEffectDic[_currentShowType[i]].Count;j++){
                        HideTrans(_washEffectDic[_currentShowType[i]][j],0.35f);
                    }
                }
            }
            _currentShowType.Clear();

            _currentShowType.Add(washEffectType);
        }

        /// <summary>
        /// Shrinks every shown foam type over the default 0.2 s and clears the list. ExitSitState
        /// calls it when the sprite leaves the tub without animation.
        /// </summary>
        public void HideWashEffect(){
            if(_washEffectDic == null || _currentShowType == null || _currentShowType.Count == 0){
                return;
            }
            // This walks every WashEffectType from the first foam value to the last one.
            // It relies on those enum values being contiguous.
            for(var i = WashEffectType.泡沫特效白;i<=WashEffectType.泡沫特效黄;i++){
                if(_currentShowType.Contains(i) && _washEffectDic.ContainsKey(i)){
                    for(var j =0;j < _washEffectDic[i].Count;j++){
                        HideTrans(_washEffectDic[i][j]);
                    }
                }
            }
            _currentShowType.Clear();
        }

        /// <summary>
        /// Pops an object in from zero scale to 1 over 0.125 s.
        /// </summary>
        private void ShowEffect(GameObject go){
            go.transform.localScale = Vector3.zero;
            go.SetActive(true);
            go.transform.DOScale(1,0.125f).SetLink(go);
        }

        /// <summary>
        /// Shrinks to zero over the given time and deactivates the object only when the tween
        /// completes.
        /// </summary>
        private void HideTrans(GameObject go,float time = 0.2f){
            go.transform.DOScale(0,time).SetLink(go).OnComplete(()=>{
                go.SetActive(false);
            });
        }

        private ITimeHandler _washAnimaTimeHhandler;
        private bool _isInWashHappy;
        /// <summary>
        /// Ignored while a happy clip from an earlier call is still playing. Otherwise it plays the
        /// happy clip and uses its length as the timeout that returns the sprite to sitting and
        /// clears the busy flags.
        /// </summary>
        public void PlayWashInteractive(){
            if(_isInWashHappy){
                return;
            }
            if(_washAnimaTimeHhandler != null){
                SGlobal.CurrentScene.Time.Remove(_washAnimaTimeHhandler);
                PlaySit();
            }
            _isInWashHappy = true;
            _isInInteractive = true;
            _washAnimaTimeHhandler = SGlobal.CurrentScene.Time.AddTimeout(_refObj,()=>{
                PlaySit();
                _isInInteractive = false;
                _isInWashHappy = false;
            },PlayHappy2());
        }

        private ITimeHandler _countTimeToRemoveFromHub;
        /// <summary>
        /// After 10 s the proxy drops this sprite from its temporary tub list.
        /// RemveCountTimeToRemoveFromHub cancels the timer first if the sprite is used again.
        /// </summary>
        public void StartCountTimeToRemoveFromHub(){
            _countTimeToRemoveFromHub = SGlobal.CurrentScene.Time.AddTimeout(_refObj,()=>{
                _houseProxy.RemoveTempFormTubSprite(this);
            },10f);
        }
        
        public void RemveCountTimeToRemoveFromHub(){
            if(_countTimeToRemoveFromHub!=null){
                SGlobal.CurrentScene.Time.Remove(_countTimeToRemoveFromHub);
            }
        }

        /// <summary>
        /// Only one automatic cabinet tool can act on the sprite. A new one force-stops the
        /// previous one.
        /// </summary>
        public void AddCabinetTool(HlHouseBathCabinetToolWidget bathCabinetToolWidget){
            if(_currentAutoTool!=null){
                _currentAutoTool.ForceStopAutoWashTool();
            }
            _currentAutoTool = bathCabinetToolWidget;
        }
        public void RemoveCabinetTool(){
            _currentAutoTool = null;
        }

        #endregion

        #region 浮空器绑定喜爱
        public bool IsInBalloon {
            get {
                return (balloonWidget != null);
            }
        }
        public void SetCollider(bool isEnable){
            _boxCollider.enabled = isEnable;
        }

        /// <summary>
        /// 检查能不能取出气球
        /// </summary>
        /// <param name="bWidget"></param>
        public void CheckIsCanGetBalloon(HlHouseBalloonWidget bWidget) {  
            if(_isInInteractive || IsInBalloon || bWidget.SpriteTf != null || _isClicking){
                bWidget.ClickUpFlagBalloon();
                return;
            }
            BindSpriteAndBalloon(bWidget);
            bWidget.BindBalloonToSprite(transform,SpriteId);
        }

        /// <summary>
        /// async void: each await is followed by a check, since the widget can be disposed or the
        /// sprite dragged away while the balloon animates. Only when both awaits finish undisturbed
        /// are the balloon's constraints set and the grab poses played.
        /// </summary>
        public async void CheckIsPutOnBalloon(HlHouseBalloonWidget bWidget){
            if(_isInInteractive || IsInBalloon || bWidget==null){
                return;
            }else if(bWidget.IsDraging){
                return;
            }
            CheckIsFinishToolMission(FurnitureType.卧室_家具_气球机.ToString(),false);
            BindSpriteAndBalloon(bWidget);
            await bWidget.BindSpriteToBalloon(transform,SpriteId).SuppressCancellationThrow();
            if(IsDisposed ||  _isDraging){
                return;
            }
            await bWidget.CalculateSpriteMove().SuppressCancellationThrow();
            if(IsDisposed ||  _isDraging){
                return;
            }
            bWidget.SetBalloonParentConstrains();
            PlayAnimaIdle();
            PlayGetBalloonIdle();
            bWidget.PlayGrapIdle();
        }

        /// <summary>
        /// Links the sprite and the balloon both ways (balloonWidget and SpriteTf). It stops all
        /// movement, hides pop and shadow, moves the sprite to layer 12 and registers it as
        /// ballooned with the proxy.
        /// </summary>
        public void BindSpriteAndBalloon(HlHouseBalloonWidget bWidget){
            _isInHangingState = false;
            _isInInteractive = true;
            StopAllMove(true);
            HidePop();
            _shadow.SetActive(false);
            transform.localEulerAngles = new Vector3(0,-180,0);
            PlayAnimaIdle();
            transform.ChangeLayer(12);
            _houseProxy.SetSpriteInBalloon(transform.name);
            balloonWidget = bWidget;
            balloonWidget.SpriteTf = transform;
            balloonWidget.transform.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Faces the camera, plays the grab poses, and moves the sprite up to disTopY and to the z
        /// of the balloon's parent over the given time.
        /// </summary>
        public async void EnterBalloonState(float disTopY,float time){
            CheckIsFinishToolMission(FurnitureType.卧室_家具_气球机.ToString(),false);
            SetFaceToCamera();
            PlayAnimaIdle();
            PlayGetBalloonIdle();
            balloonWidget.PlayGrapIdle();
            transform.DOKill();
            transform.DOMoveY(disTopY,time).SetLink(gameObject);
            transform.DOMoveZ(balloonWidget.transform.parent.position.z,time).SetLink(gameObject);
        }

        public void ExitBalloonState() {
            transform.SetParent(_oriParent);
            SGlobal.CurrentScene.Coroutine.Add(_refObj, ExitBalloon());
        }

        private void SetParentConstraintEnable(bool isEnable){
            _parentConstraint = transform.GetComponent<ParentConstraint>();
            if (_parentConstraint != null) {
                _parentConstraint.enabled = isEnable;
            }
        }

        /// <summary>
        /// The constraint is dropped first so the sprite can move on its own. It lands at a fixed
        /// point (same x, y 0.008, z -1.15) and plays the happy clip. ResetSpriteParamer clears
        /// balloonWidget and the busy flag before StartMove; otherwise StartMove would see a busy
        /// sprite and not move.
        /// </summary>
        private IEnumerator ExitBalloon() {
            SetParentConstraintEnable(false);
            balloonWidget?.UnConstraintToSprite();
            _boxCollider.enabled = false;
            var time = PlayJumpPrepare();
            yield return Coro.Wait(time*0.3f);
            var isMoveing = false;
            var fallPos = new Vector3(transform.position.x,0.008f, -1.15f);
            CurveMover.Move(gameObject, fallPos + Vector3.up*0.2f,0.3f,()=>{
                isMoveing = false;
                // The nav agent is re-enabled only when the curve move reports completion.
                _navMeshAgent.enabled = true;
            },0.3f,Ease.Linear);
            yield return Coro.Wait(time*0.5f);

            PlayJumping();
            while(isMoveing){
                yield return null;
            }
            time = PlayJumpEnd();
            transform.DOMove(fallPos,time*0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(time); 
            _shadow.SetActive(true);
            yield return Coro.Wait(PlayHappy2());
            
            PlayIdle();
            PlayAnimaIdle();
            ResetSpriteParamer();
            transform.ChangeLayer(LayerMask.NameToLayer("Default"));
            _boxCollider.enabled = true;
            StartMove();
            CheckSpriteStateAfterSomething();
            
            ShowPop();
        }

        /// <summary>
        /// Drag-out path for a ballooned sprite. It unhooks the constraint and resets the balloon
        /// fields without any jump, since the drag takes over the position.
        /// </summary>
        private void SpriteLeaveBallloon(){
            PlayIdle();
            PlayAnimaIdle();
            SetParentConstraintEnable(false);
            _shadow.SetActive(true);
            ResetSpriteParamer();

        }

        /// <summary>
        /// Drops the proxy's balloon mark, clears the link and busy flag, and kills any running
        /// tweens on the sprite.
        /// </summary>
        private void ResetSpriteParamer(){
            _houseProxy.RemoveSpriteInBalloon(transform.name);
            balloonWidget = null;
            _isInInteractive = false;
            transform.DOKill();
        }
        #endregion

        #region 台灯状态
        /// <summary>
        /// The sprite spins two full turns (720°) while shrinking to zero and flying to the light's
        /// catch point in 0.45 s. It then appears at a fixed spot (32.7, 3, 4.11) at full size and,
        /// after 0.2 s, drops to local y 0.0083 over 0.25 s before ExitLightState.
        /// </summary>
        private void EnterLightState(){
            _isInHangingState = false;
            _isInInteractive = true;
            _shadow.SetActive(false);
            PlayAnimaIdle();
            transform.DOBlendableRotateBy(Vector3.up*360*2,0.45f,RotateMode.FastBeyond360).SetLink(gameObject);
            transform.DOScale(0,0.45f).SetLink(gameObject);
            _houseProxy.bedRoomLight.SetSCatchSpriteEffectState(true);
            transform.DOMove(_houseProxy.bedRoomLight.catchSpritePoint.position,0.45f).SetLink(gameObject).OnComplete(()=>{
                _houseProxy.bedRoomLight.SetSCatchSpriteEffectState(false);
                transform.ChangeLayer(LayerMask.NameToLayer("Default"));
                transform.position = new Vector3(32.7f,3,4.11f);
                transform.localScale = Vector3.one;
                transform.localEulerAngles = Vector3.up*180;
                transform.DOLocalMoveY(0.008322587f,0.25f).SetDelay(0.2f).SetLink(gameObject).OnComplete(()=>{
                    ExitLightState();
                });
            });
        }

        /// <summary>
        /// Frees the sprite after the light drop. A mission sprite walks to a point near 2 units
        /// left, any other sprite wanders, and the pop or mission pose comes back.
        /// </summary>
        private void ExitLightState(){
            _isInInteractive = false;
            _boxCollider.enabled = true;
            _navMeshAgent.enabled = true;
            if(IsMissionSprite()){
                SetForceMoveToTarget(transform.position+Vector3.left*2,false);
            }else{
                StartMove();
            }
            CheckSpriteStateAfterSomething();
            _shadow.SetActive(true);
            ShowPop();
            _isCanDrag = true;
        }
        #endregion

        #region 玩球状态
        /// <summary>
        /// Locks the sprite and returns the ball clip's length, so the caller can time
        /// ExitPlayBallState.
        /// </summary>
        public float EnterPlayBallState(){
            _isInHangingState = false;
            _isInInteractive = true;
            _isCanDrag = false;
            _boxCollider.enabled = false;
            PlayAnimaIdle();
            _houseProxy.RemoveCurrentFollowSprite(true,this);
            StopAllMove(true);
            HidePop();

            return PlayBall();
        }

        public void ExitPlayBallState(){
            if(transform == null){
                return;
            }
            transform.SetParent(_oriParent);
            PlayIdle();
            _boxCollider.enabled = true;
            CurrentSpriteState = SpriteState.默认;
            _navMeshAgent.enabled = true;
            ResetState();
        }

        /// <summary>
        /// A mission sprite is sent toward a random point within 2 units of the spot 3 units to its
        /// left. Any other sprite is asked to wander with no delay.
        /// </summary>
        private void ResetState(){
            if(IsMissionSprite()){
                SetForceMoveToTarget(transform.position+Vector3.left*3,false);
            }else{
                StartMove(0,true);
            }
            _shadow.SetActive(true);
            ShowPop();
            _isInInteractive = false;
            _isCanDrag = true;
        }
        #endregion

        #region 吹风转圈
        private ILRSCoroutine.CoroutineID _chuiFengCoroutineID;
        /// <summary>
        /// 吹风后转圈
        /// </summary>
        public void SetChuiFenStata(){
            if(_isInInteractive || _isInPauseState){
                return;
            }
            _isInHangingState = false;
            _isInInteractive = true;
            _boxCollider.enabled = false;
            StopAllMove(false);
            _houseProxy.SetTempChuiFengSprite(this);
            PlayAnimaIdle(0.8f);
            _chuiFengCoroutineID = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayChuiFengCor());
        }

        private IEnumerator PlayChuiFengCor(){
            yield return Coro.Wait(PlayZhuanQuan());
            _houseProxy.RemoveTempChuiFengSprite(transform.name);
        }

        /// <summary>
        /// A free mission sprite returns to its mission pose. Any other free sprite wanders after 1
        /// s. A seated sprite only gets its collider and idle back.
        /// </summary>
        public void RemoveChuiFengState(){
            _boxCollider.enabled = true;
            _isInInteractive = false;
            PlayAnimaIdle();
            if(CurrentSpriteState == SpriteState.默认){
                if(IsMissionSprite()){
                    SetToolMissionAnima(_thinkPopWidget.ToolName);
                }else{
                    StartMove(1);
                }
            }
            _chuiFengCoroutineID = null;
        }
        #endregion

        /// <summary>
        /// 进入跳舞状态
        /// </summary>
        /// <param name="timeLength"></param>
        public void SetSpriteToDance(float timeLength){
            if(_eatCoroutineID != null){
                RemoveFood();
                ExitEatState();
            }
            if(_drinkCoroutineID != null){
                RemoveDrink();
                ExitEatState();
            }
            if(_missionFurniture != null){
                if(_missionFurniture.toolName == FurnitureType.客厅_反馈道具_音乐机.ToString()){
                    AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
                }
            }
            _isInHangingState = false;
            PlayDanceLoop(timeLength);
        }

        #region 球涂码状态
        private Dictionary<PaintEffectType,Color> _paintColor;
        /// <summary>
        /// The collider turns off even for a dragged sprite, which then gets no color change.
        /// Earlier reset and exit timers are cancelled, so repeated hits keep extending the paint.
        /// The color blends in over 0.25 s after delayTimeChange. Example: delay 0.3 calls
        /// ExitPaint at 0.85 s, and the color returns to white 3 s later.
        /// </summary>
        public void SetPaint(PaintEffectType paintEffectType,float delayTimeChange){
            _boxCollider.enabled = false;
            if(_thinkPopWidget!=null){
                _thinkPopWidget.SetBoxCollider(false);
            }
            if(_isDraging){
                return;
            }
            if(_resetColorTimeHandler!=null){
                SGlobal.CurrentScene.Time.Remove(_resetColorTimeHandler);
                _resetColorTimeHandler = null;
            }
            if(_waitTimeToExitPaint!=null){
                SGlobal.CurrentScene.Time.Remove(_waitTimeToExitPaint);
                _waitTimeToExitPaint = null;
            }
            if(_paintColor == null){
                _paintColor = new Dictionary<PaintEffectType, Color>();
            }
            // Colors are cached per paint type the first time each type is used.
            if(!_paintColor.ContainsKey(paintEffectType)){
                _paintColor.Add(paintEffectType,GetColor(paintEffectType));
            }
            ChangeColor(_paintColor[paintEffectType],GetLerp(paintEffectType),0.25f,delayTimeChange);
            _waitTimeToExitPaint = SGlobal.CurrentScene.Time.AddTimeout(_refObj,()=>{
                ExitPaint();
            },0.55f+delayTimeChange);
        }

        /// <summary>
        /// Fixed tint per paint type. The default uses r 0.55, g 0, b 1 with the constructor's
        /// alpha of 1.
        /// </summary>
        private Color GetColor(PaintEffectType effectType){
            switch(effectType){
                case PaintEffectType.蓝:
                    return new Color(0.037f,0.886f,0.886f,1);
                case PaintEffectType.绿:
                    return new Color(0.15f,0.886f,0.035f,1);
                case PaintEffectType.桔红:
                    return new Color(0.886f,0.215f,0f,1);
                default:
                    return new Color(0.55f,0,1);
            }
        }

        /// <summary>
        /// Blend amount passed to ChangeColor, between 0.55 and 0.68 by type.
        /// </summary>
        private float GetLerp(PaintEffectType effectType){
            switch(effectType){
                case PaintEffectType.蓝:
                    return 0.68f;
                case PaintEffectType.绿:
                    return 0.67f;
                case PaintEffectType.桔红:
                    return 0.65f;
                default:
                    return 0.55f;
            }
        }

        private ITimeHandler _resetColorTimeHandler;

        /// <summary>
        /// Re-enables both colliders at once but keeps the tint for 3 s before fading it back to
        /// white over 0.65 s.
        /// </summary>
        private void ExitPaint(){
            if(_thinkPopWidget!=null){
                _thinkPopWidget.SetBoxCollider(true);
            }
            _boxCollider.enabled = true;
            _resetColorTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(_refObj,()=>{
                ChangeColor(Color.white,0,0.65f);
                _resetColorTimeHandler = null;
            },3);
        }
        #endregion

        private ITimeHandler _waitTimeToExitPaint;
        #region 拿扇子制造的风状态
        /// <summary>
        /// Set by SetHangingState and cleared by most interaction entries. It counts as busy in
        /// CheckIsInInteractive.
        /// </summary>
        private bool _isInHangingState;
        /// <summary>
        /// Only a free sprite, not dragged or clicked, can hang. It stops walking without turning
        /// off the nav agent and faces the camera.
        /// </summary>
        public void SetHangingState(){
            if(_isInInteractive || CurrentSpriteState != SpriteState.默认 || _isDraging || _isClicking){
                return;
            }
            _isInInteractive = true;
            _isInHangingState = true;
            StopAllMove(false);
            SetFaceToCamera(false);
        }
        /// <summary>
        /// Acts only if this sprite is hanging, so it cannot restart walking for a sprite held by
        /// another state.
        /// </summary>
        public void ExitHangingState(){
            if(_isInHangingState == false){
                return;
            }
            _isInInteractive = false;
            _isInHangingState = false;
            StartMove();
        }
        #endregion

        #region 更新状态

        /// <summary>
        /// Clears the toilet-wish and hungry effects and stops their shared loop sound; the hungry
        /// case also resets the render queue to 2000. It then loads the idle clip once. If loading
        /// fails or the widget is disposed, it returns without playing. An idle that is already
        /// playing is not restarted.
        /// </summary>
        private void PlayAnimaIdle(float duration = 0.25f) {
            if(_spriteWantToiletEffect != null){
                _spriteWantToiletEffect.SetActive(false);
                if(_effectLoopInfo!=null){
                    _effectLoopInfo.Stop(false, true);
                    _effectLoopInfo = null;
                }
            }
            if(_spriteHungryEffect != null){
                ChangeMaterialRenderQueue(2000);
                _spriteHungryEffect.SetActive(false);
                if(_effectLoopInfo!=null){
                    _effectLoopInfo.Stop(false, true);
                    _effectLoopInfo = null;
                }
            }
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.待机)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_待机.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return;
                }
                _spriteReactionAnimaDic.Add(ReactionType.待机, res.Result);
            }
            if(_reactionAnimancer.IsPlayingClip(_spriteReactionAnimaDic[ReactionType.待机])){
                return;
            }
            _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.待机], duration, FadeMode.FixedSpeed);
        }

        private AnimancerComponent _reactionAnimancer;
        /// <summary>
        /// Shows the toilet-wish effect, starts the loop sound only if none is playing, and pauses
        /// it if the mesh is off camera. It returns the clip's length, or 0 if the clip could not
        /// be loaded.
        /// </summary>
        private float PlayReadyToilet() {
            if(_spriteWantToiletEffect == null){
                _spriteWantToiletEffect = BaseView.FindObject("InteractivePoint/精灵上厕所效果_Holder",transform);
                EffectManager.ShowHolders(_spriteWantToiletEffect.name,_spriteWantToiletEffect);
            }
            _spriteWantToiletEffect.SetActive(true);
            if(_effectLoopInfo == null){
                _effectLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01080.ogg",true);
            }
            if(_isVisible == false){
                _effectLoopInfo.Pause(false);
            }
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_准备上厕所)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_准备上厕所.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return 0;
                }
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_准备上厕所, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_准备上厕所], 0.25f, FadeMode.FixedSpeed).Length;
        }

        private float PlayInToilet() {
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_精灵上厕所)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_精灵上厕所.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return 0;
                }
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_精灵上厕所, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_精灵上厕所], 0.25f, FadeMode.FixedSpeed).Length;
        }

        /// <summary>
        /// Unlike its siblings this loader has no loaded or disposed check before caching the
        /// result.
        /// </summary>
        private float PlayToBig() {
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_变大反馈)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_变大反馈.anim");
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_变大反馈, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_变大反馈], 0.25f, FadeMode.FixedSpeed).Length;
        }

        /// <summary>
        /// Plays the scurry sound and a sex-specific voice sound before the clip. The returned
        /// length lets callers wait for the whole run.
        /// </summary>
        private float PlayLuanCuan() {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01063.ogg");
            if(_sex == 1){
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01064.ogg");
            }else{
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01065.ogg");
            }
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_精灵乱窜)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_精灵乱窜.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return 0;
                }
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_精灵乱窜, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_精灵乱窜], 0.25f, FadeMode.FixedSpeed).Length;
        }

        private float PlayJingXia() {
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_精灵惊吓)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_精灵惊吓.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return 0;
                }
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_精灵惊吓, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_精灵惊吓], 0.25f, FadeMode.FixedSpeed).Length;
        }

        private float PlayChouChu() {
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_精灵抽搐)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_精灵抽搐.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return 0;
                }
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_精灵抽搐, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_精灵抽搐], 0.25f, FadeMode.FixedSpeed).Length;
        }

        private float PlayZhuanQuan() {
            if (!_spriteReactionAnimaDic.ContainsKey(ReactionType.精灵_精灵之家_精灵转圈)) {
                var res = AppCore.Res.Load<AnimationClip>("homelandspritehouse.seg/animation/精灵_精灵之家_精灵转圈.anim");
                if (res.IsLoaded == false || IsDisposed) {
                    return 0;
                }
                _spriteReactionAnimaDic.Add(ReactionType.精灵_精灵之家_精灵转圈, res.Result);
            }
            return _reactionAnimancer.Play(_spriteReactionAnimaDic[ReactionType.精灵_精灵之家_精灵转圈], 0.25f, FadeMode.FixedSpeed).Length;
        }
        #endregion
    
        #region 摄像机相关
        /// <summary>
        /// Runs once per init. It hooks the first SkinnedMeshRenderer under the body animancer so
        /// the loop sound can pause and resume with visibility. With no renderer it logs an error
        /// and registers nothing.
        /// </summary>
        private void InitCameraVisData(){
            if (_hasInit || IsDisposed) {
                return;
            }
            _hasInit = true;
            if (_meshRenderer == null) {
                _meshRenderer = _animancer.transform.GetComponentInChildren<SkinnedMeshRenderer>();
                if (_meshRenderer == null) {
                    XPI.Log.Error(transform.name+" 不存在组件 SkinnedMeshRenderer 检查");
                    return;
                }
            }
            if (_meshRenderer.gameObject == null) {
                return;
            }
            
            _meshRenderer.gameObject.HandleOnBecameVisibleEvent(BecameVisible);
            _meshRenderer.gameObject.HandleOnBecameInvisibleEvent(BecameInvisible);
        }

        /// <summary>
        /// Unhooks only if InitCameraVisData registered, and resets the flag so a later init could
        /// hook again.
        /// </summary>
        private void RemoveCameraVisData(){
            if (_hasInit == false) {
                return;
            }
            _hasInit = false;
            if(_meshRenderer != null){
                _meshRenderer.gameObject.UnHandleOnBecameVisibleEvent(BecameVisible);
                _meshRenderer.gameObject.UnHandleOnBecameInvisibleEvent(BecameInvisible);
            }
        }

        /// <summary>
        /// Play(0f) resumes the shared loop sound when the sprite comes back on camera.
        /// </summary>
        private void BecameVisible() {
            _isVisible = true;
            if(_effectLoopInfo!=null){
                _effectLoopInfo.Play(0f);
            }
        }

        private void BecameInvisible() {
            _isVisible = false;
            if(_effectLoopInfo!=null){
                _effectLoopInfo.Pause(false);
            }
        }
        #endregion

        #region 任务相关
        public void OpenThinkPopClick(){
            SetThinkPopIsCanClick(true);
        }

        /// <summary>
        /// A fridge mission reads the fridge food's name. Any other mission reads the furniture's
        /// tool name. Both use the sprite's sex.
        /// </summary>
        public void ReadMissionVoice(){
            if(_missionFurniture == null){
                return;
            }
            if(_missFridgeToolType == FridgeFoodType.空){
                _houseProxy.ReadSpriteMissionWord(_missionFurniture.toolName,_sex);
            }else{
                _houseProxy.ReadSpriteMissionWord(_missFridgeToolType.ToString(),_sex);
            }
        }
        /// <summary>
        /// 初始化任务精灵的数据
        /// </summary>
        /// <param name="furnitureBaseWidget">交互家具</param>
        /// <param name="toolName">交互道具</param>
        /// <param name="clickCallback">点击回调</param>
        public async void InitMissionData(HlHouseFurnitureBaseWidget furnitureBaseWidget,string toolName,Action<string> clickCallback,FridgeFoodType type = FridgeFoodType.空,Action endCallback = null,bool isInGuide = false){
            if(IsDisposed){
                return;
            }
            _missionFurniture = furnitureBaseWidget;
            _missFridgeToolType = type;
            IRes<GameObject> res = null;
            var tuple = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/道具任务带图浮想框.prefab",Token).AsUniTask().SuppressCancellationThrow();
            var isCancel = tuple.Item1;
            res = tuple.Item2;
            if(IsDisposed || isCancel ||!res.IsLoaded){
                return;
            }
            _thinkPopWidget = AddWidget<HlHouseSpriteThinkPopWidget>(GameObject.Instantiate<GameObject>(res.Result).transform);
            _thinkPopWidget.NormalInit(SpriteId,transform);
            

            if(_missionFurniture == null){
                if(toolName == FurnitureType.厨房_家具_锅.ToString() && AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckToolIsUnLock(HlToolDes.厨房_家具_锅_换皮,true)){
                    await _thinkPopWidget.InitThinkPop(SpriteId,toolName,true,OnClickMissionCallback,isInGuide,_missFridgeToolType).SuppressCancellationThrow();
                    if(IsDisposed){
                        return;
                    }
                }else if(toolName == FurnitureType.厕所_家具_厕所.ToString() && AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckToolIsUnLock(HlToolDes.厕所_家具_厕所_换皮,true)){
                    await _thinkPopWidget.InitThinkPop(SpriteId,toolName,true,OnClickMissionCallback,isInGuide,_missFridgeToolType).SuppressCancellationThrow();
                    if(IsDisposed){
                        return;
                    }
                }else{
                    await _thinkPopWidget.InitThinkPop(SpriteId,toolName,false,OnClickMissionCallback,isInGuide,_missFridgeToolType).SuppressCancellationThrow();
                    if(IsDisposed){
                        return;
                    }
                }
            }else{
                await _thinkPopWidget.InitThinkPop(SpriteId,toolName,_missionFurniture.HasGetChangeTool > 0,OnClickMissionCallback,isInGuide,_missFridgeToolType).SuppressCancellationThrow();
                if(IsDisposed){
                    return;
                }
            }

            _clickMissionCallback = clickCallback;
            endCallback?.Invoke();
            if(_isDraging || _isInInteractive || CurrentSpriteState != SpriteState.默认 || isInGuide){
                _thinkPopWidget.HidePop();
            }else{
                _thinkPopWidget.ShowPop();
                SetToolMissionAnima(toolName);
            }
        }

        /// <summary>
        /// 初始化救精灵任务的浮想框
        /// </summary>
        public async void InitSaveSpriteMissionData(string saveSpriteId,Action<string> clickCallback,Action endCallback = null){
            IRes<GameObject> res = null;
            res = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/救精灵浮想框.prefab",Token);
            if(!res.IsLoaded || IsDisposed){
                return;
            }
            _thinkPopWidget = AddWidget<HlHouseSpriteThinkPopWidget>(GameObject.Instantiate<GameObject>(res.Result).transform);
            _thinkPopWidget.NormalInit(SpriteId,transform);
            await _thinkPopWidget.InitSaveSpriteThinkPop(SpriteId,saveSpriteId,OnClickMissionCallback).SuppressCancellationThrow();
            if(!res.IsLoaded || IsDisposed){
                return;
            }
            _clickMissionCallback = clickCallback;
            endCallback?.Invoke();
            if(_isDraging || _isInInteractive || CurrentSpriteState != SpriteState.默认){
                _thinkPopWidget.HidePop();
            }else{
                _thinkPopWidget.ShowPop();
            }
        }

        /// <summary>
        /// Restores the pop and, for mission sprites, the mission pose. Both happen only when the
        /// sprite is no longer busy.
        /// </summary>
        private void CheckSpriteStateAfterSomething(){
            if(_thinkPopWidget!=null && _isInInteractive == false){
                ShowPop();
            }
            if(IsMissionSprite() && _isInInteractive == false){
                SetToolMissionAnima(_thinkPopWidget.ToolName);
            }
        }

        private Action<string> _clickMissionCallback;
        /// <summary>
        /// Routes pop clicks to the current callback. CompleteMission clears it, so clicks after
        /// completion do nothing.
        /// </summary>
        private void OnClickMissionCallback(string str){
            _clickMissionCallback?.Invoke(str);
        }

        private HlHouseFurnitureBaseWidget _missionFurniture;
        private FridgeFoodType _missFridgeToolType = FridgeFoodType.空;
        //强行移动至一个任务家具位置
        public void ForveMoveSpriteToTargetPos(){
            PlayAnimaIdle();
            StopAllMove(true);
            var pos = _missionFurniture.GetMissionTipPos();
            pos.y = transform.position.y;
            transform.position = pos;
            SetToolMissionAnima(_missionFurniture.toolName,true);
        }

        /// <summary>
        /// Faces the camera and stops walking while keeping the nav agent on. Any name containing
        /// 厨房_冰箱_ counts as the fridge, which has no extra effect. The pot shows the hungry effect
        /// with its loop sound, the toilet plays the toilet-wish pose, and the bed adds nothing.
        /// </summary>
        private void SetToolMissionAnima(string toolName,bool isIgnoreTime = false){
            SetFaceToCamera(isIgnoreTime);
            StopMove(false);
            _navMeshAgent.enabled = true;
            FurnitureType type;
            if(toolName.Contains("厨房_冰箱_")){
                type = FurnitureType.厨房_家具_冰箱;
            }else{
                type = ChineseCharacterUtility.GetEnumByString<FurnitureType>(toolName);
            }
            switch(type){
                case FurnitureType.厨房_家具_锅:
                    if(_spriteHungryEffect == null){
                        _spriteHungryEffect = BaseView.FindObject("InteractivePoint/精灵肚子饿特效_Holder", transform);
                        EffectManager.ShowHolders(_spriteHungryEffect.name,_spriteHungryEffect);
                    }
                    _spriteHungryEffect.SetActive(true);
                    if(_effectLoopInfo == null){
                        _effectLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01084.ogg",true);
                    }
                    if(_isVisible == false){
                        _effectLoopInfo.Pause(false);
                    }
                    break;
                case FurnitureType.厕所_家具_厕所:
                    PlayReadyToilet();
                    break;
                case FurnitureType.卧室_家具_床:
                    break;
            }
        }

        /// <summary>
        /// 检查是不是顺带完成了任务
        /// </summary>
        public void CheckIsFinishToolMission(string toolName,bool isSendInteractive = true){
            if(_thinkPopWidget!=null && _missionFurniture!=null && _missionFurniture.toolName == toolName){
                AppCore.Facade.SendNotification("homelandspritehousecmds_finish_mission",SpriteId);
                if(isSendInteractive){
                    _houseProxy.SendInteractive(toolName,true);
                }
            }else if(isSendInteractive){
                _houseProxy.SendInteractive(toolName,false);
            }
        }

        /// <summary>
        /// Reports the finished furniture task to SharjahEventProxy, then clears the mission fields
        /// and disposes the think pop. After this IsMissionSprite is false and the sprite wanders
        /// normally again.
        /// </summary>
        public void CompleteMission(){
            Debug.Info($"完成任务：{SpriteId}--{_missionFurniture?.toolName}---{_missFridgeToolType}",Color.yellow);
            _clickMissionCallback = null;

            if(_missionFurniture != null){
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskFinish(SharjahEventProxy.SpriteHomeTaskModule.精灵之家,_missionFurniture.toolName);
                _missionFurniture = null;
            }
            _missFridgeToolType = FridgeFoodType.空;
            if(_thinkPopWidget != null){
                _thinkPopWidget.Dispose(true);
                _thinkPopWidget = null;
            }
            PlayAnimaIdle();
        }

        public bool IsMissionSprite(){
            if(_thinkPopWidget!=null && _thinkPopWidget.ToolName.IsNullOrEmpty() == false){
                return true;
            }
            return false;
        }

        public bool IsInSitWithProgress(){
            return CurrentSpriteState == SpriteState.坐着进度条;
        }

        /// <summary>
        /// Point 0.45 right and 0.3 above the think pop.
        /// </summary>
        public Vector3 GetMisstionPopPos(){
            return _thinkPopWidget.transform.position+Vector3.right*0.45f+Vector3.up*0.3f;
        }

        /// <summary>
        /// An off-screen sprite is moved to the nearest valid spot toward the camera, keeping its
        /// original height, before the disappointed loop plays.
        /// </summary>
        public void SetSaveSpritePopState(){
            if(CheckCurrentSpriteIsInCameraVisible(_houseProxy.mainCamera) == false){
                GetNearestPos(_houseProxy.mainCamera.transform.position,_houseProxy.GetSceneSpritePos(transform),100);
                _nextPos.y = _oriPos.y;
                transform.position = _nextPos;
            }
            PlayDisappointedLoop();
        }
        #endregion

        #region 走动
        /// <summary>
        /// The base runs first. Busy sprites and mission sprites do not wander. Any running wander
        /// coroutine is removed and started again, and only in SpriteState.默认.
        /// </summary>
        public override void StartMove(float delayTime = 5f,bool forceMove = false){
            base.StartMove(delayTime,forceMove);
            if(CheckIsInInteractive() == true){
                return;
            }else if(IsMissionSprite()){
                return;
            }
            if(_moveCoroutine != null){
                SGlobal.CurrentScene.Coroutine.Remove(_moveCoroutine);
                _moveCoroutine = null;
            } 
            if(_moveCoroutine == null && CurrentSpriteState == SpriteState.默认){   
                _moveCoroutine = SGlobal.CurrentScene.Coroutine.Add(_refObj,SetNextPos(delayTime,forceMove));
            }
        }

        /// <summary>
        /// Picks a random point at the sprite's height and waits before walking. The wait is 5 s if
        /// the mission furniture is on screen, otherwise delayTime plus 0.1 to 1.5 s. Example:
        /// delayTime 5 gives 5.1 to 6.5 s. Forced moves skip the wait. The loop then keeps picking
        /// new points each time the sprite stalls, until the coroutine is removed.
        /// </summary>
        private IEnumerator SetNextPos(float delayTime,bool forceMove) {
            _navMeshAgent.enabled = true;
            yield return Coro.Wait(0.2f);
            GetRandomLocation();
            _nextPos.y = transform.position.y;
            if(forceMove == false){
                if(CheckCurrentSpriteMissionArea()){
                    yield return Coro.Wait(5f);
                }else{
                    yield return Coro.Wait(delayTime);
                    yield return Coro.Wait(UnityEngine.Random.Range(0.1f,1.5f));
                }
            }
            PlayWalk();
            SetNavMeshAgentIsStop(false);
            _navMeshAgent.SetDestination(_nextPos);
            //走到目的地
            var isCheckPos = true;
            Vector3 currentPos = transform.position;
            float currentTime = 0;
            yield return Coro.Wait(0.2f);
            while (isCheckPos) {
                if(_navMeshAgent.velocity.magnitude <= 0.2f && currentTime >= _resetTime*5){
                    currentTime = 0;
                    StopWalk();
                    SetNavMeshAgentIsStop(true);
                    SetFaceToCamera(false);
                    if(CheckCurrentSpriteMissionArea()){
                        yield return Coro.Wait(5f);
                    }else{
                        // Random.Range with ints excludes the upper bound, so the pause is 2, 3 or
                        // 4 s.
                        yield return Coro.Wait(UnityEngine.Random.Range(2,5));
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
                yield return Coro.Wait(_checkDuration*5);
                if(Vector3.Distance(currentPos,transform.position) < _checkDis){
                    currentTime += _checkDuration*5;
                }else{
                    currentTime = 0;
                }
            }
        }

        /// <summary>
        /// Runs only once until ContinueMove. A ballooned sprite is only flagged. A free sprite
        /// faces the camera, then all movement stops with the nav agent kept on.
        /// </summary>
        public void PauseSpriteMove(){
            if(_isInPauseState){
                return;
            }
            _isInPauseState = true;
            if(IsInBalloon){
                return;
            }
            if(CurrentSpriteState == SpriteState.默认){
                SetFaceToCamera(false);
            }
            StopAllMove(false);
        }
        public void ContinueMove(){
            if(_isInPauseState == false){
                return;
            }
            _isInPauseState = false;
            StartMove();
        }

        #region 跟随
        private ILRSCoroutine.CoroutineID _followMoveCor;
        private bool _isInFollowMoving;
        public bool isIgnoreFollowState;
        /// <summary>
        /// Guide sprites, sprites still initialising, forced movers and opted-out sprites are
        /// skipped. Otherwise walking stops and the follow flag is set even for a mission sprite
        /// already inside the x range limitV2 (x to y), which then stays where it is.
        /// </summary>
        public void SetFollowState(Vector2 limitV2){
            if(IsInGuide || HasInitEnd == false || _isForceMoveToTarget || isIgnoreFollowState){
                return;
            }
            
            StopMove(false);
            _isInFollowMoving = true;
            if(IsMissionSprite() && transform.position.x >= limitV2.x && transform.position.x <= limitV2.y){
                return;
            }
            Debug.Info($"当前选择跟随精灵：{transform.name}");
            _followMoveCor = SGlobal.CurrentScene.Coroutine.Add(_refObj,FollowMoveState(limitV2));
        }

        /// <summary>
        /// Wanders inside the x range. When the sprite stalls off screen, up to 2 retries let it
        /// keep walking. A mission sprite then ends the loop in its mission pose, while any other
        /// sprite pauses 2 to 4 s and picks a new point.
        /// </summary>
        private IEnumerator FollowMoveState(Vector2 limitV2) {
            GetRandomLocationWithLimit(limitV2);
            _nextPos.y = transform.position.y;
            _navMeshAgent.enabled = true;
            yield return Coro.Wait(0.1f);
            PlayAnimaIdle();
            PlayWalk();
            SetNavMeshAgentIsStop(false);
            _navMeshAgent.SetDestination(_nextPos);
            //走到目的地
            var isCheckPos = true;
            yield return Coro.Wait(0.2f);
            Vector3 currentPos = transform.position;
            float currentTime = 0;
            int tryCount = 0;
            while (isCheckPos) {
                if(_navMeshAgent.velocity.magnitude <= 0.2f && currentTime >= _resetTime){
                    if(CheckCurrentSpriteArea() == false  && tryCount<2){
                        Debug.Info($"场景跟随精灵 距离太远 继续走");
                        currentTime = 0f;
                        tryCount++;
                    }else{
                        currentTime = 0;
                        SetNavMeshAgentIsStop(true);
                        if(IsMissionSprite()){
                            isCheckPos = false;
                            StopWalk();
                            SetToolMissionAnima(_thinkPopWidget.ToolName);
                        }else{
                            SetFaceToCamera(false);
                            StopWalk();
                            yield return Coro.Wait(UnityEngine.Random.Range(2,5));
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
                if(Vector3.Distance(currentPos,transform.position) < _checkDis){
                    currentTime += _checkDuration;
                }else{
                    currentTime = 0;
                }
            }
        }

        /// <summary>
        /// Stops the follow coroutine. The sprite is also halted and turned to the camera, but only
        /// when no forced move is driving it.
        /// </summary>
        public void RemoveFollowState(){
            if(_isInFollowMoving){
                if(_isForceMoveToTarget == false){
                    StopWalk();
                    SetFaceToCamera(false);
                    SetNavMeshAgentIsStop(true);
                }
                _isInFollowMoving = false;
                SGlobal.CurrentScene.Coroutine.Remove(_followMoveCor);
                _followMoveCor = null;
            }
        }
        #endregion

        #region 强制移动至目标位置
        /// <summary>
        /// Does nothing if the sprite is already within 0.2 of the mission tip point.
        /// </summary>
        public void SetForceMoveToTargetFurniturePos(){
            if(Vector3.Distance(_missionFurniture.GetMissionTipPos(),transform.position) < 0.2f){
                return;
            }
            SetForceMoveToTarget(_missionFurniture.GetMissionTipPos());
        }

        /// <summary>
        /// Ignored in the guide or in a balloon. The target x is clamped to the right scene limit,
        /// everything else is stopped without facing the camera, and an older forced move is
        /// cancelled before the new one starts.
        /// </summary>
        public void SetForceMoveToTarget(Vector3 targetPos,bool isRightPos = true){
            if(IsInGuide){
                return;
            }  else if(IsInBalloon){
                return;
            }
            if(targetPos.x > _sceneLimit.y){
                targetPos.x = _sceneLimit.y;
            }
            StopAllMove(true,false);
            RemoveForceMoveToTarget(false);
            _isForceMoveToTarget = true;
            _forceMoveToTargetCor = SGlobal.CurrentScene.Coroutine.Add(_refObj,ForceMoveToTargetCor(targetPos,isRightPos));
        }
         /// <summary>
         /// A sprite more than 4.5 units from the camera in x is first teleported into a 1-unit
         /// band just inside that distance. Example: camera x 10 and sprite x 20 move it to x 14.5
         /// to 15.5. With isRightPos false the target becomes a random point within 2 units of it.
         /// </summary>
         private IEnumerator ForceMoveToTargetCor(Vector3 targetPos,bool isRightPos) {
            targetPos.y = transform.position.y;
            if(transform.position.x - _houseProxy.mainCamera.transform.position.x > 4.5f){
                GetRandomLocationWithLimit(new Vector2(_houseProxy.mainCamera.transform.position.x+4.5f,_houseProxy.mainCamera.transform.position.x+5.5f));
                _nextPos.y = transform.position.y;
                transform.position = _nextPos;
            }
            if(_houseProxy.mainCamera.transform.position.x-transform.position.x > 4.5f){
                GetRandomLocationWithLimit(new Vector2(_houseProxy.mainCamera.transform.position.x-5.5f,_houseProxy.mainCamera.transform.position.x-4.5f));
                _nextPos.y = transform.position.y;
                transform.position = _nextPos;
            }
            _navMeshAgent.enabled = true;
            PlayAnimaIdle();
            PlayWalk();
            SetNavMeshAgentIsStop(false);
            if(isRightPos == false){
                GetRandomLocationWithLimit(new Vector2(targetPos.x-2,targetPos.x+2));
                _nextPos.y = targetPos.y;
                targetPos = _nextPos;
            }
            _navMeshAgent.SetDestination(targetPos);
            yield return Coro.Wait(0.2f); 
            if(IsInBalloon){
                yield break;
            }
            var isCheckPos = true;
            Vector3 currentPos = transform.position;
            float currentTime = 0;
            while (isCheckPos) {
                // On arrival the tip effect is hidden only for exact targets. After a 1 s pause
                // the forced flag clears, and the sprite wanders only if it is neither following
                // nor a mission sprite.
                if(_navMeshAgent.velocity.magnitude <= 0.2f && currentTime >= _resetTime){
                    isCheckPos = false;
                    if(isRightPos){
                        _houseProxy.HideTipPosEffect();
                    }
                    StopWalk();
                    SetNavMeshAgentIsStop(true);
                    if(IsMissionSprite()){
                        SetToolMissionAnima(_thinkPopWidget.ToolName);
                    }else{
                        SetFaceToCamera(false);
                    }
                    yield return Coro.Wait(1f); 
                    if(IsInBalloon){
                        yield break;
                    }
                    _isForceMoveToTarget = false;
                    if(_isInFollowMoving || IsMissionSprite()){
                        yield break;
                    }
                    StartMove();
                    yield break;
                }
                currentPos = transform.position;
                yield return Coro.Wait(_checkDuration);
                if(IsInBalloon){
                    yield break;
                }
                if(Vector3.Distance(currentPos,transform.position) < _checkDis){
                    currentTime += _checkDuration;
                }else{
                    currentTime = 0;
                }
            }
        }
        #endregion

        /// <summary>
        /// Stops an active forced move and its coroutine and hides the tip effect. Facing the
        /// camera is applied even when no forced move was running.
        /// </summary>
        public void RemoveForceMoveToTarget(bool isFaceCamera){
            if(_isForceMoveToTarget){
                StopWalk();
                SetNavMeshAgentIsStop(true);
                _isForceMoveToTarget = false;
                SGlobal.CurrentScene.Coroutine.Remove(_forceMoveToTargetCor);
                _forceMoveToTargetCor = null;
                _houseProxy.HideTipPosEffect();
            }
            if(isFaceCamera){
                SetFaceToCamera(false);
            }
        }

        /// <summary>
        /// Releases follow mode, stops the walk coroutine and cancels any forced move, in that
        /// order.
        /// </summary>
        public void StopAllMove(bool isDisEnableNav = true,bool isFaceCamera = true){
            _houseProxy.RemoveCurrentFollowSprite(true,this);
            StopMove(isDisEnableNav);
            RemoveForceMoveToTarget(isFaceCamera);
        }
        #endregion

        /// <summary>
        /// Keys of the reaction clip cache. Each Play helper above uses one key, and the clip file
        /// it loads carries the same name as the enum value.
        /// </summary>
        public enum ReactionType {
            待机 = 0,
            精灵_精灵之家_准备上厕所 = 1,
            精灵_精灵之家_变大反馈 = 2,
            精灵_精灵之家_精灵上厕所 = 3,
            精灵_精灵之家_精灵乱窜 = 4,
            精灵_精灵之家_精灵惊吓 = 5,
            精灵_精灵之家_精灵抽搐 = 6,
            精灵_精灵之家_精灵转圈 = 7,
        }
    }
}
