/*
 * Runs the homeland main-land scene as a PureMVC-style mediator. It registers proxies, blocks and
 * a cheat group, settles the boss-attack and holiday state, then runs an asynchronous entry
 * sequence that opens UI panels and picks a guide, boss-attack or normal branch. The normal path
 * goes through a day/night check, an optional holiday performance, a new-tool fly-in and finally
 * sprite initialisation, and each stage hands on through notifications that come back into
 * HandleNotices. Shared state sits mostly on the view's proxies, which OnInitData must fill before
 * any other step reads them. OnRemoved undoes the blocks and cheat group made during init.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using XPI;
using static XPI.Aud;
using static XPI.Cheat;
using static XPI.Res;
using Object = UnityEngine.Object;
using Babybus.CodingTools;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Mediator for the main-land scene that turns incoming notices into camera moves, holiday
    /// steps, tool displays and day/night checks, using proxies it stores on the view.
    /// </summary>
    public class HomelandMainLandSceneMediator : SceneMediator
    {
        public new const string NAME = "HomelandMainLandSceneMediator";

        /// <summary>
        /// Assigned with "as", so a view component of another type leaves this null and every later
        /// member access through it throws.
        /// </summary>
        private readonly HomelandMainLandSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Ids returned by RegisterBlock in OnInitData, kept so OnRemoved can remove each block and
        /// then drop the list.
        /// </summary>
        private List<string> _blockId;
        /// <summary>
        /// Cheat group filled in OnInitData and passed to Cheat.RemoveGroup in OnRemoved.
        /// </summary>
        private ICheatGroup _group;

        /// <summary>
        /// Newly unlocked tool count read in CheckIsGetNewTool; zero skips the unlock-tool panel
        /// and goes straight to sprite initialisation.
        /// </summary>
        private int _showNewToolCount;
        /// <summary>
        /// Set by the seed option cheat and handed to Enum.Parse by the seed unlock cheat, so a
        /// seed has to be chosen before that button is used.
        /// </summary>
        private string _seedName;
        /// <summary>
        /// Label passed to CheckIsHolidayProgress; HolidayPerformEndAction switches on it to resume
        /// the same branch after a holiday performance.
        /// </summary>
        private string _enterSceneType;
        /// <summary>
        /// Set true only when CheckDayNightTime enters the forced night loop; the exit-night
        /// handler reads it and then clears it.
        /// </summary>
        private bool _isEnterToNight;

        #region 道具展示
        /// <summary>
        /// Number of tool transforms sent for the fly-in; MoveEnd compares the running arrival
        /// count against it.
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// Counts finished tool flights; MoveEnd raises it once per arrival.
        /// </summary>
        private int _currentCount;
        #endregion

        /// <summary>
        /// Keeps the view and scene; proxies are looked up later in OnInitData rather than here.
        /// </summary>
        public HomelandMainLandSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandMainLandSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        /// <summary>
        /// Proxies registered for this scene, so the GetProxy calls in OnInitData can find
        /// HomelandProxy and HlMainLandProxy.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var list = new List<IProxy>
            {
                new HomelandProxy(),
                new HlMainLandProxy(),
            };
            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // This mediator registers no command types.
            return null;
        }

        /// <summary>
        /// Notices this mediator reacts to; each name has a case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                "appcmd_back",
                "homelandmainlandcmds_complete_show_unlock_tool",
                "homelandmainlandcmds_holiday_perform_end",
                "hllandbossattackcmds_complete_attack_perform",
                "homelandmainlandcmds_shake_camera",
                "homelandmainlandcmds_move_camera",
                "homelandcmds_exit_night",
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                    // Leaving reports the module finish, plus the villain or defence finish that
                    // matches the current attack type, as not finished and not won. The return flag is then reset to 0.
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFinishModule(SharjahEventProxy.ModuleType.精灵岛);
                    if (_view.mainLandProxy.bossAttackType == BossAttackType.boss进攻)
                    {
                        AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendVillainFinish(false, false);
                    }
                    else if (_view.mainLandProxy.bossAttackType == BossAttackType.主动防御)
                    {
                        AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendDefendFinish(false);
                    }
                    _view.homelandProxy.SetTempIsFormInteractiveScene(0);
                    SendNotification("nativeloginmanagercmds_check_send_game_data");
                    SendNotification("appcmd_open_map");
                    break;
                // Args carry the tool icon transforms that fly to their buildings.
                case "homelandmainlandcmds_complete_show_unlock_tool":
                    CompleteShowUnlockTools(args);
                    break;
                // After the boss attack performance, scene objects are shown again and the normal
                // day/night path resumes.
                case "hllandbossattackcmds_complete_attack_perform":
                    AppCore.Facade.SendNotification("homelandmainlandcmds_show_scene_thing_during_boss_attack");
                    CheckDayNightTime();
                    break;
                case "homelandmainlandcmds_holiday_perform_end":
                    // Setting the enter type to 无 means a later CheckIsHolidayProgress takes its
                    // default branch instead of replaying the performance.
                    _view.mainLandProxy.UpdateHolidayEnterType(HolidayType.无);
                    HolidayPerformEndAction();
                    break;
                case "homelandcmds_exit_night":
                    Log.Info($"监听退出黑夜了 判断主动防御是不是要引导 _isEnterToNight:{_isEnterToNight} "
                        + $"_view.gameProxy.HLHasBossDefenceGuide():{_view.gameProxy.HLHasBossDefenceGuide()}"
                        + $"_view.mainLandProxy.bossAttackType:{_view.mainLandProxy.bossAttackType}");
                    // The defence guide starts only when night was left without this mediator
                    // having entered the forced night check, the guide has not been done yet, and
                    // the attack type is 主动防御.
                    if (_isEnterToNight == false
                        && _view.gameProxy.HLHasBossDefenceGuide() == false
                        && _view.mainLandProxy.bossAttackType is BossAttackType.主动防御)
                    {
                        AppCore.Facade.SendNotification("hllandbossattackcmds_start_defence_guide");
                    }

                    // Cleared on every exit so the next night exit is judged again from scratch.
                    _isEnterToNight = false;
                    break;
               case "homelandmainlandcmds_shake_camera":
                    _view.cameraWidget.ShakeCamera(0.45f);
                    break;
               case "homelandmainlandcmds_move_camera":
                    // Args are unboxed by cast, so args[0] must be a float and args[1] a Vector3,
                    // or the cast throws InvalidCastException.
                    _view.cameraWidget.MoveToTargetState((float)args[0], (Vector3)args[1]);
                    break;
            }
        }

        /// <summary>
        /// Proxies are stored on the view first, because the block registration, attack check and
        /// holiday check that follow all read them through _view.
        /// </summary>
        public override void OnInitData()
        {
            _view.gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _view.dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            _view.homelandCommonProxy = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME);

            _view.homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            _view.homelandProxy.RemoveTempSpriteId();

            _view.mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME);
            // The scene camera is given to the main-land proxy, so other code reading mainCamera
            // from that proxy uses this view's camera.
            _view.mainLandProxy.mainCamera = _view.Main_Camera_Camera;
            _view.mainLandProxy.UpdateCurrentHolidayType(AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).GetCurrentHolidayType());
            // Set to the inverse of IsFinishFreeCheckpoint, so it is true while the free
            // checkpoint is not yet finished.
            _view.mainLandProxy.isInFreeCheckpoint = !_view.gameProxy.IsFinishFreeCheckpoint();

            // Each block id is kept so OnRemoved can remove exactly the blocks made here.
            _blockId = new List<string>
            {
                RegisterBlock<HlLandBuildingBlock>(_view),
                RegisterBlock<HlLandSpriteBlock>(_view),
                RegisterBlock<HlLandBossAttackBlock>(_view),
                RegisterBlock<HlLandHolidayBlock>(_view),
            };

            // Attack state and holiday data are settled before the building init notice and before
            // StartInitMainlandProgress picks its branch from them.
            CheckBossAttack();
            CheckHolidayData();
            AppCore.Facade.SendNotification("homelandmainlandcmds_init_building");

            var seedList = new List<string>();
            // Steps the enum's underlying value from the 玉米 seed through the 番茄 seed inclusive, so
            // every HlToolDes member declared between them is offered as a seed option.
            for (HlToolDes toolDes = HlToolDes.种植区_种子道具_玉米; toolDes <= HlToolDes.种植区_种子道具_番茄; toolDes++)
            {
                seedList.Add(toolDes.ToString());
            }


            // Debug entries shown under the 精灵岛 cheat group and removed again when the mediator is
            // removed.
            var cheatList = new List<Entry>
            {
                Entry.Button("增加小红花10朵", () =>
                {
                    _view.gameProxy.HlAddFlower(10);
                    Log.Info($"当前小红花数量：{_view.gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("减少小红花10朵", () =>
                {
                    _view.gameProxy.HlReduceFlower(10);
                    Log.Info($"当前小红花数量：{_view.gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("跳转精灵岛", () =>
                {
                    AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSceneNotUnloadSegmentCatalog("homelandspritehouse.seg/homelandspritehouse.unity");
                }),
                Entry.Button("开启黑夜", () =>
                {
                    AppCore.Facade.SendNotification("homelandcmds_direct_enter_night");
                }),
                Entry.Button("解锁全部精灵", () =>
                {
                    var allSPriets = Hotfix.Table.Finder.All<SpriteData>();
                    for (int i = 0; i < allSPriets.Count; i++)
                    {
                        // Ids are stored upper-cased; the single-unlock cheat below checks
                        // GetSprite with the same upper-cased form.
                        AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).AddSprite(allSPriets[i].ID.ToUpper());
                    }
                    AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).Save();
                }),
                Entry.Button("测试 新解锁一只精灵", () =>
                {
                    var allSPriets = Hotfix.Table.Finder.All<SpriteData>();
                    for (int i = 0; i < allSPriets.Count; i++)
                    {
                        // Unlocks only the first sprite that storage does not hold yet, saves, and
                        // stops the loop.
                        if (AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).GetSprite(allSPriets[i].ID.ToUpper()) == null)
                        {
                            AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).AddSprite(allSPriets[i].ID.ToUpper());
                            AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).Save();
                            Log.Error("作弊解锁精灵：" + allSPriets[i].ID);
                            break;
                        }
                    }
                }),
                Entry.Button("设置首次开启黑夜", () =>
                {
                    _view.dayNightProxy.SetFirstEnterNight();
                }),
                Entry.ListOptionsField("设置种子", _seedName, seedList, (name) => { _seedName = name; }),
                Entry.Button("解锁种子", () =>
                {
                    // Parses the chosen seed name back into HlToolDes; a name that is not a member
                    // makes Enum.Parse throw.
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlSaveTowerTool((HlToolDes)Enum.Parse(typeof(HlToolDes), _seedName), true);
                }),
                Entry.Button("解锁测试道具", () =>
                {
                    _view.gameProxy.AddUnlockToolData(HlToolDes.客厅_反馈道具_音乐机_换皮.ToString(), HlToolType.精灵之家道具_换皮);
                }),
                Entry.Button("解锁全部礼物盒道具", () =>
                {
                    _view.gameProxy.HlSetAllToolUnlock(HlBuildingType.蛋糕店, false);
                    _view.gameProxy.HlSetAllToolUnlock(HlBuildingType.糖果屋, false);
                    _view.gameProxy.HlSetAllWardrobeToolUnlock(2, false);
                    _view.gameProxy.HlSetAllParkToolUnlock(2, false);
                    _view.gameProxy.HlSetAllSuperMarketToolUnlock(2, false);
                    _view.gameProxy.HlSetAllHouseToolUnlock(2, true);
                }),
                Entry.Button("打印测试道具", () =>
                {
                    var todo = _view.gameProxy.HlGetUnlockTools(HlToolType.精灵之家道具_换皮);
                    for (int i = 0; i < todo.Count; i++)
                    {
                        Log.Error(todo[i]);
                        // Enum.IsDefined with a string checks whether the stored tool name matches
                        // a HlToolDes member name.
                        if (Enum.IsDefined(typeof(HlToolDes), todo[i]))
                        {
                            Log.Error("属于类型");
                        }
                        else
                        {
                            Log.Error("不属于类型 跳出");
                        }
                    }
                }),
            };

            _group = Cheat.GetGroup("精灵岛");
            _group.AddCheats(cheatList);

            if (_view.homelandProxy.GetTempIsFormInteractiveScene() != 1) //跳转交互后不在传感器录入新的时间
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendEnterModule(SharjahEventProxy.ModuleType.精灵岛);
            }

            // Reports 精灵岛主场景 as the active scene type once init is done.
            SendNotification("appcmd_send_active_scene", new object[] { ActiveSceneType.精灵岛主场景 });
        }

        /// <summary>
        /// Sets the Ben flag, then decides the attack type: in the editor with the cheat enabled
        /// the cheat settings win and the method returns early, skipping the real checks and the
        /// closing log; otherwise an attack is checked first, then a positive born-enemy count
        /// means 主动防御, and anything else means 无.
        /// </summary>
        private void CheckBossAttack()
        {
            _view.mainLandProxy.UpdateIsBen(AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HomelandIsShowBenben());
            if (Sys.Info.IsEditor)
            {
                var component = _view.Cheat.GetComponent<SceneData>();
                if (component.GetBool("保卫精灵岛", "是否开启保卫精灵岛作弊"))
                {
                    // Only 1 or 2 override the Ben flag; any other value keeps the value taken
                    // from GameProxy.
                    var todo = component.GetInt("保卫精灵岛", "0默认1笨笨2呆呆");
                    if (todo == 1)
                    {
                        _view.mainLandProxy.UpdateIsBen(true);
                        Log.Info("作弊 选择笨笨", Color.red);
                    }
                    else if (todo == 2)
                    {
                        _view.mainLandProxy.UpdateIsBen(false);
                        Log.Info("作弊 选择呆呆", Color.red);
                    }
                    var attackType = component.GetBool("保卫精灵岛", "打钩主动防御否则主动进攻") ? BossAttackType.主动防御 : BossAttackType.boss进攻;
                    _view.mainLandProxy.UpdateBossAttackType(attackType);
                    if (attackType == BossAttackType.boss进攻)
                    {
                        Log.Info("作弊 boss进攻", Color.red);
                        AppCore.Facade.SendNotification("hllandbossattackcmds_init_attack");
                    }
                    else
                    {
                        Log.Info("作弊 主动防御", Color.red);
                        AppCore.Facade.SendNotification("hllandbossattackcmds_init_defence");
                    }
                    return;
                }
            }
            // An attack takes priority over defence, so a pending attack with enemies already born
            // still picks boss进攻.
            if (_view.homelandCommonProxy.CheckIsBossAttack())
            {
                _view.mainLandProxy.UpdateBossAttackType(BossAttackType.boss进攻);
                AppCore.Facade.SendNotification("hllandbossattackcmds_init_attack");
            }
            else if (_view.homelandCommonProxy.GetBornEnemy() > 0)
            {
                _view.mainLandProxy.UpdateBossAttackType(BossAttackType.主动防御);
                AppCore.Facade.SendNotification("hllandbossattackcmds_init_defence");
            }
            else
            {
                _view.mainLandProxy.UpdateBossAttackType(BossAttackType.无);
            }
            Log.Info($"当前boss进攻状态：{_view.mainLandProxy.bossAttackType}");
        }

        /// <summary>
        /// Builds the holiday entrance for the current holiday type and decides whether a preview
        /// or opening performance is needed; it leaves early when default buildings are locked,
        /// when there is no activity (-1) or when the type has no entrance.
        /// </summary>
        private void CheckHolidayData()
        {
            if (!_view.gameProxy.HlCheckDefaultGuideBuildingUnlock())
            {
                Log.Info("默认解锁建筑还没有解锁 不出现节日相关内容");
                return;
            }
            HolidayType holidayType = _view.mainLandProxy.CurrentHolidayType;
            // The reset runs before the activity-day check, so holiday data is reset even when the
            // activity day later turns out to be -1.
            ResetHolidayData(holidayType);

            int activityDay = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).GetDurationDay();

            HlHolidayEntranceBase entrance = null;
            GameObject outsideObj = null;
            GameObject inSideObj = null;
            string outsideUrl = string.Empty;
            string wipUrl = string.Empty;

            // True when GetDurationEndDay returns exactly 1.
            var isHolidayLastDay = _view.homelandCommonProxy.GetDurationEndDay() == 1;

            // An activity day of -1 ends the method before any entrance object is made.
            if (activityDay == -1)
            {
                return;
            }
            // Only 端午节 and 游泳比赛 create an entrance; any other type leaves it null and the method
            // logs and returns below.
            switch (holidayType)
            {
                case HolidayType.端午节:
                    var perfab = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/精灵岛节日入口对象管理.prefab");
                    entrance = AddWidget<HlHolidayDragonBoatEntrance>(Object.Instantiate(perfab.Result).transform);
                    _view.homelandProxy.UpdateHolidayData(HolidayType.端午节);
                    outsideUrl = "homelandholiday.seg/prefab/精灵岛节日入口_端午节.prefab";
                    wipUrl = "homelandholiday.seg/prefab/精灵岛节日建设中_端午节.prefab";
                    break;
                case HolidayType.游泳比赛:
                    var perfab2 = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/精灵岛节日入口对象管理.prefab");
                    entrance = AddWidget<HlHolidaySwimmingGameEntrance>(Object.Instantiate(perfab2.Result).transform);
                    _view.homelandProxy.UpdateHolidayData(HolidayType.游泳比赛);
                    outsideUrl = "homelandholiday.seg/prefab/精灵岛节日入口_游泳比赛.prefab";
                    wipUrl = "homelandholiday.seg/prefab/精灵岛节日建设中_游泳比赛.prefab";
                    break;
            }

            if (entrance == null)
            {
                Log.Info("没有预留节日兼容 跳出");
                return;
            }

            // Day 0 loads the outside entrance prefab, while any other day loads the
            // work-in-progress prefab for a countdown; for example activityDay 3 takes the else
            // branch and passes 3 to InitEntrance.
            if (activityDay == 0)
            {
                _view.mainLandProxy.UpdateIsShowHolidayMission(true);
                var outsidePrefab = AppCore.Res.Load<GameObject>(outsideUrl);
                // The scene may be gone, or the prefab not loaded, by now; in either case nothing
                // is instantiated and no init notice is sent.
                if (Destroyed || outsidePrefab is null || outsidePrefab.IsLoaded is false)
                {
                    return;
                }
                outsideObj = Object.Instantiate(outsidePrefab.Result, entrance.transform);
                // Once the holiday has been shown, the entrance opens with the performance flag
                // false and a null inside object.
                if (_view.homelandProxy.HasShowHoliday())
                {
                    Log.Info("已经节日表现过 直接展示入口", Color.yellow);
                    entrance.InitEntrance(activityDay, false, isHolidayLastDay, holidayType, inSideObj, outsideObj);
                }
                else
                {
                    var wipPrefab = AppCore.Res.Load<GameObject>(wipUrl);
                    if (Destroyed || wipPrefab is null || wipPrefab.IsLoaded is false)
                    {
                        return;
                    }
                    inSideObj = Object.Instantiate(wipPrefab.Result, entrance.transform);
                    Log.Info("进入节日表现", Color.yellow);
                    // Recording the enter type is what makes CheckIsHolidayProgress start the
                    // holiday performance later.
                    _view.mainLandProxy.UpdateHolidayEnterType(holidayType, activityDay);
                    _view.mainLandProxy.isNeedShowHolidayPerform = true;
                    entrance.InitEntrance(activityDay, true, isHolidayLastDay, holidayType, inSideObj, outsideObj);
                }
            }
            else
            {
                var wipPrefab = AppCore.Res.Load<GameObject>(wipUrl);
                if (Destroyed || wipPrefab is null || wipPrefab.IsLoaded is false)
                {
                    return;
                }
                inSideObj = Object.Instantiate(wipPrefab.Result, entrance.transform);
                // The preview is shown once; after that the entrance only shows the countdown with
                // the performance flag false.
                if (_view.homelandProxy.HasPreviewHoliday())
                {
                    Log.Info($"已经预告展示过 显示倒计时：{activityDay}", Color.yellow);
                    entrance.InitEntrance(activityDay, false, isHolidayLastDay, holidayType, inSideObj, outsideObj);
                }
                else
                {
                    Log.Info($"预告展示 显示倒计时：{activityDay}", Color.yellow);
                    _view.mainLandProxy.UpdateHolidayEnterType(holidayType, activityDay);
                    _view.mainLandProxy.isNeedShowHolidayPerform = true;
                    entrance.InitEntrance(activityDay, true, isHolidayLastDay, holidayType, inSideObj, outsideObj);
                }
            }

            // The finished entrance is sent on so listeners can use the same instance.
            AppCore.Facade.SendNotification("homelandmainlandcmds_init_holiday_data", new object[] { entrance });
        }

        private void ResetHolidayData(HolidayType holidayType)
        {
            _view.homelandProxy.ResetHolidayData(holidayType);
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).ResetHolidayData(holidayType);
        }

        /// <summary>
        /// Removes every registered block and the cheat group, hides any guide, and tells the
        /// day/night proxy the scene is being left.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();

            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }
            _blockId = null;

            Cheat.RemoveGroup(_group);
            AppCore.Facade.SendNotification("appcmd_hide_guide");

            _view.dayNightProxy.ExitHomelandScene();
        }

        /// <summary>
        /// The entry sequence is started here as fire-and-forget; OnFinalCall returns before it
        /// completes.
        /// </summary>
        public override void OnFinalCall()
        {
            base.OnFinalCall();
            StartInitMainlandProgress();
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// Waits for the UI panels, then picks one branch in priority order: first-entry sprite
        /// guide, building unlock guide, boss attack, or the defence/normal path through
        /// CheckDayNightTime.
        /// </summary>
        private async void StartInitMainlandProgress()
        {
            await PreInitUi();
            if (Destroyed)
            {
                return;
            }

            // Loops a scene sound with 0.5 fades in and out for as long as the scene plays it.
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03001.ogg", new PlayOptions()
            {
                Loop = true,
                FadeOptions = new FadeOptions(0.5f,0.5f),
            });
            if (_view.gameProxy.HlHasFirstEnterMapSceneGuide() == false)
            {
                AppCore.Caster.Send("HomelandMainLand.Ready", null);  //首次进入拒绝弹窗去判定其他动画
                _view.mainLandProxy.PlayBgm(false);
                _view.gameProxy.SetAllToolUnNew();
                Log.Info("进入解锁精灵之家的引导");
                AppCore.Facade.SendNotification("homelandmainlandcmds_init_guide_sprite");
                AppCore.Facade.SendNotification("homelandcmds_show_flower_title");
            }
            else
            {
                // A return of -1 means no building unlock guide is pending.
                int guideIndex = _view.mainLandProxy.CheckIsGuideUnLockBuilding(_view);
                if (guideIndex != -1)
                {
                    Log.Info($"进入建筑解锁的引导：{guideIndex}");
                    AppCore.Caster.Send("HomelandMainLand.Ready", null);  //建筑解锁拒绝弹窗去判定其他动画
                    _view.mainLandProxy.PlayBgm(false);
                    // The label makes HolidayPerformEndAction take the building-guide case when
                    // the holiday step ends.
                    CheckIsHolidayProgress("有建筑引导判断节日流程");
                }
                else if (_view.mainLandProxy.bossAttackType == BossAttackType.boss进攻)
                {
                    Log.Info("进入boss进攻流程");
                    // Boss attack and defence both move the camera to the defence view first; the
                    // attack branch starts its attack at once and skips the day/night check.
                    _view.cameraWidget.MoveToNormalDefenceState();

                    AppCore.Caster.Send("HomelandMainLand.Ready", null);
                    _view.mainLandProxy.PlayBgm(true);
                    AppCore.Facade.SendNotification("hllandbossattackcmds_start_attack");
                }
                else
                {
                    if(_view.mainLandProxy.bossAttackType == BossAttackType.主动防御)
                    {
                        Log.Info("预备主动防御流程");
                        _view.cameraWidget.MoveToNormalDefenceState();
                    }
                    else
                    {
                        Log.Info("进入普通流程");
                    }
                    AppCore.Caster.Send("HomelandMainLand.Ready", null);
                    _view.mainLandProxy.PlayBgm(false);
                    CheckDayNightTime();
                }
            }
        }

        /// <summary>
        /// Opens the panels one after another, checking Destroyed after each await so a scene
        /// removed mid-wait opens no further panels.
        /// </summary>
        private async UniTask PreInitUi()
        {
            await AppCore.UI.ShowAsync(UIs.FrmBack);
            if (Destroyed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.WndHlDayNightSetDuartion);
            if (Destroyed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.FrmHlFlowerTitle, true);
            if (Destroyed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.FrmHlLandMenuContainer);
            if (Destroyed)
            {
                return;
            }
            // Before the first defence guide, menu buttons are made unclickable so only the guide
            // can be used.
            if (!_view.gameProxy.HLHasBossDefenceGuide() && _view.mainLandProxy.bossAttackType == BossAttackType.主动防御)
            {
                AppCore.Facade.SendNotification("homelandmainlandcmds_set_button_is_can_click", false);
            }
            await AppCore.UI.ShowAsync(UIs.FrmHlLandSpriteAtlas);
            if (Destroyed)
            {
                return;
            }
        }

        /// <summary>
        /// Resumes after the holiday step; both known labels mark the day/night proxy to show other
        /// content and then check for new tools, while any other value, null included, does
        /// nothing.
        /// </summary>
        private void HolidayPerformEndAction()
        {
            switch (_enterSceneType)
            {
                case "有建筑引导判断节日流程":
                    Log.Info("有建筑引导 不触发boss破坏 先检查道具展示解锁再进行建筑引导");
                    _view.dayNightProxy.isShowOther = true;
                    CheckIsGetNewTool();
                    break;
                case "黑夜白天判断结束":
                    Log.Info("黑夜白天判断结束 走流程判断新解锁道具");
                    _view.dayNightProxy.isShowOther = true;
                    CheckIsGetNewTool();
                    break;
            }

        }

        /// <summary>
        /// Stores the caller's label, then either starts one of the four holiday performances,
        /// whose end notice calls HolidayPerformEndAction, or calls it right away.
        /// </summary>
        private void CheckIsHolidayProgress(string str)
        {
            _enterSceneType = str;//记录下来当前走的是哪个场景获取进来的 方便后续判断
            var type = _view.mainLandProxy.holidayEnterType;
            switch (type)
            {
                case HolidayEnterType.端午节开场表演:
                case HolidayEnterType.端午节预告表演:
                case HolidayEnterType.游泳比赛开场表演:
                case HolidayEnterType.游泳比赛预告表演:
                    // Set before the performance so a day/night check during it does not enter the
                    // night loop.
                    _view.dayNightProxy.isShowOther = true;
                    AppCore.Facade.SendNotification("homelandmainlandcmds_set_perform_mask_state", true);
                    AppCore.Facade.SendNotification("homelandmainlandcmds_start_holiday_perform");
                    break;
                default:
                    HolidayPerformEndAction();
                    break;
            }
        }

        /// <summary>
        /// Sends the entry check with the camera, then either continues the normal path, when night
        /// is not shown or other content is flagged, or enters the night polling loop.
        /// </summary>
        private void CheckDayNightTime()
        {
            AppCore.Facade.SendNotification("homelandcmds_enter_scene_check", _view.Main_Camera);
            if (_view.dayNightProxy.IsShowNight == false || _view.dayNightProxy.isShowOther)
            {
                StartMainlandAfterNightCheck();
            }
            else
            {
                _isEnterToNight = true;
                CheckIsNight();
            }
        }

        /// <summary>
        /// Polls until night ends: it forces the night check, then waits 0.1 through an empty tween
        /// and either continues the normal path or calls itself again.
        /// </summary>
        private void CheckIsNight()
        {
            if (_view.dayNightProxy.isShowOther)
            {
                Log.Error("进入黑夜判定阶段了 但是showOther还是true 强制设置成false");
                // Cleared on entry to the loop; HolidayPerformEndAction and CheckIsHolidayProgress
                // set it true again later.
                _view.dayNightProxy.isShowOther = false;
            }

            AppCore.Facade.SendNotification("homelandcmds_force_enter_night_check");

            // SetUpdate(true) lets the wait run independently of Time.timeScale, and SetLink ties
            // the tween to the camera object so the loop stops when that object is destroyed.
            DOTween.To(() => 0, (x) => { }, 1, 0.1f).OnComplete(() =>
            {
                if (_view.dayNightProxy.IsShowNight == false)
                {
                    StartMainlandAfterNightCheck();
                }
                else
                {
                    CheckIsNight();
                }
            }).SetUpdate(true).SetLink(_view.Main_Camera.gameObject);
        }

        private void StartMainlandAfterNightCheck()
        {
            CheckIsHolidayProgress("黑夜白天判断结束");
        }

        /// <summary>
        /// Shows the unlock-tool panel only when there are new tools; SuppressCancellationThrow
        /// turns a cancelled open into a normal return, and the show notice is skipped if the scene
        /// was destroyed meanwhile.
        /// </summary>
        private async void CheckIsGetNewTool()
        {
            _showNewToolCount = _view.gameProxy.HlNewGetUnlockToolCount();
            if (_showNewToolCount == 0)
            {
                Log.Info("没有新道具解锁");
                AppCore.Facade.SendNotification("homelandmainlandcmds_init_sprite");
            }
            else
            {
                Log.Info("展示新道具");
                await AppCore.UI.ShowAsync(UIs.FrmHlLandUnlockTool).SuppressCancellationThrow();
                if (Destroyed == false)
                {
                    AppCore.Facade.SendNotification("homelandmainlandcmds_show_unlock_tool");
                }
            }
        }

        /// <summary>
        /// Each arg is cast to Transform; a target position is worked out once per building type
        /// and cached, so three tools where two share a building need two position lookups.
        /// </summary>
        private void CompleteShowUnlockTools(object[] args)
        {
            _targetCount = args.Length;
            var map = new Dictionary<HlBuildingType, Vector3>();
            var todoType = HlBuildingType.精灵之家;
            for (int i = 0; i < _targetCount; i++)
            {
                var trans = (Transform)args[i];
                todoType = GetToolBuildingType(trans.name);
                if (!map.ContainsKey(todoType))
                {
                    map.Add(todoType, GetTargetBuildingUiWorldPos(todoType));
                }
                SetTool(trans, map[todoType]);
            }
        }

        /// <summary>
        /// Shrinks the icon to 0.4 scale over 1 while a trail effect runs, then curves it to the
        /// target; on arrival it hides the image and two effect children and counts the arrival.
        /// </summary>
        private void SetTool(Transform trans, Vector3 targetPos)
        {
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03003.ogg", PlayPolicy.Interrupt);
            trans.GetChild(0).DOScale(0.4f, 1).SetLink(trans.gameObject);

            // Relies on a fixed hierarchy: child 0 holds the Image, its child 0 is the effect, and
            // the effect's child 0 then child 0 has at least two children.
            var effect = trans.GetChild(0).GetChild(0);
            EffectManager.ShowHolders("通用UI拖尾01_Holder", effect.gameObject);
            effect.gameObject.SetActive(true);
            CurveMover.Move(trans.gameObject, targetPos, 1f, () =>
            {
                trans.GetChild(0).GetComponent<Image>().enabled = false;
                effect.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                effect.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                MoveEnd();
            }, 0.7f, Ease.Linear);
        }

        /// <summary>
        /// Name substrings are checked in this order and the first match decides; a name that
        /// contains none of them falls back to 精灵之家.
        /// </summary>
        private HlBuildingType GetToolBuildingType(string toolName)
        {
            Log.Info($"当前展示道具名：{toolName}");
            if (toolName.Contains("蛋糕店"))
            {
                return HlBuildingType.公园;
            }
            if (toolName.Contains("公园"))
            {
                return HlBuildingType.公园;
            }
            if (toolName.Contains("糖果乐园"))
            {
                return HlBuildingType.超市;
            }
            if (toolName.Contains("超市"))
            {
                return HlBuildingType.超市;
            }
            return HlBuildingType.精灵之家;
        }

        /// <summary>
        /// Scans the building enum from 餐厅 through 主题 for the first widget of the given type,
        /// projects a point one unit above it to the screen with the scene camera, maps that to
        /// UI-camera world space and sets z to 0; with no match the result stays Vector3.zero.
        /// </summary>
        private Vector3 GetTargetBuildingUiWorldPos(HlBuildingType type)
        {
            Vector3 targetPos = Vector3.zero;
            for (HlBuildingType i = HlBuildingType.餐厅; i <= HlBuildingType.主题; i++)
            {
                if (_view.buildingWidgetsDic.ContainsKey(i) && _view.buildingWidgetsDic[i].buildingType == type)
                {
                    targetPos = _view.Main_Camera_Camera.WorldToScreenPoint(_view.buildingWidgetsDic[i].transform.position + Vector3.up * 1f);
                    targetPos = AppCore.UI.UICamera.ScreenToWorldPoint(targetPos);
                    targetPos.z = 0;
                    break;
                }
            }
            return targetPos;
        }

        /// <summary>
        /// Counts an arrival; when the count reaches the target, sprite initialisation starts at
        /// once and the unlock-tool panel is closed by a timeout of 3 on the current scene.
        /// </summary>
        private void MoveEnd()
        {
            _currentCount++;
            if (_currentCount >= _targetCount)
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    AppCore.UI.Close(UIs.FrmHlLandUnlockTool);
                }, 3);
                Log.Info("全飞完了 开始精灵环节");
                AppCore.Facade.SendNotification("homelandmainlandcmds_init_sprite");
            }
        }
    }
}
