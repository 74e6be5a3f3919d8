/*
 * Runs a candy mini-game scene by routing PureMVC notifications to the view's widgets and to three
 * registered blocks. OnInitData registers the blocks and cheat buttons. OnInitWidget waits until
 * the day-night proxy no longer shows night, then StartInit picks a random starting level type and
 * GameStart loads the widgets asynchronously. Each round follows a chain of notices:
 * finish_choose_ball starts the roll, finish_roll_ball starts the drag, finish_drag_ball starts
 * settlement, and finish_settlement either fills the lollipop and raises the level or restarts the
 * round. The level type lives in HlCandySpriteProxy and is read and changed by every step.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Cheat;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandCandySpriteSceneMediator : SceneMediator
    {
        public new const string NAME = "HomelandCandySpriteSceneMediator";
        /// <summary>
        /// Cast with as, so this is null when the passed object is not a
        /// HomelandCandySpriteSceneView; every widget access below goes through it.
        /// </summary>
        private readonly HomelandCandySpriteSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Holds the ids returned by RegisterBlock in OnInitData; OnRemoved walks this list to
        /// remove each block, so the list must be filled before the mediator is removed.
        /// </summary>
        protected List<string> _blockId;
        private HlCandySpriteProxy _candyProxy;
        private HlLoadMaskWidget _maskWidget;
        private HlCandyOptionBarWidget _hlCandyOptionBarWidget;
        /// <summary>
        /// _spritePoint is the parent of the ball's sprite transform, captured in StartInit so
        /// OnFinishSettlement can put the ball back there and copy its layer.
        /// </summary>
        private Transform _spritePoint,_lollipopPoint;
        /// <summary>
        /// Found once on first use in OnFinishChooseBall as the third child of the player ball
        /// widget's parent, then passed to the effect manager on later rounds.
        /// </summary>
        private GameObject _showPlayerBallEffect;
        /// <summary>
        /// Lets GameStart start the opening voice coroutine only on the first pass; later rounds
        /// start it from StartGame instead.
        /// </summary>
        private bool _isFirstTime = true;
        private HomelandDayNightProxy _homelandDayNightProxy;
        /// <summary>
        /// Handle of the first PlayStartPart coroutine; OnFinishChooseBall removes it and sets it
        /// to null, so the opening voice lines stop once a ball is chosen.
        /// </summary>
        private ILRSCoroutine.CoroutineID _firstCor;
        private ICheatGroup _group;



        public HomelandCandySpriteSceneMediator(object viewComponent,SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandCandySpriteSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {

        }

        /// <summary>
        /// Undoes setup: removes each registered block, then the cheat group, asks for the guide to
        /// be hidden and tells the day-night proxy the scene has been left.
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
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            _homelandDayNightProxy.ExitHomelandScene();
        }

        public override List<IProxy> RegisterProxies()
        {
            // Both proxies are created here; later code fetches HlCandySpriteProxy by name from
            // the facade rather than keeping this list.
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new HomelandProxy());
            proxies.Add(new HlCandySpriteProxy());
            return proxies;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            // Returning null registers no command types for this scene.
            return null;
        }

        public override List<string> ListenNotices()
        {
            // Each name added here has a matching case in HandleNotices, which switches on the
            // same strings.
            List<string> notices = new List<string>();
            notices.Add("appcmd_back");
            notices.Add("homelandcmds_show_tool_ui");
            notices.Add("homelandcmds_hide_tool_ui");
            notices.Add("homelandcandyspritecmds_finish_choose_ball");
            notices.Add("homelandcandyspritecmds_finish_roll_ball");
            notices.Add("homelandcandyspritecmds_finish_drag_ball");
            notices.Add("homelandcandyspritecmds_finish_settlement");
            notices.Add("homelandcandyspritecmds_fall_candy");
            notices.Add("homelandcandyspritecmds_trigger_bomb");
            notices.Add("homelandcandyspritecmds_trigger_enter_ketchup");
            notices.Add("homelandcandyspritecmds_trigger_exit_ketchup");
            notices.Add("homelandcandyspritecmds_trigger_tomato");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Back sets the candy ranking to 0, flags the candy to return to the supermarket,
                // and loads the supermarket scene without unloading the segment catalog.
                case "appcmd_back":
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetCandyRanking(0);
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                        .SetTempCandyBackToSuperMarket(true);
                    AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog("homelandsupermarket.seg/homelandsupermarket.unity");
                    break;
                case "homelandcmds_show_tool_ui":
                    _hlCandyOptionBarWidget.ShowTool();
                    break;
                case "homelandcmds_hide_tool_ui":
                    _hlCandyOptionBarWidget.HideTool();
                    break;
                case "homelandcandyspritecmds_finish_choose_ball":
                    OnFinishChooseBall();
                    break;
                case "homelandcandyspritecmds_finish_roll_ball":
                    OnFinishRollBall();
                    break;
                case "homelandcandyspritecmds_finish_drag_ball":
                    OnFinishDragBall();
                    break;
                case "homelandcandyspritecmds_finish_settlement":
                    // args[0] is cast to bool, so a settlement notice without an argument, or with
                    // another type, throws here.
                    OnFinishSettlement((bool)args[0]);
                    break;
                case "homelandcandyspritecmds_fall_candy":
                    // This case and the four below forward the notice's first argument, cast to
                    // string or Vector3, straight to the player ball widget.
                    _view.HlCandyPlayerBall_Widget.CheckFallCandy((string)args[0]);
                    break;
                case "homelandcandyspritecmds_trigger_bomb":
                    _view.HlCandyPlayerBall_Widget.OnBombTriggered((Vector3)args[0]);
                    break;
                case "homelandcandyspritecmds_trigger_enter_ketchup":
                    _view.HlCandyPlayerBall_Widget.OnTriggerEnterKetchup((string)args[0]);
                    break;
                case "homelandcandyspritecmds_trigger_exit_ketchup":
                    _view.HlCandyPlayerBall_Widget.OnTriggerExitKetchup((string)args[0]);
                    break;
                case "homelandcandyspritecmds_trigger_tomato":
                    _view.HlCandyPlayerBall_Widget.OnTriggerTomato((string)args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
            _blockId = new List<string>();
            // Each block is registered with the view and its id is kept, in registration order,
            // for removal in OnRemoved.
            _blockId.Add(RegisterBlock<HlCandySceneBallManagerBlock>(_view));
            _blockId.Add(RegisterBlock<HlCandyDragBallBlock>(_view));
            _blockId.Add(RegisterBlock<HlCandySettlementBlock>(_view));

            // Debug cheat buttons: two change the flower count by 10 and log the new count, one
            // unlocks all tools for the 糖果屋 building type, and one sends the direct-enter-night
            // notice.
            List<Entry> cheats = new List<Entry>
            {
                Entry.Button("增加小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                        .HlAddFlower(10);
                    XPI.Log.Info(string.Format("当前小红花数量：{0}",AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetFlowerCount()), Color.red);
                }),
                Entry.Button("减少小红花10朵", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                        .HlReduceFlower(10);
                    XPI.Log.Info(string.Format("当前小红花数量：{0}",AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetFlowerCount()), Color.red);
                }),
                Entry.Button("全解锁礼物盒道具", () =>
                {
                    AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                        .HlSetAllToolUnlock(HlBuildingType.糖果屋, true);
                    XPI.Log.Info("解锁完成 重新运行！",Color.green);
                }),
                Entry.Button("开启黑夜", () =>
                {
                    AppCore.Facade.SendNotification("homelandcmds_direct_enter_night");
                }),
            };

            // The same group is removed in OnRemoved, so these cheats exist only while this
            // mediator is registered.
            _group = XPI.Cheat.GetGroup("精灵岛", true);
            _group.AddCheats(cheats);
        }
        public override void OnInitWidget()
        {
            // Fetched first because both the night check below and OnRemoved use it.
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
            AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                "homelandcandysprite.seg/audio/bgm/bgmcgjld05001.ogg",BgmAudioType.Homeland,0.5f,1f);
            AppCore.Facade.SendNotification("homelandcmds_enter_scene_check",_view.Main_Camera);
            // If night is not showing, the game starts at once; otherwise CheckIsNight polls until
            // it ends.
            if (!_homelandDayNightProxy.IsShowNight)
            {
                StartInit();
                return;
            }
            CheckIsNight();
        }

        private void CheckIsNight()
        {
            // A 0.1 second dummy tween works as a timer: on completion it rechecks IsShowNight and
            // either calls StartInit or schedules itself again, so the check repeats every 0.1 s.
            // SetLink kills the tween with the camera's GameObject, and SetUpdate(true) runs it on
            // unscaled time, so a time scale of 0 does not stall it.
            DOTween.To(() => 0, x => { }, 1, 0.1f).OnComplete(
                () =>
                {
                    if (!_homelandDayNightProxy.IsShowNight)
                    {
                        StartInit();
                        return;
                    }

                    CheckIsNight();
                }).SetLink(_view.Main_Camera.gameObject).SetUpdate(true);
        }

        private void StartInit()
        {
            AppCore.UI.ShowAsync(UIs.FrmBack);
            _candyProxy = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy");
            // Random.Range with int bounds excludes the maximum, so it yields 0, 1 or 2 with equal
            // chance; default catches 2.
            switch (Random.Range(0,3))
            {
                case 0:
                    _candyProxy.lollipopLevelType = HlCandyLollipopLevelType.简单;
                    break;
                case 1:
                    _candyProxy.lollipopLevelType = HlCandyLollipopLevelType.中等;
                    break;
                default:
                    _candyProxy.lollipopLevelType = HlCandyLollipopLevelType.困难;
                    break;
            }
            // The sprite is reset and level data is set from the chosen type before GameStart
            // reads CurrentPlayerSpriteId.
            _candyProxy.ResetPlayerSprite();
            _candyProxy.SetLevelData(_candyProxy.lollipopLevelType);
            _spritePoint = _view.HlCandyPlayerBall_Widget.spriteBallTrans.parent;
            _lollipopPoint = _view.HlCandyLollipop_Widget.transform;
            GameStart();
            SendNotification("appcmd_send_active_scene", ActiveSceneType.糖果店);
        }
        
        /// <summary>
        /// Runs as async void, so StartInit does not wait for it. After each await a Destroyed
        /// check returns early, so a mediator destroyed mid-load skips the option bar, the
        /// drag-ball notices and the opening coroutine.
        /// </summary>
        private async void GameStart()
        {
            _view.HlCandyLollipop_Widget.Init();
            _view.HlCandyLollipop_Widget.InitLollipop();
            // SuppressCancellationThrow turns a cancellation into a returned flag instead of an
            // exception; the flag is ignored and Destroyed is checked instead.
            await _view.HlCandyPlayerBall_Widget.InitBallData(_candyProxy.CurrentPlayerSpriteId).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            _view.HlCandyPlayerBall_Widget.Show();
            await AppCore.UI.ShowAsync(UIs.FrmHlFlowerTitle).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            // The load uses the mediator's Token; the widget is only created when the result is
            // loaded and the mediator still exists.
            var objRes = await AppCore.Res.LoadAsync<GameObject>("homelandcandysprite.seg/prefab/hlcandyoptionbar.prefab",Token);
            if (!objRes.IsLoaded||Destroyed)
            {
                return;
            }
            // The option bar prefab is instantiated under the window layer and added as a widget;
            // HandleNotices and PlayStartPart use this field.
            _hlCandyOptionBarWidget = AddWidget<HlCandyOptionBarWidget>(Object.Instantiate(objRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            await _hlCandyOptionBarWidget.InitItems().SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            // Drag-ball pre-init and character preparation are requested only after the option bar
            // items are ready.
            AppCore.Facade.SendNotification("homelandcandyspritecmds_pre_init_drag_ball");
            AppCore.Facade.SendNotification("homelandcandyspritecmds_prepare_character");
            if (_isFirstTime)
            {
                _firstCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayStartPart());
                _isFirstTime = false;
            }
        }

        /// <summary>
        /// isFromUi is true on the notice path; OnFinishFillLollipop passes false to go on to the
        /// next level with the same ball, which skips the transform effect and SetBall.
        /// </summary>
        private void OnFinishChooseBall(bool isFromUi = true)
        {
            if (_firstCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_firstCor);
                _firstCor = null;
            }

            // Stops the current music, and a second track fades in after a 1 second timeout on the
            // current scene.
            AppCore.Facade.SendNotification("audioplaymanagercmds_stop_bgm");
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                    "homelandcandysprite.seg/audio/bgm/bgmcgjld05002.ogg",BgmAudioType.Homeland,0.5f,1f);
            },1f);
            if (isFromUi)
            {
                if (_showPlayerBallEffect == null)
                {
                    // GetChild(2) is the third child by index; it throws if the parent has fewer
                    // than three children.
                    _showPlayerBallEffect = _view.HlCandyPlayerBall_Widget.transform.parent.GetChild(2).gameObject;
                }
                App.Main.EffectManager.ShowHolders("精灵变身特效_Holder", _showPlayerBallEffect);
                _view.HlCandyPlayerBall_Widget.SetBall(_candyProxy.currentToolEnum);
            }
            // Starts rolling and re-initialises the drag ball; the finish_roll_ball notice then
            // leads to OnFinishRollBall.
            AppCore.Facade.SendNotification("homelandcandyspritecmds_start_roll_ball");
            AppCore.Facade.SendNotification("homelandcandyspritecmds_restart_init_drag_ball");
        }

        private void OnFinishRollBall()
        {
            AppCore.Facade.SendNotification("homelandcandyspritecmds_start_drag_ball");
        }

        private void OnFinishDragBall()
        {
            // Starts settlement, stops the music and plays a one-shot sound; OnFinishSettlement
            // runs when finish_settlement arrives.
            AppCore.Facade.SendNotification("homelandcandyspritecmds_start_settlement");
            AppCore.Facade.SendNotification("audioplaymanagercmds_stop_bgm");
            Audio.Sound.Play("homelandcandysprite.seg/audio/bgm/bgmcgjld05003.ogg");
        }

        private void OnFinishSettlement(bool success)
        {
            // Counts every settlement, won or lost; ResetGame sets it back to 0.
            _candyProxy.tryCount ++;
            // The ball takes the sprite point's layer and is placed back on it before either
            // branch runs.
            _view.HlCandyPlayerBall_Widget.SetLayer(_spritePoint.gameObject.layer);
            _view.HlCandyPlayerBall_Widget.SetOnPoint(_spritePoint,false);
            AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                "homelandcandysprite.seg/audio/bgm/bgmcgjld05001.ogg",BgmAudioType.Homeland,0.5f,1f);
            // On success the lollipop fill coroutine runs; on failure the sprite is reset and the
            // round restarts at the same level through StartGame.
            if (success)
            {
                AppCore.Facade.SendNotification("homelandcandyspritecmds_prepare_character");
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, FillLollipop());
            }
            else
            {
                AppCore.Facade.SendNotification("homelandcandyspritecmds_prepare_character");
                _view.HlCandyPlayerBall_Widget.SetSprite();
                StartGame();
            }
        }

        private System.Collections.IEnumerator FillLollipop()
        {
            // Together with the next wait this pauses 1 second in total before the sound.
            yield return Coro.Wait(0.7f);
            yield return Coro.Wait(0.3f);
            Audio.Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05017.ogg");
            // Compares by enum order. For example, CurrentLevel 简单 with level type 中等 shows the
            // effect, shakes the ball, waits 0.5 s, raises the layer, waits 1.5 s, then plays the
            // 中等 voice and waits 1 s. When CurrentLevel is not lower, it goes straight to
            // OnFinishFillLollipop.
            if (_view.HlCandyLollipop_Widget.CurrentLevel < _candyProxy.lollipopLevelType)
            {
                _view.HlCandyLollipop_Widget.ShowEffect(_candyProxy.lollipopLevelType);
                _view.HlCandyPlayerBall_Widget.ShakeOff();
                yield return Coro.Wait(0.5f);
                _view.HlCandyLollipop_Widget.UpToLayer(_candyProxy.lollipopLevelType);
                yield return Coro.Wait(1.5f);
                if (_candyProxy.lollipopLevelType == HlCandyLollipopLevelType.简单)
                {
                    Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05007.ogg");
                    yield return Coro.Wait(2.5f);
                }
                else if (_candyProxy.lollipopLevelType == HlCandyLollipopLevelType.中等)
                {
                    Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05008.ogg");
                    yield return Coro.Wait(1f);
                }
                else
                {
                    yield return Coro.Wait(0.8f);
                }
                OnFinishFillLollipop();
            }
            else
            {
                OnFinishFillLollipop();
            }
        }

        private void OnFinishFillLollipop()
        {
            // At 困难 a random one of three voice clips plays, and its length decides when the
            // loading mask appears.
            if (_candyProxy.lollipopLevelType == HlCandyLollipopLevelType.困难)
            {
                int i = Random.Range(0,3);
                float time = 0;
                switch (i)
                {
                    case 0:
                        time = Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05009.ogg").Length;
                        break;
                    case 1:
                        time = Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05010.ogg").Length;
                        break;
                    default:
                        time = Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05011.ogg").Length;
                        break;
                }

                // The mask shows after the clip length plus 0.8 s; for example, a 2.2 s clip gives
                // a 3.0 s delay. The mask widget is created under the guide layer once and reused
                // on later rounds.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    if (_maskWidget == null)
                    {
                        _maskWidget = AddWidget<HlLoadMaskWidget>(Object.Instantiate(AppCore.Res.Load<GameObject>("homeland.seg/prefab/hlloadmask.prefab").Result,
                            AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform);
                    }
                    // The mask is given ResetGame and StartGame as its two callbacks, which return
                    // the game to the first level type and begin a new round.
                    _maskWidget.StartShowLoadingMask("homelandcandysprite.seg/ui/汉字主版本-糖果乐园loading-背景.png",
                        () =>
                        {
                            ResetGame();
                        },() =>
                        {
                            StartGame();
                        });
                },time + 0.8f);
                DOVirtual.DelayedCall(time + 0.8f, () =>
                {
                },false);
            }
            else
            {
                // Below 困难 the enum steps up by one, so 简单 becomes 中等 and 中等 becomes 困难; the next
                // round then starts through OnFinishChooseBall(false).
                _candyProxy.lollipopLevelType = _candyProxy.lollipopLevelType + 1;
                _candyProxy.SetLevelData(_candyProxy.lollipopLevelType);
                _view.HlCandyPlayerBall_Widget.Reset();
                OnFinishChooseBall(false);
            }
        }

        /// <summary>
        /// Resets the lollipop, the try count, the level type to 简单 and the player sprite, then
        /// reloads the ball data; InitBallData's task is not awaited here.
        /// </summary>
        private void ResetGame()
        {
            _view.HlCandyLollipop_Widget.HideCurrentLollipop();
            _view.HlCandyLollipop_Widget.InitLollipop();
            _candyProxy.tryCount = 0;
            _candyProxy.lollipopLevelType = HlCandyLollipopLevelType.简单;
            _candyProxy.SetLevelData(_candyProxy.lollipopLevelType);
            _candyProxy.ResetPlayerSprite();
            _view.HlCandyPlayerBall_Widget.InitBallData(_candyProxy.CurrentPlayerSpriteId);
            _view.HlCandyPlayerBall_Widget.SetSprite();
        }

        /// <summary>
        /// Resets the ball, sends set_choose_point and replays the opening voice lines. Unlike the
        /// first start, this coroutine is not stored in _firstCor, so OnFinishChooseBall does not
        /// stop it.
        /// </summary>
        private void StartGame()
        {
            _view.HlCandyPlayerBall_Widget.Reset();
            AppCore.Facade.SendNotification("homelandcandyspritecmds_set_choose_point");
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayStartPart());
        }
        
        /// <summary>
        /// Shows the option bar tools, then plays two voice clips in sequence, each wait lasting
        /// that clip's length.
        /// </summary>
        private System.Collections.IEnumerator PlayStartPart()
        {
            _hlCandyOptionBarWidget.ShowTool();
            yield return Coro.Wait(Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05019.ogg").Length);
            yield return Coro.Wait(Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05003.ogg").Length);
        }
    }
}
