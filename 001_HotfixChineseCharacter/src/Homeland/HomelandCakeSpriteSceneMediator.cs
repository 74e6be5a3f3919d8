/*
 * Runs the cake scene. It registers HomelandProxy, HlCakeSpriteProxy and two scene blocks, adds a
 * debug cheat group, and reacts to the back, tool-bar and round-flow notices. OnInitWidget starts
 * the music and waits until HomelandDayNightProxy no longer shows night. It then opens the flower
 * UI, loads the option bar, and sends INIT_SCENE_WAN_TOOL to begin a round. Each restart path
 * closes the settlement and sends either INIT_SCENE_WAN_TOOL or INIT_SCENE_STICK_TOOL. The success
 * restart does this behind a loading mask. OnRemoved undoes the blocks and cheats and notifies the
 * day-night proxy.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Cheat;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandCakeSpriteSceneMediator : SceneMediator
    {
        public new const string NAME = "HomelandCakeSpriteSceneMediator";
        private readonly HomelandCakeSpriteSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// IDs returned by RegisterBlock in OnInitData; OnRemoved removes each one and then clears
        /// the list.
        /// </summary>
        protected List<string> _blockId;
        /// <summary>
        /// Set by GameStart after the option bar prefab has loaded; the tool show and hide notices
        /// act on it.
        /// </summary>
        private HlCakeOptionBarWidget _hlCakeOptionBarWidget;
        /// <summary>
        /// Created on the first successful restart and then reused.
        /// </summary>
        private HlLoadMaskWidget _maskWidget;
        private ICheatGroup _group;
        /// <summary>
        /// Fetched in OnInitWidget; OnRemoved calls ExitHomelandScene on it.
        /// </summary>
        private HomelandDayNightProxy _homelandDayNightProxy;

        public HomelandCakeSpriteSceneMediator(object viewComponent, SScene scene) : base(
            NAME, viewComponent)
        {
            // The as-cast gives null if the view component is of another type.
            _view = viewComponent as HomelandCakeSpriteSceneView;
            _sscene = scene;
        }
        
        public override void ManualBindUI()
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new HomelandProxy());
            list.Add(new HlCakeSpriteProxy());
            return list;
        }

        /// <summary>
        /// No command types are registered for this scene.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        
        public override List<string> ListenNotices()
        {
            var list = new List<string>();

            list.Add(AppCmd.BACK);
            list.Add(HomelandCmds.SHOW_TOOL_UI);
            list.Add(HomelandCmds.HIDE_TOOL_UI);
            
            list.Add(HomelandCakeSpriteCmds.SUCCESS_NEXT_LEVEL_GAME);
            list.Add(HomelandCakeSpriteCmds.SUCCESS_RESTART_GAME);
            list.Add(HomelandCakeSpriteCmds.FAIL_RESTART_GAME);
            list.Add(HomelandCakeSpriteCmds.NORMAL_RESTART_GAME);

            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.BACK:
                    // Back loads the homeland park scene through the AssetUtilityProxy.
                    AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog("homelandpark.seg/homelandpark.unity");
                    break;
                case HomelandCmds.SHOW_TOOL_UI:
                    // A voice line plays each time the tool bar is shown.
                    Audio.Voice.Play($"{AssetUtility.segHomelandCakeSprite}/audio/voice/vjld04017.ogg");
                    _hlCakeOptionBarWidget.ShowTool();
                    break;
                case HomelandCmds.HIDE_TOOL_UI:
                    _hlCakeOptionBarWidget.HideTool();
                    break;
                case HomelandCakeSpriteCmds.SUCCESS_NEXT_LEVEL_GAME:
                    SuccessNextLevelGame();
                    break;
                case HomelandCakeSpriteCmds.SUCCESS_RESTART_GAME:
                    SuccessRestartGame();
                    break;
                case HomelandCakeSpriteCmds.FAIL_RESTART_GAME:
                    FailRestartGame();
                    break;
                case HomelandCakeSpriteCmds.NORMAL_RESTART_GAME:
                    NormalRestartGame();
                    break;
            }
        }

        public override void OnInitData()
        {
            // Both blocks are registered against this view; their IDs are kept so OnRemoved can
            // remove them.
            _blockId = new List<string>()
            {
                RegisterBlock<HlCakeSpriteSceneToolBlock>(_view),
                RegisterBlock<HlCakeSpriteSceneSpriteBlock>(_view),
            };
            
            // The scene camera is stored on the cake proxy so code holding the proxy can use it.
            AppCore.Facade.GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME).mainCamera = _view.Main_Camera_Camera;
            
            // Debug cheats: add or remove 10 flowers and log the new count, unlock all cake-shop
            // tools, and force night.
            var list = new List<Entry>()
            {
                Entry.Button("增加小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlAddFlower(10);
                    XPI.Log.Info($"当前小红花数量：{AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("减少小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlReduceFlower(10);
                    XPI.Log.Info($"当前小红花数量：{AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetFlowerCount()}", Color.red);
                }),
                Entry.Button("全解锁礼物盒道具", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlSetAllToolUnlock(HlBuildingType.蛋糕店, true);
                    XPI.Log.Info($"解锁完成 重新运行！", Color.green);
                }),
                Entry.Button("开启黑夜", () =>
                {
                    AppCore.Facade.SendNotification(HomelandCmds.DIRECT_ENTER_NIGHT);
                }),
            };
            // The cheat group is fetched by name; OnRemoved removes it again.
            _group = XPI.Cheat.GetGroup("精灵岛", true);
            _group.AddCheats(list);
        }
        
        /// <summary>
        /// Runs the base removal first, then removes the blocks and cheats, hides any guide, and
        /// tells the day-night proxy that the scene was left.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();
            
            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }
    
            _blockId = null;
            
            XPI.Cheat.RemoveGroup(_group);
            
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            
            _homelandDayNightProxy.ExitHomelandScene();
        }

        public override void OnInitWidget()
        {
            // The proxy must be fetched here, before the night check below and before OnRemoved
            // uses it.
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            
            AppCore.Facade.SendNotification(AudioPlayManagerCmds.PLAY_FADE_IN_BGM, $"{AssetUtility.segHomelandCakeSprite}/audio/bgm/bgmcgjld04001.ogg", BgmAudioType.Homeland, 0.5f, 1f);
            // The scene camera is sent with the entry check notice.
            AppCore.Facade.SendNotification(HomelandCmds.ENTER_SCENE_CHECK, _view.Main_Camera);

            if (!_homelandDayNightProxy.IsShowNight)
            {
                StartInit();
            }
            else
            {
                CheckIsNight();
            }
        }

        /// <summary>
        /// Uses an empty 0.1 s tween purely as a timer and re-checks night when it completes. If
        /// night stays on for 1 s, this polls about 10 times before StartInit runs. SetUpdate(true)
        /// runs the timer on unscaled time, so a time scale of 0 does not stall it. SetLink ties
        /// the polling to the camera object.
        /// </summary>
        private void CheckIsNight()
        {
            DOTween.To(() =>
                {
                    return 0;
                }, (x) =>
                {
                    
                }, 1, 0.1f)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                if (!_homelandDayNightProxy.IsShowNight)
                {
                    StartInit();
                }
                else
                {
                    CheckIsNight();
                }
            })
            .SetLink(_view.Main_Camera.gameObject);
        }

        /// <summary>
        /// The three UI calls are not awaited, and GameStart runs asynchronously. SEND_ACTIVE_SCENE
        /// is therefore sent before the option bar exists.
        /// </summary>
        private void StartInit()
        {
            AppCore.UI.ShowAsync(UIs.FrmBack);
            AppCore.UI.ShowAsync(UIs.FrmHlFlowerTitle);
            AppCore.UI.ShowAsync(UIs.WndOneFlowerSettlement);
            GameStart();
            
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.蛋糕店);
        }

        private async void GameStart()
        {
            // The load uses the mediator's Token. After each await, Destroyed is checked so no
            // work continues once the scene is gone.
            var res = await AppCore.Res.LoadAsync<GameObject>($"{AssetUtility.segHomelandCakeSprite}/prefab/hlcakeoptionbar.prefab", Token);
            
            if (Destroyed || !res.IsLoaded) return;
            
            var obj = UnityEngine.Object.Instantiate(res.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform;
            // The bar is instantiated under the window UI layer and registered as a widget of this
            // mediator.
            _hlCakeOptionBarWidget = AddWidget<HlCakeOptionBarWidget>(obj);
            // SuppressCancellationThrow turns a cancelled item build into a normal return, and the
            // Destroyed check that follows handles it.
            await _hlCakeOptionBarWidget.InitItems().SuppressCancellationThrow();
            
            if (Destroyed) return;
            
            //游戏开始
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.INIT_SCENE_WAN_TOOL);
        }

        public void SuccessNextLevelGame()
        {
            // Sends the same two notices as NormalRestartGame.
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.EXIT_CAKE_SETTLEMENT);
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.INIT_SCENE_STICK_TOOL);
        }

        public void SuccessRestartGame()
        {
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.EXIT_CAKE_SETTLEMENT);

            if (_maskWidget == null)
            {
                // The mask prefab is loaded synchronously and placed under the guide UI layer.
                _maskWidget = AddWidget<HlLoadMaskWidget>(UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>($"{AssetUtility.segHomeland}/prefab/hlloadmask.prefab").Result, AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform);
            }
            
            // The first callback destroys the scene tools and refreshes the sprite; the second
            // sends INIT_SCENE_WAN_TOOL to start a new round.
            _maskWidget.StartShowLoadingMask($"{AssetUtility.segHomelandCakeSprite}/ui/甜品背景遮罩.jpg", () =>
            {   
                AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.DESTORY_SCENE_TOOL_DURING_MASK);
                AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.REFLESH_SCENE_SPRITE);

            }, () =>
            {
                AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.INIT_SCENE_WAN_TOOL);

            });
        }

        public void FailRestartGame()
        {
            // Unlike the success restart, a failure plays a voice line and restarts the round
            // straight away, without the mask.
            Audio.Voice.Play($"{AssetUtility.segHomelandCakeSprite}/audio/voice/vjld04009.ogg");
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.EXIT_CAKE_SETTLEMENT);
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.INIT_SCENE_WAN_TOOL);
        }

        public void NormalRestartGame()
        {
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.EXIT_CAKE_SETTLEMENT);
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.INIT_SCENE_STICK_TOOL);
        }
    }
}
