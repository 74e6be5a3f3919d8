/*
 * Mediates the park scene. On data init it registers blocks, asks for the question panel and adds
 * a debug cheat group. On widget init it loads the 小岛1 prefab, wraps it in an area widget and
 * awaits that widget's furniture data. It then sends the scene's READY message and either walks
 * the camera through newly unlocked tools or goes straight to the normal start (hide click mask,
 * place sprites). Notices from other modules are routed to the area widgets in _areaWidgets, which
 * InitData creates and fills. On removal the blocks and cheat group are torn down and multi-touch
 * is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using XPI;
using static XPI.Res;
using static XPI.Cheat;
using Debug = XPI.Log;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandParkSceneMediator : SceneMediator
    {
        public new const string NAME = "HomelandParkSceneMediator";
        private readonly HomelandParkSceneView _view;

        private readonly SScene _sscene;

        /// <summary>
        /// Ids returned by RegisterBlock in OnInitData; OnRemoved removes each block by id and then
        /// sets this to null.
        /// </summary>
        protected List<string> _blockId;

        private HomelandDayNightProxy _homelandDayNightProxy;

        /// <summary>
        /// One area widget per loaded park area, keyed by area type; created in InitData, which
        /// adds only the 小岛1 entry.
        /// </summary>
        private Dictionary<ParkAreaType, HlParkAreaBaseWidget> _areaWidgets;

        private HlParkProxy _parkProxy;

        private GameProxy _gameProxy;

        /// <summary>
        /// Cheat group named 精灵岛, filled in OnInitData and removed in OnRemoved.
        /// </summary>
        private ICheatGroup _group;

        public HomelandParkSceneMediator(object viewComponent, SScene scene)
            : base(NAME, viewComponent)
        {
            // Cast with as, so this is null when the view component is of another type.
            _view = viewComponent as HomelandParkSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView),
                Hotfix.ChineseCharacter.Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            return new List<IProxy>
            {
                new HomelandProxy(),
                new HlParkProxy(),
            };
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            // No command types are registered for this scene.
            return null;
        }

        public override List<string> ListenNotices()
        {
            // Each name here has a matching case in HandleNotices.
            return new List<string>
            {
                "appcmd_back",
                "hlparkspritecmds_set_sprite_in_furniture_state",
                "hlparkspritecmds_revert_sprite_by_drag",
                //force_stop_furniture_interactive
                "homelandparkcmds_force_stop_furniture_interactive",
                "homelandparkcmds_open_furniture_interactive",
                "homelandcmds_check_flower_is_enough",
            };
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                {
                    // The park sprite module is reported finished before HomelandProxy handles the
                    // back click.
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
                        .SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.公园);
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClickBackButton();
                    break;
                }
                case "hlparkspritecmds_set_sprite_in_furniture_state":
                {
                    // Expects args as (sprite widget, tool name, sit area name); a wrong type in
                    // any slot makes the cast throw InvalidCastException.
                    SetSpriteInFurnitureState((HlParkSpriteWidget)args[0], (string)args[1], (string)args[2]);
                    break;
                }
                case "hlparkspritecmds_revert_sprite_by_drag":
                {
                    RevertSpriteByDrag((string)args[0], (string)args[1]);
                    break;
                }
                case "homelandparkcmds_force_stop_furniture_interactive":
                {
                    // Walks every enum value from 小岛1 to 钓鱼屋 inclusive, relying on their declared
                    // order; values with no loaded widget are skipped, so with only 小岛1 loaded
                    // only that widget is locked.
                    for (ParkAreaType areaType = ParkAreaType.小岛1; areaType <= ParkAreaType.钓鱼屋; ++areaType)
                    {
                        if (_areaWidgets.ContainsKey(areaType))
                        {
                            _areaWidgets[areaType].SetIsCanInteractive(false);
                        }
                    }

                    break;
                }
                case "homelandparkcmds_open_furniture_interactive":
                {
                    // Same walk as the force-stop case, turning interaction back on for each
                    // loaded area.
                    for (ParkAreaType areaType = ParkAreaType.小岛1; areaType <= ParkAreaType.钓鱼屋; ++areaType)
                    {
                        if (_areaWidgets.ContainsKey(areaType))
                        {
                            _areaWidgets[areaType].SetIsCanInteractive(true);
                        }
                    }

                    break;
                }
                case "homelandcmds_check_flower_is_enough":
                {
                    // Same walk again, letting each loaded area check the flower count against its
                    // own needs.
                    for (ParkAreaType areaType = ParkAreaType.小岛1; areaType <= ParkAreaType.钓鱼屋; ++areaType)
                    {
                        if (_areaWidgets.ContainsKey(areaType))
                        {
                            _areaWidgets[areaType].CheckFlowerIsEnough();
                        }
                    }

                    break;
                }
            }
        }

        public override void OnInitData()
        {
            // Multi-touch stays enabled while this mediator is active; OnRemove turns it off
            // again.
            UnityEngine.Input.multiTouchEnabled = true;
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _homelandDayNightProxy =
                AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");


            // Each block is registered against the view, and its id is kept so OnRemoved can
            // remove it.
            _blockId = new List<string>
            {
                RegisterBlock<HlParkSpriteBlock>(_view),
                RegisterBlock<HlParkCameraBlock>(_view),
                RegisterBlock<HlParkRubbishBlock>(_view),
                RegisterBlock<HomelandQuestionBlock>(_view),
                RegisterBlock<HlParkKiteMachineBlock>(_view),
                RegisterBlock<HlParkSceneToolCardBlock>(_view),
            };


            SendNotification("homelandquestioncmds_create_park_question_panel");
            //调试代码
            var entries = new List<Entry>
            {
                Entry.Button("增加小红花1朵", () =>
                {
                    _gameProxy.HlAddFlower(1);
                    Debug.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", UnityEngine.Color.red);
                }),
                Entry.Button("减少小红花1朵", () =>
                {
                    _gameProxy.HlReduceFlower(1);
                    Debug.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", UnityEngine.Color.red);
                }),
                Entry.Button("增加小红花10朵", () =>
                {
                    _gameProxy.HlAddFlower(10);
                    Debug.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", UnityEngine.Color.red);
                }),
                Entry.Button("减少小红花10朵", () =>
                {
                    _gameProxy.HlReduceFlower(10);
                    Debug.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", UnityEngine.Color.red);
                }),
                Entry.Button("全解锁礼物盒道具", () =>
                {
                    _gameProxy.HlSetAllParkToolUnlock(2, true);
                    // The log asks for a restart, so the unlock takes effect only on the next run.
                    Debug.Info("解锁完成 重新运行！", UnityEngine.Color.green);
                }),
                Entry.Button("重置首次钓鱼", () =>
                {
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ResetFirstClickFishShadow();
                    Debug.Info("重置完成 重新运行！", UnityEngine.Color.green);
                }),
                Entry.Button("重置首次点击风筝机", () =>
                {
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ResetFirstClickKiteMachine();
                    Debug.Info("重置完成 重新运行！", UnityEngine.Color.green);
                }),
                Entry.Button("重置钓上来的物品本地数据", () =>
                {
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").RemoveAllFishingGoodsWidgets();
                    Debug.Info("重置完成 重新运行！", UnityEngine.Color.green);
                }),
                Entry.Button("开启黑夜", () =>
                {
                    AppCore.Facade.SendNotification("homelandcmds_direct_enter_night");
                }),
            };

            _group = GetGroup("精灵岛");
            _group.AddCheats(entries);
        }

        public override void OnRemove()
        {
            // The base removal runs first, then multi-touch is switched off.
            base.OnRemove();
            UnityEngine.Input.multiTouchEnabled = false;
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Blocks are removed in the order they were registered.
            for (var i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            _blockId = null;
            RemoveGroup(_group);
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            // Leaves the homeland scene through the day/night proxy after the guide is hidden.
            _homelandDayNightProxy.ExitHomelandScene();
        }

        public override async void OnInitWidget()
        {
            AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                "homelandpark.seg/audio/bgm/bgmcgjld06001.ogg", BgmAudioType.Homeland, 0.5f, 1.0f);
            // InitUi is async void and not awaited, so InitData starts while the UI frames may
            // still be opening.
            InitUi();
            // Cancellation is swallowed rather than thrown, so the active-scene notice below is
            // still sent when InitData is cancelled or returns early on Destroyed.
            await InitData().SuppressCancellationThrow();
            SendNotification("appcmd_send_active_scene", ActiveSceneType.公园);
        }

        private async void InitUi()
        {
            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.FrmHlLParkUiContainer);
            // Stops before opening the flower title if the mediator was torn down after the
            // container was shown.
            if (Destroyed)
            {
                return;
            }

            await AppCore.UI.ShowAsync(Main.UIs.FrmHlFlowerTitle).SuppressCancellationThrow();
        }

        private async UniTask InitData()
        {
            Debug.Info("公园开始初始化");
            // Both tool lists are read once, before loading; newShowUnlockTool later decides
            // between the show-new flow and NormalInit.
            List<string> newShowUnlockTool = _gameProxy.HlNewShowTools(HlToolType.公园道具);
            List<string> unlockTools = _gameProxy.HlGetUnlockTools(HlToolType.公园道具);
            _areaWidgets = new Dictionary<ParkAreaType, HlParkAreaBaseWidget>();
            // The load is bound to the mediator's Token; on Destroyed or a failed load InitData
            // returns with _areaWidgets empty and READY never sent.
            var p1 = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("homelandpark.seg/prefab/模块/小岛1.prefab", Token);

            if (Destroyed || !p1.IsLoaded)
            {
                return;
            }

            // The prefab is instantiated under AreaAll and wrapped as a land-one widget, but
            // stored under the base widget type.
            _areaWidgets.Add(ParkAreaType.小岛1,
                (HlParkAreaBaseWidget)AddWidget<HlParkAreaLandOneWidget>(
                    Object.Instantiate(p1.Result, _view.AreaAll.transform).transform));

            // The bounds cover only 小岛1, so exactly one area loads its furniture data; each area
            // is awaited in turn and the loop stops if the mediator is destroyed.
            for (ParkAreaType areaType = ParkAreaType.小岛1; areaType <= ParkAreaType.小岛1; ++areaType)
            {
                await _areaWidgets[areaType].InitFurnitureAreaData(areaType, newShowUnlockTool, unlockTools)
                    .SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }


            Debug.Info("公园初始化结束");
            // HomelandParkScene listens for this message to call Ready, since it turned automatic
            // readiness off.
            AppCore.Caster.Send(HomelandParkScene.READY);
            if (newShowUnlockTool.Count > 0)
            {
                Debug.Info("公园 开始新道具展示流程");
                // The coroutine calls NormalInit itself after the last tool has been shown, so it
                // is not called here.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowNewGetToolCor(newShowUnlockTool));
            }
            else
            {
                NormalInit();
            }

            // Sent without waiting for the show coroutine, so in the new-tool branch the check can
            // run before NormalInit.
            AppCore.Facade.SendNotification("homelandcmds_enter_scene_check", _view.Main_Camera);
        }

        private void NormalInit()
        {
            // Called either directly from InitData or at the end of ShowNewGetToolCor; it hides
            // the click mask and places the scene sprites.
            AppCore.Facade.SendNotification("homelandparkcmds_hide_click_mask");
            AppCore.Facade.SendNotification("hlparkspritecmds_first_init_scene_sprite");
        }

        /// <summary>
        /// Groups new tools by area, orders the areas by enum order, then for each tool moves the
        /// camera to it and waits for its ShowNew before going on.
        /// </summary>
        private IEnumerator ShowNewGetToolCor(List<string> newShowUnlockTool)
        {
            List<ParkAreaType> newAreaTypes = new List<ParkAreaType>();
            Dictionary<ParkAreaType, List<HlParkBuildingBaseWidget>> newGotDic =
                new Dictionary<ParkAreaType, List<HlParkBuildingBaseWidget>>();
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            for (int i = 0; i < newShowUnlockTool.Count; i++)
            {
                // The area comes from the tool's table entry as a string and is parsed into the
                // enum.
                ParkAreaType
                    areaType = ChineseCharacterUtility.GetEnumByString<ParkAreaType>(
                        tableDataProxy.ParkToolGeHouseArea(newShowUnlockTool[i]));
                Debug.Info("获取新解锁区：" + areaType);
                // The first tool of an area creates its list; if that area has no widget it is not
                // recorded, so later tools of that area hit this check again and are skipped too.
                if (!newAreaTypes.Contains(areaType))
                {
                    if (!_areaWidgets.ContainsKey(areaType))
                    {
                        continue;
                    }

                    newAreaTypes.Add(areaType);
                    newGotDic.Add(areaType, new List<HlParkBuildingBaseWidget>());
                }

                // A tool the area widget cannot find is logged and left out of the show list.
                HlParkBuildingBaseWidget targetTool = _areaWidgets[areaType].GetTargetFurniture(newShowUnlockTool[i]);
                if (targetTool == null)
                {
                    Debug.Info("没有找到目标建筑道具：" + newShowUnlockTool[i]);
                    continue;
                }

                Debug.Info("新解锁建筑道具：" + targetTool.toolName);
                newGotDic[areaType].Add(targetTool);
            }

            // Reorders areas into enum order and drops areas with no found tools; for example,
            // tools seen as 钓鱼屋 then 小岛1 are shown 小岛1 first.
            List<ParkAreaType> tempNewAreaType = new List<ParkAreaType>();
            for (ParkAreaType areaType = ParkAreaType.小岛1; areaType <= ParkAreaType.钓鱼屋; ++areaType)
            {
                for (int i = 0; i < newAreaTypes.Count; i++)
                {
                    if (newAreaTypes[i] == areaType)
                    {
                        if (newGotDic[newAreaTypes[i]].Count <= 0)
                        {
                            continue;
                        }

                        tempNewAreaType.Add(areaType);
                        break;
                    }
                }
            }

            for (int i = 0; i < tempNewAreaType.Count; i++)
            {
                for (int j = 0; j < newGotDic[tempNewAreaType[i]].Count; j++)
                {
                    // The flag is cleared by the camera's completion callback; the coroutine
                    // yields one frame at a time until then, so the tools are shown one after
                    // another.
                    bool isCameraMoving = true;
                    _parkProxy.ParkCameraWidget.AutoMoveCameraToTargetArea(
                        newGotDic[tempNewAreaType[i]][j].transform.position.x, () => { isCameraMoving = false; });
                    while (isCameraMoving)
                    {
                        yield return null;
                    }

                    yield return Coro.Wait(newGotDic[tempNewAreaType[i]][j].ShowNew());
                }
            }

            // Runs only after every queued tool has finished ShowNew.
            NormalInit();
        }

        #region 自定义方法

        /// <summary>
        /// 设置精灵到对应道具的坐着状态（进度条状态）
        /// </summary>
        private void SetSpriteInFurnitureState(HlParkSpriteWidget sprite, string toolName, string hitSitAreaName)
        {
            Debug.Info("SetSpriteToFurniture" +
                       $"  sprite：{sprite.transform.name}" +
                       $"  toolName：{toolName}" +
                       $"  hitSitAreaName：{hitSitAreaName}"
            );
            // Only the two 小岛1 fishing-chair sit areas are mapped, to seat index 0 and 1; any
            // other name is logged as an error and the sprite is not placed.
            switch (hitSitAreaName)
            {
                case "坐检测区_小岛1_普通钓鱼_椅子_无进度条_0":
                    _areaWidgets[ParkAreaType.小岛1].PutSprite(sprite, toolName, 0);
                    break;
                case "坐检测区_小岛1_普通钓鱼_椅子_无进度条_1":
                    _areaWidgets[ParkAreaType.小岛1].PutSprite(sprite, toolName, 1);
                    break;
                default:
                    Debug.Error(" SetSpriteInFurnitureState  hitSitAreaName 出错辣！！！");
                    break;
            }
        }

        /// <summary>
        /// 通过拖动 让 坐着的精灵 回退起点
        /// </summary>
        private void RevertSpriteByDrag(string toolName, string spriteParentName)
        {
            Debug.Info($"坐着无进度条 直接拖出咯 toolName:{toolName}  spriteParentName{spriteParentName}");
            // Only tools whose name contains 公园_普通钓鱼 are reverted, always through the 小岛1 widget;
            // other drags just log.
            if (!toolName.Contains("公园_普通钓鱼"))
            {
                return;
            }

            _areaWidgets[ParkAreaType.小岛1].RevertSpriteByDrag(toolName, spriteParentName);
        }

        #endregion
    }
}
