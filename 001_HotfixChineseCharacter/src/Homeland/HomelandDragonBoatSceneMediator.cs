/*
 * Runs setup and teardown for the dragon boat mini-game scene. When the view is built, this
 * mediator's two proxies are registered. OnInitData then adds debug cheat buttons, registers three
 * game blocks and sends entry events. OnInitWidget creates the camera, boat and load-mask widgets,
 * starts the music and finally sends START_PREPARE_STAGE. A BACK notice is passed on to the UI
 * container's back panel handler, which either shows that panel or sends CLOSE_DRAGON_BOAT_SCENE
 * back here to report results and leave. OnRemoved removes the blocks and the cheat group, hides
 * the guide and exits the day-night state.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Cheat;
using static XPI.Res;
using Color = UnityEngine.Color;
using GameObject = UnityEngine.GameObject;
using Image = UnityEngine.UI.Image;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 端午节中介者
    /// </summary>
    public class HomelandDragonBoatSceneMediator : SceneMediator
    {
        /// <summary>
        /// Hides the base NAME so this mediator registers under its own key; it is passed to the
        /// base constructor below.
        /// </summary>
        public new const string NAME = "HomelandDragonBoatSceneMediator";

        private readonly HomelandDragonBoatSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// 小游戏Block的id
        /// </summary>
        private List<string> _blockId;

        /// <summary>
        /// 作弊组
        /// </summary>
        private ICheatGroup _group;
        
        
        /// <summary>
        /// Set in OnInitWidget, and OnRemoved and CheckIsNight call members on it, so widget
        /// initialisation has to run before either of them.
        /// </summary>
        private HomelandDayNightProxy _homelandDayNightProxy;

        /// <summary>
        /// Called from the view's InitMediator with the view itself as viewComponent.
        /// </summary>
        public HomelandDragonBoatSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandDragonBoatSceneView;
            _sscene = scene;
        }

        /// <summary>
        /// 自己填充手动绑定UI
        /// </summary>
        public override void ManualBindUI()
        {
            // Binds the in-scene screen mask object to UI_Frm_ScreenMaskView under the
            // FrmScreenMask id.
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), UIs.FrmScreenMask);
        }

        /// <summary>
        /// 注册Proxy
        /// </summary>
        /// <returns></returns>
        public override List<IProxy> RegisterProxies()
        {
            // Creates fresh HomelandProxy and HlDragonBoatProxy instances for this scene; the
            // later Facade.GetProxy calls in this mediator read them back.
            var mediators = new List<IProxy>
            {
                new HomelandProxy(),
                new HlDragonBoatProxy(),
            };
            return mediators;
        }

        /// <summary>
        /// 注册命令/命令类型
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null; this mediator adds no command types of its own.
            return null;
        }

        /// <summary>
        /// 列出关注的命令
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // BACK and CLOSE_DRAGON_BOAT_SCENE are the two notices this mediator reacts to in
            // HandleNotices.
            var res = new List<string>
            {
                AppCmd.BACK,
                HomelandDragonBoatCmds.CLOSE_DRAGON_BOAT_SCENE,
            };

            return res;
        }

        /// <summary>
        /// 处理关注的命令
        /// </summary>
        /// <param name="name">命令名称</param>
        /// <param name="args">传参(单参为数组第一项, 多参为数组多项)</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandDragonBoatCmds.CLOSE_DRAGON_BOAT_SCENE:
                    // Settlement state decides whether a festival finish event is still sent: when
                    // isInSettlement is true none is sent here, otherwise the current isFinish and
                    // isSuccess flags are reported.
                    var boatProxy = Facade.GetProxy<HlDragonBoatProxy>();
                    if (!boatProxy.isInSettlement)
                    {
                        Facade.GetProxy<SharjahEventProxy>().SendFestivalFinish(HolidayType.端午节.ToString(),boatProxy.isFinish,boatProxy.isSuccess);   
                    }
                    // For map entries the scene is marked to return to the map and a module finish
                    // event is sent, matching the enter event sent in OnInitData.
                    if (Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy")
                        .GetTempIsFormMapToHomeland())
                    {
                        Facade.GetProxy<HomelandProxy>().SetForceReturnToMap();
                        Facade.GetProxy<SharjahEventProxy>().SendFinishModule(SharjahEventProxy.ModuleType.端午节);
                    }
                    // Runs last, so both events above go out before the back button action.
                    Facade.GetProxy<HomelandProxy>().ClickBackButton();
                    break;
                case AppCmd.BACK:
                    // Does not close the scene directly; the UI container mediator picks between
                    // closing and showing the back panel.
                    Facade.SendNotification(HomelandDragonBoatCmds.SHOW_CHEAT_BACK_PANEL);
                    break;
            }
        }

        #region 初始化数据

        /// <summary>
        /// 内存数据初始化,
        /// </summary>
        public override void OnInitData()
        {
            // Debug entries: two change the flower count by 10 and log the new total, and the
            // third sends DIRECT_ENTER_NIGHT.
            var cheats = new List<Entry>
            {
                Entry.Button("增加小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>().HlAddFlower(10);
                    Log.Info($"当前小红花数量：{Facade.GetProxy<GameProxy>().HlGetFlowerCount()}",Color.red);
                }),
                Entry.Button("减少小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>().HlReduceFlower(10);
                    Log.Info($"当前小红花数量：{Facade.GetProxy<GameProxy>().HlGetFlowerCount()}",Color.red);
                }),
                Entry.Button("开启黑夜", () =>
                {
                    Facade.SendNotification(HomelandCmds.DIRECT_ENTER_NIGHT);
                })
            };

            // The group is kept so OnRemoved can remove the same group again.
            _group = XPI.Cheat.GetGroup("精灵岛");
            _group.AddCheats(cheats);

            // Each RegisterBlock result is stored, so OnRemoved can remove the three blocks by id.
            _blockId = new List<string>
            {
                RegisterBlock<HlDragonBoatPrepareBlock>(_view),
                RegisterBlock<HlDragonBoatGameBlock>(_view),
                RegisterBlock<HlDragonBoatToolBlock>(_view)
            };
            // The module enter event is sent only when the scene was entered from the map.
            if (Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy")
                .GetTempIsFormMapToHomeland())
            {
                Facade.GetProxy<SharjahEventProxy>().SendEnterModule(SharjahEventProxy.ModuleType.端午节);
            }

            Facade.GetProxy<GameProxy>().UpdateEnterDragonBoatCount();
        }


        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Removes the blocks in registration order and then drops the id list.
            for (var i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            _blockId = null;
            XPI.Cheat.RemoveGroup(_group);
            Facade.SendNotification(AppCmd.HIDE_GUIDE);
            _homelandDayNightProxy.ExitHomelandScene();
        }

        #endregion


        #region 初始化组件数据

        /// <summary>
        /// UI控制界面初始化,包含资源加载,控件缓冲，动态创建等
        /// </summary>
        private async void InitUi()
        {
            // The back button window is shown without awaiting. Only the container is awaited,
            // because the next window is shown after it.
            AppCore.UI.ShowAsync(UIs.FrmBack);
            await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.FrmDragonBoatUiContainer);
            // Stops if the mediator was destroyed during the await, so no window opens for a scene
            // that is already gone.
            if(Destroyed)return;
            AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndContinuousLikes);
        }

        /// <summary>
        /// 组件数据初始化,处理组件状态,事件等
        /// </summary>
        public override void OnInitWidget()
        {
            InitUi();
            // Reports the entry with one of two fixed source labels, chosen by
            // GetTempIsFormMapToHomeland.
            Facade.GetProxy<SharjahEventProxy>().SendFestivalEnter(HolidayType.端午节.ToString(),
                Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").GetTempIsFormMapToHomeland()
                    ? "大地图进入"
                    : "精灵岛进入");
            Log.Info("划龙舟初始化结束");
            // The proxy is stored on the view first, because the next statement keeps the camera
            // widget on that proxy.
            _view.dragonBoatProxy = Facade.GetProxy<HlDragonBoatProxy>("HlDragonBoatProxy");
            _view.dragonBoatProxy._cameraWidget =
                AddWidget<HlDragonBoatCameraWidget>(_view.CameraManager.transform);
            // Points the camera at a child of GameModule found by name.
            _view.dragonBoatProxy._cameraWidget.InitCamera(_view.GameModule.transform.Find("场景"));
            _homelandDayNightProxy = Facade.GetProxy<HomelandDayNightProxy>();
            // One EffectPlayer component is shared by the player and AI boat widgets.
            var effectPlayer = _view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>();
            _view.playerBoatWidget = AddWidget<HlPlayerBoatWidget>(_view.PlayerBoat.transform);
            _view.playerBoatWidget.SetEffectPlayer(effectPlayer);
            _view.aiBoatWidget =
                AddWidget<HlAiBoatWidget>(_view.GameModule.transform.Find("AI龙舟点位/AI龙舟").transform);
            _view.aiBoatWidget.SetEffectPlayer(effectPlayer);
            // The AI boat gets the player boat's transform, so the player boat widget has to be
            // created first.
            _view.aiBoatWidget.SetPlayerTrans(_view.playerBoatWidget.transform);
            // Loads the load mask prefab with scene-scoped release, reads its Result directly and
            // instantiates it under the guide layer.
            _view.loadMaskWidget = AddWidget<HlLoadMaskWidget>(Object.Instantiate(
                    AppCore.Res.Load<GameObject>("homeland.seg/prefab/hlloadmask.prefab", ReleasePolicy.InScene).Result,
                    AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)
                ).transform
            );
            // Fades in the scene background music, passing the two 0.5f values as given.
            AppCore.Facade.SendNotification(AudioPlayManagerCmds.PLAY_FADE_IN_BGM,
                "homelanddragonboat.seg/audio/bgm/bgmcgjld08002.ogg", BgmAudioType.Homeland, 0.5f, 0.5f);
            // The prepare stage is started last, after all the widgets are in place.
            StartPaintBoat();
        }

        #endregion

        /// <summary>
        /// 检查黑夜
        /// </summary>
        private void CheckIsNight()
        {
            // A 0.1 second dummy tween serves as a timer. SetUpdate(true) makes it ignore time
            // scale, and SetLink ties its life to CameraManager. Each completion starts the
            // prepare stage once night is no longer shown, or else schedules another check, so the
            // check repeats every 0.1 seconds while night shows.
            DOTween.To(() => 0, x => { }, 1, 0.1f)
                .OnComplete(() =>
                {
                    if (!_homelandDayNightProxy.IsShowNight)
                    {
                        StartPaintBoat();
                    }
                    else
                    {
                        CheckIsNight();
                    }
                }).SetUpdate(true).SetLink(_view.CameraManager);
        }

        /// <summary>
        /// 开始上色小游戏
        /// </summary>
        private void StartPaintBoat()
        {
            Facade.SendNotification(HomelandDragonBoatCmds.START_PREPARE_STAGE);
        }
    }
}
