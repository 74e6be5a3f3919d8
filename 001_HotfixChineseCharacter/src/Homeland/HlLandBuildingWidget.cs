/*
 * Runs one building on the homeland main land map. It shows either the damaged (locked) model or
 * the repaired (unlocked) model, turns taps into scale feedback, spends flowers to unlock, and
 * plays fire, extinguish, rain and sun effects. InitFinder caches child objects by index, and then
 * InitBuilding must run to set the lock state and hook pointer and pause events onto a click
 * detector and the flower tag bar. A tap is split between ClickDown and ClickUp. ClickUp then runs
 * the unlock flow, a per-building "cannot unlock" reaction, or a CLICK_TO_BUILDING notification.
 * Most effects on the rest of the game go out as facade notifications or proxy calls.
 */
using App.Main;
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using static ILRuntime.Redstone.UGUIProxies.GlobalEventSystem;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandBuildingWidget : BaseWidget
    {
        public HlBuildingType buildingType; // 建筑类型
        private bool _isLock; //是否锁着
        /// <summary>
        /// Set by an accepted ClickDown and cleared by ClickUp or by a pause. ClickUp does nothing
        /// unless it is set, so a click only counts after a press that passed the checks.
        /// </summary>
        private bool _isDown; 
        /// <summary>
        /// Set to true only in ClickUp's unlock path and never cleared here. It is read through
        /// IsAutoEnter.
        /// </summary>
        private bool _isAutoEnter; //解锁之后是否自动进入
        private GameObject _interactiveGameobject; // 交互物体
        /// <summary>
        /// These handle objects are kept so the same instances can be passed to UnHandleUGUIEvent
        /// on dispose or when the detector is switched.
        /// </summary>
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickDownData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickUpData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _floawerBarClickDownData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _floawerBarclickUpData;
        /// <summary>
        /// Starts false, so taps are ignored until SetIsCanClick(true), SetGuideState or
        /// ResetBuildingUnlockState turns clicks on.
        /// </summary>
        private bool _isCanClick;
        public HLFlowerTagBaseWight flowerTagBaseWight; //花瓣TagBar
        /// <summary>
        /// Captured from the animator in InitBuilding so SetUnlockState can put it back and restart
        /// the normal state machine.
        /// </summary>
        private RuntimeAnimatorController _unlockController;
        private HlMainLandProxy _mainLandProxy;
        private HomelandProxy _homelandProxy;
        private Transform _spriteFallPoint;
        /// <summary>
        /// Created on first use in ChangeRainingBuildingMaterial and reused for both the fade-in
        /// and the fade-out of the rain material.
        /// </summary>
        private MaterialPropertyBlock _materialPropertyBlock;
        /// <summary>
        /// Once SetGuideState sets this, a paid unlock calls _guideClickCallback instead of
        /// recording the unlock in GameProxy.
        /// </summary>
        private bool _isGuide;
        private Action<HlBuildingType> _guideClickCallback; // 引导时回调函数
        private Transform _lockBuilding;
        private Transform _unlockBuilding;
        private GameObject _architecturBuriningEffect;
        private GameObject _unlockBuildingEffect;
        private Animator _animator;
        private Renderer _lockBuildingRenderer;
        private Renderer _unlockBuildingRenderer;
        private Renderer _rainingBuildingRenderer;
        public bool IsAutoEnter => _isAutoEnter;

        #region 销毁
        /// <summary>
        /// Removes exactly the handlers that InitBuilding or ResetBuildingUnlockState registered,
        /// matching them by the stored handle objects.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_interactiveGameobject != null)
            {
                _interactiveGameobject.UnHandleUGUIEvent(_clickDownData);
                _interactiveGameobject.UnHandleUGUIEvent(_clickUpData);
                _interactiveGameobject.UnHandleApplicationPauseEvent(OnApplicationPause);
            }
            if (flowerTagBaseWight != null)
            {
                flowerTagBaseWight.gameObject.UnHandleUGUIEvent(_floawerBarClickDownData);
                flowerTagBaseWight.gameObject.UnHandleUGUIEvent(_floawerBarclickUpData);
            }
        }
        #endregion

        #region 初始化
        /// <summary>
        /// Needs InitFinder to have run first, because it uses _animator, _lockBuilding and
        /// _unlockBuilding. Only the model that matches isLock is activated here, and the click
        /// detector is taken from that model's subtree.
        /// </summary>
        public void InitBuilding(HlBuildingType type, bool isLock)
        {
            _mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy");
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            buildingType = type;
            _isLock = isLock;
            _spriteFallPoint = FindObject("精灵落点", this.transform).transform;
            // The controller is stored before anything else can change it, so SetUnlockState can
            // reassign it later.
            _unlockController = _animator.runtimeAnimatorController;
            // 建筑TagBar初始化
            var tagBarObj = FindObject("损坏建筑/汉字主版本-小红花", _lockBuilding.transform).transform;
            flowerTagBaseWight = this.AddWidget<HLFlowerTagBaseWight>(tagBarObj);
            flowerTagBaseWight.InitFlowerBar(tagBarObj, tagBarObj.GetChild(0).GetComponent<TMPro.TMP_Text>(), AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetBuildingPrice(buildingType));
            flowerTagBaseWight.targetName = buildingType.ToString();

            if (_isLock)
            {
                _lockBuilding.gameObject.SetActive(true);
                _interactiveGameobject = FindObject("未解锁/点击检测", this.transform);
                _interactiveGameobject.name = "未解锁区";
                // The flower tag bar gets its own down and click handlers that call the same
                // ClickDown and ClickUp, so tapping the price tag acts like tapping the building.
                _floawerBarClickDownData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerDown, data => ClickDown(data));
                _floawerBarclickUpData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerClick, data => ClickUp(data));
                flowerTagBaseWight.gameObject.HandleUGUIEvent(_floawerBarClickDownData);
                flowerTagBaseWight.gameObject.HandleUGUIEvent(_floawerBarclickUpData);

                // If the player holds fewer flowers than the price, _BlendRange is set to 1 on the
                // tag bar's MeshRenderer through a property block. This is done once here and is
                // not re-checked when the flower count changes.
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetFlowerCount() < flowerTagBaseWight.price)
                {
                    XPI.Log.Info("小红花不足解锁 直接变灰");
                    var mpb = new MaterialPropertyBlock();
                    mpb.SetFloat("_BlendRange", 1);
                    tagBarObj.GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
                }
            }
            else
            {
                _unlockBuilding.gameObject.SetActive(true);
                _interactiveGameobject = FindObject("已解锁/点击检测", this.transform);
            }
            // In both branches the handlers go onto whichever detector was chosen above. The
            // unlocked detector keeps its original name, while the locked one is renamed.
            _clickDownData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerDown, data => ClickDown(data));
            _clickUpData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.OnPointerClick, data => ClickUp(data));
            _interactiveGameobject.HandleUGUIEvent(_clickDownData);
            _interactiveGameobject.HandleUGUIEvent(_clickUpData);
            _interactiveGameobject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// Moves the stored handlers from the current detector onto the unlocked model's detector.
        /// It reuses the same handle objects, so OnDispose can still remove them, and it re-enables
        /// clicks.
        /// </summary>
        public void ResetBuildingUnlockState() 
        {
            if (_interactiveGameobject != null)
            {
                _interactiveGameobject.UnHandleUGUIEvent(_clickDownData);
                _interactiveGameobject.UnHandleUGUIEvent(_clickUpData);
                _interactiveGameobject.UnHandleApplicationPauseEvent(OnApplicationPause);
            }
            _interactiveGameobject = FindObject("已解锁/点击检测", this.transform);
            _interactiveGameobject.HandleUGUIEvent(_clickDownData);
            _interactiveGameobject.HandleUGUIEvent(_clickUpData);
            _interactiveGameobject.HandleApplicationPauseEvent(OnApplicationPause);
            SetIsCanClick(true);
        }

        #endregion


        public void SetPutSprite(Transform spriteTrans)
        {
            spriteTrans.position = _spriteFallPoint.position;
        }

        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        /// <summary>
        /// The tag bar is shown only while the building is still locked. The default scale passed
        /// through is 1.55.
        /// </summary>
        public void ShowFlowerCost(float scale = 1.55f) // 建筑小红花展示
        {
            if (_isLock)
            {
                flowerTagBaseWight.ShowFlowerBar(scale);
            }
        }
        /// <summary>
        /// Like ShowFlowerCost, this does nothing once _isLock is false, so after a paid unlock the
        /// tag bar is left as it is.
        /// </summary>
        public void HideFlowerCost() // 建筑小红花隐藏
        {
            if (_isLock)
            {
                flowerTagBaseWight.HideFlowerBarWithScale();
            }
        }


        // 点击事件
        private void ClickDown(PointerEventData data)
        {
            // The press is ignored while clicks are off or while the main land proxy reports this
            // building as downloading, and _isDown then stays false.
            if (!_isCanClick || _mainLandProxy.CheckBuildingIsDownloading(buildingType)) { return; }
            _isDown = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // Scales the building to 1.05 over 0.125 s. SetLink ties the tween to this GameObject,
            // so destroying the object ends the tween.
            this.transform.DOScale(Vector3.one * 1.05f, 0.125F).SetLink(gameObject);
        }

        private void ClickUp(PointerEventData data)
        {
            // Both conditions are checked again, so disabling clicks between press and release
            // cancels the action.
            if (!_isDown || !_isCanClick) { return; }
            _isDown = false;
            // Stops the press tween first so the 1.05 scale-up cannot keep running against the
            // return to 1.
            this.transform.DOKill();
            this.transform.DOScale(Vector3.one, 0.125F).SetLink(gameObject);

            if (_isLock)
            {
                XPI.Log.Info("未解锁");
                // There are two locked outcomes. With enough flowers for the price the unlock flow
                // runs and returns; without enough, the switch below gives per-building feedback.
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(flowerTagBaseWight.price))
                {
                    //游戏内指令
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.ADD_TEMP_DOWNLOAD_BUILDING, buildingType); // 添加临时下载
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_MASK_CLICK);

                    // Cleared at once, so the cost hiding and showing and the burn material choice
                    // now follow the unlocked branch, even before SetUnlockState runs.
                    _isLock = false;
                    AppCore.Facade.SendNotification(HomelandCmds.REDUCE_FLOWER_TITLE_FLOWER_COUNT, flowerTagBaseWight.price);
                    XPI.Log.Info("触发解锁流程");
                    if (AppCore.UI.IsShowing(UIs.WndHlDayNightSetDuartion))
                    {
                        AppCore.Facade.SendNotification(HomelandCmds.IS_SHOW_DAY_NIGHT_DURATION_SET_BTN, false);
                    }
                    //小红花种罩物体移动
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.START_FLOWER_TRAIL_EFFECT_MOVE, flowerTagBaseWight.price, flowerTagBaseWight.transform.position + new Vector3(-0.3f, 0.6f, 0), _isGuide, this);
                    // Building and sprite taps are turned off for the whole unlock animation.
                    // SetUnlockState's timeout turns them back on only when the building will not
                    // auto-enter.
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_BUILDING_IS_CAN_CLICK, false);
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, false);

                    if (_isGuide)
                    {
                        //解锁引导指令
                        if (buildingType == HlBuildingType.精灵之家)
                        {
                            _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02020.ogg");
                        }
                        // In guide mode nothing is written to GameProxy's unlock list; the guide
                        // callback receives the building type instead.
                        _guideClickCallback?.Invoke(buildingType);
                    }
                    else
                    {
                        //正式解锁指令
                        AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlAddUnlockBuilding(buildingType); // 添加解锁信息 等待解锁物体运动完毕之后进行
                    }
                    _isAutoEnter = true;
                    return;
                }

                // Not enough flowers. Each known building reports a "cannot unlock, entered by
                // clicking the building" event, plays its own voice line and hides the back-click
                // guide. The exception is 精灵之家 during the guide, which shows the back-click guide.
                switch (buildingType)
                {
                    case HlBuildingType.公园:
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.公园, SharjahEventProxy.SpriteHomeCondition.不可解锁, SharjahEventProxy.SpriteHomeEntrance.点击建筑, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                        _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02010.ogg");
                        AppCore.Facade.SendNotification(AppCmd.SHOW_BACK_CLICK_GUIDE, false, false);
                        break;
                    case HlBuildingType.超市:
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.超市, SharjahEventProxy.SpriteHomeCondition.不可解锁, SharjahEventProxy.SpriteHomeEntrance.点击建筑, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                        _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02009.ogg");
                        AppCore.Facade.SendNotification(AppCmd.SHOW_BACK_CLICK_GUIDE, false, false);
                        break;
                    case HlBuildingType.精灵之家:
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.精灵之家, SharjahEventProxy.SpriteHomeCondition.不可解锁, SharjahEventProxy.SpriteHomeEntrance.点击建筑, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());

                        if (_isGuide)
                        {
                            XPI.Log.Info("遮罩引导返回键");
                            AppCore.Facade.SendNotification(AppCmd.SHOW_BACK_CLICK_GUIDE, true, false);
                        }
                        else
                        {
                            AppCore.Facade.SendNotification(AppCmd.SHOW_BACK_CLICK_GUIDE, false, false);
                        }
                        _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02011.ogg");
                        break;
                    case HlBuildingType.挑战塔:
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.挑战塔, SharjahEventProxy.SpriteHomeCondition.不可解锁, SharjahEventProxy.SpriteHomeEntrance.点击建筑, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                        _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02012.ogg");
                        AppCore.Facade.SendNotification(AppCmd.SHOW_BACK_CLICK_GUIDE, false, false);
                        break;
                    default:
                        break;

                }
                return;

            }

            // Unlocked path. The day/night duration button is hidden if its window is open, and
            // the main land is told to enter this building.
            XPI.Log.Info("点击进去二级：" + buildingType.ToString());
            if (AppCore.UI.IsShowing(UIs.WndHlDayNightSetDuartion))
            {
                AppCore.Facade.SendNotification(HomelandCmds.IS_SHOW_DAY_NIGHT_DURATION_SET_BTN, false);
            }

            AppCore.Facade.SendNotification(HomelandMainLandCmds.CLICK_TO_BUILDING, buildingType);
        }

        /// <summary>
        /// obj is the pause flag. On pause during a press the scale is reset and _isDown is
        /// cleared, so a release after resuming does nothing.
        /// </summary>
        private void OnApplicationPause(object obj)
        {
            if ((bool)obj && _isDown)
            {
                this.transform.DOKill();
                this.transform.DOScale(Vector3.one, 0.125F).SetLink(gameObject);
                _isDown = false;
            }
        }


        /// <summary>
        /// Plays the unlock sound and effect, then puts back the stored controller and enables the
        /// animator so the normal state animation plays.
        /// </summary>
        public void SetUnlockState(bool isCanAutoEnter)
        {
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03006.ogg");
            // 解锁特效
#pragma warning disable CS0618 // 类型或成员已过时
            // 策划确认先用隐藏接口
            EffectManager.ShowHolders(_unlockBuildingEffect.name, _unlockBuildingEffect);
#pragma warning restore CS0618 // 类型或成员已过时
            // 开启动画状态机 进入正常状态
            _animator.runtimeAnimatorController = _unlockController;
            _animator.enabled = true;
            // After a timeout of 2 on the current scene's timer, both branches start the temporary
            // download for this building. When isCanAutoEnter is false, the temporary sprite id is
            // removed, clicks on buildings and sprites are turned back on, and the click mask is
            // hidden first.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if (!isCanAutoEnter)
                {
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").RemoveTempSpriteId();
                    XPI.Log.Info("解锁 还没有下载 重新开启点击 " + buildingType.ToString());
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_BUILDING_IS_CAN_CLICK, true);
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, true);
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.HIDE_MASK_CLICK);
                }
                else
                {
                    XPI.Log.Info("解锁 自动进入：" + buildingType.ToString());
                }
                AppCore.Facade.SendNotification(HomelandMainLandCmds.START_TEMP_DOWNLOAD_BUILDING, buildingType);
            }, 2);
        }


        /// <summary>
        /// Turns on guide mode and clicks together, so a guided tap works even if clicks were off.
        /// </summary>
        public void SetGuideState(Action<HlBuildingType> guideClickCallback) // 设置引导状态
        {
            _isGuide = true;
            _guideClickCallback = guideClickCallback;
            SetIsCanClick(true);
        }


        public int GetCost()
        {
            return flowerTagBaseWight.price;
        }


        #region 着火
        /// <summary>
        /// When isBen is true the fire-ball landing point is returned; otherwise the water-ball
        /// landing point is returned. Both are looked up by name on every call.
        /// </summary>
        public Vector3 GetBuildingHitPos(bool isBen)
        {
            if (isBen) { return FindObject("火球落点位置", transform).transform.position; }
            return FindObject("水球落点位置", transform).transform.position;
        }

        /// <summary>
        /// 返回火球特效根节点
        /// </summary>
        /// <param name="burningTime"></param>
        public void ShowBurningEffect(float burningTime = 0.5f)
        {
            // The material transition starts before the hit and burning effect holders are shown,
            // and it runs for burningTime seconds.
            ChangeToBurning(burningTime);
            var ballHitEffect = FindObject("火球反馈特效_Holder", transform);
            EffectManager.ShowHolders(ballHitEffect.name, ballHitEffect);
            EffectManager.ShowHolders(_architecturBuriningEffect.name, _architecturBuriningEffect);
        }

        /// <summary>
        /// Tweens the shader's _Transitions from 0 to 1. When unlocked, every material on the
        /// unlocked renderer changes; when locked, only the locked renderer's material changes. In
        /// both cases the tween is linked to the locked renderer's GameObject.
        /// </summary>
        private void ChangeToBurning(float time)
        {
            if (!_isLock)
            {
                DOTween.To(() => 0f, x =>
                {
                    for (int i = 0; i < _unlockBuildingRenderer.materials.Length; i++)
                    {
                        _unlockBuildingRenderer.materials[i].SetFloat("_Transitions", x);
                    }
                }, 1f, time).SetLink(_lockBuildingRenderer.gameObject);
                return;
            }
            DOTween.To(() => 0f, x =>
            {
                _lockBuildingRenderer.material.SetFloat("_Transitions", x);

            }, 1f, time).SetLink(_lockBuildingRenderer.gameObject);
        }
        #endregion

        #region 灭火
        /// <summary>
        /// Runs in order: the rain-cloud effect, a 1 s wait, loading the extinguish controller with
        /// Token, swapping it onto the burn effect, a 2.5 s wait, then hiding the cloud. The
        /// IsDisposed checks after each await stop the work once the widget is gone.
        /// </summary>
        public async void StoBurningEffect()
        {
            var eff_YunduoSmoke = FindObject("乌云节点/云朵下雨特效_Holder", transform);
            // 播放乌云消失
            EffectManager.ShowHolders(eff_YunduoSmoke.name, eff_YunduoSmoke);
            await UniTask.DelaySeconds(1);
            if (IsDisposed) { return; }


            // 播放建筑灭火动画
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("homelandmainland.seg/animator/eff_architecturextinguisheffect.controller", Token);
            if (!res.IsLoaded || IsDisposed) { return; }
            // If the burning effect was never instantiated under its holder, this only logs. The
            // _Transitions fade back to 0 is then skipped as well.
            if (_architecturBuriningEffect.transform.childCount == 0)
            {
                XPI.Log.Info($"======没有实例化着火特效=====", Color.red);
            }
            else
            {
                // Only the first child of the burning holder gets the extinguish controller. The
                // animator is enabled after assignment so it starts on the new controller.
                var burnEffect = _architecturBuriningEffect.transform.GetChild(0);
                Animator tween = burnEffect.GetComponent<Animator>();
                tween.runtimeAnimatorController = res.Result;
                tween.enabled = true;
                ChangeToStoBurning(0.5f);
            }
            // 播放建筑灭火材质变化
            var sort = this.transform.GetComponent<SortingGroup>();
            // The SortingGroup on the root is removed whenever one is present, whether or not the
            // burn effect existed.
            if (sort) { UnityEngine.Object.Destroy(sort); }

            await UniTask.DelaySeconds(2.5f);
            if (IsDisposed) { return; }
            // 播放完灭火特效需要隐藏乌云方便 不然会影响一些操作
            eff_YunduoSmoke.SetActive(false);
        }

        /// <summary>
        /// The mirror of ChangeToBurning. It tweens _Transitions from 1 back to 0 on the same
        /// renderers, chosen by the same lock check.
        /// </summary>
        private void ChangeToStoBurning(float time)
        {
            if (!_isLock)
            {
                DOTween.To(() => 1f, x =>
                {
                    for (int i = 0; i < _unlockBuildingRenderer.materials.Length; i++)
                    {
                        _unlockBuildingRenderer.materials[i].SetFloat("_Transitions", x);
                    }
                }, 0f, time).SetLink(_lockBuildingRenderer.gameObject);
                return;
            }
            DOTween.To(() => 1f, x =>
            {
                _lockBuildingRenderer.material.SetFloat("_Transitions", x);

            }, 0f, time).SetLink(_lockBuildingRenderer.gameObject);

        }
        #endregion

        #region 下雨
        /// <summary>
        /// Stored by ShowRainingEffect so StopRainingEffect can find the same puddle objects under
        /// that floor.
        /// </summary>
        private Transform _floor;
        /// <summary>
        /// Fades in the rain material, plays the spray effect named after this building type, and
        /// fades in the puddles under "水灾_地面水渍/{buildingType}" on the floor. A null effectPlayer or
        /// floor skips that part, and other building types play no spray.
        /// </summary>
        public void ShowRainingEffect(EffectPlayer effectPlayer, Transform floor, float showTime = 0.5F)
        {
            _floor = floor;
            ChangeRainingBuildingMaterial(showTime, true);
            if (effectPlayer)
            {
                switch (buildingType)
                {
                    case HlBuildingType.精灵之家:
                        effectPlayer.Play("精灵之家喷水特效");
                        break;
                    case HlBuildingType.公园:
                        effectPlayer.Play("公园喷水特效");
                        break;
                    case HlBuildingType.挑战塔:
                        effectPlayer.Play("挑战塔喷水特效");
                        break;
                    case HlBuildingType.超市:
                        effectPlayer.Play("超市喷水特效");
                        break;
                    default: break;
                }
            }
            if (_floor != null)
            {
                Transform floorEffect = FindObject($"水灾_地面水渍/{buildingType}", _floor).transform;
                // Each child of the puddle root must have a Renderer whose material has
                // _TintColor, because IsShowWater reads that colour.
                for (int j = 0; j < floorEffect.childCount; j++)
                {
                    var tintColorRenderer = floorEffect.GetChild(j).GetComponent<Renderer>();
                    IsShowWater(tintColorRenderer, showTime);
                }
                // The root is activated after the fades start. Each fade begins at alpha 0, so the
                // puddles appear without a flash.
                floorEffect.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Fades only the alpha of _TintColor through a property block, keeping the material's own
        /// colour. For example, with a material alpha of 0.8, showing goes from 0 to 0.8 and hiding
        /// goes from 0.8 to 0. The block is first filled from the renderer, so other overrides are
        /// kept.
        /// </summary>
        void IsShowWater(Renderer renderer, float time, bool isShow = true)
        {
            var tintColor = renderer.material.GetColor("_TintColor");
            MaterialPropertyBlock block = new();
            renderer.GetPropertyBlock(block);
            var offerAlpha = 0f;
            var targetAlpha = tintColor.a;
            if (!isShow)
            {
                offerAlpha = tintColor.a;
                targetAlpha = 0;
            }
            DOTween.To(() => offerAlpha, x =>
            {
                tintColor.a = x;
                block.SetColor("_TintColor", tintColor);
                renderer.SetPropertyBlock(block);
            }, targetAlpha, time).SetLink(renderer.gameObject);

        }



        /// <summary>
        /// Shows the sun effect, then waits 1 s. It next fades the rain material out over 0.5 s,
        /// plays the disappear clip on children whose name contains 建筑喷水特效, and fades the puddles
        /// out over 1.5 s. After 2.5 s more it hides the sun.
        /// </summary>
        public async void StopRainingEffect()
        {
            var eff_Sun = FindObject("太阳节点/太阳阳光特效_Holder", transform);
            EffectManager.ShowHolders(eff_Sun.name, eff_Sun);

            await UniTask.DelaySeconds(1);
            if (IsDisposed) { return; }

            ChangeRainingBuildingMaterial(0.5F, false);
            for (int j = 0; j < transform.childCount; j++)
            {
                if (transform.GetChild(j).name.Contains("建筑喷水特效"))
                {
                    // Each matching child needs an Animator with the state Eff_建筑喷水特效_消失.
                    transform.GetChild(j).GetComponent<Animator>().Play("Eff_建筑喷水特效_消失");
                }
            }
            if (_floor != null)
            {
                Transform floorEffect = FindObject($"水灾_地面水渍/{buildingType}", _floor).transform;
                // The puddle root is activated again before fading out. Nothing here deactivates
                // it afterwards, so it stays active at alpha 0.
                floorEffect.gameObject.SetActive(true);
                for (int j = 0; j < floorEffect.childCount; j++)
                {
                    var tintColorRenderer = floorEffect.GetChild(j).GetComponent<Renderer>();
                    IsShowWater(tintColorRenderer, 1.5F, false);
                }
            }
            await UniTask.DelaySeconds(2.5f);
            if (IsDisposed) { return; }
            eff_Sun.SetActive(false);
        }

        /// <summary>
        /// The target alpha is always read from the material, not from the block. A fade-in
        /// therefore returns to the material's alpha even after a fade-out left the block at 0.
        /// </summary>
        private void ChangeRainingBuildingMaterial(float showTime, bool isShow)
        {
            var renderObj = _rainingBuildingRenderer.gameObject;
            // Activated before both showing and hiding so the tween has a visible object. The
            // OnComplete callback deactivates it again only after a hide.
            renderObj.SetActive(true);
            if (_materialPropertyBlock == null)
            {
                _materialPropertyBlock = new MaterialPropertyBlock();
                _rainingBuildingRenderer.GetPropertyBlock(this._materialPropertyBlock);
            }
            var tintColor = _rainingBuildingRenderer.material.GetColor("_TintColor");

            var offerAlpha = 0f;
            var targetAlpha = tintColor.a;
            if (!isShow)
            {
                offerAlpha = tintColor.a;
                targetAlpha = 0;
            }
            DOTween.To(() => offerAlpha, x =>
            {
                tintColor.a = x;
                _materialPropertyBlock.SetColor("_TintColor", tintColor);
                _rainingBuildingRenderer.SetPropertyBlock(_materialPropertyBlock);
            }, targetAlpha, showTime).SetEase(Ease.Linear).SetLink(renderObj).OnComplete(() =>
            {
                if (!isShow)
                {
                    renderObj.SetActive(false);
                }
            });

        }
        #endregion



        /// <summary>
        /// Looked up by name on every call, under this building's transform.
        /// </summary>
        public Transform GetEnemyPoint()
        {
            return FindObject("小熊破坏点", this.transform).transform;
        }


        #region 操作类方法
        protected HlLandBuildingWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Depends on the prefab's child order. Child 0 is the unlocked model and child 1 the
        /// locked model. The locked renderer is on the locked model's first child. The unlocked
        /// renderer is the first Renderer under the unlocked model's first child, and the rain
        /// renderer is on that child's third child (index 2). Reordering these children changes
        /// which objects every effect uses.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _animator = transform.GetComponent<Animator>();
            _lockBuilding = this.transform.GetChild(1);
            _lockBuildingRenderer = _lockBuilding.GetChild(0).GetComponent<Renderer>();
            _unlockBuilding = this.transform.GetChild(0);
            _unlockBuildingRenderer = _unlockBuilding.GetChild(0).GetComponentsInChildren<Renderer>()[0];
            _rainingBuildingRenderer = _unlockBuilding.GetChild(0).GetChild(2).GetComponent<Renderer>();
            _architecturBuriningEffect = FindObject("ArchitecturBurningEffect_Holder", this.transform);
            _unlockBuildingEffect = FindObject("UnlockBuildingEffect", this.transform);
        }
        #endregion
    }
}
