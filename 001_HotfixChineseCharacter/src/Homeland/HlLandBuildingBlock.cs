/*
 * Drives the buildings on the home island's main land. It listens for a fixed set of notices and
 * sends each one to a handler that works on the building widgets kept in the view's
 * buildingWidgetsDic. InitBuildingData has to run before the other handlers, because it rebuilds
 * that dictionary and most of them read it. Entering a building goes through CheckIsNeedDownload
 * and then SwitchTargetBuilding, which plays a voice line, waits for it to finish and then loads
 * the building's scene; LoadFail undoes the preparation if the load fails. The boss-attack
 * handlers run async performances that stop early once the block is Destroyed.
 */
using App.Main.Effects;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 家园主岛建筑逻辑
    /// </summary>
    public class HlLandBuildingBlock : BlockMediator
    {
        /// <summary>
        /// Used as the mediator name passed to the base constructor.
        /// </summary>
        public const string NAME = "HlLandBuildingBlock";
        private HomelandMainLandSceneView _view;
        private GameProxy _gameProxy;
        private HomelandProxy _homelandProxy;
        private SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// The view component passed here is null; OnRegistered reads ViewComponent and casts it to
        /// the scene view.
        /// </summary>
        public HlLandBuildingBlock() : base(NAME, null) { }
        #region view.override
        /// <summary>
        /// Returns null instead of a list, so this block supplies no proxies of its own.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }
        /// <summary>
        /// Returns null, so this block supplies no command types.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        /// <summary>
        /// Each notice listed here has a matching case in HandleNotices. A notice added here
        /// without a case there would arrive and be ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> intNotices = new List<string>();
            intNotices.Add(HomelandMainLandCmds.START_FLOWER_TRAIL_EFFECT_MOVE);
            intNotices.Add(HomelandMainLandCmds.FLOWER_TRAIL_EFFECT_MOVE_END);
            intNotices.Add(HomelandMainLandCmds.SET_BUILDING_IS_CAN_CLICK);
            intNotices.Add(HomelandMainLandCmds.INIT_BUILDING);
            intNotices.Add(HomelandMainLandCmds.START_BUILDING);
            intNotices.Add(HomelandMainLandCmds.CLICK_TO_BUILDING);
            intNotices.Add(HomelandMainLandCmds.PUT_SPRITE_TO_BUILDING);
            intNotices.Add(HomelandMainLandCmds.CLICK_POP_TO_BUILDING);
            intNotices.Add(HomelandMainLandCmds.RESET_BUILDING);
            intNotices.Add(HlLandBossAttackCmds.ATTACK_FAIL_PERFORM_BREAK);
            intNotices.Add(HlLandBossAttackCmds.STOP_BUILDING_EFFECT);
            intNotices.Add(HomelandMainLandCmds.AUTO_ENTER_BUILDING);
            intNotices.Add(HomelandMainLandCmds.SHOW_SCENE_THING_DURING_BOSS_ATTACK);
            intNotices.Add(HomelandMainLandCmds.HIDE_SCENE_THING_DURING_BOSS_ATTACK);
            return intNotices;
        }
        /// <summary>
        /// The args are cast by position with no checks. A sender must pass the types in the order
        /// each case reads them. For example, START_FLOWER_TRAIL_EFFECT_MOVE needs an int, a
        /// Vector3, a bool and a widget; otherwise the cast or the index throws.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandMainLandCmds.START_FLOWER_TRAIL_EFFECT_MOVE:
                    StartTrailEffectMove((int)args[0], (Vector3)args[1], (bool)args[2], (HlLandBuildingWidget)args[3]);
                    break;
                case HomelandMainLandCmds.FLOWER_TRAIL_EFFECT_MOVE_END:
                    TrailEffectMoveEnd((HlBuildingType)args[0]);
                    break;
                case HomelandMainLandCmds.SET_BUILDING_IS_CAN_CLICK:
                    SetBuildingIsCanClick((bool)args[0]);
                    break;
                case HomelandMainLandCmds.INIT_BUILDING:
                    InitBuildingData();
                    break;
                case HomelandMainLandCmds.START_BUILDING:
                    StartBuilding();
                    break;
                case HomelandMainLandCmds.CLICK_TO_BUILDING:
                    ClickToBuilding((HlBuildingType)args[0]);
                    break;
                case HomelandMainLandCmds.PUT_SPRITE_TO_BUILDING:
                    PutSpriteToBuilding((string)args[0],(Transform)args[1]);
                    break;
                case HomelandMainLandCmds.CLICK_POP_TO_BUILDING:
                    ClickThinkPopToBuilding((HlBuildingType)args[0]);
                    break;
                case HomelandMainLandCmds.RESET_BUILDING:
                    ResetBuildingState((HlBuildingType)args[0]);
                    break;
                case HlLandBossAttackCmds.ATTACK_FAIL_PERFORM_BREAK:
                    StartFailPerformBreak((HlLandAttackEnemyWidget)args[0], (HlLandAttackEnemyWidget)args[1]);
                    break;
                case HlLandBossAttackCmds.STOP_BUILDING_EFFECT:
                    StopBuildingEffect();
                    break;
                case HomelandMainLandCmds.AUTO_ENTER_BUILDING:
                    AutoEnterBuilding((HlBuildingType)args[0]);
                    break;
                case HomelandMainLandCmds.SHOW_SCENE_THING_DURING_BOSS_ATTACK:
                    // Shows the flower cost on every widget in the dictionary, with the same 1.55f
                    // argument that StartBuilding uses.
                    foreach (KeyValuePair<HlBuildingType, HlLandBuildingWidget> item in _view.buildingWidgetsDic)
                    {
                        item.Value.ShowFlowerCost(1.55f);
                    }
                    break;
                case HomelandMainLandCmds.HIDE_SCENE_THING_DURING_BOSS_ATTACK:
                    // Undoes the case above by hiding the flower cost on every widget.
                    foreach (KeyValuePair<HlBuildingType, HlLandBuildingWidget> item in _view.buildingWidgetsDic)
                    {
                        item.Value.HideFlowerCost();
                    }
                    break;
            }
        }
        /// <summary>
        /// Caches the view and proxies. Every handler dereferences _view, so registration must
        /// finish before any notice arrives.
        /// </summary>
        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandMainLandSceneView;
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
        }
        #endregion
        /// <summary>
        /// Replaces buildingWidgetsDic with a new dictionary on each call, so any earlier widget
        /// entries are dropped. Types from 餐厅 up to Max are visited, except None, 浴室, 照相馆 and 厕所.
        /// Each of the others gets a widget attached to the MainLand child whose name equals
        /// type.ToString().
        /// </summary>
        private void InitBuildingData()
        {
            // A building counts as unlocked when any entry in this list has the same type.
            List<HomelandBuildData> unlockBuilding = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetAllUnlockBuildingData();
            _view.buildingWidgetsDic = new Dictionary<HlBuildingType, HlLandBuildingWidget>();
            bool isLock;
            List<HlBuildingType> unlockBuildingType = new List<HlBuildingType>();
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (type == HlBuildingType.None || type == HlBuildingType.浴室 || type ==HlBuildingType.照相馆 || type == HlBuildingType.厕所)
                {
                    continue;
                }
                // Every type starts as locked and becomes unlocked only when the search below
                // finds it.
                isLock = true;//默认是没解锁
                // A linear search that stops at the first match, so duplicate entries in the list
                // change nothing.
                for (int i = 0; i < unlockBuilding.Count; i++)
                {
                    if (unlockBuilding[i].type == type)
                    {
                        unlockBuildingType.Add(type);
                        Log.Info("找到解锁的建筑：" + type);
                        isLock = false;
                        break;
                    }
                }
                if (isLock)
                {
                    Log.Info("建筑未解锁 设置未解锁状态：" + type);
                }
                // Each type is visited only once, so Add never meets a duplicate key. InitBuilding
                // gets the lock state that the search above worked out.
                _view.buildingWidgetsDic.Add(type, AddWidget<HlLandBuildingWidget>(_view.MainLand.transform.Find(type.ToString())));
                _view.buildingWidgetsDic[type].InitBuilding(type, isLock);
            }
            // Holiday decorations are attached only after every widget exists. The method is async
            // void, so InitBuildingData returns before the prefab has loaded.
            InitHolidayData();
        }
        /// <summary>
        /// 节日相关动画
        /// </summary>
        private async void InitHolidayData()
        {
            // Only 春节 and 端午节 load anything. 无 and any other value leave the island unchanged.
            HolidayType holidayType = _view.mainLandProxy.CurrentHolidayType;
            Log.Info($"精灵岛 获取当前节日配置信息：{holidayType}");
            switch (holidayType)
            {
                case HolidayType.无:
                    break;
                case HolidayType.春节:
                    // The load can finish after the block has been removed. Destroyed and IsLoaded
                    // are checked before the result is used, and a failed load adds nothing.
                    IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("homelandholiday.seg/prefab/精灵岛春节对象.prefab", Token);
                    if(!Destroyed && res.IsLoaded)
                    {
                        // One copy of the holiday prefab is instantiated. Four of its children are
                        // then moved onto the matching buildings.
                        Transform holiday = UnityEngine.Object.Instantiate(res.Result).transform;
                        for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
                        {
                            if (type == HlBuildingType.公园 || type == HlBuildingType.超市 || type == HlBuildingType.精灵之家 || type == HlBuildingType.挑战塔)
                            {
                                // The child named "{type}-已解锁" is moved under MainLand's
                                // "{type}/已解锁" node, so it shows and hides with that node. If
                                // either Find returns null, the next line throws a
                                // NullReferenceException.
                                Transform offsetObj = holiday.Find($"{type}-已解锁");
                                offsetObj.SetParent(_view.MainLand.transform.Find($"{type}/已解锁"));
                                offsetObj.gameObject.SetActive(true);
                            }
                        }
                    }
                    break;
                case HolidayType.端午节:
                    // Follows the same steps as the 春节 case, but with its own prefab path.
                    IRes<GameObject> dwRes = await AppCore.Res.LoadAsync<GameObject>("homelandholiday.seg/prefab/精灵岛端午节对象.prefab", Token);
                    if (!Destroyed && dwRes.IsLoaded)
                    {
                        Transform holiday = UnityEngine.Object.Instantiate(dwRes.Result).transform;
                        for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
                        {
                            if (type == HlBuildingType.公园 || type == HlBuildingType.超市 || type == HlBuildingType.精灵之家 || type == HlBuildingType.挑战塔)
                            {
                                Transform offsetObj = holiday.Find($"{type}-已解锁");
                                offsetObj.SetParent(_view.MainLand.transform.Find($"{type}/已解锁"));
                                offsetObj.gameObject.SetActive(true);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Types with no widget, such as the four skipped in InitBuildingData, are passed over.
        /// </summary>
        private void SetBuildingIsCanClick(bool isCanClick)
        {
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(type))
                {
                    _view.buildingWidgetsDic[type].SetIsCanClick(isCanClick);
                }
            }
        }
        /// <summary>
        /// Turns clicking on for every widget. The flower cost is shown only when the guide is done
        /// or the attack type is not 主动防御, and the attack type is also not boss进攻. For example,
        /// 主动防御 without the guide hides it, and boss进攻 always hides it.
        /// </summary>
        private void StartBuilding()
        {
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(type))
                {
                    _view.buildingWidgetsDic[type].SetIsCanClick(true);
                    if (_view.gameProxy.HLHasBossDefenceGuide() || _view.mainLandProxy.bossAttackType != BossAttackType.主动防御)
                    {
                        if (_view.mainLandProxy.bossAttackType != BossAttackType.boss进攻)
                        {
                            _view.buildingWidgetsDic[type].ShowFlowerCost(1.55f);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sprite and building clicks are turned off before the trail starts, so there is no input
        /// while it plays. The building's world position goes to screen space through the main
        /// camera and then back to world space through the UI camera, so the effect lands over the
        /// building on the UI.
        /// </summary>
        private void StartTrailEffectMove(int cost, Vector3 buildingPos, bool isGuideMove, HlLandBuildingWidget widget)
        {
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, false);
            SetBuildingIsCanClick(false);
            Vector3 buildingUIPos = _view.Main_Camera_Camera.WorldToScreenPoint(buildingPos);
            buildingUIPos = AppCore.UI.UICamera.ScreenToWorldPoint(buildingUIPos);
            // Setting z to 0 puts the target on the UI plane, whatever depth ScreenToWorldPoint
            // returned.
            buildingUIPos.z = 0f;
            // The two branches differ only in the label string sent with the notice.
            if (isGuideMove)//是否为引导移动 为了不将isGuideMove参数传到底层 这里事先判断以下
                AppCore.Facade.SendNotification(HomelandCmds.PLAY_COST_AND_TRAIL_EFFECT, cost, buildingUIPos, "引导建筑解锁", widget.flowerTagBaseWight);
            else
                AppCore.Facade.SendNotification(HomelandCmds.PLAY_COST_AND_TRAIL_EFFECT, cost, buildingUIPos, "建筑解锁", widget.flowerTagBaseWight);
        }
        /// <summary>
        /// Runs when the trail reaches a building. If the building's segments still need
        /// downloading, the widget is set to wait for download and no download is started, because
        /// isNeedStartDownload is false. Otherwise it unlocks at once.
        /// </summary>
        private void TrailEffectMoveEnd(HlBuildingType buildingType)
        {
            if(_view.buildingWidgetsDic.ContainsKey(buildingType))
            {
                // The check uses the widget's own buildingType field, not the argument.
                if (CheckIsNeedDownload(_view.buildingWidgetsDic[buildingType].buildingType, false))
                {
                    _view.buildingWidgetsDic[buildingType].SetUnlockState(false);//待下载解锁
                    if (AppCore.UI.IsShowing(UIs.WndHlDayNightSetDuartion))
                    {
                        AppCore.Facade.SendNotification(HomelandCmds.IS_SHOW_DAY_NIGHT_DURATION_SET_BTN, true);
                    }
                }
                else
                {
                    //建筑已经在本地了 可以直接解锁
                    _view.buildingWidgetsDic[buildingType].SetUnlockState(true);
                }
            }
        }
        private void ResetBuildingState(HlBuildingType buildingType)
        {
            // 节日入口 is never reset here, and types with no widget are ignored.
            if(buildingType != HlBuildingType.节日入口 && _view.buildingWidgetsDic.ContainsKey(buildingType))
            {
                _view.buildingWidgetsDic[buildingType].ResetBuildingUnlockState();
            }
        }
        /// <summary>
        /// 点击建筑进入对应楼层
        /// </summary>
        /// <param name="buildingType"></param>
        private void ClickToBuilding(HlBuildingType buildingType)
        {
            // When a download is needed, CheckIsNeedDownload has already started it and nothing is
            // entered.
            if (CheckIsNeedDownload(buildingType))
                return;
            // The condition starts as 已解锁 and becomes 可解锁 if any widget has IsAutoEnter set.
            SharjahEventProxy.SpriteHomeCondition condition = SharjahEventProxy.SpriteHomeCondition.已解锁;
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, false);
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(type))
                {
                    _view.buildingWidgetsDic[type].SetIsCanClick(false);
                    if(_view.buildingWidgetsDic[type].IsAutoEnter)
                    {
                        condition = SharjahEventProxy.SpriteHomeCondition.可解锁;
                    }
                }
            }
            SwitchTargetBuilding(buildingType, condition, SharjahEventProxy.SpriteHomeEntrance.点击建筑);
        }
        /// <summary>
        /// 精灵拖动到建筑
        /// </summary>
        /// <param name="buildingName"></param>
        private void PutSpriteToBuilding(string buildingName, Transform sprite)
        {
            // The name is turned into the enum. The dropped sprite is handed to the widget before
            // the download check, so it is recorded even when a download starts instead.
            HlBuildingType buildingType = ChineseCharacterUtility.GetEnumByString<HlBuildingType>(buildingName);
            if (_view.buildingWidgetsDic.ContainsKey(buildingType))
            {
                _view.buildingWidgetsDic[buildingType].SetPutSprite(sprite);
            }
            // The check runs on the parsed type whether or not a widget exists for it.
            if (CheckIsNeedDownload(buildingType))
                return;
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, false);
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(type))
                {
                    _view.buildingWidgetsDic[type].SetIsCanClick(false);
                    // SwitchTargetBuilding is called only from inside the loop for the matching
                    // type. If that type has no widget, clicks are still turned off but no scene
                    // is entered.
                    if (buildingType == type)
                    {
                        SwitchTargetBuilding(_view.buildingWidgetsDic[type].buildingType, 
                            SharjahEventProxy.SpriteHomeCondition.已解锁, SharjahEventProxy.SpriteHomeEntrance.拖动精灵);
                    }
                }
            }
        }
        /// <summary>
        /// 点击弹弹窗进入建筑
        /// </summary>
        /// <param name="buildingType"></param>
        private void ClickThinkPopToBuilding(HlBuildingType buildingType)
        {
            // Follows the same steps as ClickToBuilding, but the condition is always 已解锁 and the
            // entrance is 任务进入.
            if (CheckIsNeedDownload(buildingType))
                return;
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, false);
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(type))
                {
                    _view.buildingWidgetsDic[type].SetIsCanClick(false);
                }
            }
            SwitchTargetBuilding(buildingType, 
                SharjahEventProxy.SpriteHomeCondition.已解锁, SharjahEventProxy.SpriteHomeEntrance.任务进入);
        }
        /// <summary>
        /// 检查是否需要下载
        /// </summary>
        /// <param name="buildingType"></param>
        /// <returns></returns>
        private bool CheckIsNeedDownload(HlBuildingType buildingType, bool isNeedStartDownload = true)
        {
            // Returns true when any segment of the building still needs updating. In that case the
            // day-night button is shown again if its window is open, and when isNeedStartDownload
            // is set, the temporary sprite id is cleared and START_DOWNLOAD_BUILDING is sent.
            Hotfix.ChineseCharacter.Download.SegmentDownloadProxy segmentDownloadProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>(Hotfix.ChineseCharacter.Download.SegmentDownloadProxy.NAME);

            if (segmentDownloadProxy.CheckNeedUpdateSegmentAll(AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME).GetTargetBuildingSegments(buildingType), false))
            {
                if (AppCore.UI.IsShowing(UIs.WndHlDayNightSetDuartion))
                {
                    AppCore.Facade.SendNotification(HomelandCmds.IS_SHOW_DAY_NIGHT_DURATION_SET_BTN, true);
                }
                if (isNeedStartDownload)
                {
                    AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).RemoveTempSpriteId();
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.START_DOWNLOAD_BUILDING, buildingType);
                }
                return true;
            }
            // The false path puts up the click mask. Every entry path that passes this check
            // therefore blocks input until the scene changes, or until LoadFail sends
            // HIDE_MASK_CLICK. TrailEffectMoveEnd also reaches this line when no download is
            // needed.
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_MASK_CLICK);
            return false;
        }
        /// <summary>
        /// 切换目标建筑
        /// </summary>
        /// <param name="buildingType"></param>
        private void SwitchTargetBuilding(HlBuildingType buildingType, SharjahEventProxy.SpriteHomeCondition spriteHomeCondition, 
            SharjahEventProxy.SpriteHomeEntrance spriteHomeEntrance)
        {
            // The building's target mission is removed before entering it.
            _view.homelandProxy.RemoveTargetMission(buildingType);//移除该建筑下的目标任务
            Log.Info($"进入建筑：{buildingType}");
            // The back button is hidden during the switch; LoadFail shows it again.
            AppCore.UI.Hide(UIs.FrmBack);//关闭退出按钮
            // For types without a case below, time stays 0, so the scene load is scheduled with no
            // delay.
            float time = 0;
            switch (buildingType)
            {
                case HlBuildingType.挑战塔:
                    // Reports the entry with the module, the condition, the entrance and whether
                    // all buildings are unlocked.
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.挑战塔, spriteHomeCondition, spriteHomeEntrance, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                    // The float returned by PlayVoice becomes the delay before the scene load, so
                    // the voice plays before the switch.
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02008.ogg");
                    break;
                case HlBuildingType.精灵之家:
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.精灵之家, spriteHomeCondition, spriteHomeEntrance, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02007.ogg");
                    break;
                case HlBuildingType.公园:
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.公园, spriteHomeCondition, spriteHomeEntrance, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02030.ogg");
                    break;
                case HlBuildingType.超市:
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.超市, spriteHomeCondition, spriteHomeEntrance, AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlIsAllBuildingUnlock());
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02042.ogg");
                    break;
            }
            // The load is scheduled on the current scene's timer, time seconds from now.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                //获取预下载的场景资源map
                string sceneName;
                // The building's segment list is read inside the callback and passed as an array
                // to the loader.
                List<string> segments = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME).GetTargetBuildingSegments(buildingType);
                switch (buildingType)
                {
                    case HlBuildingType.挑战塔:
                        sceneName = "homelandchallengetower.seg/homelandchallengetower.unity";
                        break;
                    case HlBuildingType.精灵之家:
                        sceneName = "homelandspritehouse.seg/homelandspritehouse.unity";
                        break;
                    case HlBuildingType.超市:
                        sceneName = "homelandsupermarket.seg/homelandsupermarket.unity";
                        break;
                    case HlBuildingType.公园:
                        sceneName = "homelandpark.seg/homelandpark.unity";
                        break;
                    // Any type without a case loads the park scene.
                    default:
                        sceneName = "homelandpark.seg/homelandpark.unity";
                        break;
                }
                // LoadSuccess only logs; LoadFail restores input on the main land.
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog(sceneName, segments.ToArray(), ProjectID.Main, LoadSuccess, LoadFail);
            }, time, true);
        }
        /// <summary>
        /// boss进攻自动进入
        /// </summary>
        private void AutoEnterBuilding(HlBuildingType buildingType)
        {
            // Compared with SwitchTargetBuilding, this path runs no download check, reports no
            // entry, removes no mission and leaves the back button as it is. It only shows the
            // mask, plays the voice line and loads the scene.
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_MASK_CLICK);
            float time = 0;
            switch (buildingType)
            {
                case HlBuildingType.挑战塔:
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02008.ogg");
                    break;
                case HlBuildingType.精灵之家:
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02007.ogg");
                    break;
                case HlBuildingType.公园:
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02030.ogg");
                    break;
                case HlBuildingType.超市:
                    time = _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02042.ogg");
                    break;
            }
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                //获取预下载的场景资源map
                string sceneName;
                List<string> segments = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME).GetTargetBuildingSegments(buildingType);
                switch (buildingType)
                {
                    case HlBuildingType.挑战塔:
                        sceneName = "homelandchallengetower.seg/homelandchallengetower.unity";
                        break;
                    case HlBuildingType.精灵之家:
                        sceneName = "homelandspritehouse.seg/homelandspritehouse.unity";
                        break;
                    case HlBuildingType.超市:
                        sceneName = "homelandsupermarket.seg/homelandsupermarket.unity";
                        break;
                    case HlBuildingType.公园:
                        sceneName = "homelandpark.seg/homelandpark.unity";
                        break;
                    default:
                        // Here a type without a case loads the main-land scene, not the park
                        // scene.
                        sceneName = "homelandmainland.seg/homelandmainland.unity";
                        break;
                }
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog(sceneName, segments.ToArray(), ProjectID.Main, LoadSuccess, LoadFail);
            }, time, true);
        }
        /// <summary>
        /// Only logs; the new scene takes over from here.
        /// </summary>
        private void LoadSuccess()
        {
            Log.Info("切换场景成功", Color.green);
        }

        /// <summary>
        /// Undoes the preparation for entering a building: it hides the click mask, turns building
        /// clicks back on and shows the back button again.
        /// </summary>
        private void LoadFail()
        {
            Log.Info("切换场景失败了", Color.green);
            AppCore.Facade.SendNotification(HomelandMainLandCmds.HIDE_MASK_CLICK);
            for (HlBuildingType type = HlBuildingType.餐厅; type < HlBuildingType.Max; type++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(type))
                {
                    _view.buildingWidgetsDic[type].SetIsCanClick(true);
                }
            }
            AppCore.UI.Show(UIs.FrmBack);//打开退出按钮
        }
        #region boss攻击
        /// <summary>
        /// 进攻失败表演
        /// </summary>
        /// <param name="enemyWidget0"></param>
        /// <param name="enemyWidget1"></param>
        private async void StartFailPerformBreak(HlLandAttackEnemyWidget enemyWidget0, HlLandAttackEnemyWidget enemyWidget1)
        {
            // Cleared by the completion callback given to StartPerform; the loop further down
            // polls it.
            bool isInPerform = true;//在表演过程中
            // Places the enemies on building points. If enemy 0 is dead, enemy 1 goes to 精灵之家.
            // Otherwise enemy 0 goes to 精灵之家 and a living enemy 1 goes to 超市. For example, with
            // both alive they take 精灵之家 and 超市.
            if (enemyWidget0.CheckIsDie())//第一个已死亡 就去第二个
            {
                // The indexer throws KeyNotFoundException if InitBuildingData has not added this
                // type.
                enemyWidget1.SetBuildingState(_view.buildingWidgetsDic[HlBuildingType.精灵之家].GetEnemyPoint());
            }
            else
            {
                enemyWidget0.SetBuildingState(_view.buildingWidgetsDic[HlBuildingType.精灵之家].GetEnemyPoint());
                if(!enemyWidget1.CheckIsDie())
                {
                    enemyWidget1.SetBuildingState(_view.buildingWidgetsDic[HlBuildingType.超市].GetEnemyPoint());
                }
            }
            // Each await is followed by a Destroyed check, so nothing touches the view after the
            // block is removed.
            await UniTask.DelaySeconds(0.2f);
            if (Destroyed)
            {
                return;
            }
            // The order 精灵之家, 公园, 挑战塔, 超市 fixes the array order that StartPerform receives.
            List<HlBuildingType> type = new List<HlBuildingType>();
            type.Add(HlBuildingType.精灵之家);
            type.Add(HlBuildingType.公园);
            type.Add(HlBuildingType.挑战塔);
            type.Add(HlBuildingType.超市);
            var buildingWidget = new HlLandBuildingWidget[]
            {
                _view.buildingWidgetsDic[type[0]],
                _view.buildingWidgetsDic[type[1]],
                _view.buildingWidgetsDic[type[2]],
                _view.buildingWidgetsDic[type[3]]
            };
            string performUrl = "homelandmainland.seg/prefab/benbossperformance.prefab";
            Transform speilAttck = null;
            // When IsBen is false, the dai prefab is used. On H or M performance levels, an extra
            // prefab is also loaded and passed as speilAttck; on any other level speilAttck stays
            // null.
            if (!_view.mainLandProxy.IsBen)//非本地
            {
                performUrl = "homelandmainland.seg/prefab/daibossperformance.prefab";
                if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.H || XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.M)//性能高 加载期特效
                {
                    IRes<GameObject> bossFormRes=await AppCore.Res.LoadAsync<GameObject>("homelandmainland.seg/prefab/bossperformance.prefab", Token);
                    // A failed or late load returns here, so the later steps, the repair notice
                    // and the enemy shrink are skipped.
                    if (Destroyed || bossFormRes == null || !bossFormRes.IsLoaded) return;
                    speilAttck = UnityEngine.Object.Instantiate(bossFormRes.Result).transform;
                }
            }
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(performUrl, Token);
            // The same early return applies if the main performance prefab fails to load.
            if (Destroyed || res == null || !res.IsLoaded) return;
            HlLandAttackPerformBossWidget performWidget = AddWidget<HlLandAttackPerformBossWidget>(UnityEngine.Object.Instantiate(res.Result).transform);
            // The widgets, the effect player and the extra effect are handed to the performance
            // widget. The lambda marks the end of the performance.
            performWidget.StartPerform(_view.mainLandProxy.IsBen, speilAttck, _view.EffectPlayerObj.GetComponent<EffectPlayer>(), buildingWidget, () =>
            {
                isInPerform = false;
            }//攻击表演完成
            );
            // Polls every 0.02 seconds until the callback runs. If it never runs, the method waits
            // here until Destroyed is set.
            while (isInPerform)
            {
                await UniTask.DelaySeconds(0.02f);
                if (Destroyed)
                {
                    return;
                }
            }
            // Sends the repair notice once the performance ends, then waits 0.2 seconds before
            // shrinking the enemies.
            AppCore.Facade.SendNotification(HlLandBossAttackCmds.ATTACK_FAIL_PERFORM_REPAIR);
            await UniTask.DelaySeconds(0.2f);
            if (Destroyed)
            {
                return;
            }
            // Both enemies scale to 0 over 0.2 seconds. SetLink ties each tween to its enemy's
            // GameObject, so destroying the object also kills the tween.
            enemyWidget0.transform.DOScale(0f, 0.2f).SetLink(enemyWidget0.gameObject);
            enemyWidget1.transform.DOScale(0f, 0.2f).SetLink(enemyWidget1.gameObject);
        }
        /// <summary>
        /// 停止建筑effect
        /// </summary>
        private async void StopBuildingEffect()
        {
            // When IsBen is true, the burning effect is stopped with one sound. Otherwise the
            // raining effect is stopped with another. Both branches then wait 3.5 seconds and
            // return if Destroyed.
            if (_view.mainLandProxy.IsBen)
            {
                Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03055.ogg");
                foreach (KeyValuePair<HlBuildingType, HlLandBuildingWidget> item in _view.buildingWidgetsDic)
                {
                    item.Value.StoBurningEffect();
                }
                await UniTask.DelaySeconds(3.5f);
                if (Destroyed) return;
            }
            else
            {
                Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03054.ogg");
                foreach (KeyValuePair<HlBuildingType, HlLandBuildingWidget> item in _view.buildingWidgetsDic)
                {
                    item.Value.StopRainingEffect();
                }
                await UniTask.DelaySeconds(3.5f);
                if (Destroyed) return;
            }
            // After the wait, the camera eases back to normal over 0.25 seconds, the hall music
            // and sprites come back, and COMPLETE_ATTACK_PERFORM is sent last.
            _view.cameraWidget.MoveToNormalState(null, 0.25f);
            _view.mainLandProxy.PlayBgm(false);//播放大厅背景音乐
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_SCENE_SPRITE);//显示大厅精灵
            AppCore.Facade.SendNotification(HlLandBossAttackCmds.COMPLETE_ATTACK_PERFORM);
        }
        #endregion
    }
}
