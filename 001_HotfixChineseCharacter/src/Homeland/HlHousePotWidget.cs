using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 锅
    /// </summary>
    public class HlHousePotWidget : HlHouseFurnitureBaseWidget
    {
        #region 字段

        /// <summary>
        /// Pot model instance parented under the "正常" node. The label, animator, food points, click
        /// effect and ShowNew anchor are all searched under it, so it must be assigned before any
        /// of those lookups.
        /// </summary>
        Transform  _potTrans;

        GameProxy         _gameProxy;

        /// <summary>
        /// Animator on the pot model. It receives the triggers 点击, 煮, 待机 and 生成特殊食物 as the cook
        /// cycle moves through its steps.
        /// </summary>
        Animator          _normalPotAnima;

        /// <summary>
        /// Ingredients first fly here and are parented here, and finished dishes are shown here
        /// before they drop onto the desk.
        /// </summary>
        Transform         _foodOutPoint;
        /// <summary>
        /// Ingredients shrink into this point, and a new dish starts here at zero scale.
        /// </summary>
        Transform         _foodEnterPoint;
        /// <summary>
        /// True from the first ingredient landing until the finished dish has settled on the desk.
        /// Later ingredients that land while it is true join the list without starting a second
        /// cook.
        /// </summary>
        bool              _isStartCook;
        /// <summary>
        /// Pot click zone. PutFoodToPot hides it and the end of ShowFinishFood shows it again, so
        /// the pot cannot be clicked while it is cooking.
        /// </summary>
        GameObject        _clickObj;
        /// <summary>
        /// Set by an accepted ClickDown and cleared 0.533 s later by a timeout. ClickDown ignores
        /// presses inside that window, and ClickUp acts only inside it.
        /// </summary>
        bool              _isClicking;
        GameObject        _cookBook;
        /// <summary>
        /// Mirrors the proxy's opened-book flag at init and is set locally when the book is
        /// clicked. While it is true, CheckBookGuide does nothing.
        /// </summary>
        bool              _hasOpenBook;
        /// <summary>
        /// Read from the proxy only while the book is unopened, and refreshed after each finished
        /// dish in CheckBookGuide.
        /// </summary>
        int               _potCookCount;

        HlHouseProgressWidget    _progressWidget;
        HlHousePotStickWidget    _stickWidget;
        HlHouseCookPushWidget    _cookPushWidget;
        
        
        
        /// <summary>
        /// Finished-food table rows, loaded on the first GetFinishFoodType call and reused after
        /// that.
        /// </summary>
        IReadOnlyList<HlSpriteHouseFinishFood> _allFinishFoodData;

        List<FinishFoodType> _randomFinishFood;
        /// <summary>
        /// Ingredient types in the pot for the current cook. It holds no duplicates because
        /// PutFoodToPot returns before adding a type already present. GenerateFood copies it into
        /// the desk record and then clears it.
        /// </summary>
        List<FridgeFoodType> _tempPotFoodLists;


        /// <summary>
        /// Parents of the two desk stacks. Their child counts are compared against the cap of 30
        /// when a dish is placed.
        /// </summary>
        Transform   _middlePoint;
        Transform   _rightPoint;

        /// <summary>
        /// Desk dish widgets per area in stacking order, bottom first. SetNextPos reads the last
        /// entry to place the next one, so list order and visual order must match.
        /// </summary>
        Dictionary<DeskArea, List<HlHouseDeskToolWidget>>  _potDeskAearToolDics;

        /// <summary>
        /// Outputs of SetDeskBornPoint/SetNextPos: the parent for the next dish and its local
        /// landing position. Callers read them right after the call, before any other placement can
        /// overwrite them.
        /// </summary>
        Transform _nextBornPoint;
        Vector3 _nextFallLocalPos;
        

        /// <summary>
        /// Null until StartCook first runs, and used as the marker that the boil smoke and fire
        /// holders have been bound.
        /// </summary>
        Transform _effectParent;
        /// <summary>
        /// Bound on the first accepted click, then restarted on every click by turning it off and
        /// on.
        /// </summary>
        GameObject _potClickEffect;
      
        /// <summary>
        /// Cook effect holders are bound lazily: smoke and fire in StartCook, special and fail
        /// effects in GetEffectType, and the normal show effect in SetNormalState.
        /// </summary>
        GameObject _boilSmokeEffect;
        GameObject _boilFireEffect;
        GameObject _normalShowEffect;
        GameObject _specialBornEffect;
        GameObject _specialShowEffect;
        GameObject _failShowEffect;

        /// <summary>
        /// Ambient pot loop started in SetNormalState. It is stopped only in OnDispose.
        /// </summary>
        XPI.Aud.IAudioPlaybackInfo _normalLoopInfo;
        /// <summary>
        /// Cooking loop that exists only between StartCook and CompleteCook. It is stopped and
        /// cleared at either end or on dispose.
        /// </summary>
        XPI.Aud.IAudioPlaybackInfo _loopInfo;
        
        /// <summary>
        /// Set when a press hits the stick during the cook guide. It silences the guide voice loop
        /// and lets UpdateCookingProgress hide the drag hint.
        /// </summary>
        bool _isDown;
        /// <summary>
        /// True while the drag hint and rotation arrow for the stick are showing.
        /// </summary>
        bool _isShowGuide;
        
        /// <summary>
        /// Set by PreparePotGuide before food arrives and cleared once the guided dish has settled.
        /// It switches StartCook into guide mode and skips the push panel.
        /// </summary>
        bool _isInGuide;
        public bool IsInGuide => _isInGuide;
        /// <summary>
        /// True while desk dishes are flagged for the feeding drag guide. It is cleared again if no
        /// dish was found.
        /// </summary>
        bool _isInDragFoodGuide;
        public bool IsInDragFoodGuide => _isInDragFoodGuide;
        /// <summary>
        /// True while the cook-book click guide is on screen.
        /// </summary>
        bool _hasShowGuide;
        int _tempCount;
        /// <summary>
        /// Handle of the guide voice loop. The stick guide and the book guide both store into it,
        /// and each removes the loop through it.
        /// </summary>
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _loopGuideVoiceCor;
        /// <summary>
        /// True while UpdateCheckBookGuide is registered as a per-frame handler on the cook book.
        /// </summary>
        bool _isInCheckState;
        
        #endregion

        protected HlHousePotWidget(Transform transform) : base(transform)
        {
        }

        #region 公开方法



        /// <summary>
        /// Whatever compareName the caller passes is replaced with the pot skin key
        /// HlToolDes.厨房_家具_锅_换皮 before the call goes to the base.
        /// </summary>
        public override void SetChangeToolData(List<string> newChangeUnlockTool, List<string> changeUnlockTool,string compareName = "")
        {
            base.SetChangeToolData(newChangeUnlockTool, changeUnlockTool,HlToolDes.厨房_家具_锅_换皮.ToString());
        }
        /// <summary>
        /// Chooses the pot model from the skin state (0 normal, 1 skin, 2 skin just unlocked). State
        /// 2 keeps the normal model under a fixed name and adds the skinned one inactive; ShowNew later destroys the first and
        /// reveals the second. _potTrans must be set before the label lookup below.
        /// </summary>
        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            if (_hasGetChangeTool == 0)
            {
              
                var result = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_正常.prefab", Token);
                if (!IsDisposed)
                {
                    if (result != null)
                    {
                        if (result.IsLoaded)
                        {
                          
                            _potTrans = GameObject.Instantiate(result.Result, BaseView.FindObject("正常", transform).transform).transform;
                            _potTrans.gameObject.SetActive(true);
                          
                        }
                    }
                }
             }
            
            else if (_hasGetChangeTool == 1)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_换皮.prefab", Token);
                if (!IsDisposed)
                {
                    if (result != null)
                    {
                        if (result.IsLoaded)
                        {
                            _potTrans = GameObject.Instantiate(result.Result, BaseView.FindObject("正常", transform).transform).transform;
                            _potTrans.gameObject.SetActive(true);
                        
                        }
                    }
                }
            }
            else if (_hasGetChangeTool == 2)
            {
                var result = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_正常.prefab", Token);
                if (!IsDisposed)
                {
                    if (result != null)
                    {
                        if (result.IsLoaded)
                        {
                            // Renamed so that ShowNew can later find and destroy it by the path
                            // "正常/厨房_家具_锅_正常", since it is parented under the same "正常" node.
                            Transform oldPot = GameObject.Instantiate(result.Result, BaseView.FindObject("正常", transform).transform).transform;
                            oldPot.gameObject.SetActive(true);
                            oldPot.name = "厨房_家具_锅_正常";
                            //再加载换皮后的
                            result = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_换皮.prefab", Token);
                            if (!IsDisposed)
                            {
                                if (result != null)
                                {
                                    if (result.IsLoaded)
                                    {
                                        // The skinned model is not activated here. ShowNew
                                        // activates it after removing the old one.
                                        _potTrans = GameObject.Instantiate(result.Result, BaseView.FindObject("正常", transform).transform).transform;
                                       
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The label sits inside the model, so this lookup must come after _potTrans is
            // assigned in one of the branches above.
            _tag = BaseView.FindObject("汉字@锅_NOani_0/魔法锅_3/魔法锅_1/标签", _potTrans);
            AddTagInteractive();
            // Base init runs after the tag is hooked up, and the state checks below run only if
            // the widget is still alive after this await.
            await base.InitFurniture(newShowUnlockTool, unlockTool);
            if (!IsDisposed)
            {
                // Only an unlocked pot registers for missions and binds its click-zone collider.
                if (!_isLock)
                {
                    HouseProxy.AddToolMissionFurniture(this);
                    _checkBoxCollider = BaseView.FindObject("正常/检测区/厨房_家具_锅点击区块", transform).GetComponent<BoxCollider>();
                }
                // Registers this pot on HouseProxy so that other widgets can reach it.
                HouseProxy.potWidget = this;
                _hasOpenBook = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").HasOpenBook();
                if (!_hasOpenBook)
                {
                    // The cook count is only needed for the book guide, so it is read only while
                    // the book has not been opened.
                    _potCookCount = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetPotCookCount();
                }
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            // Presses are rejected while the furniture is not interactive or while the previous
            // click's 0.533 s window is still open.
            if (!CheckIsCanInteractive()|| _isClicking)
            {
                return;
            }
            base.ClickDown(data);
            
            // The click effect holder is bound once, on first use, and reused after that.
            if (_potClickEffect == null)
            {
                _potClickEffect = BaseView.FindObject("汉字@锅_NOani_0/魔法锅/锅反馈特效_Holder", _potTrans);
                EffectManager.ShowHolders(_potClickEffect.name, _potClickEffect);
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01070.ogg");
            // Turning it off and then on again restarts the effect even if it is still playing
            // from the last click.
            _potClickEffect.SetActive(false);
            _potClickEffect.SetActive(true);
            
            _isClicking = true;
            _normalPotAnima.SetTrigger("点击");
            // Reopens clicking after 0.533 s. ClickUp relies on _isClicking still being true
            // inside this window.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isClicking = false;
            },0.533f);
        }
        
        protected override void ClickUp(PointerEventData data)
        {
            
            // A release counts only when ClickDown accepted the press, so releases after rejected
            // presses are ignored.
            if (!_isClicking)
            {
                return;
            }
            
            base.ClickUp(data);
           
            CheckIsIgnoreClick(data.position);
        }

        protected override void OnDispose()
        {
            // Tears down in order: base first, then the click-zone interactive state, the cooking
            // guide hooks and the book guide hook. Both loop sounds are stopped with null checks
            // because _loopInfo exists only while cooking.
            base.OnDispose();
            RemoveInteractiveState(_clickObj);
            RemoveCookingCheck();
            RemoveBookCheck();
            _normalLoopInfo?.Stop(false,true);
            _normalLoopInfo = null;
            _loopInfo?.Stop(false,true);
            _loopInfo = null;
        }

        /// <summary>
        /// 恢复初始状态
        /// </summary>
        public override async UniTask SetNormalState()
        {
            // The whole binding block runs only when the base reports that normal-state init is
            // needed. _clickObj, the stick, the push panel, the progress widget and the desk
            // dictionary all come from here, and the rest of the class uses them.
            if (IsNeedInitNormal())
            {
                _clickObj = BaseView.FindObject("正常/检测区/厨房_家具_锅点击区块", transform);
                _clickObj.SetActive(true);
                SetInteractiveState(_clickObj);
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                _normalShowEffect = BaseView.FindObject("汉字@锅_NOani_0/食物外点/通用展示效果01_场景层_Holder", _potTrans);
                EffectManager.ShowHolders("通用展示效果01_场景层_Holder", _normalShowEffect);
                _normalPotAnima = BaseView.FindObject("汉字@锅_NOani_0", _potTrans).GetComponent<Animator>();
                _stickWidget = AddWidget<HlHousePotStickWidget>(BaseView.FindObject("汉字@锅_NOani_0/魔法锅_3/魔法锅_1/汉字主版本-精灵之家-厨房-魔法锅勺子", _potTrans).transform);
                // The stick calls UpdateCookingProgress back as it is dragged, which is how
                // stirring advances the cook.
                _stickWidget.InitStick(UpdateCookingProgress);
            
                _foodOutPoint = BaseView.FindObject("汉字@锅_NOani_0/食物外点", _potTrans).transform;
                _foodEnterPoint = BaseView.FindObject("汉字@锅_NOani_0/食物入点", _potTrans).transform;

                _middlePoint = BaseView.FindObject("正常/汉字主版本-精灵之家-厨房-桌子/盘子中节点", transform).transform;
                _rightPoint = BaseView.FindObject("正常/汉字主版本-精灵之家-厨房-桌子/盘子右节点", transform).transform;

                // The ingredient push panel goes on the UI window layer, not under the pot. It and
                // the progress widget are created only if the load succeeds and the widget is
                // still alive.
                var result = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/食材推送面板.prefab", Token);
                if (!IsDisposed)
                {
                    if (result != null)
                    {
                        if (result.IsLoaded)
                        {
                            _cookPushWidget = AddWidget<HlHouseCookPushWidget>(GameObject.Instantiate(result.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                            _cookPushWidget.InitPushData();
                            _progressWidget = AddWidget<HlHouseProgressWidget>(BaseView.FindObject("正常/进度条", transform).transform);
                            // When the push panel hides, the progress display resumes. This pairs
                            // with PauseHide in PutFoodToPot.
                            _cookPushWidget.SetHideCallback(() =>
                            {
                                _progressWidget.ContinueShow();
                            });
                        }
                    }
                }
                
        
                _tempPotFoodLists = new List<FridgeFoodType>();
               
            
                // Only the middle and right areas get lists. Any other DeskArea is treated as
                // absent by ContainsKey checks, and saved records that name it are deleted in the
                // loop below.
                _potDeskAearToolDics = new Dictionary<DeskArea, List<HlHouseDeskToolWidget>>()
                {
                    { DeskArea.中间区域, new List<HlHouseDeskToolWidget>() },
                    { DeskArea.右边区域, new List<HlHouseDeskToolWidget>() }
                };
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                List<HouseDeskFoodData> deskData = _gameProxy.HlGetTargetDeskToolDatas(toolName);
                XPI.Log.Info($"桌上菜读取数据!!!!!toolName:{toolName}:{deskData.Count}");

                // 处理特殊情况 优化前 切换场景时可能正在炒菜 || 进行。重进场景时 桌上的锅菜还在 但是没炒菜的状态 导致走不了喂食引导了
                if (deskData.Count == 0 && !_gameProxy.HlHasFeedGuide() && _gameProxy.HlHasPutFridgeGuide())
                {
                    XPI.Log.Info("因为某些操作 导致喂食引导时 桌上没有食物了", Color.green);
                    FinishFoodType finishFood = FinishFoodType.西瓜果冻;
                    HouseDeskFoodData data = new HouseDeskFoodData(finishFood.ToString(), HlToolDes.厨房_家具_锅.ToString(), DeskArea.中间区域, null);
                    deskData.Add(data);
                }
                // Each saved record is checked in turn: an unknown area or an unrecognised food
                // name deletes it from storage and skips it, and the rest are rebuilt on the desk.
                for (int i = 0; i < deskData.Count; i++)
                {
                    // 容错 如果存的area不对 说明存在记录问题
                    if (!_potDeskAearToolDics.ContainsKey(deskData[i].deskArea))
                    {
                        _gameProxy.HlRemoveDeskTool(deskData[i]);
                        XPI.Log.Info($"deskArea不匹配 删除错误数据 成品菜数据{deskData[i].foodName} ,{deskData[i].belongTo}, {deskData[i].putTime} , {deskData[i].deskArea}",Color.green);
                        continue;
                    }
                    // 糊掉的不能给生成食物了  包括老version 和新version 肯定存不下来了 比如有新version的时候
                    // 有数据 已经改名字的权限 为成品菜的废弃可能性 糊掉的在上线前就有 这里表现为没有成品菜资源
                    if (!HouseProxy.CheckIsRightFinishFood(deskData[i].foodName))
                    {
                        _gameProxy.HlRemoveDeskTool(deskData[i]);
                        XPI.Log.Info($"foodName不匹配  删除错误数据 成品菜数据{deskData[i].foodName} ,{deskData[i].belongTo}, {deskData[i].putTime} , {deskData[i].deskArea}",Color.green);
                        continue;
                    }
                    
                    // Awaited one by one because GenerateFoodFromData places each dish on top of
                    // the last widget already in its area. The loop stops as soon as the widget is
                    // disposed.
                    await GenerateFoodFromData(deskData[i]);
                    if (IsDisposed)
                    {
                        break;
                    }
                }
                // Ambient loop sound placed on the 3D sound node, with full 3D blend and
                // logarithmic rolloff between distances 3.5 and 5.8.
                _normalLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01001.ogg", new XPI.Aud.PlayOptions() {Loop = true,SpacialSettings = new XPI.Aud.SpatialSettings() {  Target = BaseView.FindObject("正常/3D音效节点",transform).transform ,SpatialBlend = 1f,RollOffMode = AudioRolloffMode.Logarithmic,MinDistance = 3.5f,MaxDistance = 5.8f}});
                _cookBook = BaseView.FindObject("正常/汉字主版本-精灵之家-厨房-桌子/食物书节点", transform);
                _cookBook.OnClick(OnClickCookBook);
            }
            // The base normal-state step runs after the pot's own setup, whether or not that setup
            // was needed.
            await base.SetNormalState();
        }

        public CookPushFoodData GetCookFoodData()
        {
            // Passes through to the push panel, which holds the current push data.
            return _cookPushWidget.GetCookPushFoodData();
        }
      
        public void ShowBook()
        {
            _cookBook.SetActive(true);
        }

        public void OnClickCookBook()
        {
            // Clicks do nothing when the pot is not interactive or a click mask is open. Otherwise
            // the book counts as opened locally, and the show-book notification is sent.
            if (_isCanInteractive)
            {
                if (HouseProxy.hasOpenClickMask)
                {
                    return;
                }
                if (!_hasOpenBook)
                {
                    _hasOpenBook = true;
                }
                AppCore.Facade.SendNotification("homelandspritehousecmds_show_cook_book");
            }
        }


        /// <summary>
        /// Flies a dropped ingredient into the pot in two tweens, each lasting a third or a half of
        /// the distance in seconds and capped at 0.45 s. For example, 0.6 units to the out point
        /// takes 0.3 s, while 2 units is capped at 0.45 s. SetNormalState must have run, since
        /// _clickObj and the widgets come from there.
        /// </summary>
        public void PutFoodToPot(FridgeFoodType foodType,Transform foodTrans)
        {
           _clickObj.SetActive(false); //放食物阶段不能点
           foodTrans.SetParent(_foodOutPoint);
           Vector3 target = _foodOutPoint.position;
           float time = Vector3.Distance(foodTrans.position, target) / 2;
           if (time > 0.45f)
           {
               time = 0.45f;
           }
           // SetLink ties both tweens to the ingredient object, so they die with it.
           foodTrans.DOMove(target, time, false).OnComplete(() =>
           {  
                target = _foodEnterPoint.position;
                time = Vector3.Distance(foodTrans.position, target) / 3;
                if (time > 0.45f)
                {
                    time = 0.45f;
                }
                foodTrans.DOScale(0.4f, time).SetLink(foodTrans.gameObject);
                foodTrans.DOMove(target, time, false).OnComplete(() =>
                {
                    // Only the first arrival of a cook starts cooking and unlocks the stick. Later
                    // arrivals join the ingredient list.
                    if (!_isStartCook)
                    {
                        _isStartCook = true; 
                        _stickWidget.SetIsCanDrag(true);
                        StartCook();
                    }
                    
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01006.ogg");
                    
                    // The ingredient is hidden at once by zero scale but destroyed only after 2 s.
                    foodTrans.localScale= Vector3.zero;
                    GameObject.Destroy(foodTrans.gameObject,2f);
                    // A type already in the pot is consumed visually but not added again, so every
                    // type appears once in the list.
                    if (_tempPotFoodLists.Contains(foodType))
                    {
                        XPI.Log.Info($"锅内已经有食物：{foodType}");
                        return;
                    }

                    // Outside the guide, the first ingredient opens the push panel and pauses the
                    // progress display's hiding when the panel shows. Later ingredients update the
                    // panel, and the progress display resumes if the update returns false.
                    if (!_isInGuide)
                    {
                        if (_tempPotFoodLists.Count == 0)
                        {
                            if (_cookPushWidget.ShowPanel(foodType.ToString()))
                            {
                                _progressWidget.PauseHide();
                            }
                        }
                        else
                        {
                            if (!_cookPushWidget.UpdatePanel(foodType.ToString()))
                            {
                                _progressWidget.ContinueShow();
                            }
                        }
                    }
                             
                          
                    // Added after the panel logic, so the Count == 0 test above means this is the
                    // first ingredient of the cook.
                    _tempPotFoodLists.Add(foodType);
                }).SetLink(foodTrans.gameObject);
                
           }).SetLink(foodTrans.gameObject);
        }

        /// <summary>
        /// Starts the cook: binds the boil effects on first use, starts the cooking loop sound,
        /// reports the interaction to HouseProxy, plays the boil animation and starts the progress
        /// bar with CompleteCook as its completion callback.
        /// </summary>
        void StartCook()
        {
            if (_effectParent == null)
            {
                _effectParent = BaseView.FindObject("正常/Effect", transform).transform;
                _boilSmokeEffect = BaseView.FindObject("正常/Effect/锅煮东西特效_Holder", transform);
                EffectManager.ShowHolders("锅煮东西特效_Holder", _boilSmokeEffect);
                _boilFireEffect = BaseView.FindObject("正常/Effect/灶火燃烧特效_Holder", transform);
                EffectManager.ShowHolders("灶火燃烧特效_Holder", _boilFireEffect);
            }

            _loopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01005.ogg", new XPI.Aud.PlayOptions() {Loop = true,SpacialSettings = new XPI.Aud.SpatialSettings() {  Target = BaseView.FindObject("正常/3D音效节点",transform).transform ,SpatialBlend = 1f,RollOffMode = AudioRolloffMode.Logarithmic,MinDistance = 3.5f,MaxDistance = 5.8f}});
            // The second argument to SendInteractive is whether a current mission targets the pot
            // furniture type.
            if (HouseProxy.CheckTargetMissionTypeSprite(FurnitureType.厨房_家具_锅.ToString()))
            {
                HouseProxy.SendInteractive(toolName,true);
            }
            else
            {
                HouseProxy.SendInteractive(toolName,false);
            }

            _boilSmokeEffect.SetActive(true);
            _boilFireEffect.SetActive(true);
            _normalPotAnima.SetTrigger("煮");
            // In guide mode the cooking loop drops to volume 0.2 and the stick-drag guide starts.
            if (_isInGuide)
            {
                _loopInfo.Volume = 0.2f;
                StartCookGuide();
            }

            _progressWidget.StartProgressWithSlow(CompleteCook, 2f,0, 0.1f,1f);
        }

        /// <summary>
        /// Must be called before the first ingredient lands, because StartCook reads _isInGuide
        /// only at that moment.
        /// </summary>
        public void PreparePotGuide()
        {
            _isInGuide = true;
            _stickWidget.SetIsInGuide();
        }

        /// <summary>
        /// Shows the drag hint, checks input every frame to re-show it, and loops the guide voice
        /// until RemoveCookingCheck stops the loop.
        /// </summary>
        void StartCookGuide()
        {
            ShowDragGuide();
            gameObject.HandleUpdateEvent(CookingCheckUpdate);
            _loopGuideVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopGuideVoiceCor("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01185.ogg"));
        }

        /// <summary>
        /// The hint is anchored 0.2 down and 0.2 right of the stick in world space, mapped through
        /// the main camera to the screen and then to UI-camera world space. The drag runs from 100
        /// left to 100 right of that point.
        /// </summary>
        void ShowDragGuide()
        {
            _isShowGuide = true;
            Vector3 referPos = _stickWidget.transform.position + Vector3.down*0.2f + Vector3.right*0.2f;
            referPos = HouseProxy.mainCamera.WorldToScreenPoint(referPos);
            referPos =  AppCore.UI.UICamera.ScreenToWorldPoint(referPos);
            
            Vector3 startPos = referPos + Vector3.left*100;
            Vector3 endPos = referPos + Vector3.right*100;
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", new object[]{startPos,endPos,1f,false});
            BaseView.FindObject("正常/旋转箭头", transform).SetActive(true);
            _stickWidget.SetIsCanInteractive(true);
        }
        
        /// <summary>
        /// Undoes StartCookGuide, and only when in guide mode. The hide notification is skipped
        /// once disposed, and the update hook and arrow are touched only while the game object
        /// still exists.
        /// </summary>
        void RemoveCookingCheck()
        {
            if (!_isInGuide)
            {
                return;
            }
            _isShowGuide = false;
            SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            if (!IsDisposed)
            {
                AppCore.Facade.SendNotification("appcmd_hide_guide");
            }
            if (gameObject!=null)
            {
                gameObject.UnHandleUpdateEvent(CookingCheckUpdate);
                BaseView.FindObject("正常/旋转箭头", transform).SetActive(false);
            }
        }

        /// <summary>
        /// On a press, every collider under the pointer is raycast from the main camera, and any
        /// hit named like the stick marks _isDown. On a release after such a press, the drag hint
        /// comes back while the guide is still on.
        /// </summary>
        private void CookingCheckUpdate()
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                RaycastHit[] hits = Physics.RaycastAll(HouseProxy.mainCamera.ScreenPointToRay(Input.mousePosition));

                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].transform.name == "汉字主版本-精灵之家-厨房-魔法锅勺子")
                    {
                        _isDown = true;
                        break;
                    }
                }
            }

            if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                if (_isDown)
                {
                    if (_isInGuide)
                    {
                        _isDown = false;
                        ShowDragGuide();
                    }
                }
            }
        }

        /// <summary>
        /// Stick callback. The first stir after a guided press hides the arrow and drag hint. Every
        /// stir resumes and advances the progress display and hides the push panel.
        /// </summary>
        void UpdateCookingProgress()
        {
            if (_isDown && _isShowGuide)
            {
                BaseView.FindObject("正常/旋转箭头", transform).SetActive(false);
                AppCore.Facade.SendNotification("appcmd_hide_guide");
                _isShowGuide = false;
            }

            _progressWidget.ContinueShow();
            _progressWidget.UpdateProgress();
            _cookPushWidget.HidePanel(false);
        }

        /// <summary>
        /// Progress completion. It ends the guide hooks, marks the pot state busy until
        /// ShowFinishFood clears it, stops the boil effects and loop sound, locks the stick and
        /// idles the animation, and then spawns the chosen dish.
        /// </summary>
        void CompleteCook(int index)
        {
            RemoveCookingCheck();
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").UpdatePotState(true);
            _boilSmokeEffect.SetActive(false);
            _boilFireEffect.SetActive(false);
            _loopInfo.Stop(false,true);

            _loopInfo = null;
            _stickWidget.SetIsCanDrag(false);
            _stickWidget.ForceStopInteractive();
            _normalPotAnima.SetTrigger("待机");
            GenerateFood(GetFinishFoodType());
        }
        
        

        public Vector3 GetEnterPos()
        {
            return _foodEnterPoint.position;
        }
        
        /// <summary>
        /// Picks the dish by priority: a table recipe that exactly matches the pot, then festival
        /// items, then a lone 面粉, 芝士 or 黄油 (burnt food), then ingredient category. The starting
        /// value 糊掉的食物 is what is returned if no later step sets one.
        /// </summary>
        FinishFoodType GetFinishFoodType()
        {
            FinishFoodType finishType  = FinishFoodType.糊掉的食物;
            bool isGrantFood = false;
            if (_allFinishFoodData==null)
            {
                _allFinishFoodData = Hotfix.Table.Finder.All<HlSpriteHouseFinishFood>();
            }
            //特殊组合食物 优先级第一
            for (int i = 0; i < _allFinishFoodData.Count; i++)
            {
                // Rows whose ingredient field is "空" are skipped. The first matching row wins, and
                // its ID string is turned into the enum.
                if (_allFinishFoodData[i].FoodIngredients != "空" && CheckIsThisFood(_allFinishFoodData[i].FoodIngredients))
                {
                    isGrantFood = true;
                    finishType = ChineseCharacterUtility.GetEnumByString<FinishFoodType>(_allFinishFoodData[i].ID);
                    break;
                }
            }
            // 端午组合  优先级第二
            if (!isGrantFood)
            {
                // A single festival item maps to its own dish. Several items go through the loop
                // below: any festival item gives 粽子拼盘 if every item is festival, or 大杂烩 if mixed.
                // With no festival item, nothing is granted here.
                if (_tempPotFoodLists.Count == 1)
                {
                    FridgeFoodType foodType = _tempPotFoodLists[0];
                    switch (foodType)
                    {
                        case FridgeFoodType.厨房_冰箱_端午限定_冰淇淋粽子:
                            finishType = FinishFoodType.冰淇淋粽子;
                            isGrantFood = true;
                            break;
                        case FridgeFoodType.厨房_冰箱_端午限定_牛肉粽子:
                            finishType = FinishFoodType.牛肉粽子;
                            isGrantFood = true;
                            break;
                        case FridgeFoodType.厨房_冰箱_端午限定_豆沙粽子:
                            finishType = FinishFoodType.豆沙粽子;
                            isGrantFood = true;
                            break;
                        case FridgeFoodType.厨房_冰箱_端午限定_辣椒粽子:
                            finishType = FinishFoodType.辣椒粽子;
                            isGrantFood = true;
                            break;
                    }
                }
                else
                {
                    // Stops scanning as soon as both kinds have been seen, since the outcome
                    // cannot change after that.
                    bool hasTenWuGrant = false;
                    bool hasOtherFood = false;
                    for (int i = 0; i < _tempPotFoodLists.Count; i++)
                    {
                        FridgeFoodType foodType = _tempPotFoodLists[i];
                        if (foodType.ToString().Contains("端午限定"))
                        {
                            hasTenWuGrant = true;
                        }
                        else
                        {
                            hasOtherFood = true;
                        }
                        if (hasTenWuGrant&&hasOtherFood)
                        {
                            break;
                        }
                    }

                    if (hasTenWuGrant)
                    {
                        isGrantFood = true;
                        if (hasOtherFood)
                        {
                            finishType = FinishFoodType.大杂烩;
                        }
                        else
                        {
                            finishType = FinishFoodType.粽子拼盘;
                        }
                    }
                }
            }
            
            // 比较特殊的情况 有数据调整 调整的仅仅是 面粉 黄油  芝士一样 但是放进去后有无效果 都一样
            if (!isGrantFood)
            {
                // Runs only when no recipe or festival rule applied. A single 面粉, 芝士 or 黄油 returns
                // burnt food right away and skips the category checks.
                if (_tempPotFoodLists.Count == 1)
                {
                    if (_tempPotFoodLists.Contains(FridgeFoodType.厨房_冰箱_面粉) ||
                        _tempPotFoodLists.Contains(FridgeFoodType.厨房_冰箱_芝士) ||
                        _tempPotFoodLists.Contains(FridgeFoodType.厨房_冰箱_黄油)
                       )
                    {
                        finishType = FinishFoodType.糊掉的食物;
                        return finishType;
                    }
                }
            }
            
            // 类型组合
            if (!isGrantFood)
            {
                // Checked in order: all vegetables, then all meat, then all fruit (a 彩色菠萝 in the
                // mix upgrades 水果沙拉 to 豪华水果沙拉). Anything else is a coin flip, because
                // Random.Range(0,2) yields 0 or 1, so 大乱炖 and 大杂烩 are equally likely.
                if (CheckIsAllVegetable())
                {
                    finishType = FinishFoodType.蔬菜大杂烩;
                }
                else if(CheckIsAllMeat())
                {
                    finishType = FinishFoodType.肉肉大乱炖;
                }
                else if (CheckIsAllFruit())
                {
                    if (_tempPotFoodLists.Contains(FridgeFoodType.厨房_冰箱_彩色菠萝))
                    {
                        finishType = FinishFoodType.豪华水果沙拉;
                    }
                    else
                    {
                        finishType = FinishFoodType.水果沙拉;
                    }
                }
                else
                {
                    if (UnityEngine.Random.Range(0,2)==0)
                    {
                        finishType = FinishFoodType.大乱炖;
                    }
                    else
                    {
                        finishType = FinishFoodType.大杂烩;
                    }

                }
            }

            return finishType;
        }

        bool CheckIsThisFood(string foodIngredients)
        {
            // Exact set match between the '|'-separated ingredients and the pot. For "A|B", a pot
            // holding [B, A] matches, while [A] fails the length test and [A, C] fails the lookup.
            // Because the pot list has no duplicates, equal length plus containment means the same
            // set.
            string[] ingredients = foodIngredients.Split("|").ToArray();
            bool hasThis = false;
            if (ingredients.Length != _tempPotFoodLists.Count)
            {
                return false;
            }
            for (int i = 0; i < _tempPotFoodLists.Count; i++)
            {
                hasThis = false;
                for (int j = 0; j < ingredients.Length; j++)
                {
                    if (ingredients[j] == _tempPotFoodLists[i].ToString())
                    {
                        hasThis = true;
                        break;
                    }
                }

                if (!hasThis)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Vegetables here are 西红柿, 辣椒, 土豆 and 蘑菇, and the first other item ends the scan. An empty
        /// list passes, like the meat and fruit checks below.
        /// </summary>
        bool CheckIsAllVegetable()
        {
            bool isAllVegetable = true;
            for (int i = 0; i < _tempPotFoodLists.Count; i++)
            {
                if (!(_tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_西红柿 || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_辣椒
                                                                               || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_土豆 ||
                                                                               _tempPotFoodLists[i] == FridgeFoodType.厨房_树_蘑菇))
                {
                    isAllVegetable = false;
                    break;
                }
            }
            return isAllVegetable;
        }

        bool CheckIsAllMeat()
        {
            bool isAllMeat = true;
            for (int i = 0; i < _tempPotFoodLists.Count; i++)
            {
                if (!(_tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_牛肉 || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_鱼
                                                                            || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_火鸡 || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_虾
                    ))
                {
                    isAllMeat = false;
                    break;
                }
            }
            return isAllMeat;
        }

        bool CheckIsAllFruit()
        {
            bool isAllFruit = true;
            for (int i = 0; i < _tempPotFoodLists.Count; i++)
            {
                if (!(_tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_彩色菠萝 || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_苹果
                                                                              || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_蓝莓 || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_草莓
                                                                              || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_西瓜 || _tempPotFoodLists[i] == FridgeFoodType.厨房_冰箱_哈密瓜))
                {
                    isAllFruit = false;
                    XPI.Log.Info("不是全部水果 跳出");
                    break;
                }
            }
            return isAllFruit;
        }

        /// <summary>
        /// Records the dish with the game proxy, locks dragging of desk dishes during the reveal,
        /// then loads the dish prefab. It stops silently if the widget is disposed or the load
        /// fails.
        /// </summary>
        async void GenerateFood(FinishFoodType finishFood)
        {
            _gameProxy.AddFinishedFood(finishFood.ToString());
            SetFoodIsCanDrag(false);
            
            var result = await AppCore.Res.LoadAsync<GameObject>(
                $"homelandspritehouse.seg/prefab/厨房/成品菜/{finishFood}.prefab", Token);
            if (IsDisposed)
            {
                return;
            }

            if (result == null || !result.IsLoaded)
            {
                return;
            }

            // Chooses the area and the landing position before the record is built, since the
            // record stores the area.
            DeskArea deskArea = SetDeskBornPoint(finishFood.ToString());
            // The ingredient array is copied here, before the list is cleared below, so the stored
            // record keeps this cook's ingredients.
            HouseDeskFoodData data = new HouseDeskFoodData(finishFood.ToString(),toolName,deskArea, _tempPotFoodLists.ToArray());
            _gameProxy.HlAddDeskTool(data);
                      
            FinishFoodEffectType finishEffecType = GetEffectType(finishFood);
            XPI.Log.Info($"初始化成品菜数据：{data.foodName} finishEffecType：{finishEffecType}, putTime：{data.putTime} , deskArea：{data.deskArea}");
            Transform foodTrans = GameObject.Instantiate(result.Result, _nextBornPoint).transform;
            
            // The new widget is appended, so its index is Count - 1. Desk dragging is locked from
            // the top of this method until ShowFinishFood ends, which keeps that index valid for
            // the coroutine.
            _potDeskAearToolDics[deskArea].Add(AddWidget<HlHouseDeskToolWidget>(foodTrans).InitToolData(data));
            _potDeskAearToolDics[deskArea][_potDeskAearToolDics[deskArea].Count - 1].SetCallback(BeginDragCallback, EndDragCallback);
            _potDeskAearToolDics[deskArea][_potDeskAearToolDics[deskArea].Count - 1].SetToolFallPos(_nextFallLocalPos, false);
            
            // Layer 4 is kept while the dish is revealed. ShowFinishFood sets it back to 0 when
            // the dish lands.
            foodTrans.ChangeLayer(4);
            foodTrans.position = _foodEnterPoint.position;
            foodTrans.localScale = Vector3.zero;
            
           _tempPotFoodLists.Clear();
            // Hands the rest of the reveal to a scene coroutine, passing the area and the index of
            // the widget just added.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,ShowFinishFood(finishFood,finishEffecType,foodTrans,deskArea,_potDeskAearToolDics[deskArea].Count-1));
        }

        /// <summary>
        /// Reveals a dish in three phases: a presentation at the out point chosen by effect type, a
        /// curved drop to _nextFallLocalPos, and then unlocking. Each phase is chained by polling a
        /// flag set from tween callbacks.
        /// </summary>
        IEnumerator ShowFinishFood(FinishFoodType finishFood,FinishFoodEffectType foodEffectType,Transform food,DeskArea deskArea,int foodIndex)
        {
            bool isMoveing = true;
            float foodNameLength = 0f;
            // Special dishes play the special animation, the born effect after 0.23 s and the
            // sound 0.07 s later. They then grow to 1.5 while moving to the out point, and the
            // subtitle appears at (-0.2, 0.4) from it when the move ends.
            if (foodEffectType ==FinishFoodEffectType.特殊)
            {
                _normalPotAnima.SetTrigger("生成特殊食物");
                yield return Coro.Wait(0.23f);
                _specialBornEffect.SetActive(true);
                yield return Coro.Wait(0.07f);
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01008.ogg");
                string finishFoodName = finishFood.ToString();
                var length = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadHouseFinishFoodName(finishFoodName);
                string subtitleName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").FinishFoodGetVoiceContent(finishFoodName);
                food.DOScale(1.5f, 0.25f).SetLink(food.gameObject);
                food.DOMove(_foodOutPoint.position, 0.25f, false).OnComplete(() =>
                {
                    AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", new object[]{subtitleName,_foodOutPoint.position + new Vector3(-0.2f, 0.4f,0),false,true,length});
                    isMoveing = false;
                }).SetLink(food.gameObject);
                while (isMoveing)
                {
                    yield return null;
                }
                _specialShowEffect.SetActive(true);
                // The show phase waits for the longer of foodNameLength and 2 s.
                if (foodNameLength>2)
                {
                    yield return Coro.Wait(foodNameLength);
                }
                else
                {
                    yield return Coro.Wait(2);
                }
            }
            else
            {
                Vector3 movePos = _foodOutPoint.position;
                // Burnt food restarts the fail effect, grows only to scale 1 and plays its own
                // sound. Other dishes grow to 1.5.
                if (foodEffectType == FinishFoodEffectType.垃圾)
                {
                    _failShowEffect.SetActive(false);
                    _failShowEffect.SetActive(true);

                    if (_failShowEffect.layer != 4)
                    {
                        _failShowEffect.transform.ChangeLayer(4);
                    }
                    food.DOScale(1f, 0.25f).SetLink(food.gameObject);
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01009.ogg");
                }
                else
                {
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01007.ogg");
                    food.DOScale(1.5f, 0.25f).SetLink(food.gameObject);
                }
                Vector3 subtitlePos = Vector3.zero;
                // Bowl dishes stop 0.1 lower, and their subtitle sits 0.42 above that point, where
                // other dishes use 0.3. For example, an out point at y 1.0 gives a bowl subtitle
                // at y 1.32 and a plate subtitle at y 1.3.
                if (foodEffectType == FinishFoodEffectType.普通带碗)
                {
                    movePos.y -= 0.1f;
                    subtitlePos = movePos + new Vector3(-0.2f, 0.42f,0);
                }
                else
                {
                    subtitlePos = movePos + new Vector3(-0.2f, 0.3f,0);
                }
          
                food.DOMove(movePos, 0.25f, false).OnComplete(() =>
                {
                    if (foodEffectType!=FinishFoodEffectType.垃圾)
                    {
                        string finishFoodName = finishFood.ToString();
                        var length = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadHouseFinishFoodName(finishFoodName);
                        string subtitleName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").FinishFoodGetVoiceContent(finishFoodName);
                        AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", new object[] {subtitleName, subtitlePos, false, true,length});
                    }
                    isMoveing = false;
                }).SetLink(food.gameObject);
                while (isMoveing)
                {
                    yield return null;
                }

                // Burnt food shows no subtitle and waits at least 1.5 s. Other dishes move the
                // normal show effect to a plate or bowl pose and wait at least 0.5 s.
                if (foodEffectType == FinishFoodEffectType.垃圾)
                {
                    if (foodNameLength>1.5)
                    {
                        yield return Coro.Wait(foodNameLength);
                    }
                    else
                    {
                        yield return Coro.Wait(1.5f);
                    }
                }
                else
                {
                    
                    if (foodEffectType == FinishFoodEffectType.普通带盘)
                    {
                         _normalShowEffect.transform.localPosition = new Vector3(0,-0.02f,-0.25f);
                         _normalShowEffect.transform.localEulerAngles = new Vector3(-8,0,0);
                    }
                    else
                    {
                         _normalShowEffect.transform.localPosition = new Vector3(0.03f,0.12f,-0.6f);
                         _normalShowEffect.transform.localEulerAngles = Vector3.zero;
                         
                    }
                    _normalShowEffect.SetActive(true);
                    _normalShowEffect.SetActive(true);
                    if (_normalShowEffect.layer != 4)
                    {
                        _normalShowEffect.transform.ChangeLayer(4);
                    }
                    if (foodNameLength > 0.5f)
                    {
                        yield return Coro.Wait(foodNameLength);
                    }
                    else
                    {
                        yield return Coro.Wait(0.5f);
                    }
                }
              
            }
            
            //食物出现反馈
            if (foodEffectType ==FinishFoodEffectType.特殊)
            {
                   _specialBornEffect.SetActive(false);
                   _specialShowEffect.SetActive(false);
            }
            else if (foodEffectType != FinishFoodEffectType.垃圾)
            {
                _normalShowEffect.SetActive(false);
            }

            // The dish shrinks back to scale 1 while it moves to its desk slot in 0.3 s, and the
            // coroutine waits for the move's completion callback.
            isMoveing = true;
            food.DOScale(1f, 0.3f).SetLink(food.gameObject);
            CurveMover.Move(food.gameObject,_nextFallLocalPos,0.3f,()=>
            {
                isMoveing = false;
            },0.5f,Ease.Linear);
            while (isMoveing)
            {
                yield return null;
            }
            // Once the dish has landed, the pot accepts clicks and new ingredients again, all desk
            // dishes can be dragged, the pot state is cleared, and a guided cook ends its guide.
            food.ChangeLayer(0);
            _potDeskAearToolDics[deskArea][foodIndex].SetIsCanDrag(true);
            _isStartCook = false;
           AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").UpdatePotState(false);
            _clickObj.SetActive(true);
            SetFoodIsCanDrag(true);
            if (_isInGuide)
            {
                _isInGuide = false;
                _stickWidget.CompleteGuide();
            }
            
            // Every finished dish may start the cook-book guide check.
            CheckBookGuide();
        }
        
       
        /// <summary>
        /// Maps a dish to its reveal style, with 普通带盘 for unlisted dishes. It also binds the
        /// special or fail effect holders on first need, so it must run before ShowFinishFood, as
        /// it does in GenerateFood.
        /// </summary>
        FinishFoodEffectType GetEffectType(FinishFoodType finishFood)
        {
            switch (finishFood)
            {
                case FinishFoodType.油焖大虾:
                case FinishFoodType.牛奶布丁:
                case FinishFoodType.煎蛋:
                case FinishFoodType.烤鸡:
                case FinishFoodType.烤辣椒:
                case FinishFoodType.牛排:
                case FinishFoodType.薯片:
                case FinishFoodType.糖拌西红柿:
                case FinishFoodType.蘑古力:
                case FinishFoodType.好多鱼:
                case FinishFoodType.彩色菠萝派:
                case FinishFoodType.西瓜果冻:
                case FinishFoodType.西红柿炒蛋:
                case FinishFoodType.豪华水果沙拉:
                    return FinishFoodEffectType.普通带盘;
                case FinishFoodType.小蛋糕:
                case FinishFoodType.汉堡:
                case FinishFoodType.芝士虾:
                case FinishFoodType.芝士牛肉饼:
                case FinishFoodType.蛋挞:
                case FinishFoodType.哈密瓜奶油蛋糕:
                case FinishFoodType.草莓蛋糕:
                case FinishFoodType.蓝莓饼干:
                case FinishFoodType.麻辣烫:
                case FinishFoodType.苹果派:
                    if (_specialBornEffect == null)
                    {
                        _specialBornEffect = BaseView.FindObject("正常/Effect/特殊食物生成特效_Holder",transform);
                        EffectManager.ShowHolders("特殊食物生成特效_Holder", _specialBornEffect);
                        _specialShowEffect = BaseView.FindObject("正常/Effect/特殊食物展示特效_Holder",transform);
                        EffectManager.ShowHolders("特殊食物展示特效_Holder", _specialShowEffect);
                    }
                    return FinishFoodEffectType.特殊;
                case FinishFoodType.糊掉的食物:
                    if (_failShowEffect == null)
                    {
                        _failShowEffect = BaseView.FindObject("正常/Effect/失败食物展示特效_Holder", transform);
                        EffectManager.ShowHolders("失败食物展示特效_Holder", _failShowEffect);
                    }
                    return FinishFoodEffectType.垃圾;
                case FinishFoodType.奶香丸子汤:
                case FinishFoodType.水果沙拉:
                case FinishFoodType.炖苹果:
                case FinishFoodType.肉肉大乱炖:
                case FinishFoodType.蔬菜大杂烩:
                case FinishFoodType.大乱炖:
                case FinishFoodType.大杂烩:
                case FinishFoodType.冰淇淋粽子:
                case FinishFoodType.牛肉粽子:
                case FinishFoodType.豆沙粽子:
                case FinishFoodType.辣椒粽子:
                case FinishFoodType.粽子拼盘:
                    return FinishFoodEffectType.普通带碗;
                default:
                    return FinishFoodEffectType.普通带盘;
            }
        }
        /// <summary>
        /// Rebuilds one saved dish directly in its saved area, with no load balancing or cap, and
        /// makes it draggable at once. It stops silently if disposed or if the prefab fails to
        /// load.
        /// </summary>
        async UniTask GenerateFoodFromData(HouseDeskFoodData data)
        {
            
            
            var result = await AppCore.Res.LoadAsync<GameObject>(
                $"homelandspritehouse.seg/prefab/厨房/成品菜/{data.foodName}.prefab", Token);
           
            
            if (IsDisposed)
            {
                return;
            }
            
            if (result == null || !result.IsLoaded)
            {
                return;
            }
            
            XPI.Log.Info($"数据读取 初始化成品菜数据{data.foodName} ,{data.belongTo}, {data.putTime} , {data.deskArea}");
            // Only the two known areas reach this call, because SetNormalState filters the others
            // out first.
            switch (data.deskArea)
            {
                case DeskArea.中间区域:
                     _nextBornPoint = _middlePoint;
                    break;
                case DeskArea.右边区域:
                     _nextBornPoint = _rightPoint;
                    break;
            }
            Transform foodTrans = GameObject.Instantiate(result.Result, _nextBornPoint).transform;
            // Called before the Add below, so the landing position stacks on the dishes already in
            // the area, not on this one.
            SetNextPos(data.deskArea,data.foodName);
            _potDeskAearToolDics[data.deskArea].Add(AddWidget<HlHouseDeskToolWidget>(foodTrans).InitToolData(data));
            _potDeskAearToolDics[data.deskArea][_potDeskAearToolDics[data.deskArea].Count - 1].SetCallback(BeginDragCallback, EndDragCallback);
            _potDeskAearToolDics[data.deskArea][_potDeskAearToolDics[data.deskArea].Count - 1].SetToolFallPos(_nextFallLocalPos, false);
            _potDeskAearToolDics[data.deskArea][_potDeskAearToolDics[data.deskArea].Count - 1].SetIsCanDrag(true);
            
        }

        /// <summary>
        /// A drag begins. The dragged dish's widget is found by data reference, handed to
        /// HouseProxy, deleted from storage and from the area list, and the dishes above it close
        /// the gap.
        /// </summary>
        void BeginDragCallback(HouseDeskFoodData data)
        {
            // 1000 is past any list end, so if the data is not found, SetAotoMoveNextPos moves
            // nothing.
            int targetIndex = 1000;

            bool isDragWan = false;
            for (int i = 0; i < _potDeskAearToolDics[data.deskArea].Count; i++)
            {
                if (_potDeskAearToolDics[data.deskArea][i].Data == data)
                {
                    targetIndex = i;
                    HouseProxy.AddDeskToolInBeginDrag(_potDeskAearToolDics[data.deskArea][targetIndex]);
                    if (HouseProxy.CheckFoodIsContainWan(_potDeskAearToolDics[data.deskArea][targetIndex].Data.foodName))
                    {
                        isDragWan = true;
                    }

                    _gameProxy.HlRemoveDeskTool(_potDeskAearToolDics[data.deskArea][targetIndex].Data); // 托上状态也不要
                    _potDeskAearToolDics[data.deskArea].RemoveAt(targetIndex);
                    break;
                }
                
            }
            SetAotoMoveNextPos(data,targetIndex,isDragWan);
        }

        /// <summary>
        /// Lowers every dish from the removed index upward by one offset, taken from the first dish
        /// shifted. For example, with [plate 0, bowl 0.05, plate 0.25] and the bowl dragged, the
        /// top plate lands at index 1 with a plate below it, so 0.2 is subtracted and it rests at
        /// 0.05, the spot SetNextPos would give a plate on a plate.
        /// </summary>
        void SetAotoMoveNextPos(HouseDeskFoodData data,int targetIndex,bool isDragWan)
        {
            Vector3 localPos = Vector3.zero;
            List<HlHouseDeskToolWidget> toolWidgets = _potDeskAearToolDics[data.deskArea];
            int toolCount = toolWidgets.Count;
            
            // 偏移对齐值
            float tempValue = 0;
            for (int i = targetIndex; i < toolCount; i++)
            {
                localPos = toolWidgets[i].ToolLocalPos;
                
                //托变深盘的
                if (isDragWan)
                {
                    // Dragged bowl: 0.1 if the shifted dish is a bowl or sits on a bowl, otherwise
                    // 0.2.
                    if (tempValue == 0)
                    {
                        if (HouseProxy.CheckFoodIsContainWan(toolWidgets[i].Data.foodName))
                        {
                            tempValue = 0.1f;
                        }
                        else
                        {
                            if (i - 1 >= 0)
                            {
                                if (HouseProxy.CheckFoodIsContainWan(toolWidgets[i - 1].Data.foodName))
                                {
                                    tempValue = 0.1f;
                                }
                                else
                                {
                                    tempValue = 0.2f;
                                }
                            }
                            else
                            {
                                tempValue = 0.2f;
                            }
                        }
                    }

                    localPos.y -= tempValue;
                }
                else // 托变浅盘 或者 正常
                {
                    // Dragged non-bowl: 0.15 when the shifted dish and the one below it are both
                    // bowls, otherwise 0.05.
                    if (tempValue == 0)
                    {
                        if (i - 1 >= 0)
                        {
                            if (HouseProxy.CheckFoodIsContainWan(toolWidgets[i].Data.foodName)&&HouseProxy.CheckFoodIsContainWan(toolWidgets[i-1].Data.foodName))
                            {
                                tempValue = 0.15f;
                            }
                            else
                            {
                                tempValue = 0.05f;
                            }
                        }
                        else
                        {
                            tempValue = 0.05f;
                        }
                    }

                    localPos.y -= tempValue;
                }
                
                toolWidgets[i].SetToolFallPos(localPos,true);
            }
        }

        /// <summary>
        /// Ends a drag from the desk. On success the widget is disposed. Otherwise it returns to
        /// the stack nearest where it was dropped, gets a new record under this pot, and is saved
        /// and animated back.
        /// </summary>
        void EndDragCallback(bool isSuccess, HouseDeskFoodData data)
        {
            HlHouseDeskToolWidget toolWidget = HouseProxy.RevertDeskToolInEndDrag(data);
            if (toolWidget == null)
            {
                XPI.Log.Error("EndDragCallback 报空了 检查锅");
            }
            if (isSuccess)
            {
                toolWidget.Dispose();
            }
            else
            {
                // The area and landing position are computed before the widget joins the area
                // list, so it stacks on top of the existing dishes.
                DeskArea deskArea = SetDeskBornPoint(toolWidget);
                toolWidget.transform.SetParent(_nextBornPoint);
                toolWidget.ResetTool();
                toolWidget.CloseBoxCollider();
                toolWidget.Data.ResetData(toolName,deskArea);
                //添加 重设置回调
                toolWidget.SetCallback(BeginDragCallback,EndDragCallback);
                _potDeskAearToolDics[toolWidget.Data.deskArea].Add(toolWidget);
                _gameProxy.HlAddDeskTool(toolWidget.Data);
                toolWidget.DragEndMoveBack(_nextFallLocalPos);
            }
        }

        /// <summary>
        /// 喂食引导拖食物回锅中
        /// </summary>
        /// <param name="data"></param>
        public void ExchangeFoodToPot(HouseDeskFoodData data)
        {
            // Same return path as a failed drop, without the success branch. The dish always goes
            // back onto this pot's desk.
            HlHouseDeskToolWidget toolWidget = HouseProxy.RevertDeskToolInEndDrag(data);
            DeskArea deskArea = SetDeskBornPoint(toolWidget);
            toolWidget.transform.SetParent(_nextBornPoint);
            toolWidget.ResetTool();
            toolWidget.CloseBoxCollider();
            toolWidget.Data.ResetData(toolName,deskArea);
            //添加 重设置回调
            toolWidget.SetCallback(BeginDragCallback,EndDragCallback);
            _potDeskAearToolDics[toolWidget.Data.deskArea].Add(toolWidget);
            _gameProxy.HlAddDeskTool(toolWidget.Data);
            toolWidget.DragEndMoveBack(_nextFallLocalPos);
        }
        
        /// <summary>
        /// Picks the area holding fewer dishes, with ties going to the middle: middle 3 and right 3
        /// give the middle, while middle 4 and right 3 give the right. When both points are full,
        /// the chosen area's last child, its widget and its saved record are removed first.
        /// </summary>
        DeskArea SetDeskBornPoint(string toolName)
        {
            DeskArea deskArea;
            if (_potDeskAearToolDics[DeskArea.中间区域].Count <= _potDeskAearToolDics[DeskArea.右边区域].Count)
            {
                _nextBornPoint = _middlePoint; 
                deskArea = DeskArea.中间区域;
            }
            else
            {
                _nextBornPoint = _rightPoint;
                deskArea = DeskArea.右边区域;
            }

            if (!CheckBornCount())
            {
                GameObject.Destroy(_nextBornPoint.GetChild(_nextBornPoint.childCount-1).gameObject);
                List<HlHouseDeskToolWidget> widgets = _potDeskAearToolDics[deskArea];
                _gameProxy.HlRemoveDeskTool(widgets[widgets.Count-1].Data);
                widgets.RemoveAt(widgets.Count-1);
            }
            SetNextPos(deskArea,toolName);
            return deskArea;
        }
        
        
       /// <summary>
       /// True while at least one of the two points has fewer than 30 children.
       /// </summary>
       public bool CheckBornCount()
       {
           if (_rightPoint.childCount < 30 || _middlePoint.childCount < 30)
           {
               return true;
           }
           return false;
       }
        
        /// <summary>
        /// Picks the stack whose x is nearest the dropped widget, with ties going to the middle.
        /// For example, x 1.2 against middle 1.0 and right 1.6 gives distances 0.2 and 0.4, so the
        /// middle. A middle point with 30 or more children sends it right, and a full right sends
        /// it to the middle.
        /// </summary>
        DeskArea SetDeskBornPoint(HlHouseDeskToolWidget toolWidget)
        {
            DeskArea deskArea = toolWidget.Data.deskArea;
            _nextBornPoint = toolWidget.transform.parent;
            float tempWidgetPointX = toolWidget.transform.position.x;
            float right = Mathf.Abs(tempWidgetPointX - _rightPoint.position.x);
            if (Mathf.Abs(tempWidgetPointX - _middlePoint.position.x) <= right)
            {
                if (_middlePoint.childCount < 30)
                {
                    deskArea = DeskArea.中间区域;
                    _nextBornPoint = _middlePoint;
                }
                else
                {
                    deskArea = DeskArea.右边区域;
                    _nextBornPoint = _rightPoint;
                }
            }
            else if (_rightPoint.childCount < 30) //右边不满 则直接放
            {
                deskArea = DeskArea.右边区域;
                _nextBornPoint = _rightPoint;
            }
            else
            {
                deskArea = DeskArea.中间区域;
                _nextBornPoint = _middlePoint;
            }
            
            SetNextPos(deskArea,toolWidget.Data.foodName);
            return deskArea;
        }
        
        /// <summary>
        /// Landing position for the next dish: zero on an empty stack, otherwise the top dish's
        /// local position raised by 0.1 for a bowl on a bowl, 0.2 for a non-bowl on a bowl, or 0.05
        /// on a non-bowl. For example: plate at 0, then plate at 0.05, then bowl at 0.1, then bowl
        /// at 0.2.
        /// </summary>
        void SetNextPos(DeskArea deskArea, string currentPutFoodName)
        {
            List<HlHouseDeskToolWidget> toolWidgets = _potDeskAearToolDics[deskArea];
            int toolCount = toolWidgets.Count;
            if (toolCount == 0)
            {
                _nextFallLocalPos = Vector3.zero;
            }
            else
            {
                // 设置的位置不对 导致 整个系统出了问题 磁吸什么的 不该选择初始位置  
                // bug原因：3层碗 拖食物到锅里 然后再从锅内拿出碗 这时只显示食物区域 食物的位置为 bengin  即（0,0,0）所以设置了这个位置
                _nextFallLocalPos = toolWidgets[toolCount - 1].ToolLocalPos;
                if (HouseProxy.CheckFoodIsContainWan(toolWidgets[toolCount - 1].Data.foodName))
                {
                    if (HouseProxy.CheckFoodIsContainWan(currentPutFoodName))
                    {
                        _nextFallLocalPos.y += 0.1f;// 实际容量 0.25f
                    }
                    else
                    {
                        _nextFallLocalPos.y += 0.2f;
                    }
                }
                else
                {
                    _nextFallLocalPos.y += 0.05f;// 实际容量 0.15f
                }
                
            }
        }

        /// <summary>
        /// Interactivity also spreads to every desk dish and to the stick, which is null until
        /// SetNormalState has run.
        /// </summary>
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            SetFoodIsCanInteractive(isCanInteractive);
            if (_stickWidget != null)
            {
                _stickWidget.SetIsCanInteractive(isCanInteractive);
            }
        }

        void SetFoodIsCanDrag(bool isCan)
        {
            if (_potDeskAearToolDics != null)
            {
                // Walks DeskArea values by number from 左边区域 to 右边区域, and areas without a list are
                // skipped. The same walk is used in the methods below.
                for (DeskArea tempDeskArea = DeskArea.左边区域; tempDeskArea <= DeskArea.右边区域; tempDeskArea++)
                {
                    if (_potDeskAearToolDics.ContainsKey(tempDeskArea))
                    {
                        for (int i = 0; i < _potDeskAearToolDics[tempDeskArea].Count; i++)
                        {
                            _potDeskAearToolDics[tempDeskArea][i].SetIsCanDrag(isCan);
                        }
                    }
                }
            }
        }
        
        void SetFoodIsCanInteractive(bool isCan)
        {
            if (_potDeskAearToolDics != null)
            {
                for (DeskArea tempDeskArea = DeskArea.左边区域; tempDeskArea <= DeskArea.右边区域; tempDeskArea++)
                {
                    if (_potDeskAearToolDics.ContainsKey(tempDeskArea))
                    {
                        for (int i = 0; i < _potDeskAearToolDics[tempDeskArea].Count; i++)
                        {
                            _potDeskAearToolDics[tempDeskArea][i].SetIsCanInteractive(isCan);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Puts every desk dish into the feeding drag guide and returns the position of the last
        /// one visited. Vector3.zero means no dish was found, and the guide flag is cleared again
        /// in that case.
        /// </summary>
        public Vector3 StartDragFoodGuide()
        {
            _isInDragFoodGuide = true;
            Vector3 targetPos = Vector3.zero;
            if (_potDeskAearToolDics != null)
            {
                for (DeskArea tempDeskArea = DeskArea.左边区域; tempDeskArea <= DeskArea.右边区域; tempDeskArea++)
                {
                    if (_potDeskAearToolDics.ContainsKey(tempDeskArea))
                    {
                        for (int i = 0; i < _potDeskAearToolDics[tempDeskArea].Count; i++)
                        {
                            targetPos = _potDeskAearToolDics[tempDeskArea][i].transform.position;
                            _potDeskAearToolDics[tempDeskArea][i].SetIsCanDrag(true);
                            _potDeskAearToolDics[tempDeskArea][i].SetGuideState(true);
                            _potDeskAearToolDics[tempDeskArea][i].SetIsCanInteractive(true);
                        }
                    }
                }
            }
            XPI.Log.Info($"寻找到目标对象：{targetPos}");
            if (targetPos == Vector3.zero)
            {
                _isInDragFoodGuide = false;
            }
            return targetPos;
        }

        /// <summary>
        /// Takes dishes out of the drag guide and makes them non-interactive, but leaves them
        /// draggable.
        /// </summary>
        public void CompleteDragFoodGuide()
        {
            _isInDragFoodGuide = false;
            if (_potDeskAearToolDics != null)
            {
                for (DeskArea tempDeskArea = DeskArea.左边区域; tempDeskArea <= DeskArea.右边区域; tempDeskArea++)
                {
                    if (_potDeskAearToolDics.ContainsKey(tempDeskArea))
                    {
                        for (int i = 0; i < _potDeskAearToolDics[tempDeskArea].Count; i++)
                        {
                            _potDeskAearToolDics[tempDeskArea][i].SetGuideState(false);
                            _potDeskAearToolDics[tempDeskArea][i].SetIsCanInteractive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the optional first voice and waits its length plus 0.2 s. It then repeats forever:
        /// play the loop voice and wait its length unless the stick is held, then wait 5 s. A 3 s
        /// clip with the stick never held recurs every 8 s. It ends only through Coroutine.Remove
        /// on the stored handle.
        /// </summary>
        IEnumerator LoopGuideVoiceCor(string loopVoiceKey,string firstVoiceKey = null)
        {
            if (firstVoiceKey != null)
            {
                yield return Coro.Wait(Audio.Voice.Play(firstVoiceKey).Length + 0.2f);
            }
            bool isLoop = true;

            while (isLoop)
            {
                if (!_isDown)
                {
                    yield return Coro.Wait(Audio.Voice.Play(loopVoiceKey).Length);
                }
                yield return Coro.Wait(5f);
            }
        }

        /// <summary>
        /// Runs after each dish. It stays idle once the book has been opened or while a check is
        /// running, and otherwise registers the per-frame guide check when the refreshed cook count
        /// is 10 or more.
        /// </summary>
        void CheckBookGuide()
        {
            if (_hasOpenBook || _isInCheckState)
            {
                return;
            }
            _potCookCount = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").RefleshPotCookCount();
            if (_potCookCount>=10)
            {
                _isInCheckState = true;
                _cookBook.HandleUpdateEvent(UpdateCheckBookGuide);
            }
        }

        /// <summary>
        /// While the guide shows, it resends the click-hint position every frame, 0.3 above the
        /// book and mapped to UI space, so the hint follows camera moves. With the camera at x 0.75
        /// or less, it shows the guide when no finger is down and hides it on touch.
        /// </summary>
        void UpdateCheckBookGuide()
        {
            if (XPI.Sys.Info.IsEditor)
            {
                UpdateCheckInEditor();
                return;
            }
            
            if (_hasShowGuide)
            {
                Vector3 worldPos = HouseProxy.mainCamera.WorldToScreenPoint(_cookBook.transform.position + Vector3.up * 0.3f);
                worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(worldPos);
                AppCore.Facade.SendNotification("appcmd_show_click_guide", new object[]{ worldPos});
            }
            
            if (HouseProxy.mainCamera.transform.position.x <= 0.75f)
            {
                if (!_hasShowGuide && Input.touchCount == 0)
                {
                    ShowBookGuide();
                }

                if (_hasShowGuide && Input.touchCount > 0)
                {
                    HideBookGuide();
                }
            }
        }
        
        /// <summary>
        /// Mouse version of the device check. It shows the guide only while no button is held and
        /// the camera is in range, and any left press hides it wherever the camera is.
        /// </summary>
        void UpdateCheckInEditor()
        {
            if (_hasShowGuide)
            {
                Vector3 worldPos = HouseProxy.mainCamera.WorldToScreenPoint(_cookBook.transform.position + Vector3.up * 0.3f);
                worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(worldPos);
                AppCore.Facade.SendNotification("appcmd_show_click_guide", new object[]{ worldPos});
            }
            
            if (HouseProxy.mainCamera.transform.position.x <= 0.75f)
            {
                if (!_hasShowGuide && !Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
                {
                    ShowBookGuide();
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                if (_hasShowGuide)
                {
                    HideBookGuide();
                }
            }
        }

        /// <summary>
        /// Shows the guide window, the click hint over the book and the looping book voice, once
        /// until HideBookGuide runs.
        /// </summary>
        void ShowBookGuide()
        {
            if (_hasShowGuide)
            {
                return;
            }
            _hasShowGuide = true;
            AppCore.UI.Show(Main.UIs.WndGuide);
            Vector3 worldPos = HouseProxy.mainCamera.WorldToScreenPoint(_cookBook.transform.position + Vector3.up * 0.3f);
            worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(worldPos);
            AppCore.Facade.SendNotification("appcmd_show_click_guide", new object[]{ worldPos});
            _loopGuideVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopGuideVoiceCor("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01225.ogg"));

        }

        /// <summary>
        /// Unregisters the per-frame check first, so the guide will not reappear until
        /// CheckBookGuide registers it again after another dish.
        /// </summary>
        void HideBookGuide()
        {
            RemoveBookCheck();
            if (!_hasShowGuide)
            {
                return;
            }
            _hasShowGuide = false;
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");
            SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
        }

        void RemoveBookCheck()
        {
            if (!_isInCheckState)
            {
                return;
            }
            _isInCheckState = false;
            _cookBook.UnHandleUpdateEvent(UpdateCheckBookGuide);
        }
        
        /// <summary>
        /// Plays the new-item effect 0.5 below the pot model. After 0.1 s it destroys the old model
        /// kept by InitFurniture state 2, shows the skinned model and enters the new state.
        /// </summary>
        public override float ShowNew()
        {
            ShowNewEffect(
                BaseView.FindObject("汉字@锅_NOani_0",_potTrans).transform.position + Vector3.down*0.5f,2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                GameObject changeSkin = BaseView.FindObject("正常/厨房_家具_锅_正常",transform);
                changeSkin.SetActive(false);
                GameObject.Destroy(changeSkin);
                _potTrans.gameObject.SetActive(true);
                SetNewState();
            },0.1f);
            return 0.6f;
        }
        #endregion
    }
}
