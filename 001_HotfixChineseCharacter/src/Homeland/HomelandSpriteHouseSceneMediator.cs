/*
 * Runs the house scene built from five areas, 厨房, 客厅, 卫生间, 卧室 and 花园, and routes its notices to
 * the area widgets. OnInitData fetches the shared proxies, sets flags on the house proxy,
 * registers the scene blocks and builds a cheat group. OnInitWidget starts the UI and then
 * InitData. InitData loads and initialises each area in order, points the camera for the entrance
 * type, and either plays the new-furniture showcase coroutine or calls NormalInit directly. Most
 * notice handlers index _areaWidgets by area, so they depend on InitData having added that area.
 * OnRemoved undoes the blocks, the cheat group and the day/night state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Main;
using Hotfix.Table;
using ILRuntime.Redstone;
using UnityEngine;
using Input = UnityEngine.Input;
using Object = UnityEngine.Object;
using XPI;
using static XPI.Cheat;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandSpriteHouseSceneMediator : SceneMediator
    {
        /// <summary>
        /// Declared with new so it hides the base NAME; the constructor passes it to the base as
        /// this mediator's name.
        /// </summary>
        public new const string NAME = "HomelandSpriteHouseSceneMediator";
        /// <summary>
        /// Set with an as cast, so it is null if the view component is of another type. It is
        /// passed to every RegisterBlock call and supplies the area parents, the holiday parent and
        /// the main camera.
        /// </summary>
        private readonly HomelandSpriteHouseSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Holds the ids returned by RegisterBlock in OnInitData. OnRemoved passes each one to
        /// RemoveBlock and then sets the list to null.
        /// </summary>
        protected List<string> _blockId;

        /// <summary>
        /// Shared house state. This class writes isInFreeCheckpoint and isCloseGarden. It reads
        /// CurrentHolidayType, entranceType and HouseCameraWidget, which the camera moves and the
        /// showcase use.
        /// </summary>
        private HlHouseProxy _housePorxy;
        private GameProxy _gameProxy;
        private HomelandDayNightProxy _homelandDayNightProxy;
        /// <summary>
        /// Filled by InitData one room at a time, in the order 厨房, 客厅, 卫生间, 卧室, 花园. It stays empty
        /// until InitData reaches that point, so notice handlers check ContainsKey before using an
        /// area.
        /// </summary>
        Dictionary<HouseAreaType, HlHouseAreaBaseWidget> _areaWidgets = new Dictionary<HouseAreaType, HlHouseAreaBaseWidget>();
        /// <summary>
        /// Created at the start of InitData, before its first await, so it already exists when
        /// OnInitWidget returns. The interactive on/off notices use it without a null check.
        /// </summary>
        private HlHouseSceneControlWidget _sceneControlWidget;
        /// <summary>
        /// Created the same way as the scene control widget, on a new empty GameObject. The
        /// subtitle show and hide notices call it directly.
        /// </summary>
        private HlHouseSubTitleMainWidget _subTitleMainWidget;
        /// <summary>
        /// Cheat group created at the end of OnInitData and handed to Cheat.RemoveGroup in
        /// OnRemoved.
        /// </summary>
        private ICheatGroup _group;
        /// <summary>
        /// Seed name picked in the 设置种子 cheat list. It stays null until a pick is made, and the
        /// 解锁种子 button parses it.
        /// </summary>
        private string _seedName;

        /// <summary>
        /// Keeps the scene so the showcase coroutine in InitData can be run through
        /// _sscene.Coroutine.
        /// </summary>
        public HomelandSpriteHouseSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandSpriteHouseSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }
        
        /// <summary>
        /// Gives the base a fresh HomelandProxy and a fresh HlHouseProxy. OnInitData and the notice
        /// handlers later fetch proxies from AppCore.Facade by NAME.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            var proxies = new List<PureMVC.Interfaces.IProxy>();
            proxies.Add(new HomelandProxy());
            proxies.Add(new HlHouseProxy());
            return proxies;
        }

        /// <summary>
        /// This mediator registers no command types.
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// 通知监听列表
        /// </summary>
        public override List<string> ListenNotices()
        {
            // Each name in this list has a matching case in HandleNotices. A new notice needs an
            // entry here and a case there.
            var list = new List<string>
            {
                "appcmd_back",
                "hlhousespritecmds_set_sprite_in_furniture_state",
                "hlhousespritecmds_revert_sprite_by_drag",
                "hlhousespritecmds_force_remove_sprite_in_furniture_with_bar",
                "homelandcmds_force_stop_furniture_interactive",
                "homelandcmds_open_furniture_interactive",
                "homelandcmds_check_flower_is_enough",
                "homelandspritehousecmds_drag_item_change_wall_layer",
                "homelandspritehousecmds_check_furniture_is_can_unlock",
                "homelandcmds_is_show_night_pause_game",
                "homelandspritehousecmds_show_subtitle",
                "homelandspritehousecmds_hide_subtitle",
            };
            return list;
        }

        /// <summary>
        /// Arguments arrive as an object array and are cast by position without checks. A missing
        /// argument throws IndexOutOfRangeException, and a wrong type throws InvalidCastException.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                {
                    // Reports the 精灵之家 module as finished before the home proxy handles the back
                    // button.
                    var dravedexEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
                    dravedexEventProxy.SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.精灵之家);
                    var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
                    homelandProxy.ClickBackButton();
                    break;
                }
                case "hlhousespritecmds_set_sprite_in_furniture_state":
                    SetSpriteInFurnitureState((HlHouseSpriteWidget)args[0], (string)args[1], (string)args[2]);
                    break;
                case "hlhousespritecmds_revert_sprite_by_drag":
                    RevertSpriteByDrag((string)args[0], (string)args[1]);
                    break;
                case "hlhousespritecmds_force_remove_sprite_in_furniture_with_bar":
                    ForceRemoveSpriteInFurnitureWithBar((string)args[0], (string)args[1]);
                    break;
                case "homelandcmds_force_stop_furniture_interactive":
                    // The loop walks the HouseAreaType values from 厨房 to 花园. ContainsKey skips
                    // areas that InitData has not added yet, so the notice is safe to send during
                    // loading.
                    for (HouseAreaType i = HouseAreaType.厨房; i <= HouseAreaType.花园; i++)
                    {
                        if (_areaWidgets.ContainsKey(i))
                            _areaWidgets[i].SetIsCanInteractive(false);
                    }

                    // The scene control widget is switched along with the areas.
                    _sceneControlWidget.SetIsCanInteractive(false);
                    break;
                case "homelandcmds_open_furniture_interactive":
                    for (HouseAreaType i = HouseAreaType.厨房; i <= HouseAreaType.花园; i++)
                    {
                        if (_areaWidgets.ContainsKey(i))
                            _areaWidgets[i].SetIsCanInteractive(true);
                    }

                    _sceneControlWidget.SetIsCanInteractive(true);
                    break;
                case "homelandcmds_check_flower_is_enough":
                    // Each loaded area rechecks its own flower cost; areas not yet loaded are
                    // skipped.
                    for (HouseAreaType i = HouseAreaType.厨房; i <= HouseAreaType.花园; i++)
                    {
                        if (_areaWidgets.ContainsKey(i))
                            _areaWidgets[i].CheckFlowerIsEnough();
                    }

                    break;
                case "homelandspritehousecmds_drag_item_change_wall_layer":
                    // The cast relies on the 卧室 entry being the HlHouseBedRoomWidget that InitData
                    // adds. args[0] is an int layer value that is passed straight through.
                    if (_areaWidgets.Count > 0 && _areaWidgets.ContainsKey(HouseAreaType.卧室))
                    {
                        HlHouseBedRoomWidget bedRoomWidget = (HlHouseBedRoomWidget)_areaWidgets[HouseAreaType.卧室];
                        bedRoomWidget.ChangeWallLayer((int)args[0]);
                    }

                    break;
                case "homelandspritehousecmds_check_furniture_is_can_unlock":
                    CheckFurnitureIsCanUnlock((string)args[0]);
                    break;
                case "homelandcmds_is_show_night_pause_game":
                    if (_areaWidgets.Count > 0 && _areaWidgets.ContainsKey(HouseAreaType.客厅))
                    {
                        // The TV is looked up by name inside the 客厅 area. If it is missing, the
                        // handler returns without changing the pause state.
                        var tv = (HlHouseTelevisionWidget)_areaWidgets[HouseAreaType.客厅]
                            .GetTargetFurniture(FurnitureType.客厅_家具_电视机.ToString());
                        if (tv == null) return;
                        tv.SetIsPausePlayVideo((bool)args[0]);
                    }

                    break;
                case "homelandspritehousecmds_show_subtitle":
                    // The number of arguments picks the ShowToolPop overload. Two means text and
                    // position, and each further argument, up to seven in all, fills the next
                    // optional parameter in order: bool, bool, float, bool, bool. Any other count
                    // logs an error and shows nothing.
                    if (args.Length == 2)
                        _subTitleMainWidget.ShowToolPop((string)args[0], (Vector3)args[1]);
                    else if (args.Length == 3)
                        _subTitleMainWidget.ShowToolPop((string)args[0], (Vector3)args[1], (bool)args[2]);
                    else if (args.Length == 4)
                        _subTitleMainWidget.ShowToolPop((string)args[0], (Vector3)args[1], (bool)args[2],
                            (bool)args[3]);
                    else if (args.Length == 5)
                        _subTitleMainWidget.ShowToolPop((string)args[0], (Vector3)args[1], (bool)args[2],
                            (bool)args[3],
                            (float)args[4]);
                    else if (args.Length == 6)
                        _subTitleMainWidget.ShowToolPop((string)args[0], (Vector3)args[1], (bool)args[2],
                            (bool)args[3],
                            (float)args[4],
                            (bool)args[5]);
                    else if (args.Length == 7)
                        _subTitleMainWidget.ShowToolPop((string)args[0], (Vector3)args[1], (bool)args[2],
                            (bool)args[3],
                            (float)args[4],
                            (bool)args[5],
                            (bool)args[6]);
                    else
                        Log.Error("设置字幕参数缺少！请检查！");

                    break;
                case "homelandspritehousecmds_hide_subtitle":
                    // args[0] is the same string key that was passed as args[0] to show the
                    // subtitle.
                    _subTitleMainWidget.HidePop((string)args[0]);
                    break;
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Turns multi-touch back off after OnInitData turned it on.
            Input.multiTouchEnabled = false;
        }

        public override void OnInitData()
        {
            Input.multiTouchEnabled = true;
            // These proxies are cached in fields for the handlers and the coroutine.
            _housePorxy = AppCore.Facade.GetProxy<HlHouseProxy>(HlHouseProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            // Runs before the free-checkpoint and tool-unlock queries below.
            homelandProxy.CheckVirsonAndClearFruitData();
            // isInFreeCheckpoint is true until the game proxy reports that the free checkpoint is
            // finished.
            _housePorxy.isInFreeCheckpoint = !_gameProxy.IsFinishFreeCheckpoint();
            // isCloseGarden is true only when none of these six tools is unlocked. Unlocking any
            // one of them makes it false.
            _housePorxy.isCloseGarden = !_gameProxy.CheckToolIsUnLock(HlToolDes.种植区_新家具_种子车)
                                        && !_gameProxy.CheckToolIsUnLock(HlToolDes.玩耍区_家具_滑滑梯)
                                        && !_gameProxy.CheckToolIsUnLock(HlToolDes.玩耍区_玩耍道具_拳击沙袋)
                                        && !_gameProxy.CheckToolIsUnLock(HlToolDes.玩耍区_玩耍道具_球)
                                        && !_gameProxy.CheckToolIsUnLock(HlToolDes.玩耍区_玩耍道具_滑板车)
                                        && !_gameProxy.CheckToolIsUnLock(HlToolDes.玩耍区_玩耍道具_海洋球);
            // Registers seven blocks on the view and keeps their ids in registration order for
            // OnRemoved.
            _blockId = new List<string>
            {
                RegisterBlock<HlHouseCameraBlock>(_view),
                RegisterBlock<HlHouseSpriteBlock>(_view),
                RegisterBlock<HlHouseRubbishBlock>(_view),
                RegisterBlock<HomelandQuestionBlock>(_view),
                RegisterBlock<HlHouseBalloonMachineBlock>(_view),
                RegisterBlock<HlHousePlantingBlock>(_view),
                RegisterBlock<HlHouseSceneToolCardBlock>(_view),
            };
            // The flag sent is whether the 卧室_家具_气球机_换皮 skin is unlocked.
            SendNotification("homelandquestioncmds_create_sprite_house_question_panel",
                _gameProxy.CheckToolIsUnLock(HlToolDes.卧室_家具_气球机_换皮));
            var listName = new List<string>();
            // The loop covers both ends of the HlToolDes range, so the seed list holds every enum
            // value from 种植区_种子道具_玉米 to 种植区_种子道具_蔬菜所有, in enum order.
            for (HlToolDes i = HlToolDes.种植区_种子道具_玉米; i <= HlToolDes.种植区_种子道具_蔬菜所有; i++)
            {
                listName.Add(i.ToString());
            }

            // Debug buttons for the 精灵岛 cheat group. Each lambda captures this mediator and runs
            // only when its button is pressed.
            var entries = new List<Entry>
            {
                Entry.Button("增加小红花1朵", () =>
                {
                    _gameProxy.HlAddFlower(1);
                    // Logs the count read back after the change, not the amount added.
                    Log.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("减少小红花1朵", () =>
                {
                    _gameProxy.HlReduceFlower(1);
                    Log.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("增加小红花10朵", () =>
                {
                    _gameProxy.HlAddFlower(10);
                    Log.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("减少小红花10朵", () =>
                {
                    _gameProxy.HlReduceFlower(10);
                    Log.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("解锁全部精灵", () =>
                {
                    // Adds every SpriteData entry by its upper-cased ID and saves once after the
                    // loop.
                    var spriteData = Finder.All<SpriteData>();
                    for (int i = 0; i < spriteData.Count; i++)
                    {
                        AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                            .AddSprite(spriteData[i].ID.ToUpper(), false);
                    }

                    AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).Save();
                }),
                Entry.Button("测试 新解锁一只精灵", () =>
                {
                    // Looks for the first SpriteData whose upper-cased ID has no stored sprite,
                    // adds and saves only that one, and then returns. If all are already stored,
                    // nothing happens.
                    var spriteData = Finder.All<SpriteData>();
                    for (int i = 0; i < spriteData.Count; i++)
                    {
                        if (AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                                .GetSprite(spriteData[i].ID.ToUpper()) == null)
                        {
                            AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                                .AddSprite(spriteData[i].ID.ToUpper(), false);
                            AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).Save();
                            Log.Error("作弊解锁精灵：" + spriteData[i].ID);
                            return;
                        }
                    }
                }),
                Entry.Button("全解锁礼物盒道具", () =>
                {
                    // The integer arguments 2, 3 and 5 used by these unlock-all buttons are passed
                    // through unchanged to the game proxy.
                    _gameProxy.HlSetAllHouseToolUnlock(2, true);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("解锁种子车", () =>
                {
                    // Each of these single-tool unlocks passes the tool's enum name as a string
                    // with the type 精灵之家道具.
                    _gameProxy.AddUnlockToolData(HlToolDes.种植区_新家具_种子车.ToString(), HlToolType.精灵之家道具
                        , true, true, false);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("解锁旧种子车", () =>
                {
                    _gameProxy.UnlockOldPlantingCar();
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("解锁种植道具_剪刀", () =>
                {
                    _gameProxy.AddUnlockToolData(HlToolDes.种植区_种植道具_剪刀.ToString(), HlToolType.精灵之家道具,
                        true, true, false);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("解锁种植道具_种植道具_肥料", () =>
                {
                    _gameProxy.AddUnlockToolData(HlToolDes.种植区_种植道具_肥料.ToString(), HlToolType.精灵之家道具,
                        true, true, false);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("解锁衣柜", () =>
                {
                    _gameProxy.AddUnlockToolData(HlToolDes.卧室_家具_衣柜.ToString(), HlToolType.精灵之家道具, true,
                        true, false);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("全解锁衣柜道具", () =>
                {
                    _gameProxy.HlSetAllWardrobeToolUnlock(2, true);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("全解锁挑战塔道具", () =>
                {
                    _gameProxy.HlSetAllHouseToolUnlock(3, true);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("全解锁幼小衔接道具", () =>
                {
                    _gameProxy.HlSetAllHouseToolUnlock(5, true);
                    Log.Info("解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("作弊解锁一个特殊食物", () =>
                {
                    // Saves one 特殊食物_刨冰 tool through HlSaveTowerTool with the same flags the seed
                    // button uses.
                    var toolType = HlToolDes.特殊食物_刨冰;
                    _gameProxy.HlSaveTowerTool(toolType, true, 1, true);
                    Log.Info("特殊食物：" + toolType + "   解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("刷新版本数据", () => { _gameProxy.CheckVirsion(); }),
                Entry.Button("开启黑夜", () => { AppCore.Facade.SendNotification("homelandcmds_direct_enter_night"); }),
                Entry.ListOptionsField("设置种子", _seedName, listName, (name) => { _seedName = name; }),
                Entry.Button("解锁种子",
                    () =>
                    {
                        // Enum.Parse throws ArgumentNullException if no seed has been picked yet,
                        // and ArgumentException if the name matches no HlToolDes value.
                        AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlSaveTowerTool((HlToolDes)Enum.Parse(typeof(HlToolDes), _seedName)
                            , true
                            , 1
                            , true);
                    }),
                Entry.Button("解锁精灵吧",
                    () =>
                    {
                        var spriteData = Finder.All<SpriteData>();
                        // Adds the entries at indices 1 to 5 of Finder.All, five sprites, skipping
                        // index 0. It needs at least six SpriteData entries.
                        for (int i = 1; i < 6; i++)
                        {
                            AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                                .AddSprite(spriteData[i].ID, false);
                        }

                        AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).Save();
                    }),
                Entry.Button("测试救精灵大浮想框", () =>
                {
                    // The prefab is loaded and its Result used at once. The clone is parented
                    // under the window layer and wrapped in a save-sprite pop widget, and ShowPop
                    // receives "N04".
                    var popPrefab = AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/救精灵/救精灵_大浮想框.prefab");
                    var widget = AddWidget<HlHouseSaveSpritePopWidget>(GameObject.Instantiate(popPrefab.Result
                        , AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    widget.ShowPop("N04");
                }),
            };
            // The true argument to GetGroup is passed as is, and the entries above are added to
            // the returned group.
            _group = Cheat.GetGroup("精灵岛", true);
            _group.AddCheats(entries);
        }


        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Removes the blocks in the same order they were registered. After this, _blockId is
            // null, so OnRemoved must not run twice.
            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            _blockId = null;
            Cheat.RemoveGroup(_group);
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            // Leaves the day/night scene state last, after the guide has been hidden.
            _homelandDayNightProxy.ExitHomelandScene();
        }

        /// <summary>
        /// Neither InitUi nor InitData is awaited. Each runs synchronously up to its first
        /// unfinished await and then continues later. So the subtitle and scene control widgets
        /// exist when this returns, but the areas do not, and the active-scene notice goes out
        /// before loading ends.
        /// </summary>
        public override void OnInitWidget()
        {
            InitUi();
            InitData();
            SendNotification("appcmd_send_active_scene", ActiveSceneType.精灵之家);
        }

        /// <summary>
        /// async void, so callers cannot await it and the ShowAsync results are unused. The
        /// Destroyed checks stop the next window from opening once the mediator is gone.
        /// </summary>
        private async void InitUi()
        {
            AppCore.UI.Show(UIs.FrmHlLHouseUiContainer);
            if (Destroyed) return;
            var backResult = await AppCore.UI.ShowAsync(UIs.FrmBack).SuppressCancellationThrow();
            if (Destroyed) return;
            var flowerResult = await AppCore.UI.ShowAsync(UIs.FrmHlFlowerTitle).SuppressCancellationThrow();
        }

        /// <summary>
        /// Loads and initialises the whole scene in order: holiday scene, tool lists, five area
        /// prefabs, area init, camera position, then the showcase or NormalInit. Each await is
        /// followed by a Destroyed check, except the holiday scene init, so the rest is dropped if
        /// the mediator goes away during loading.
        /// </summary>
        private async UniTask InitData()
        {
            _subTitleMainWidget = AddWidget<HlHouseSubTitleMainWidget>(new GameObject().transform);
            Log.Info("精灵之家开始初始化");
            // The holiday type must be updated before InitScene and the later InitArea calls read
            // CurrentHolidayType.
            _housePorxy.UpdateCurrentHolidayType();
            _sceneControlWidget = AddWidget<HlHouseSceneControlWidget>(_view.HolidayParent.transform);
            await _sceneControlWidget.InitScene(_housePorxy.CurrentHolidayType).SuppressCancellationThrow();

            Log.Info("精灵之家通用场景对象初始化结束");
            // There are four lists. The "new show" lists feed the showcase, and the "unlock" lists
            // tell each area what is unlocked. Each comes in a normal form and a 换皮 form. The two
            // normal lists are edited in place below.
            var showToolNames = _gameProxy.HlNewShowTools(HlToolType.精灵之家道具);
            var hadUnlockToolNames = _gameProxy.HlGetUnlockTools(HlToolType.精灵之家道具);
            var changeNewToolNames = _gameProxy.HlNewShowTools(HlToolType.精灵之家道具_换皮);
            var changeUnlockToolNams = _gameProxy.HlGetUnlockTools(HlToolType.精灵之家道具_换皮);

            // Without the seed cart, 剪刀 and 肥料 are removed from both the unlocked and the new
            // lists. With it, any of the two still in the new list is moved to the end. For
            // example, [肥料, 种子车, 剪刀, 茶几] becomes [种子车, 茶几, 肥料, 剪刀], so the showcase reaches them
            // after the cart.
            if (!hadUnlockToolNames.Contains(HlToolDes.种植区_新家具_种子车.ToString()))
            {
                string name = HlToolDes.种植区_种植道具_剪刀.ToString();
                if (hadUnlockToolNames.Contains(name))
                {
                    hadUnlockToolNames.Remove(name);
                }

                if (showToolNames.Contains(name))
                {
                    showToolNames.Remove(name);
                }

                name = HlToolDes.种植区_种植道具_肥料.ToString();
                if (hadUnlockToolNames.Contains(name))
                {
                    hadUnlockToolNames.Remove(name);
                }

                if (showToolNames.Contains(name))
                {
                    showToolNames.Remove(name);
                }
            }
            else
            {
                string name = HlToolDes.种植区_种植道具_肥料.ToString();
                if (showToolNames.Contains(name))
                {
                    showToolNames.Remove(name);
                    showToolNames.Add(name);
                }

                name = HlToolDes.种植区_种植道具_剪刀.ToString();
                if (showToolNames.Contains(name))
                {
                    showToolNames.Remove(name);
                    showToolNames.Add(name);
                }
            }


            // Seed entries whose name contains one of four markers are renamed to another seed:
            // 樱桃饼干 becomes 西瓜, 虾 becomes 柠檬, 棉花糖 becomes 草莓, and 牛肉面包 becomes 辣椒. The else-if
            // chain means only the first marker found applies, and names without 种植区_种子 are left
            // as they are.
            for (int i = 0; i < showToolNames.Count; i++)
            {
                string toolName = showToolNames[i];
                if (toolName.Contains("种植区_种子"))
                {
                    if (toolName.Contains("樱桃饼干"))
                        showToolNames[i] = HlToolDes.种植区_种子_西瓜.ToString();
                    else if (toolName.Contains("虾"))
                        showToolNames[i] = HlToolDes.种植区_种子_柠檬.ToString();
                    else if (toolName.Contains("棉花糖"))
                        showToolNames[i] = HlToolDes.种植区_种子_草莓.ToString();
                    else if (toolName.Contains("牛肉面包"))
                        showToolNames[i] = HlToolDes.种植区_种子_辣椒.ToString();
                }
            }

            // The same renaming runs on the unlocked list, so both lists use the same seed names
            // when they reach InitArea.
            for (int i = 0; i < hadUnlockToolNames.Count; i++)
            {
                string toolName = hadUnlockToolNames[i];
                if (toolName.Contains("种植区_种子"))
                {
                    if (toolName.Contains("樱桃饼干"))
                        hadUnlockToolNames[i] = HlToolDes.种植区_种子_西瓜.ToString();
                    else if (toolName.Contains("虾"))
                        hadUnlockToolNames[i] = HlToolDes.种植区_种子_柠檬.ToString();
                    else if (toolName.Contains("棉花糖"))
                        hadUnlockToolNames[i] = HlToolDes.种植区_种子_草莓.ToString();
                    else if (toolName.Contains("牛肉面包"))
                        hadUnlockToolNames[i] = HlToolDes.种植区_种子_辣椒.ToString();
                }
            }

            // The areas load one after another, and each prefab is cloned under the child of
            // AreaAll at index 0 to 4. The child order in the view must match 厨房, 客厅, 卫生间, 卧室, 花园.
            var kitchenRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/模块/厨房.prefab", Token);
            if (Destroyed) return;
            _areaWidgets.Add(HouseAreaType.厨房, AddWidget<HlHouseKitchenWidget>(GameObject
                .Instantiate(kitchenRes.Result, _view.AreaAll.transform.GetChild(0)).transform));
            var livingRoomRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/模块/客厅.prefab", Token);
            if (Destroyed) return;
            _areaWidgets.Add(HouseAreaType.客厅, AddWidget<HlHouseLivingRoomWidget>(GameObject
                .Instantiate(livingRoomRes.Result, _view.AreaAll.transform.GetChild(1)).transform));
            var bathRoomRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/模块/卫生间.prefab", Token);
            if (Destroyed) return;
            _areaWidgets.Add(HouseAreaType.卫生间, AddWidget<HlHouseBathRoomWidget>(
                GameObject.Instantiate(bathRoomRes.Result, _view.AreaAll.transform.GetChild(2)).transform));
            var bedRoomRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/模块/卧室.prefab", Token);
            if (Destroyed) return;
            _areaWidgets.Add(HouseAreaType.卧室,
                AddWidget<HlHouseBedRoomWidget>(
                    GameObject.Instantiate(bedRoomRes.Result, _view.AreaAll.transform.GetChild(3)).transform));
            var gardenRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/模块/花园.prefab", Token);
            if (Destroyed) return;
            _areaWidgets.Add(HouseAreaType.花园,
                AddWidget<HlHouseGardenWidget>(
                    GameObject.Instantiate(gardenRes.Result, _view.AreaAll.transform.GetChild(4)).transform));
            // The start time is kept only for the load-time log below.
            var time = Time.time;
            int isInitEnd = 0;
            // Indexed without ContainsKey, because all five areas were added above. Each area gets
            // the skin lists before its InitArea, and the areas are initialised one at a time in
            // enum order.
            for (HouseAreaType i = HouseAreaType.厨房; i <= HouseAreaType.花园; i++)
            {
                _areaWidgets[i].SetChangeTool(changeNewToolNames, changeUnlockToolNams);
                // Each area's callback raises isInEnd by one. The polling loop below is what waits
                // for those callbacks, not this await.
                var initResult = await _areaWidgets[i].InitArea(i, showToolNames, hadUnlockToolNames,
                    () => { isInitEnd++; }, _housePorxy.CurrentHolidayType).SuppressCancellationThrow();
                if (Destroyed) return;
            }

            // Polls every 0.1 seconds until all five area callbacks have fired, and stops if the
            // mediator is destroyed meanwhile.
            while (isInitEnd < 5)
            {
                await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
                if (Destroyed) return;
            }

            Log.Info($"精灵之家初始化结束 加载时长：{Time.time - time}", Color.red);
            // For these two entrance types, the camera jumps to the x position of the 衣柜 in 卧室 or
            // the 种子车 in 花园. Any other entrance type leaves the camera where it is.
            switch (_housePorxy.entranceType)
            {
                case EntranceType.精灵之家_衣柜:
                {
                    _housePorxy.HouseCameraWidget.SetCameraToTargetArea(_areaWidgets[HouseAreaType.卧室]
                        .GetTargetFurniture(HlToolDes.卧室_家具_衣柜.ToString()).transform.position.x);
                    break;
                }
                case EntranceType.挑战塔:
                {
                    _housePorxy.HouseCameraWidget.SetCameraToTargetArea(_areaWidgets[HouseAreaType.花园]
                        .GetTargetFurniture(HlToolDes.种植区_新家具_种子车.ToString()).transform.position.x);
                    break;
                }
            }

            AppCore.Caster.Send("HomelandSpriteHouse.Ready");
            _sceneControlWidget.PlayBgm();
            // If either new list still has entries, the showcase coroutine runs on the scene and
            // ends with NormalInit. Otherwise NormalInit runs at once, so both paths end by hiding
            // the click mask and starting the sprites.
            if (showToolNames.Count + changeNewToolNames.Count > 0)
            {
                _sscene.Coroutine.Add(_sscene, ShowNewGetToolCor(showToolNames, changeNewToolNames));
            }
            else
            {
                NormalInit();
            }

            // Sent right after the branch above, with the view's main camera as its argument.
            AppCore.Facade.SendNotification("homelandcmds_enter_scene_check", _view.Main_Camera);
        }

        /// <summary>
        /// The final step of loading, reached either directly or at the end of the showcase. It
        /// hides the click mask and asks for the first sprite setup in the scene.
        /// </summary>
        private void NormalInit()
        {
            AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
            AppCore.Facade.SendNotification("hlhousespritecmds_first_init_scene_sprite");
        }

        /// <summary>
        /// 新解锁家具展示
        /// </summary>
        IEnumerator ShowNewGetToolCor(List<string> newShowUnlockTool, List<string> newChangeUnlockTool)
        {
            // Shared between the camera callbacks and the wait loops. It is set true before each
            // move and cleared by the move's completion callback.
            bool isCameraMoving;
            // Areas are recorded in the order they are first met, and newGotDic holds the
            // furniture widgets to showcase in each area.
            List<HouseAreaType> newAreaType = new List<HouseAreaType>();
            //存储各个区域的类型
            Dictionary<HouseAreaType, List<HlHouseFurnitureBaseWidget>> newGotDic =
                new Dictionary<HouseAreaType, List<HlHouseFurnitureBaseWidget>>();
            //存储各个区域内新展示的家具
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            // Each new tool name is mapped to its area through the table proxy. Tools whose area
            // has no loaded widget are skipped before any list is made.
            for (int i = 0; i < newShowUnlockTool.Count; i++)
            {
                //遍历新解锁的家具
                HouseAreaType tempType =
                    ChineseCharacterUtility.GetEnumByString<HouseAreaType>(
                        tableDataProxy.ToolGeHouseArea(newShowUnlockTool[i]));
                Log.Info("获取新解锁区：" + tempType.ToString());
                if (!newAreaType.Contains(tempType))
                {
                    //如果没有该区域：记录新区；初始化家具存储
                    if (!_areaWidgets.ContainsKey(tempType))
                        continue;

                    newAreaType.Add(tempType);
                    newGotDic.Add(tempType, new List<HlHouseFurnitureBaseWidget>());
                }

                // Small fridge props are credited to the 厨房_家具_冰箱 furniture, which is added once
                // however many props point to it.
                if (newShowUnlockTool[i].Contains("厨房_冰箱"))
                {
                    if (newShowUnlockTool[i] != FurnitureType.厨房_家具_冰箱.ToString())
                    {
                        Log.Info("冰箱小道具 特殊处理:" + newShowUnlockTool[i]);
                        HlHouseFurnitureBaseWidget tempWidget =
                            _areaWidgets[tempType].GetTargetFurniture(FurnitureType.厨房_家具_冰箱.ToString());
                        if (!newGotDic[tempType].Contains(tempWidget))
                            newGotDic[tempType].Add(tempWidget);
                        continue;
                    }
                }
                // Bath props are credited to the 浴缸. It is added only if it is unlocked, not
                // itself marked IsNewGet and not already listed.
                if (newShowUnlockTool[i].Contains("洗澡区_沐浴用品") 
                    || newShowUnlockTool[i].Contains("洗澡区_反馈道具") 
                    || newShowUnlockTool[i].Contains("洗澡区_洗澡道具"))
                {
                    Log.Info("洗浴小道具 特殊处理:" + newShowUnlockTool[i]);
                    HlHouseFurnitureBaseWidget temp = _areaWidgets[tempType].GetTargetFurniture(FurnitureType.洗澡区_家具_浴缸.ToString());
                    if (!temp.IsLock)
                    {
                        if (!temp.IsNewGet && !newGotDic[tempType].Contains(temp))
                            newGotDic[tempType].Add(temp);
                    }
                }
                else
                {
                    // The 茶壶 is shown through the 茶几, and only if the 茶几 is unlocked.
                    if (newShowUnlockTool[i] == "客厅_反馈道具_茶壶")
                    {
                        Log.Info("茶壶 特殊处理");
                        HlHouseFurnitureBaseWidget temp =
                            _areaWidgets[tempType].GetTargetFurniture(FurnitureType.客厅_家具_茶几.ToString());
                        if (!temp.IsLock && !newGotDic[tempType].Contains(temp))
                            newGotDic[tempType].Add(temp);
                    }
                    else if (newShowUnlockTool[i] == FurnitureType.种植区_种植道具_剪刀.ToString()
                             || newShowUnlockTool[i] == FurnitureType.种植区_种植道具_肥料.ToString())
                    {
                        Log.Info(newShowUnlockTool[i] + " 特殊处理");
                        HlHouseFurnitureBaseWidget temp =
                            _areaWidgets[tempType].GetTargetFurniture(FurnitureType.种植区_新家具_种子车.ToString());
                        if (!temp.IsLock && !newGotDic[tempType].Contains(temp))
                            newGotDic[tempType].Add(temp);
                    }
                    else
                    {
                        // Any other tool is looked up by its own name. Missing furniture is
                        // logged, and duplicates are logged and skipped.
                        HlHouseFurnitureBaseWidget temp =
                            _areaWidgets[tempType].GetTargetFurniture(newShowUnlockTool[i]);
                        if (temp == null)
                        {
                            Log.Info("没有找到目标家具：" + newShowUnlockTool[i], Color.red);
                        }
                        else
                        {
                            if (!newGotDic[tempType].Contains(temp))
                            {
                                Log.Info("新解锁家具：" + temp.toolName);
                                newGotDic[tempType].Add(temp);
                            }
                            else
                            {
                                Log.Info("新解锁家具：" + temp.toolName + " 重复添加 跳出");
                            }
                        }
                    }
                }
            }

            // Skins are mapped by a fixed switch to the area and the base furniture they re-skin.
            // A parsed name not in the switch is skipped by continue.
            if (newChangeUnlockTool.Count > 0)
            {
                FurnitureType tempFurnitureType = FurnitureType.厨房_家具_冰箱;
                HouseAreaType tempHouseAreaType = HouseAreaType.厨房;
                HlHouseFurnitureBaseWidget changeTool = null;
                HlToolDes tempHlToolDes;
                for (int i = 0; i < newChangeUnlockTool.Count; i++)
                {
                    //部分换皮家具的区域和家具类型改变
                    if (Enum.TryParse<HlToolDes>(newChangeUnlockTool[i], out tempHlToolDes))
                    {
                        switch (tempHlToolDes)
                        {
                            case HlToolDes.厨房_家具_锅_换皮:
                                tempHouseAreaType = HouseAreaType.厨房;
                                tempFurnitureType = FurnitureType.厨房_家具_锅;
                                break;
                            case HlToolDes.客厅_家具_电视机_换皮:
                                tempHouseAreaType = HouseAreaType.客厅;
                                tempFurnitureType = FurnitureType.客厅_家具_电视机;
                                break;
                            case HlToolDes.客厅_反馈道具_音乐机_换皮:
                                tempHouseAreaType = HouseAreaType.客厅;
                                tempFurnitureType = FurnitureType.客厅_反馈道具_音乐机;
                                break;
                            case HlToolDes.厕所_家具_厕所_换皮:
                                tempHouseAreaType = HouseAreaType.卫生间;
                                tempFurnitureType = FurnitureType.厕所_家具_厕所;
                                break;
                            case HlToolDes.卧室_家具_气球机_换皮:
                                tempHouseAreaType = HouseAreaType.卧室;
                                tempFurnitureType = FurnitureType.卧室_家具_气球机;
                                break;
                            default:
                                continue;
                        }
                    }

                    // A skin in an area that has not been met yet opens that area the same way as
                    // above, and unloaded areas are skipped.
                    if (!newAreaType.Contains(tempHouseAreaType))
                    {
                        //如果没有该区域：记录新区；初始化家具存储
                        if (!_areaWidgets.ContainsKey(tempHouseAreaType))
                            continue;

                        newAreaType.Add(tempHouseAreaType);
                        newGotDic.Add(tempHouseAreaType, new List<HlHouseFurnitureBaseWidget>());
                    }

                    // The skinned base furniture is shown once per area, even if several skins map
                    // to it.
                    changeTool = _areaWidgets[tempHouseAreaType].GetTargetFurniture(tempFurnitureType.ToString());
                    if (changeTool == null)
                    {
                        Log.Info("没有找到目标家具：" + newChangeUnlockTool[i], Color.red);
                    }
                    else
                    {
                        if (!newGotDic[tempHouseAreaType].Contains(changeTool))
                        {
                            newGotDic[tempHouseAreaType].Add(changeTool);
                            Log.Info($"新增展示：{tempHouseAreaType} : {newChangeUnlockTool[i]} 换皮");
                        }
                        else
                        {
                            Log.Info($"新增展示：{tempHouseAreaType} : {newChangeUnlockTool[i]} 换皮 已经存在 跳出");
                        }
                    }
                }
            }

            // Rebuilds the area order from 厨房 to 花园 and drops areas whose list is empty. For
            // example, a found order of [花园, 厨房] with an empty 厨房 list becomes just [花园].
            List<HouseAreaType> tempNewAreaType = new List<HouseAreaType>();
            for (HouseAreaType area = HouseAreaType.厨房; area <= HouseAreaType.花园; area++)
            {
                for (int i = 0; i < newAreaType.Count; i++)
                {
                    if (newAreaType[i] == area)
                    {
                        if (newGotDic[newAreaType[i]].Count <= 0) break;
                        tempNewAreaType.Add(area);
                        break;
                    }
                }
            }

            // For each listed furniture, the camera pans to its x position and waits frame by
            // frame for the move callback. Only then does the coroutine wait on ShowNew, so the
            // pieces play one at a time in area order.
            for (int i = 0; i < tempNewAreaType.Count; i++)
            {
                //遍历不同的区域家具 执行新解锁动画
                for (int k = 0; k < newGotDic[tempNewAreaType[i]].Count; k++)
                {
                    isCameraMoving = true;
                    _housePorxy.HouseCameraWidget
                        .AutoMoveCameraToTargetArea(newGotDic[tempNewAreaType[i]][k].GetFurniturePos().x,
                            () => { { isCameraMoving = false; } });
                    while (isCameraMoving)
                    {
                        yield return null;
                    }

                    yield return Coro.Wait(newGotDic[tempNewAreaType[i]][k].ShowNew());
                }
            }

            // If any of the fridge, feed or toilet guides is not done, the camera pans to x -0.4
            // and waits for the move to finish before NormalInit.
            if (!_gameProxy.HlHasPutFridgeGuide() || !_gameProxy.HlHasFeedGuide() || !_gameProxy.HlHasToiletGuide())
            {
                isCameraMoving = true;
                _housePorxy.HouseCameraWidget.AutoMoveToTaregt(-0.4f, () => { isCameraMoving = false; });
                while (isCameraMoving)
                {
                    yield return null;
                }
            }

            NormalInit();
        }

        /// <summary>
        /// 使不同玩偶精灵坐下
        /// </summary>
        private void SetSpriteInFurnitureState(HlHouseSpriteWidget sprite, string toolName, string hitSitAreaName)
        {
            Log.Info(
                $"SetSpriteToFurniture  sprite：{sprite.transform.name}  toolName：{toolName}  hitSitAreaName：{hitSitAreaName}");
            // The sit-area name selects the area, the furniture zone and the slot index. The
            // two-slot zones use a name ending _0 or _1 for slot 0 or 1. The indexed area must
            // already be loaded, and an unknown name only logs an error.
            switch (hitSitAreaName)
            {
                case "坐检测区_客厅_家具_双人沙发_0_无进度条":
                    _areaWidgets[HouseAreaType.客厅]
                        .PutSprite(HouseFurnitureAreaType.双人沙发区, sprite, toolName, 0);
                    break;
                case "坐检测区_客厅_家具_双人沙发_1_无进度条":
                    _areaWidgets[HouseAreaType.客厅]
                        .PutSprite(HouseFurnitureAreaType.双人沙发区, sprite, toolName, 1);
                    break;
                case "坐检测区_客厅_家具_茶几_0_无进度条":
                    _areaWidgets[HouseAreaType.客厅].PutSprite(HouseFurnitureAreaType.茶几区, sprite, toolName
                        , 0);
                    break;
                case "坐检测区_客厅_家具_茶几_1_无进度条":
                    _areaWidgets[HouseAreaType.客厅].PutSprite(HouseFurnitureAreaType.茶几区, sprite, toolName
                        , 1);
                    break;
                case "坐检测区_厕所_家具_厕所":
                    _areaWidgets[HouseAreaType.卫生间].PutSprite(HouseFurnitureAreaType.马桶区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_洗澡区_家具_浴缸_0_无进度条":
                    _areaWidgets[HouseAreaType.卫生间].PutSprite(HouseFurnitureAreaType.洗澡区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_洗澡区_家具_浴缸_1_无进度条":
                    _areaWidgets[HouseAreaType.卫生间].PutSprite(HouseFurnitureAreaType.洗澡区
                        , sprite, toolName, 1);
                    break;
                // This seasonal bath prop shares the 洗澡区 zone with the 浴缸 and always takes slot 0.
                case "坐检测区_卫生间_洗澡道具_端午限定_沐兰汤_无进度条":
                    _areaWidgets[HouseAreaType.卫生间].PutSprite(HouseFurnitureAreaType.洗澡区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_卧室_家具_衣柜_无进度条":
                    _areaWidgets[HouseAreaType.卧室].PutSprite(
                        HouseFurnitureAreaType.衣柜区, sprite, toolName, 0);
                    break;
                case "坐检测区_卧室_家具_床":
                    _areaWidgets[HouseAreaType.卧室].PutSprite(HouseFurnitureAreaType.睡觉区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_卧室_家具_滑索_无进度条":
                    _areaWidgets[HouseAreaType.卧室].PutSprite(HouseFurnitureAreaType.滑索区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_客厅_音乐机_无进度条":
                    _areaWidgets[HouseAreaType.客厅].PutSprite(HouseFurnitureAreaType.音乐机区,
                        sprite, toolName, 0);
                    break;
                // All five 玩耍区 names go to the same 玩耍区 zone of 花园 at slot 0.
                case "坐检测区_玩耍区_玩耍道具_拳击沙袋_无进度条":
                    _areaWidgets[HouseAreaType.花园].PutSprite(HouseFurnitureAreaType.玩耍区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_玩耍区_玩耍道具_球_无进度条":
                    _areaWidgets[HouseAreaType.花园].PutSprite(HouseFurnitureAreaType.玩耍区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_玩耍区_家具_滑滑梯":
                    _areaWidgets[HouseAreaType.花园].PutSprite(HouseFurnitureAreaType.玩耍区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_玩耍区_玩耍道具_滑板车_无进度条":
                    _areaWidgets[HouseAreaType.花园].PutSprite(HouseFurnitureAreaType.玩耍区
                        , sprite, toolName, 0);
                    break;
                case "坐检测区_玩耍区_玩耍道具_海洋球_无进度条":
                    _areaWidgets[HouseAreaType.花园].PutSprite(HouseFurnitureAreaType.玩耍区
                        , sprite, toolName, 0);
                    break;
                default:
                    Log.Error(" SetSpriteInFurnitureState  hitSitAreaName 出错辣！！！");
                    break;
            }
        }

        /// <summary>
        /// The area comes from a substring of the tool name, and the first match wins. 浴缸 is tested
        /// before 卫生间, and both go to the 卫生间 area. A name matching none of them does nothing.
        /// </summary>
        private void RevertSpriteByDrag(string toolName, string spriteParentName)
        {
            Log.Info($"坐着无进度条 直接拖出咯 toolName:{toolName}  spriteParentName{spriteParentName}");
            if (toolName.Contains("客厅"))
                _areaWidgets[HouseAreaType.客厅].RevertSpriteByDrag(toolName, spriteParentName);
            else if (toolName.Contains("浴缸"))
                _areaWidgets[HouseAreaType.卫生间].RevertSpriteByDrag(toolName, spriteParentName);
            else if (toolName.Contains("卫生间"))
                _areaWidgets[HouseAreaType.卫生间].RevertSpriteByDrag(toolName, spriteParentName);
            else if (toolName.Contains("卧室"))
                _areaWidgets[HouseAreaType.卧室].RevertSpriteByDrag(toolName, spriteParentName);
            else if (toolName.Contains("玩耍区"))
                _areaWidgets[HouseAreaType.花园].RevertSpriteByDrag(toolName, spriteParentName);
        }

        /// <summary>
        /// 厕所 tools go to 卫生间 and 床 tools go to 卧室. Any other name does nothing.
        /// </summary>
        private void ForceRemoveSpriteInFurnitureWithBar(string toolName, string spriteParentName)
        {
            Log.Info($"坐着进度条 强制移出咯 toolName:{toolName}  spriteParentName{spriteParentName}");
            if (toolName.Contains("厕所"))
                _areaWidgets[HouseAreaType.卫生间].ForceRemoveSprite(toolName, spriteParentName);
            else if (toolName.Contains("床"))
                _areaWidgets[HouseAreaType.卧室].ForceRemoveSprite(toolName, spriteParentName);
        }

        /// <summary>
        /// Only these six exact tool names are handled. The three 卧室 names all check the 睡觉区 zone,
        /// and any other name is logged in red.
        /// </summary>
        private void CheckFurnitureIsCanUnlock(string toolName)
        {
            switch (toolName)
            {
                case "厨房_家具_榨汁机":
                    _areaWidgets[HouseAreaType.厨房].CheckFurnitureIsCanUnlock(HouseFurnitureAreaType.榨汁机区,
                        toolName);
                    break;
                case "客厅_家具_茶几":
                    _areaWidgets[HouseAreaType.客厅].CheckFurnitureIsCanUnlock(HouseFurnitureAreaType.茶几区
                        , toolName);
                    break;
                case "卧室_家具_床":
                    _areaWidgets[HouseAreaType.卧室].CheckFurnitureIsCanUnlock(HouseFurnitureAreaType.睡觉区
                        , toolName);
                    break;
                case "卧室_反馈道具_香薰机":
                    _areaWidgets[HouseAreaType.卧室].CheckFurnitureIsCanUnlock(HouseFurnitureAreaType.睡觉区
                        , toolName);
                    break;
                case "卧室_反馈道具_蜡烛":
                    _areaWidgets[HouseAreaType.卧室].CheckFurnitureIsCanUnlock(HouseFurnitureAreaType.睡觉区
                        , toolName);
                    break;
                case "种植区_新家具_种子车":
                    _areaWidgets[HouseAreaType.花园].CheckFurnitureIsCanUnlock(HouseFurnitureAreaType.种植区
                        , toolName);
                    break;
                default:
                    Log.Info("传入道具名：" + toolName + " 不符合预期", Color.red);
                    break;
            }
        }
    }
}
