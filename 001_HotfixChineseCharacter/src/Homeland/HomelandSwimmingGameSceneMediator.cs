/*
 * Runs the swimming-game scene. The mediator registers the homeland and swimming-game proxies,
 * adds a cheat group, and registers three gameplay blocks on the view. It then attaches camera,
 * player, AI and load-mask widgets to objects that HomelandSwimmingGameSceneView found. OnInitData
 * sets up state that OnRemoved later undoes: the block ids, the cheat group, and the day/night
 * proxy cached in OnInitWidget. After setup, control moves by notifications: START_PREPARE_STAGE
 * begins the choose stage, BACK asks the UI container for its cheat-back panel, and CLOSE_SCENE
 * reports results before leaving through HomelandProxy.ClickBackButton.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// HomelandSwimmingGameSceneMediator
    /// </summary>
    public class HomelandSwimmingGameSceneMediator : SceneMediator
    {
        /// <summary>
        /// Hides the base NAME with `new`, so this mediator is passed to the base under its own
        /// name.
        /// </summary>
        public new const string NAME = "HomelandSwimmingGameSceneMediator";
        private readonly HomelandSwimmingGameSceneView _view;
        private readonly ILRuntime.Redstone.SScene _sscene;

        public HomelandSwimmingGameSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandSwimmingGameSceneView;
            _sscene = scene;
        }

        /// <summary>
        /// Ids returned by RegisterBlock in OnInitData. OnRemoved removes each one and then sets
        /// the list to null, so OnRemoved depends on OnInitData having run first.
        /// </summary>
        private List<string> _blockId;

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), UIs.FrmScreenMask);
        }

        #region 代理

        /// <summary>
        /// Both proxies are created fresh each time this list is built. CLOSE_SCENE and
        /// OnInitWidget later fetch them back from the facade by their NAME.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> registerProxies = new List<IProxy>();
            registerProxies.Add(new HomelandProxy());
            registerProxies.Add(new HlSwimmingGameProxy());
            return registerProxies;
        }

        #endregion

        #region 命令

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null, the default of the dictionary type, so this scene supplies no command
            // types.
            return default;
        }

        #endregion

        #region 消息

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                AppCmd.BACK,
                HomelandSwimmingGameCmds.CLOSE_SCENE,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandSwimmingGameCmds.CLOSE_SCENE:
                {
                    var proxy = AppCore.Facade.GetProxy<HlSwimmingGameProxy>(HlSwimmingGameProxy.NAME);
                    // The finish report with isFinish and isSuccess is sent only when the game
                    // proxy is not in settlement. During settlement it is skipped.
                    if (!proxy.isInSettlement)
                    {
                        AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalFinish(HolidayType.游泳比赛.ToString(), proxy.isFinish, proxy.isSuccess);
                    }

                    HomelandCommonProxy commonProxy = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME);
                    // When the player came from the map, HomelandProxy gets the force-return flag
                    // and the module finish is sent. Both happen before the ClickBackButton call
                    // below, so the back action runs with the flag already set.
                    if (commonProxy.GetTempIsFormMapToHomeland())
                    {
                        AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetForceReturnToMap();
                        AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFinishModule(SharjahEventProxy.ModuleType.游泳比赛);
                    }
                    AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).ClickBackButton();
                    break;
                }
                case AppCmd.BACK:
                    // The back key does not leave directly. It sends SHOW_CHEAT_BACK_PANEL, which
                    // UI_Frm_SwimmingGameUiContainerMediator handles by showing its cheat-back
                    // panel.
                    AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.SHOW_CHEAT_BACK_PANEL);
                    break;
            }
        }

        #endregion

        private XPI.Cheat.ICheatGroup _group;
        /// <summary>
        /// Assigned in OnInitWidget and read in OnRemoved and CheckIsNight, so both need
        /// OnInitWidget to have run.
        /// </summary>
        private HomelandDayNightProxy _homelandDayNightProxy;

        public override void OnInitData()
        {
            // Two buttons change the GameProxy flower count by 10 and log the new count. The third
            // sends DIRECT_ENTER_NIGHT.
            List<XPI.Cheat.Entry> cheats = new List<XPI.Cheat.Entry>()
            {
                XPI.Cheat.Entry.Button("增加小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlAddFlower(10);
                    XPI.Log.Info($"当前小红花数量：{AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetFlowerCount()}", Color.red);
                }),
                XPI.Cheat.Entry.Button("减少小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlReduceFlower(10);
                    XPI.Log.Info($"当前小红花数量：{AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetFlowerCount()}", Color.red);
                }),
                XPI.Cheat.Entry.Button("开启黑夜", () =>
                {
                    AppCore.Facade.SendNotification(HomelandCmds.DIRECT_ENTER_NIGHT );
                }),
            };
            _group = XPI.Cheat.GetGroup("精灵岛", true);
            _group.AddCheats(cheats);

            // Registers the prepare, game and tool blocks against the view and keeps their ids for
            // OnRemoved.
            _blockId = new List<string>()
            {
                RegisterBlock<HlSwimmingGamePrepareBlock>(_view),
                RegisterBlock<HlSwimmingGameBlock>(_view),
                RegisterBlock<HlSwimmingGameToolBlock>(_view),
            };
            HomelandCommonProxy commonProxy = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME);
            // The module-enter event is sent only when the scene was entered from the map, which
            // matches the module-finish event in CLOSE_SCENE.
            if (commonProxy.GetTempIsFormMapToHomeland())
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendEnterModule(SharjahEventProxy.ModuleType.游泳比赛);
            }
            
            // The enter count is updated on every scene init, whatever the entry route.
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).UpdateEnterSwimmingGameCount();
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Blocks are removed in the order they were registered.
            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            _blockId = null;
            XPI.Cheat.RemoveGroup(_group);
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);

            // Uses the day/night proxy that OnInitWidget cached.
            _homelandDayNightProxy.ExitHomelandScene();
        }

        private async void InitUi()
        {
            // Shows the back frame and the UI container window. WndContinuousLikes is shown with
            // ShowAsync, and nothing waits for it.
            AppCore.UI.Show(UIs.FrmBack);
            AppCore.UI.Show(UIs.FrmSwimmingGameUiContainer);
            AppCore.UI.ShowAsync(UIs.WndContinuousLikes);
        }

        public override void OnInitWidget()
        {
            InitUi();
            // The entry-source label is chosen by GetTempIsFormMapToHomeland: true picks the first
            // string and false picks the second.
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalEnter(HolidayType.游泳比赛.ToString(), AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).GetTempIsFormMapToHomeland() ?  "大地图进入": "精灵岛进入");
            Log.Info("场景初始化结束");
            // The proxy is stored on the view, and the camera widget is stored on the proxy, so
            // code holding either one can reach the camera.
            _view.swimmingGameProxy = AppCore.Facade.GetProxy<HlSwimmingGameProxy>(HlSwimmingGameProxy.NAME);
            _view.swimmingGameProxy._cameraWidget = AddWidget<HlSwimmingGameCameraWidget>(_view.CameraManager.transform);
            _view.swimmingGameProxy._cameraWidget.InitCamera(_view.GameModule.transform.Find("场景"));
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);

            // One EffectPlayer component is shared by the player widget and the AI widget.
            App.Main.Effects.EffectPlayer effectPlayer = _view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>();
            _view.playerWidget = AddWidget<HlSwimmingGamePlayerWidget>(_view.Player.transform);
            _view.playerWidget.SetEffectPlayer(effectPlayer);
            _view.aiWidget = AddWidget<HlSwimmingGameAiWidget>(_view.GameModule.transform.Find("AI点位/AI对象"));
            _view.aiWidget.SetEffectPlayer(effectPlayer);
            // The AI widget takes the player widget's transform, so the player widget has to be
            // created first.
            _view.aiWidget.SetPlayerTrans(_view.playerWidget.transform);
            // Reads the load handle's Result and instantiates the mask prefab under the GuideLayer
            // transform.
            _view.loadMaskWidget = AddWidget<HlLoadMaskWidget>(GameObject.Instantiate(AppCore.Res.Load<GameObject>("homeland.seg/prefab/hlloadmask.prefab").Result,
                AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform);

            AppCore.Facade.SendNotification(AudioPlayManagerCmds.PLAY_FADE_IN_BGM, "homelandswimminggame.seg/audio/bgm/bgmcgjld08004.ogg", BgmAudioType.Homeland, 0.5f, 0.5f);
            // Sent last, after every widget above exists, so the prepare stage starts with the
            // scene fully wired.
            StartChooseSprite();
        }
        
        /// <summary>
        /// Polls every 0.1 s, using an empty DOTween tween as a timer (the value goes from 0 to 1
        /// and is ignored). While IsShowNight stays true it schedules itself again, and once it is
        /// false it starts the choose stage. SetLink ties the tween to CameraManager, and
        /// SetUpdate(true) runs it independent of Time.timeScale.
        /// </summary>
        private void CheckIsNight()
        {
            DOTween.To(() =>
            {
                return 0;
            }, (x) =>
            {
            }, 1, 0.1f).OnComplete(() =>
            {
                if (_homelandDayNightProxy.IsShowNight)
                {
                    CheckIsNight();
                }
                else
                {
                    StartChooseSprite();
                }
            }).SetLink(_view.CameraManager).SetUpdate(true);
        }

        /// <summary>
        /// 开始进入选人阶段
        /// </summary>
        private void StartChooseSprite()
        {
            AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.START_PREPARE_STAGE);
        }
    }
}
