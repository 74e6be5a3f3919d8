/*
 * Runs the supermarket scene: it registers its proxies and four blocks, reacts to cashier,
 * shopping-bag, candy-room and interactivity notices, and drives start-up. OnInitWidget shows the
 * UI frames and starts InitData. InitData builds the holiday scene controller, loads one area
 * prefab per child of the view's AreaAll in order, initialises the areas in area-type order, then
 * waits out any night display. After that, StarProgress either plays the new-tool camera tour or
 * spawns sprites and wheelbarrows, possibly bringing a helper back from the candy room. Back moves
 * HlSuperMarketProxy.state through the cashier flow, and state 0 leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using static XPI.Cheat;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Teardown is split in two: OnRemove resets input and the candy-return flag, and OnRemoved
    /// drops the blocks and cheat group added in OnInitData.
    /// </summary>
    public class HomelandSuperMarketSceneMediator : SceneMediator
    {
        /// <summary>
        /// Hides the base NAME, so this mediator registers under its own type name.
        /// </summary>
        public new const string NAME = nameof(HomelandSuperMarketSceneMediator);
        
        /// <summary>
        /// Null if the view component passed in is not a HomelandSuperMarketSceneView, because it
        /// is cast with as.
        /// </summary>
        private readonly HomelandSuperMarketSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Holds the ids returned by RegisterBlock in OnInitData. OnRemoved removes each one and
        /// then nulls the list, so OnRemoved relies on OnInitData having run.
        /// </summary>
        private List<string> _blockId;

        /// <summary>
        /// Created in InitData. The interactivity notices also toggle it, so they expect InitData
        /// to have reached that point.
        /// </summary>
        private HlSuperMarketSceneControlWidget _sceneCtrl;
        /// <summary>
        /// Keyed by the AreaAll child index cast to the area type in LoadArea, so keys run 0, 1, 2…
        /// in load order. The interactivity loops over 0..Count-1 and the init loop from 果蔬 to 户外
        /// both depend on that.
        /// </summary>
        private Dictionary<HlSuperMarketProxy.SuperMarketAreaType,HlSupermarketAreaBaseWidget> _areaWidgets;
        private GameProxy _gameProxy;
        private HomelandDayNightProxy _homelandDayNightProxy;

        /// <summary>
        /// The 精灵岛 cheat group, filled in OnInitData and removed in OnRemoved.
        /// </summary>
        private ICheatGroup _group;

        private HlSuperMarketProxy _superMarketProxy;

        /// <summary>
        /// 是否处于收银台状态
        /// </summary>
        private bool _isInCashierState = false;


        /// <summary>
        /// Filled from HlNewShowTools when InitData runs. A non-empty list sends StarProgress down
        /// the new-tool camera tour instead of the normal sprite start.
        /// </summary>
        private List<String> _newShowUnlockTool;

        /// <summary>
        /// Only stores the view and scene. Proxies, blocks and widgets come later, in OnInitData
        /// and OnInitWidget.
        /// </summary>
        public HomelandSuperMarketSceneMediator(object viewComponent, SScene scene) : base(
                NAME, viewComponent)
        {
            _view = viewComponent as HomelandSuperMarketSceneView;
            _sscene = scene;
            
        }

        public override void ManualBindUI()
        {
        }

        /// <summary>
        /// Both proxies are handed to the base for registration. OnInitData then fetches
        /// HlSuperMarketProxy through the facade by name.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new HlSuperMarketProxy());
            proxies.Add(new HomelandProxy());
            return proxies;
        }

        /// <summary>
        /// No commands are registered for this scene.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Each entry here has a matching case in HandleNotices; a notice added only here would
        /// fall through the switch with no effect.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(AppCmd.BACK);
            notices.Add(HlSuperMarketCameraCmds.ENTER_CASHIER_CAMERA);
            notices.Add(HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA);
            notices.Add(HomelandSuperMarketCmds.SHOW_OUT_SIDE_SHOPPING_BAG);
            notices.Add(HomelandSuperMarketCmds.AUTO_ENTER_CANDY_ROOM);
            notices.Add(HomelandCmds.IS_SHOW_NIGHT_PAUSE_GAME);
            notices.Add(HlSuperMarketSpriteCmds.DRAG_ITEM_CHANGE_WALL_LAYER);
            notices.Add(HomelandSuperMarketCmds.FORCE_STOP_FURNITURE_INTERACTIVE);
            notices.Add(HomelandSuperMarketCmds.OPEN_FURNITURE_INTERACTIVE);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.BACK:
                    Back();
                    break;
                // Only records the cashier state; no widget is touched here.
                case HlSuperMarketCameraCmds.ENTER_CASHIER_CAMERA:
                    _isInCashierState = true;
                    break;
                // Back also sends this notice, and since this mediator listens for it, leaving the
                // cashier resets the cashier part here as well.
                case HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA:
                    _superMarketProxy._cashierWidget.ResetCashierPart();
                    _isInCashierState = false;
                    break;
                // args[0] must be a Transform. MoveToShowCandyPart sends the helper's shoppingBag
                // transform through this notice.
                case HomelandSuperMarketCmds.SHOW_OUT_SIDE_SHOPPING_BAG:
                    _superMarketProxy.outSideArea.ShowBag((Transform)args[0]);
                    break;
                // Looks up the 棒棒糖 furniture in the 零食 area and casts it to the candy widget;
                // args[0] is passed to AutoClick as a string. The dictionary lookup throws if the
                // 零食 area has not been loaded yet.
                case HomelandSuperMarketCmds.AUTO_ENTER_CANDY_ROOM:
                    ((HlSuperMarketFurnitureCandy)_areaWidgets[HlSuperMarketProxy.SuperMarketAreaType.零食]
                        .GetTargetFurniture("棒棒糖")).AutoClick((string)args[0]);
                    break;
                // Listened for, but it has no action in this scene.
                case HomelandCmds.IS_SHOW_NIGHT_PAUSE_GAME:
                    break;
                case HlSuperMarketSpriteCmds.DRAG_ITEM_CHANGE_WALL_LAYER:
                    // Skips the wall-layer change until the 收银 area has been added. args[0] is
                    // unboxed as an int.
                    if (_areaWidgets.Count > 0 && _areaWidgets.ContainsKey(HlSuperMarketProxy.SuperMarketAreaType.收银))
                    {
                        _superMarketProxy._cashierWidget.ChangeWallLayer((int)args[0]);
                    }
                    break;
                // Casts each index 0..Count-1 to an area type, which matches the keys because
                // LoadArea keys areas by child index. Scene-control input is switched off as well.
                case HomelandSuperMarketCmds.FORCE_STOP_FURNITURE_INTERACTIVE:
                    for (int i = 0; i < _areaWidgets.Count; i++)
                    {
                        _areaWidgets[(HlSuperMarketProxy.SuperMarketAreaType)i].SetInteractive(false);
                    }  
                    _sceneCtrl.SetIsCanInteractive(false);
                    break;
                // Mirror of the case above: turns interaction back on for every loaded area and
                // for the scene controller.
                case HomelandSuperMarketCmds.OPEN_FURNITURE_INTERACTIVE:
                    for (int i = 0; i < _areaWidgets.Count; i++)
                    {
                        _areaWidgets[(HlSuperMarketProxy.SuperMarketAreaType)i].SetInteractive(true);
                    }
                    _sceneCtrl.SetIsCanInteractive(true);
                    break;
            }
        }

        /// <summary>
        /// Acts on HlSuperMarketProxy.state. State 0 leaves the supermarket. States 1 and 2 end the
        /// cashier step by moving the current sprite out, setting state 3 and leaving the cashier
        /// camera. State 3 only stops the move-out coroutine. The first-guide branch treats 1 and 2
        /// alike, while the normal branch stops the guide matching each state. The candy-return
        /// flag is cleared first on every path.
        /// </summary>
        private void Back()
        {
            AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetTempCandyBackToSuperMarket(false);
            // State 0 reports the 超市 sprite module as finished, then lets HomelandProxy handle the
            // back button.
            if (_superMarketProxy.state == 0)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.超市);
                AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).ClickBackButton();
            }
            else
            {
                // During the first guide, the cashier first-guide is stopped and the fruit
                // furniture's guide tool becomes draggable again before the state is handled.
                if (_superMarketProxy.isFirstInGuide)
                {
                    SendNotification(HlSuperMarketSpriteCmds.STOP_CHSHIER_PART_FIRST_GUIDE);
                    _superMarketProxy.fruitFurniture.SetGuideToolCanBeDrag(true);
                    switch (_superMarketProxy.state)
                    {
                        case 1:
                        case 2:
                            // The cash widget is used only when isPhoneType is false, so its drag
                            // callback coroutine is stopped only in that case.
                            if (_superMarketProxy.CashWidget != null && !_superMarketProxy.isPhoneType)
                            {
                                _superMarketProxy.CashWidget.StopDragCallBackCor();
                            }
                            
                            if (_superMarketProxy.CurrentCashierSprite != null)
                            {
                                _superMarketProxy.CurrentCashierSprite.AutoMoveOutSide();
                            }
                            
                            AppCore.Facade.SendNotification(HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA);
                            // With state set to 3, a second Back during the move-out lands in the
                            // case 3 branch.
                            _superMarketProxy.state = 3;
                            break;
                        case 3:
                            // The sprite is already moving out, so Back only stops that coroutine.
                            // CurrentCashierSprite must be non-null here.
                            _superMarketProxy.CurrentCashierSprite.StopAutoMoveOutSideCor();
                            break;
                    }
                }
                else
                {
                    switch (_superMarketProxy.state)
                    {
                        case 1:
                            // In the normal flow, state 1 stops the cashier guide and hides all
                            // tool pops before the sprite leaves.
                            SendNotification(HlSuperMarketSpriteCmds.STOP_CHSHIER_PART_GUIDE);
                            _superMarketProxy.HideAllToolPop();
                            _superMarketProxy.state = 3;
                            _superMarketProxy.CurrentCashierSprite.AutoMoveOutSide();
                            AppCore.Facade.SendNotification(HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA);
                            break;
                        case 2:
                            // State 2 stops the phone guide, then stops whichever payment widget
                            // is active, chosen by isPhoneType.
                            SendNotification(HlSuperMarketSpriteCmds.STOP_PHONE_GUIDE);
                            if (_superMarketProxy.PhoneWidget != null && _superMarketProxy.isPhoneType)
                            {
                                _superMarketProxy.PhoneWidget.StopShowCountFinishCor();
                                _superMarketProxy.PhoneWidget.StopGuideCor();
                            }
                            
                            if (_superMarketProxy.CashWidget != null && !_superMarketProxy.isPhoneType)
                            {
                                _superMarketProxy.CashWidget.StopDragCallBackCor();
                                _superMarketProxy.CashWidget.StopGuideCor();
                            }
                            
                            _superMarketProxy.state = 3;
                            _superMarketProxy.CurrentCashierSprite.AutoMoveOutSide();
                            AppCore.Facade.SendNotification(HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA);
                            break;
                        case 3:
                            _superMarketProxy.CurrentCashierSprite.StopAutoMoveOutSideCor();
                            break;
                    }
                }
                
            }
        }

        /// <summary>
        /// Switches multi-touch off and clears the temporary candy-return flag, so StarProgress on
        /// a later entry does not replay the candy return.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            Input.multiTouchEnabled = false;
            AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetTempCandyBackToSuperMarket(false);
        }

        /// <summary>
        /// Fetches the proxies the rest of the class reads and registers the four blocks on the
        /// view, keeping their ids for OnRemoved. It then requests the question panel and passes
        /// the view's born points to the proxy. Multi-touch stays off while the scene runs.
        /// </summary>
        public override void OnInitData()
        {
            Input.multiTouchEnabled = false;
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            _blockId = new List<string>
            {
                RegisterBlock<HlSuperMarketCameraBlock>(_view),
                RegisterBlock<HlSuperMarketSpriteBlock>(_view),
                RegisterBlock<HlSuperMarketWheelBarrowBlock>(_view),
                RegisterBlock<HomelandQuestionBlock>(_view)
            };
            
            SendNotification(HomelandQuestionCmds.CREATE_SUPER_MARKET_QUESTION_PANEL);
            _superMarketProxy.SetSpriteBornPoints(_view.SpriteBornPoint.transform);
            _superMarketProxy.SetWheelBarrowBornPoints(_view.WheelBarrowPoint.transform);
            // Cheat buttons for the 精灵岛 group; the two flower buttons log the new flower count
            // after adding.
            List<Entry> cheats = new List<Entry>
            {
                Entry.Button("开启黑夜", ()=>
                {
                    AppCore.Facade.SendNotification(HomelandCmds.DIRECT_ENTER_NIGHT);
                }),
                Entry.Button("增加小红花10朵", () =>
                {
                    _gameProxy.HlAddFlower(10);
                    Log.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("增加小红花2朵", () =>
                {
                    _gameProxy.HlAddFlower(2);
                    Log.Info($"当前小红花数量：{_gameProxy.HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("全解锁礼物盒道具", () =>
                {
                    _gameProxy.HlSetAllSuperMarketToolUnlock(2);
                    Log.Info("解锁完成 重新运行！", Color.green);
                })
            };
            _group = GetGroup("精灵岛");
            _group.AddCheats(cheats);
        }

        /// <summary>
        /// Removes each block registered in OnInitData, drops the cheat group, hides any guide and
        /// tells the day-night proxy the homeland scene has been left.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();

            foreach (var b in _blockId)
            {
                RemoveBlock(b);
            }
            
            _blockId.Clear();
            _blockId = null;
            RemoveGroup(_group);
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            _homelandDayNightProxy.ExitHomelandScene();
        }

        /// <summary>
        /// InitUI and InitData are async void and are not awaited, so SEND_ACTIVE_SCENE goes out
        /// before either finishes.
        /// </summary>
        public override void OnInitWidget()
        {
            InitUI();
            InitData();
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.超市);
        }

        /// <summary>
        /// Shows the container, then the back frame, then the flower title, in that order.
        /// SuppressCancellationThrow turns a cancelled show into a result instead of an exception,
        /// and the Destroyed checks stop the chain if the scene went away in between.
        /// </summary>
        private async void InitUI()
        {
            AppCore.UI.Show(UIs.FrmHlSuperMarketUiContainer);
            if(Destroyed){
                return;
            }
            await AppCore.UI.ShowAsync(UIs.FrmBack).SuppressCancellationThrow();
            if(Destroyed){
                return;
            }
            await AppCore.UI.ShowAsync(UIs.FrmHlFlowerTitle).SuppressCancellationThrow();
        }

        /// <summary>
        /// Sets the holiday type on the proxy before the scene controller is built from it. It then
        /// loads and initialises every area, and only after that plays music and checks for night.
        /// </summary>
        private async void InitData()
        {
            Log.Info("超市开始初始化");
            _superMarketProxy.type = AppCore.Facade.GetProxy<HomelandCommonProxy>(nameof(HomelandCommonProxy)).GetCurrentHolidayType();
            _sceneCtrl = AddWidget<HlSuperMarketSceneControlWidget>(_view.HolidayParent.transform);
            await _sceneCtrl.InitScene(_superMarketProxy.type);
            // Both lists are read once here. The new-tool list is kept for StarProgress, and each
            // area's InitArea receives both.
            _newShowUnlockTool = _gameProxy.HlNewShowTools(HlToolType.超市道具);
            List<string> gotPutObjName = _gameProxy.HlGetUnlockTools(HlToolType.超市道具);
            _areaWidgets = new Dictionary<HlSuperMarketProxy.SuperMarketAreaType, HlSupermarketAreaBaseWidget>();
            // Prefab path for each AreaAll child index. The keys must cover every child index,
            // because the loop below looks each one up.
            Dictionary<int, string> areaAddDic = new Dictionary<int, string>
            {
                {0,"homelandsupermarket.seg/prefab/模块/果蔬区.prefab"},
                {1,"homelandsupermarket.seg/prefab/模块/玩具区.prefab"},
                {2,"homelandsupermarket.seg/prefab/模块/冷鲜区.prefab"},
                {3,"homelandsupermarket.seg/prefab/模块/零食区.prefab"},
                {4,"homelandsupermarket.seg/prefab/模块/收银区.prefab"},
                {5,"homelandsupermarket.seg/prefab/模块/户外区.prefab"}
            };

            // Loads areas one at a time in child order, so each key LoadArea adds follows the
            // previous one, and stops if the scene is destroyed mid-load.
            for(int i = 0; i < this._view.AreaAll.transform.childCount; ++i)
            {
                await this.LoadArea(i, areaAddDic[i]);
                if(Destroyed){
                    return;
                }
            }

            // Initialises areas in enum order from 果蔬 to 户外. Every type in that range must have
            // been added by LoadArea, or the lookup throws.
            for (HlSuperMarketProxy.SuperMarketAreaType superMarketAreaType = HlSuperMarketProxy.SuperMarketAreaType.果蔬;
                superMarketAreaType <= HlSuperMarketProxy.SuperMarketAreaType.户外; ++superMarketAreaType)
            {
                await ((HlSupermarketAreaBaseWidget)_areaWidgets[superMarketAreaType]).InitArea(superMarketAreaType, _newShowUnlockTool, gotPutObjName);
                if (Destroyed)
                {
                    return;
                }
            }
            
            Log.Info("超市初始化结束");
            _sceneCtrl.PlayBgm();
            CheckIsNight();
        }

        /// <summary>
        /// Loads the prefab, instantiates it under AreaAll child num, and adds the widget type that
        /// num selects, stored under num cast to the area type. If the scene is destroyed during
        /// the load, nothing is added. A num outside 0 to 5 loads the prefab but adds no widget.
        /// </summary>
        private async UniTask LoadArea(int num, string loadAdd)
        {
            GameObject resource = (await AppCore.Res.LoadAsync<GameObject>(loadAdd, Token)).Result;
            if (Destroyed)
            {
                return;
            }
            
            switch (num)
            {
                case 0:
                    _areaWidgets.Add((HlSuperMarketProxy.SuperMarketAreaType)num, (HlSupermarketAreaBaseWidget)AddWidget<HlSuperMarketVegetableAndFruitArea>
                        (UnityEngine.Object.Instantiate(resource, _view.AreaAll.transform.GetChild(num)).transform));
                    break;
                case 1:
                    _areaWidgets.Add((HlSuperMarketProxy.SuperMarketAreaType)num, (HlSupermarketAreaBaseWidget)AddWidget<HlSuperMarketToyArea>
                        (UnityEngine.Object.Instantiate(resource, _view.AreaAll.transform.GetChild(num)).transform));
                    break;
                case 2:
                    _areaWidgets.Add((HlSuperMarketProxy.SuperMarketAreaType)num, (HlSupermarketAreaBaseWidget)AddWidget<HlSuperMarketFreshFoodArea>
                        (UnityEngine.Object.Instantiate(resource, _view.AreaAll.transform.GetChild(num)).transform));
                    break;
                case 3:
                    _areaWidgets.Add((HlSuperMarketProxy.SuperMarketAreaType)num, (HlSupermarketAreaBaseWidget)AddWidget<HlSuperMarketSnackArea>
                        (UnityEngine.Object.Instantiate(resource, _view.AreaAll.transform.GetChild(num)).transform));
                    break;
                case 4:
                    _areaWidgets.Add((HlSuperMarketProxy.SuperMarketAreaType)num, (HlSupermarketAreaBaseWidget)AddWidget<HlSuperMarketCashierArea>
                        (UnityEngine.Object.Instantiate(resource, _view.AreaAll.transform.GetChild(num)).transform));
                    break;
                case 5:
                    _areaWidgets.Add((HlSuperMarketProxy.SuperMarketAreaType)num, (HlSupermarketAreaBaseWidget)AddWidget<HlSuperMarketOutSideArea>
                        (UnityEngine.Object.Instantiate(resource, _view.AreaAll.transform.GetChild(num)).transform));
                    break;
            }
        }

        /// <summary>
        /// ENTER_SCENE_CHECK carries the main camera. If night is showing, readiness is broadcast
        /// and start-up waits for night to end; otherwise start-up begins right away.
        /// </summary>
        private void CheckIsNight()
        {
            AppCore.Facade.SendNotification(HomelandCmds.ENTER_SCENE_CHECK,_view.Main_Camera);
            if (_homelandDayNightProxy.IsShowNight)
            {
                AppCore.Caster.Send("HomelandSuperMarket.Ready");
                CheckWaitNightOver();
            }
            else
            {
                StarProgress();
            }

        }

        /// <summary>
        /// Uses a 0.1 s dummy tween as a timer to re-check IsShowNight, so start-up polls about ten
        /// times a second until night ends. SetUpdate(true) runs the tween on unscaled time, so
        /// polling continues when the time scale is 0. SetLink ties it to the main camera object,
        /// so polling stops when that object is destroyed.
        /// </summary>
        private void CheckWaitNightOver()
        {
            DOTween.To(() =>
            {
                return 0;
            }, (x) => { }, 1, 0.1f).OnComplete(()=>
            {
                if (_homelandDayNightProxy.IsShowNight)
                {
                    CheckWaitNightOver();
                }
                else
                {
                    StarProgress();
                }
            }).SetLink(_view.Main_Camera.gameObject).SetUpdate(true);
        }

        /// <summary>
        /// 开展流程
        /// </summary>
        private void StarProgress()
        {
            // New tools take priority. The camera tour runs, and normal sprite start-up happens at
            // its end instead of here; the candy-return handling below is not reached on this
            // path.
            if (_newShowUnlockTool.Count > 0)
            {
                _homelandDayNightProxy.isShowOther = true;
                for (int i = 0; i < _newShowUnlockTool.Count; i++)
                {
                    Log.Info(_newShowUnlockTool[i],Color.green);
                }
                // Runs on the current scene's coroutine runner rather than on the mediator.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowNewGetToolCor(_newShowUnlockTool));
            }
            else
            {
                // Here isShowOther is set only while the buy guide is unfinished; in the new-tool
                // branch it is set unconditionally.
                if (!_gameProxy.HasFinishSuperMarketBuyGuide())
                {
                    _homelandDayNightProxy.isShowOther = true;
                }
                bool tempCandyBackToSuperMarket = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempCandyBackToSuperMarket();
                NormalInit(tempCandyBackToSuperMarket);
                // After a candy-room return, the outside shopping bag is refreshed, and a non-zero
                // candy ranking plays the candy hand-over.
                if (tempCandyBackToSuperMarket)
                {
                    _superMarketProxy.outSideArea.UpdateShoppingBag();
                    if (AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetCandyRanking() != 0)
                    {
                        MoveToShowCandyPart();
                    }
                }
            }
        }

        /// <summary>
        /// 从糖果屋回来
        /// </summary>
        private void MoveToShowCandyPart()
        {
            // The click mask shown here stays up until ShowCandyToWheelBarrow ends, or until no
            // matching sprite is found.
            AppCore.Facade.SendNotification(HomelandSuperMarketCmds.SHOW_CLICK_MASK);
            HlSuperMarketFurnitureCandy candyRoomWidget = (HlSuperMarketFurnitureCandy) _areaWidgets[HlSuperMarketProxy.SuperMarketAreaType.零食].GetTargetFurniture("棒棒糖");
            candyRoomWidget.HideFlowerTag();
            List<WheelBarrowAndSpriteWidget> spriteLists = _superMarketProxy.spriteList;
            int ranking = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetCandyRanking();
            // Builds the candy object from the stored ranking; it is positioned and shown later,
            // in ShowCandyToWheelBarrow.
            GameObject candy = candyRoomWidget.GenerateCandy(ranking);
            WheelBarrowAndSpriteWidget sprite= null;
            string tempSpriteId = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempSuperMarketToCandySprite();
            // Finds the helper that went into the candy house by its stored id. If none matches,
            // the return is abandoned with a log and the click mask is hidden again.
            for (int i = 0; i < spriteLists.Count; ++i)
            {
                if (spriteLists[i].spriteId == tempSpriteId)
                {
                    sprite = spriteLists[i];
                    break;
                }
            }

            if (sprite == null)
            {
                Log.Info("找不到进入糖果屋精灵");
                AppCore.Facade.SendNotification(HomelandSuperMarketCmds.HIDE_CLICK_MASK);
                return;
            }
            
            // A bag that still holds tools is hidden on the sprite and shown outside instead,
            // through SHOW_OUT_SIDE_SHOPPING_BAG, which HandleNotices passes to
            // outSideArea.ShowBag.
            if (sprite.shoppingBag.transform.childCount > 0)
            {
                Log.Info("场景重置 购物袋内有道具 直接生成在外面");
                sprite.shoppingBag.SetActive(false);
                sprite.isOutSide = false;
                AppCore.Facade.SendNotification(HomelandSuperMarketCmds.SHOW_OUT_SIDE_SHOPPING_BAG, sprite.shoppingBag.transform);
            }
            // Places the helper one unit back on x and z from the candy room, turned 90 degrees
            // about Y, before the camera pans to the room's x.
            sprite.transform.position = candyRoomWidget.transform.position + new Vector3(-1f,0f,-1f);
            sprite.transform.localEulerAngles = new Vector3(0f,90f,0f);
            
            _superMarketProxy.SuperMarketCameraWidget.AutoMoveToTaregt(candyRoomWidget.transform.position.x,
            
                () =>
                {
                    // The hand-over coroutine starts only after the camera move finishes.
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,ShowCandyToWheelBarrow(sprite, candy.transform, candyRoomWidget));
                });
        }

        /// <summary>
        /// Shows the candy at a fixed local pose, waits 1 s, turns it into a tool widget with a
        /// collider, plays a voice line and a tool pop, and puts the tool into the helper's
        /// wheelbarrow. After another 0.5 s, sprites resume moving, the mask is hidden and the
        /// flower tag comes back.
        /// </summary>
        private IEnumerator ShowCandyToWheelBarrow(WheelBarrowAndSpriteWidget sprite, Transform candy, HlSuperMarketFurnitureCandy furnitureCandy)
        {
            candy.localScale = Vector3.one;
            candy.localPosition = new Vector3(0.313f, 0.58f, -0.2f);
            candy.gameObject.SetActive(true);
            candy.transform.name = "超市_零食_糖果屋_棒棒糖";
            yield return Coro.Wait(1f);
            furnitureCandy.HideSugarEffect();
            // Reads the wheelbarrow index from the helper's object name: for a name such as x_2,
            // splitting on "_" gives "2" as the second part.
            int spriteIndex = sprite.transform.name.Split("_")[1].ToInt(0);
            // The collider and tool widget are added only after the 1 s pause, so the candy
            // becomes a tool at this point.
            candy.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            var tool = AddWidget<HlSuperMarketToolBaseWidget>(candy.transform);
            tool.InitTool();
            Audio.Voice.Play($"{R.Main.segments.homelandsupermarket}.seg/audio/voice/vjld07092.ogg");  
            _superMarketProxy.ShowToolPop(tool.ToolName,
                sprite.ShowToolPoint.transform.position - new Vector3(0.2f, 0.1f, 0f), true, true, true);
            // spriteIndex selects the wheelbarrow that receives this tool.
            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.ADD_TOOL_IN_WHEEL_BARROW, spriteIndex, tool);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE);
            AppCore.Facade.SendNotification(HomelandSuperMarketCmds.HIDE_CLICK_MASK);
            furnitureCandy.ShowFlowerTag();
        }

        /// <summary>
        /// isCandyBack travels with the first sprite-init notice; the wheelbarrow init notice
        /// carries no argument.
        /// </summary>
        private void NormalInit(bool isCandyBack = false)
        {
            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.FIRST_INIT_SCENE_SPRITE,isCandyBack);
            AppCore.Facade.SendNotification(HlSuperMarketWheelBarrowCmds.INIT_SCENE_WHEEL_BARROW);
        }

        /// <summary>
        /// Groups the new tools by area in first-seen order, and by furniture without repeats, then
        /// visits each furniture in turn. For each one, the camera moves to its x, the loop yields
        /// every frame until the move callback clears the flag, and then it waits for the time
        /// ShowNew returns. Example: tools A and B on furniture F1 in one area and C on F2 in
        /// another give one visit to F1, then one to F2.
        /// </summary>
        private IEnumerator ShowNewGetToolCor(List<string> newShowUnlockTool)
        {
            List<HlSuperMarketProxy.SuperMarketAreaType> newAreaType = new List<HlSuperMarketProxy.SuperMarketAreaType>();
            Dictionary<HlSuperMarketProxy.SuperMarketAreaType,List<HlSuperMarketFurnitureBaseWidget>> newGotDic =
                new Dictionary<HlSuperMarketProxy.SuperMarketAreaType, List<HlSuperMarketFurnitureBaseWidget>>();
            TableDataProxy table = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            for (int i = 0; i < newShowUnlockTool.Count; i++)
            {
                // The area comes from the tool table's text converted to the enum, and the
                // furniture is found in that area by tool id.
                HlSuperMarketProxy.SuperMarketAreaType tempType = ChineseCharacterUtility.GetEnumByString<HlSuperMarketProxy.SuperMarketAreaType>(table.ToolGetSuperMarketArea(newShowUnlockTool[i]));
                if (!newAreaType.Contains(tempType))
                {
                    newAreaType.Add(tempType);
                    newGotDic.Add(tempType,new List<HlSuperMarketFurnitureBaseWidget>());
                }
                HlSuperMarketFurnitureBaseWidget temp = _areaWidgets[tempType].GetTargetFurniture(newShowUnlockTool[i]);
                if (!newGotDic[tempType].Contains(temp))
                {
                    newGotDic[tempType].Add(temp);
                }
            }

            for (int i = 0; i < newAreaType.Count; i++)
            {
                for (int j = 0; j < newGotDic[newAreaType[i]].Count; j++)
                {
                    bool isCameraMoving = true;
                    _superMarketProxy.SuperMarketCameraWidget.AutoMoveCameraToTargetArea(newGotDic[newAreaType[i]][j].transform.position.x,
                        () =>
                        {
                            isCameraMoving = false;
                        });
                    while (isCameraMoving)
                    {
                        yield return null;
                    }
                    // Each furniture receives the whole new-tool list, not only its own tools.
                    yield return Coro.Wait(newGotDic[newAreaType[i]][j].ShowNew(newShowUnlockTool));
                }
            }

            // If the buy guide is done, the day-night proxy clears isShowOther and re-checks
            // night. Otherwise the camera moves to a fixed x, and the coroutine waits for the move
            // to finish.
            if(_gameProxy.HasFinishSuperMarketBuyGuide()){
                _homelandDayNightProxy.ShowOtherFalseCheckIsNight();
            }else
            {
                bool isCameraMoving = true;
                _superMarketProxy.SuperMarketCameraWidget.AutoMoveToTaregt(-25.7f,
                    () => { isCameraMoving = false; },-1);

                while (isCameraMoving)
                {
                    yield return null;
                }
            }

            // Normal sprite and wheelbarrow start-up runs only after the tour, without the
            // candy-return flag.
            NormalInit();
            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE);
        }

        /// <summary>
        /// Builds a string of every HlSuperMarketTool ID, each followed by a comma, and logs it at
        /// error level. For example, IDs a and b give "a,b,". An empty table leaves str null.
        /// </summary>
        private void PrintPublicEnumStr()
        {
           IReadOnlyList<HlSuperMarketTool> superMarketTools = Finder.All<HlSuperMarketTool>();
           string str = null;
           for (int i = 0; i < superMarketTools.Count; i++)
           {
               str = str + superMarketTools[i].ID +",";
           }
           Log.Error(str);
        }
    }
}
