/*
 * Runs the map phase of the vehicle world as a PureMVC-style mediator. On registration it caches
 * proxies, creates a scene area, and starts an asynchronous chain. That chain loads the unlocked
 * area prefabs, the car, the menus and the guide road, then registers further sub-blocks in stages
 * from a coroutine. HandleNotices starts and stops the map, swaps cars and unloads unused assets,
 * unlocks new areas with a lift-up animation, and controls the background music. A frame loop on
 * the map area fires the public update and lateUpdate events, which other modules join through
 * notices. The flags _isRegisterAfterLoadingStart, _isRegisterAfterLoading and _isShowFinish order
 * the asynchronous stages, and most awaits are followed by a Destroyed check so work stops once
 * the block is removed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Babybus.CodingTools;
using Babybus.Uno;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Mediator block registered under NAME; RegisterBlock, RemoveBlock, AddWidget,
    /// SendNotification and Destroyed used below come from BlockMediator or its bases.
    /// </summary>
    public class MapBlock : BlockMediator
    {
        public const string NAME = "MapBlock";

        /// <summary>
        /// Scene view cast from ViewComponent in OnRegistered; it supplies the map, car, light,
        /// camera and area-parent objects used throughout.
        /// </summary>
        private VehicleWorldSceneView _view;

        /// <summary>
        /// Set on the first StartMap that runs after the first car is owned; every later StartMap
        /// takes the re-entry branch, which reshows the UI and restarts the BGM.
        /// </summary>
        private bool _isInMapBefore;

        /// <summary>
        /// Becomes true after the car jump-out, at the end of the intro show, or on the lost-props
        /// shortcut; while it is false, LoadMapMenuAsync hides the map menu right after showing it.
        /// </summary>
        private bool _isReadyToPlayyMap;

        /// <summary>
        /// GUIDs of sub-blocks registered by this mediator. OnRemoved removes each one and then
        /// sets the list to null, and the async loaders check for null before adding more.
        /// </summary>
        private List<string> _blockGuids;

        /// <summary>
        /// GUID of the live FindPropHintBlock, or null; cleared when the hint completes, on Stop
        /// and in OnRemoved.
        /// </summary>
        private string _findPropHintGuid;

        /// <summary>
        /// Tunnel block GUID, kept outside _blockGuids so the tunnel-exit notice can remove it on
        /// its own.
        /// </summary>
        private string _tunnelBlockGuid;

        /// <summary>
        /// GUID of the GuideToChoseCarBlock from CheckGuideToChangeCar; removed when the car
        /// selection window closes while the find-prop hint is still pending.
        /// </summary>
        private string _guideToChangeCarGuide;

        /// <summary>
        /// Scene area created in OnRegistered. Its Time runs the frame loop and timeouts, its
        /// Coroutine runs the lift-up and intro sequences, and it is disposed in OnRemoved.
        /// </summary>
        private SArea _mapArea;

        private GameProxy _gameProxy;

        /// <summary>
        /// Holds unLockAreaNameList, which LoadArea fills from the save data and LoadOneArea and
        /// LoadAreaC check.
        /// </summary>
        private MapProxy _mapProxy;

        /// <summary>
        /// Resolves an area name to the asset path that LoadAreaObj loads.
        /// </summary>
        private LoadAssetsDataProxy _loadAssetsDataProxy;

        /// <summary>
        /// Supplies mapResManager for the prefabs and mapAudioResManager for the BGM mixer.
        /// </summary>
        private ResManagerProxy _resProxy;

        /// <summary>
        /// True from the start of ChangeCar until WaitChangeCarFinish completes; chose-car option
        /// notices received in between are dropped.
        /// </summary>
        private bool _isChangingCar;

        /// <summary>
        /// Easing curve taken from complex data under "LiftUpCurve" and applied to the area rise
        /// tween in PlayLandLiftUp.
        /// </summary>
        private AnimationCurve _areaRiseCurve;

        /// <summary>
        /// One widget per area instance created by LoadInstantiateArea or by the AreaC branch of
        /// LoadOneArea; searched by FindBindingModel and PlayLandLiftUp.
        /// </summary>
        private List<AreaWidget> _areaWidgets;

        /// <summary>
        /// Playback handle of the map BGM, or null; EnterMapBGM replaces it, Stop stops it and
        /// clears it, and the pause, volume and track methods do nothing to playback while it is
        /// null.
        /// </summary>
        private XPI.Aud.IAudioPlaybackInfo _bgmInfo;

        /// <summary>
        /// Volume tween from ChangeAudioVolume; it is killed before a new one starts and on Stop
        /// and OnRemoved, so only one tween drives the volume.
        /// </summary>
        private Tween _audioVolT;

        /// <summary>
        /// Mixer loaded on the first SwitchAudioTrack call that finds a BGM playing, then reused.
        /// </summary>
        private XPI.Res.IRes<UnityEngine.Audio.AudioMixer> _audioMixerRes;

        /// <summary>
        /// Index 0 to 2 of the last hint voice played; starts at -1 so the first random pick is
        /// never rerolled.
        /// </summary>
        private int _lastFindTargetHintVoiceKeyIndex;

        /// <summary>
        /// Set when the change-car guide is shown; it defers registering FindPropHintBlock until
        /// the chose-car window closes.
        /// </summary>
        private bool _isWaitToShowFindPropHint;

        /// <summary>
        /// Handle from AddFrameLoop; StartMap and Stop remove it before replacing or clearing it,
        /// so at most one Update loop runs.
        /// </summary>
        private ITimeHandler _updateHandler;

        /// <summary>
        /// True from the moment ChangeCar decides to unload until WaitUnloadUnusedCarAssets
        /// finishes, so a second unload is not started in between.
        /// </summary>
        private bool _isUnloadUnusedCarAssets;

        /// <summary>
        /// Read from the global config; once ChoseCarProxy.changeCount reaches it, the next car
        /// change waits for the new car and then unloads unused assets.
        /// </summary>
        private int _unloadCarAssetsCountLimit;

        /// <summary>
        /// Records the state last set by PauseBgm or UnpauseBgm.
        /// </summary>
        private bool _isPauseBgm;

        /// <summary>
        /// Clip preloaded by LoadBGM; EnterMapBGM passes it to Play when present and plays by path
        /// alone otherwise.
        /// </summary>
        private AudioClip _bgmClip;

        /// <summary>
        /// Set in RegisterAfterLoading once TunnelBlock is registered; AreaCmdGo waits on it before
        /// sending per-area notices.
        /// </summary>
        private bool _isRegisterAfterLoading;

        /// <summary>
        /// Set on the first step of RegisterAfterLoading; StartShow waits on it before playing the
        /// intro.
        /// </summary>
        private bool _isRegisterAfterLoadingStart;

        /// <summary>
        /// Set when the start camera or intro show ends; RegisterAfterLoading polls it every 0.2 s
        /// before its deferred loads.
        /// </summary>
        private bool _isShowFinish;

        // 这个事件的执行时机与update同步
        public SimpleEvent update = new SimpleEvent();

        /// <summary>
        /// Fired by LateUpdate right after update inside the same frame-loop tick, not in a
        /// separate engine phase.
        /// </summary>
        public SimpleEvent lateUpdate = new SimpleEvent();

        public MapBlock() : base(NAME)
        {
        }


        /// <summary>
        /// Returns new proxy instances for the base to register; OnRegistered later fetches the
        /// MapProxy from the facade by name.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> l = new List<IProxy>();

            l.Add(new MapProxy());
            l.Add(new ChoseCarProxy());
            l.Add(new DragCarPointerProxy());

            return l;
        }

        /// <summary>
        /// Maps notice names to command types, which the base instantiates to handle those notices.
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            Dictionary<string, System.Type> d = new Dictionary<string, System.Type>();

            d.Add("mapcmds_click_goto_diy_button", typeof(ClickGotoDIYButtonCmd));
            d.Add("mapcmds_click_change_car_button", typeof(ClickChangeCarButtonCmd));
            d.Add("mapcmds_go_to_quick_assemble", typeof(GoToQuickAssembleCmd));

            return d;
        }

        /// <summary>
        /// Notice names this mediator subscribes to; each of them has a case in the HandleNotices
        /// switch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> l = new List<string>();

            l.Add("appcmd_play_map");
            l.Add("mapcmds_add_update_listener");
            l.Add("mapcmds_remove_update_listener");
            l.Add("mapcmds_add_late_update_listener");
            l.Add("mapcmds_remove_late_update_listener");
            l.Add("vehicleworldcmds_enter_garage");
            l.Add("vehicleworldcmds_enter_diy");
            l.Add("mapcmds_click_chose_car_option");
            l.Add("mapcmds_chose_car_wnd_closed");
            l.Add("appcmd_update_current_vehicle");
            l.Add("mapcmds_load_area");
            l.Add("mapcmds_guide_change_car");
            l.Add("mapcmds_guide_quick_assemble");
            l.Add("guidechangecarcmds_lead_to_diy_complete");
            l.Add("mapcmds_find_bind_model");
            l.Add("mapcmds_switch_audio_track");
            l.Add("mapcmds_pause_map_bgm");
            l.Add("mapcmds_unpause_map_bgm");
            l.Add("findprophintcmds_find_prop_hint_complete");
            l.Add("calculatecarposcmds_car_jump_out_complete");
            l.Add("mapcmds_register_find_prop_hint");
            l.Add("mapcmds_change_audio_volume");

            return l;
        }

        /// <summary>
        /// Args carry payloads specific to each notice and are read with as-casts or unboxing. A
        /// wrong or missing argument therefore shows up as a null dereference or an
        /// InvalidCastException; for example, a boxed double passed where (float)args[0] is
        /// expected throws.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "appcmd_play_map":
                    StartMap();
                    break;
                case "mapcmds_add_update_listener":
                    // The Trigger method of the SimpleEvent in args[0] becomes a listener, so that
                    // event fires every frame. Removal must pass the same SimpleEvent instance so
                    // the delegate compares equal.
                    update.AddListener((args[0] as SimpleEvent).Trigger);
                    break;
                case "mapcmds_remove_update_listener":
                    update.RemoveListener((args[0] as SimpleEvent).Trigger);
                    break;
                case "mapcmds_add_late_update_listener":
                    lateUpdate.AddListener((args[0] as SimpleEvent).Trigger);
                    break;
                case "mapcmds_remove_late_update_listener":
                    lateUpdate.RemoveListener((args[0] as SimpleEvent).Trigger);
                    break;
                case "vehicleworldcmds_enter_garage":
                    // Entering either the garage or DIY stops the map: time is paused, objects and
                    // UI are hidden, and the BGM and hint are cleared.
                    Stop();
                    break;
                case "vehicleworldcmds_enter_diy":
                    Stop();
                    break;
                case "mapcmds_click_chose_car_option":
                    if (_isChangingCar) break;
                    ChangeCar(args[0] as string);
                    break;
                case "mapcmds_chose_car_wnd_closed":
                    // Car movement is re-enabled only while the game state is Map; the gold bar is
                    // shown either way.
                    if (_gameProxy.gameState == GameProxy.GameSate.Map)
                        SendNotification("vehicleworldcmds_car_move_limit", true);
                    SendNotification("appcmd_show_gold_bar");
                    // A hint deferred by the change-car guide is registered now, and the guide
                    // block is removed with it.
                    if (_isWaitToShowFindPropHint)
                    {
                        _findPropHintGuid = RegisterBlock<FindPropHintBlock>(_view);
                        _isWaitToShowFindPropHint = false;
                        if (_guideToChangeCarGuide != null)
                        {
                            RemoveBlock(_guideToChangeCarGuide);
                            _guideToChangeCarGuide = null;
                        }
                    }

                    break;
                case "appcmd_update_current_vehicle":
                    // The second argument tells the car widget whether the game is currently in
                    // Map state.
                    _view.CarWidget.ChangeCar(args[0] as DIYVehicleEntityWidget, _gameProxy.gameState == GameProxy.GameSate.Map);
                    break;
                case "mapcmds_load_area":
                    string areaName = args[0] as string;
                    LoadOneArea(areaName);
                    break;
                case "mapcmds_guide_change_car":
                    // The guide receives the car transform and the main camera to position itself.
                    SendNotification("guidechangecarcmds_start_guide_change_car", _view.Car.transform, _view.MainCamera_Camera);
                    break;
                case "mapcmds_guide_quick_assemble":
                    SendNotification("guidechangecarcmds_lead_to_diy", _view.Car.transform, _view.MainCamera_Camera);
                    break;
                case "guidechangecarcmds_lead_to_diy_complete":
                    // Clears the selected vehicle and marks quick assemble before switching the
                    // game state to DIY.
                    _gameProxy.SelectVehicleID = null;
                    _gameProxy.isQuickAssemble = true;
                    _gameProxy.SetGameState(GameProxy.GameSate.DIY);
                    break;
                case "mapcmds_find_bind_model":
                    // Asks every area widget to find the binding model; both args must be strings.
                    for (int i = 0; i < _areaWidgets.Count; i++)
                    {
                        _areaWidgets[i]
                            .FindBindingModel(args[0] as string, args[1] as string);
                    }
                    break;
                case "mapcmds_switch_audio_track":
                    // args[0] must be a boxed int; 0 routes the BGM through the mixer, and any
                    // other value bypasses it.
                    SwitchAudioTrack((int)args[0]);
                    break;
                case "mapcmds_pause_map_bgm":
                    PauseBgm();
                    break;
                case "mapcmds_unpause_map_bgm":
                    UnpauseBgm();
                    break;
                case "findprophintcmds_find_prop_hint_complete":
                    RemoveBlock(_findPropHintGuid);
                    _findPropHintGuid = null;
                    break;
                case "calculatecarposcmds_car_jump_out_complete":
                    AfterCarJumpOutOnMap();
                    break;
                case "mapcmds_register_find_prop_hint":
                    RegisterFindpropHint();
                    break;
                case "tunnelcmds_exit_tunnel_module":
                    RemoveBlock(_tunnelBlockGuid);
                    _tunnelBlockGuid = null;
                    break;
                case "mapcmds_change_audio_volume":
                    // Both args must be boxed floats: the target volume and the tween duration in
                    // seconds.
                    float endValue = (float)args[0];
                    float time = (float)args[1];
                    ChangeAudioVolume(endValue, time);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Runs after the car has jumped out onto the map. It marks the map ready to play and may
        /// play a find-target voice. It then starts car movement on the first outing, or afterwards
        /// only once the obstacle guide is complete. Finally it turns on the road-sign shine, the
        /// car collider, the map menu and a nav-mesh update.
        /// </summary>
        private void AfterCarJumpOutOnMap()
        {
            _isReadyToPlayyMap = true;
            // Even values of backToMapCount (0, 2, 4, ...) allow the hint voice, so it is
            // considered on every other return to the map.
            if (_gameProxy.backToMapCount % 2 == 0)
            {
                MapItemProxy mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
                if (mapItemProxy == null)
                {
                    XPI.Log.Error("获取mapItemProxy失败");
                    return;
                }

                mapItemProxy.GetNoPriceUnlockProp();
                // Example: with 3 of 5 props found, 3 < 5, so the voice plays; with 5 of 5 it
                // stays silent.
                if (mapItemProxy.curUnlockPropNum < mapItemProxy.allNeedFindPropNum)
                {
                    PlayFindTargetHintVoice();
                }
            }

            //记入第一次出场，特殊处理
            if (_gameProxy.isNeedPlayGetFirstCar)
            {
                // Cleared first so the first-car path runs only once.
                _gameProxy.isNeedPlayGetFirstCar = false;
                _findPropHintGuid = RegisterBlock<FindPropHintBlock>(_view);
                // 开始物理运动
                SendNotification("movecarcmds_start_move_car");
            }
            else if (SaveDataProxy.GetCompleteGuideObstacle())
            {
                SendNotification("movecarcmds_start_move_car");
            }

            //开始闪光
            SendNotification("roadsigncmds_start_shine");
            //设置车体碰撞器
            SendNotification("movecarcmds_set_car_collider", true);
            //启动地图菜单
            SendNotification("mapcmds_show_map_menu");
            SendNotification("mapcmds_update_nav_mesh");
        }

        private void PlayFindTargetHintVoice()
        {
            // The integer Random.Range excludes its maximum, so the pick is 0, 1 or 2.
            int voiceKeyIndex = Random.Range(0, 3);
            if (_lastFindTargetHintVoiceKeyIndex == voiceKeyIndex)
            {
                // Avoids repeating the last voice by stepping forward with wrap-around; for
                // example, last 2 and pick 2 gives (2 + 1) % 3 = 0.
                voiceKeyIndex = (voiceKeyIndex + 1) % 3;
            }

            _lastFindTargetHintVoiceKeyIndex = voiceKeyIndex;

            switch (_lastFindTargetHintVoiceKeyIndex)
            {
                case 0:
                    Audio.Voice.Play("$voice/vs6901037.ogg");
                    break;
                case 1:
                    Audio.Voice.Play("$voice/vs6901038.ogg");
                    break;
                case 2:
                    Audio.Voice.Play("$voice/vs6901039.ogg");
                    break;
            }
        }

        /// <summary>
        /// The flag is recorded even when no BGM is playing.
        /// </summary>
        private void PauseBgm()
        {
            if (_bgmInfo != null)
            {
                _bgmInfo.Pause();
            }

            _isPauseBgm = true;
        }

        private void UnpauseBgm()
        {
            if (_bgmInfo != null)
            {
                _bgmInfo.UnPause();
            }

            _isPauseBgm = false;
        }

        /// <summary>
        /// Async void, so callers do not wait for the mixer load. Track 0 sends the BGM source to
        /// the first mixer group matching "Master", and any other number sets the group to null,
        /// which in Unity sends the source straight to the listener.
        /// </summary>
        private async void SwitchAudioTrack(int num)
        {
            if (_bgmInfo != null)
            {
                // The mixer is loaded only the first time, and only while a BGM handle exists;
                // later calls reuse the cached resource.
                if(_audioMixerRes == null){
                    _audioMixerRes = await _resProxy.mapAudioResManager.LoadAsync<UnityEngine.Audio.AudioMixer>("vehicleworld/audiomixers/mapbgmmixer.mixer", releasePolicy: XPI.Res.ReleasePolicy.Instance);
                }

                if (num == 0)
                {
                    _bgmInfo.Source.outputAudioMixerGroup = _audioMixerRes.Result.FindMatchingGroups("Master")[0];
                }
                else
                {
                    _bgmInfo.Source.outputAudioMixerGroup = null;
                }
            }
        }

        /// <summary>
        /// Restarts the map BGM from a clean state. Any current BGM and this block's own handle are
        /// stopped first, then a looping play with fade options begins. The preloaded clip is used
        /// when LoadBGM has finished, otherwise the path alone.
        /// </summary>
        private void EnterMapBGM()
        {
            //暂停后播放，前面要求关闭所有BGM
            if (Audio.Bgm.CurrentAudio != null)
            {
                Audio.Bgm.CurrentAudio.Stop(false, true);
            }

            if (_bgmInfo != null)
            {
                _bgmInfo.Stop(false, true);
                _bgmInfo = null;
            }

            if (_bgmInfo == null)
            {
                if (null != _bgmClip)
                {
                    _bgmInfo = Audio.Bgm.Play("vehicleworld/audio/bgm/bgms6900004.ogg", _bgmClip, new XPI.Aud.PlayOptions()
                    {
                        Loop = true,
                        PlayPolicy = XPI.Aud.PlayPolicy.Replaceable,
                        FadeOptions = new XPI.Aud.FadeOptions(1f, 1f, 1f),
                    });
                }
                else
                {
                    _bgmInfo = Audio.Bgm.Play("vehicleworld/audio/bgm/bgms6900004.ogg", new XPI.Aud.PlayOptions()
                    {
                        Loop = true,
                        PlayPolicy = XPI.Aud.PlayPolicy.Replaceable,
                        FadeOptions = new XPI.Aud.FadeOptions(1f, 1f, 1f),
                    });
                }
            }
        }

        private async void LoadBGM()
        {
            // Runs without being awaited from RegisterAfterLoading; the clip is stored only if the
            // block still exists and the load produced a result.
            XPI.Res.IRes<AudioClip> res = await AppCore.Res.LoadAsync<AudioClip>("vehicleworld/audio/bgm/bgms6900004.ogg");
            if (Destroyed) return;
            if (res != null && null != res.Result)
            {
                _bgmClip = res.Result;
            }
        }

        /// <summary>
        /// Kills any running volume tween so two tweens never write the volume at once. If no BGM
        /// is playing, it starts nothing.
        /// </summary>
        private void ChangeAudioVolume(float endValue, float time)
        {
            if (_audioVolT != null)
                _audioVolT.Kill();
            if (_bgmInfo != null)
            {
                // The getter and setter read the _bgmInfo field on every step; Stop nulls that
                // field and kills this tween in the same block.
                _audioVolT = DOTween.To(() => _bgmInfo.Volume, x => _bgmInfo.Volume = x, endValue, time);
            }
        }

        /// <summary>
        /// Async chain started by OnRegistered without being awaited. Without the first car it
        /// waits 2000 ms first. It registers six core blocks, then loads the areas, and also
        /// initialises the car in parallel when the first car is owned. Next it enables fog and
        /// sends map_ready. After a 10 ms pause it shows the menu when a car exists, loads the
        /// guide road, and hands off to the RegisterAfterLoading coroutine.
        /// </summary>
        private async void GetMapReady()
        {
            if (!_gameProxy.isGetTheFirstCar)
            {
                await Task.Delay(2000);
            }

            // When the first car is owned there is no await before this point, so the list exists
            // by the time OnRegistered returns.
            _blockGuids = new List<string>()
            {
                RegisterBlock<AreaUnlockBlock>(_view),
                RegisterBlock<GuideRoadBlock>(_view),
                RegisterBlock<MapGoldInstanceBlock>(_view),
                RegisterBlock<MapItemElementBlock>(_view),
                RegisterBlock<CalculateCarPosBlock>(_view),
                RegisterBlock<SplitAreaDisplayBlock>(_view)
            };
            if (_gameProxy.isGetTheFirstCar)
            {
                // Area loading and car initialisation run concurrently, and both must finish
                // before the map is declared ready.
                await Task.WhenAll(LoadArea(), _view.CarWidget.InitCar(_gameProxy.CurVehicleData, false));
            }
            else
            {
                await Task.WhenAll(LoadArea());
            }
            if (Destroyed) return;
            // Light stays off here and is turned on by StartMap.
            _view.Light.SetActive(false);
            RenderSettings.fog = true;
            SendNotification("mapcmds_map_ready");
            await Task.Delay(10);
            if (_gameProxy.isGetTheFirstCar)
            {
                await LoadMapMenuAsync(); //必须等地图关卡，车加载好才显示菜单，否则误点击箭头会导致异常
            }

            await LoadGuideRoadAsync();
            if (Destroyed) return;
            // The coroutine is owned by this block and runs on the current scene's coroutine
            // runner.
            SGlobal.CurrentScene.Coroutine.Add(this, RegisterAfterLoading());
        }

        /// <summary>
        /// Async void and not awaited by HandleNotices. It notifies, sets _isChangingCar, plays the
        /// swap effect and stores the new current vehicle. The obstacle flag is read from CarProxy
        /// before the swap and passed to InitCar. For example, with a limit of 5 and changeCount at
        /// 5, it waits for the car and at least 700 ms, then unloads unused assets. Otherwise it
        /// only starts WaitChangeCarFinish.
        /// </summary>
        private async void ChangeCar(string id)
        {
            SendNotification("mapcmds_change_car", id);
            _isChangingCar = true;
            GameProxy.VehicleData vehicleData = _gameProxy.GetVehicleDataById(id);
            _view.CarWidget.PlayChangeCarEffect();

            _gameProxy.SetCurrentVehicleData(_gameProxy.GetVehicleDataById(id));

            CarProxy carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            bool isChangeCollider = carProxy.isInObstacle;


            if (!_isUnloadUnusedCarAssets)
            {
                ChoseCarProxy choseCarProxy = AppCore.Facade.GetProxy<ChoseCarProxy>("ChoseCarProxy");
                if (choseCarProxy.changeCount >= _unloadCarAssetsCountLimit)
                {
                    _isUnloadUnusedCarAssets = true;
                    // Both must finish, so the unload starts no sooner than 700 ms after the
                    // change and not before the new car is built.
                    await Task.WhenAll(WaitChangeCarFinish(vehicleData, isChangeCollider), Task.Delay(700));
                    if (Destroyed) return;
                    WaitUnloadUnusedCarAssets();
                }
                else
                {
                    // Not awaited; _isChangingCar is cleared when this task completes.
                    WaitChangeCarFinish(vehicleData, isChangeCollider);
                }
            }
            else
            {
                WaitChangeCarFinish(vehicleData, isChangeCollider);
            }
        }

        /// <summary>
        /// Waits for the car to initialise, then about one frame more before accepting new changes.
        /// The wait is deltaTime converted to milliseconds and truncated; for example, 0.0167 s
        /// gives 16 ms.
        /// </summary>
        private async Task WaitChangeCarFinish(GameProxy.VehicleData data, bool isChangeCollider)
        {
            await _view.CarWidget.InitCar(data, isChangeCollider);
            if (Destroyed) return;
            await Task.Delay((int)(Time.deltaTime * 1000f));
            if (Destroyed) return;
            _isChangingCar = false;
        }

        /// <summary>
        /// After the engine has unloaded unused assets, it clears the pending flag and resets
        /// ChoseCarProxy.changeCount to 0, which restarts the count toward
        /// _unloadCarAssetsCountLimit.
        /// </summary>
        private async void WaitUnloadUnusedCarAssets()
        {
            await Resources.UnloadUnusedAssets();
            if (Destroyed) return;
            _isUnloadUnusedCarAssets = false;
            ChoseCarProxy choseCarProxy = AppCore.Facade.GetProxy<ChoseCarProxy>("ChoseCarProxy");
            choseCarProxy.changeCount = 0;
        }

        /// <summary>
        /// Sets up state in order: the view, proxies, map area and curve must exist before
        /// GetMapReady runs at the end. Light and fog start off and are turned on by GetMapReady
        /// and StartMap.
        /// </summary>
        protected override void OnRegistered()
        {
            _isUnloadUnusedCarAssets = false;
            GlobalConfigProxy globalConfigProxy = AppCore.Facade.GetProxy<GlobalConfigProxy>("GlobalConfigProxy");
            _unloadCarAssetsCountLimit = globalConfigProxy.UnloadCarAssetsCountLimit;
            _areaWidgets = new List<AreaWidget>();
            _view = ViewComponent as VehicleWorldSceneView;
            _view.Light.SetActive(false);
            RenderSettings.fog = false;
            _mapProxy = AppCore.Facade.GetProxy<MapProxy>("MapProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _mapArea = SGlobal.CurrentScene.AddArea("MapArea");
            _areaRiseCurve = AppCore.ComplexData.GetCurve("LiftUpCurve");
            _isInMapBefore = false;
            _isReadyToPlayyMap = false; //用于保存回来后是否启动菜单
            _lastFindTargetHintVoiceKeyIndex = -1;
            GetMapReady();
        }

        /// <summary>
        /// Registers the remaining sub-blocks one at a time, with a frame (yield null) or a short
        /// Coro.Wait between them, which spreads the work over several frames. The first step
        /// unblocks StartShow, and registering TunnelBlock unblocks AreaCmdGo. Once the show has
        /// finished, the deferred loads follow at one-second gaps, and the banner ad is shown last.
        /// </summary>
        private IEnumerator RegisterAfterLoading()
        {
            yield return null;
            _isRegisterAfterLoadingStart = true;
            _blockGuids.Add(RegisterBlock<MapContraptionBlock>(_view));
            yield return Coro.Wait(0.1f);
            _blockGuids.Add(RegisterBlock<CornerCameraBlock>(_view));
            yield return null;
            _blockGuids.Add(RegisterBlock<MapPropInstanceBlock>(_view));
            yield return Coro.Wait(0.1f);
            _blockGuids.Add(RegisterBlock<MapObstacleInstanceBlock>(_view));
            yield return Coro.Wait(0.1f);
            _blockGuids.Add(RegisterBlock<EnterAreaHideTargetsBlock>(_view));
            yield return null;
            _blockGuids.Add(RegisterBlock<GoldsMountainBlock>(_view));
            yield return null;
            _blockGuids.Add(RegisterBlock<EffectControllerBlock>(_view));
            yield return null;
            _blockGuids.Add(RegisterBlock<ThreeDimensionalAudioSourceBlock>(_view));
            yield return null;
            _tunnelBlockGuid = RegisterBlock<TunnelBlock>(_view);
            _isRegisterAfterLoading = true;
            yield return null;
            _blockGuids.Add(RegisterBlock<RoadSignBlock>(_view));
            // Polls every 0.2 s until DisableStartCam, StartShow or the lost-props branch of
            // StartMap sets the flag.
            while (!_isShowFinish)
            {
                yield return Coro.Wait(0.2f);
            }

            LoadAreaC();
            yield return null;
            LoadBGM();
            yield return Coro.Wait(1f);
            LoadGuideChangeCarAsync();
            yield return Coro.Wait(1f);
            LoadHideTargetTriggerAreas();
            yield return Coro.Wait(1f);
            LoadCarFallAsync();
            yield return Coro.Wait(3f);
            Babybus.Evo.Product.Ads.BannerAD.Show();
        }

        /// <summary>
        /// Pre-instantiates AreaC when it is not yet unlocked, through LoadCommonInstantiateArea,
        /// which creates no widget. When AreaC is unlocked later, LoadOneArea finds this instance
        /// by name and wraps it.
        /// </summary>
        private async void LoadAreaC()
        {
            if (!Utility.IsContains(_mapProxy.unLockAreaNameList, "AreaC"))
            {
                List<string> unlockAreaCName = new List<string>
                {
                    "AreaC"
                };
                await LoadCommonInstantiateArea(unlockAreaCName);
                if (Destroyed) return;
            }
        }

        /// <summary>
        /// Loads every unlocked area from the save data through LoadInstantiateArea, with
        /// isLaterLoad set so widgets are shown at once.
        /// </summary>
        private async Task LoadArea()
        {
            Transform parent = _view.MapAreas.transform;
            //防止意外
            for (int i = 0; i < parent.childCount; i++)
            {
                Component tempArea = parent.GetChild(i);
                // Renaming pre-existing children to "disable" keeps a later Find by area name,
                // such as Find("AreaC"), from matching them.
                tempArea.gameObject.name = "disable";
                tempArea.gameObject.SetActive(false);
            }

            // An empty save is seeded with AreaA, so at least one area is loaded.
            if (SaveDataProxy.GetUnlockAreasData().Count == 0)
            {
                SaveDataProxy.AddUnlockArea("AreaA");
            }

            _mapProxy.unLockAreaNameList.AddRange(SaveDataProxy.GetUnlockAreasData());
            await LoadInstantiateArea(_mapProxy.unLockAreaNameList, true);
        }

        /// <summary>
        /// Unlocks one area at runtime; a name already in unLockAreaNameList returns at once. Non-C
        /// areas are loaded fresh, placed 10 units below their resting height, and raised by
        /// PlayLandLiftUp while input and car movement are blocked. AreaC reuses the instance
        /// pre-built by LoadAreaC and sends all of its instantiation notices at once.
        /// </summary>
        private async void LoadOneArea(string areaName)
        {
            if (_mapProxy.unLockAreaNameList.Contains(areaName))
                return;
            // Strips "Area" for the statistics label, for example "AreaD" becomes "D".
            EventStatisticsTool.EventStatisticsCount("YXQC0007", areaName.Replace("Area", ""), null);
            SendNotification("areaunlockcmds_unlock_area", areaName);
            SaveDataProxy.AddUnlockArea(areaName);
            if (!areaName.Contains("AreaC"))
            {
                if (areaName.Contains("AreaB"))
                {
                    SaveDataProxy.SetUnlockBindAreaCZFPos("A_CZF_1");
                }
                else if (areaName.Contains("AreaD"))
                {
                    SaveDataProxy.SetUnlockBindAreaCZFPos("C_CZF_1");
                }

                List<string> newAddName = new List<string>
                {
                    areaName
                };
                List<GameObject> newArea = await LoadInstantiateArea(newAddName, false);
                if (Destroyed) return;
                // Only one name was requested, so element 0 is the new area; PlayLandLiftUp tweens
                // its local Y from -10 to 0.
                newArea[0].transform.localPosition = Vector3.up * -10;
                SendNotification("appcmd_shielding_all_operation");
                SendNotification("vehicleworldcmds_car_move_limit", false);
                _mapArea.Coroutine.Add(_mapArea, PlayLandLiftUp(areaName, newArea[0]));
            }
            else
            {
                SaveDataProxy.SetUnlockBindAreaCZFPos("A_CZF_2");
                // Depends on LoadAreaC having instantiated AreaC under MapAreas with exactly that
                // name.
                Transform newAreaCParent = _view.MapAreas.transform.Find("AreaC");

                AreaWidget aw = AddWidget<AreaWidget>(newAreaCParent.transform);
                _areaWidgets.Add(aw);
                aw.ShowAfterAreaReady();
                SendNotification("areaunlockcmds_add_area", aw);
                SendNotification("mapcmds_contraption_instantiated", aw.Contraptions.transform);
                SendNotification("mapcmds_land_instantiated", aw.Land.transform);
                SendNotification("mapcmds_checkboxes_instantiated", aw.CheckBoxes.transform);
                SendNotification("mapcmds_tunnel_instantiated", aw.Tunnels.transform);
                SendNotification("mapcmds_corner_cams_instantiated", aw.CornerObjs.transform);
                SendNotification("mapcmds_road_sign_instantiated", aw.Signs.transform);
                SendNotification("areaunlockcmds_unlock_area_ready", areaName);
                AddHideTargetTriggerArea(aw);
                // The element notice follows the other notices after a 500 ms delay.
                await Task.Delay(500);
                SendNotification("mapcmds_one_area_element_instantiated", aw.ElementParent.transform);
            }
        }

        /// <summary>
        /// Lift-up sequence. It enables the unlock camera, plays a sound after 0.3 s, and starts a
        /// 1.5 s rise 1.2 s later. After 2 s the camera is disabled, and after 1.05 s more the
        /// widget is shown and input and movement are restored. From start to restore this takes
        /// about 4.55 s.
        /// </summary>
        private IEnumerator PlayLandLiftUp(string areaName, GameObject areaObj)
        {
            SendNotification("camerascmds_enable_unlockarea_cam", areaName);
            yield return Coro.Wait(0.3f);
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900027.ogg", false);
            yield return Coro.Wait(1.2f);

            // SetLink ties the tween's life to the area object. SetTarget makes it a tween of the
            // map transform, so the DOKill on that transform in OnRemoved also stops it.
            areaObj.transform.DOLocalMoveY(0, 1.5f, false).SetLink(areaObj).SetEase(_areaRiseCurve)
                .SetTarget(_view.Map.transform);
            yield return Coro.Wait(2f);
            SendNotification("camerascmds_disable_unlockarea_cam");
            yield return Coro.Wait(1.05f);
            // Finds the widget created for this area instance by comparing game objects.
            for (int i = 0; i < _areaWidgets.Count; i++)
            {
                if (_areaWidgets[i].gameObject == areaObj)
                {
                    _areaWidgets[i].ShowAfterAreaReady();
                    break;
                }
            }

            SendNotification("areaunlockcmds_unlock_area_ready", areaName);
            SendNotification("vehicleworldcmds_car_move_limit", true);
            SendNotification("appcmd_cancel_shielding_all_operation");
        }

        /// <summary>
        /// Loads every named area in parallel and instantiates the non-null results under MapAreas,
        /// in list order and named after their area. Each one gets an AreaWidget, a hide-target
        /// trigger and queued notices. One AreaCmdGo coroutine is started per call. Failed loads
        /// are skipped, so the returned list can be shorter than the input. It returns null if the
        /// block was destroyed during loading.
        /// </summary>
        private async Task<List<GameObject>> LoadInstantiateArea(List<string> unLockAreaNameList,
            bool isLaterLoad = false)
        {
            List<Task<GameObject>> tasks = new List<Task<GameObject>>();
            for (int i = 0; i < unLockAreaNameList.Count; i++){
                string path = _loadAssetsDataProxy.GetAreaPath(unLockAreaNameList[i]);
                tasks.Add(LoadAreaObj(path));
            }
            await Task.WhenAll(tasks);
            if (Destroyed) return null;
            List<GameObject> areaObjs = new List<GameObject>();
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].Result != null)
                {
                    GameObject areaObj = Object.Instantiate(tasks[i].Result, _view.MapAreas.transform);
                    if (i < unLockAreaNameList.Count)
                    {
                        areaObj.name = unLockAreaNameList[i];
                    }

                    AreaWidget aw = AddWidget<AreaWidget>(areaObj.transform);
                    _areaWidgets.Add(aw);
                    if (isLaterLoad)
                        aw.ShowAfterAreaReady();
                    SendNotification("areaunlockcmds_add_area", aw);
                    SendNotification("mapcmds_land_instantiated", aw.Land.transform);
                    areaObjs.Add(areaObj);
                    AddHideTargetTriggerArea(aw);
                    // Queued so that AreaCmdGo sends the remaining per-area notices once the later
                    // blocks are registered.
                    _AreaCmdQue.Enqueue(aw);
                }
            }

            SGlobal.CurrentScene.Coroutine.Add(this, AreaCmdGo(isLaterLoad));
            return areaObjs;
        }

        private Queue<AreaWidget> _AreaCmdQue = new Queue<AreaWidget>();

        /// <summary>
        /// Waits one frame, then until TunnelBlock has been registered by RegisterAfterLoading. It
        /// then dequeues as many widgets as the queue held at that moment and sends each widget's
        /// notices one frame apart.
        /// </summary>
        private IEnumerator AreaCmdGo(bool isLaterLoad)
        {
            yield return null;
            while (!_isRegisterAfterLoading)
            {
                yield return null;
            }
            int queCount = _AreaCmdQue.Count;
            int i = 0;
            while (i < queCount)
            {
                AreaWidget aw = _AreaCmdQue.Dequeue();
                SendNotification("mapcmds_contraption_instantiated", aw.Contraptions.transform);
                yield return null;
                SendNotification("mapcmds_checkboxes_instantiated", aw.CheckBoxes.transform);
                yield return null;
                // The batch from LoadArea sends add_area_element_data, and a single unlocked area
                // sends one_area_element_instantiated.
                if (isLaterLoad)
                    SendNotification("mapcmds_add_area_element_data", aw.ElementParent.transform);
                else
                    SendNotification("mapcmds_one_area_element_instantiated", aw.ElementParent.transform);
                yield return null;
                SendNotification("mapcmds_road_sign_instantiated", aw.Signs.transform);
                yield return null;
                SendNotification("mapcmds_tunnel_instantiated", aw.Tunnels.transform);
                yield return null;
                SendNotification("mapcmds_corner_cams_instantiated", aw.CornerObjs.transform);
                ++i;
            }
            yield return null;
            // The map-wide element notice is sent only after the batch loaded by LoadArea.
            if (isLaterLoad)
                SendNotification("mapcmds_map_element_instantiated");
            yield return null;

        }

        /// <summary>
        /// Returns the loaded prefab, or null when the resource is null or the block was destroyed,
        /// so callers only need to check for null.
        /// </summary>
        private async Task<GameObject> LoadAreaObj(string path)
        {
            XPI.Res.IRes<GameObject> res = await _resProxy.mapResManager.LoadAsync<GameObject>(path,
                releasePolicy: XPI.Res.ReleasePolicy.Dependent);
            if (res != null && !Destroyed) return res.Result;
            return null;
        }

        /// <summary>
        /// Same parallel load and instantiation as LoadInstantiateArea, but without widgets,
        /// notices or queued commands. It also deactivates the child named in the Find call on each
        /// instance.
        /// </summary>
        private async Task<List<GameObject>> LoadCommonInstantiateArea(List<string> unLockAreaNameList)
        {
            List<Task<GameObject>> tasks = new List<Task<GameObject>>();
            for (int i = 0; i < unLockAreaNameList.Count; i++)
            {
                string path = _loadAssetsDataProxy.GetAreaPath(unLockAreaNameList[i]);
                tasks.Add(LoadAreaObj(path));
            }

            await Task.WhenAll(tasks);
            if (Destroyed) return null;
            List<GameObject> areaObjs = new List<GameObject>();
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].Result != null)
                {
                    GameObject areaObj = Object.Instantiate(tasks[i].Result, _view.MapAreas.transform);
                    if (i < unLockAreaNameList.Count)
                    {
                        areaObj.name = unLockAreaNameList[i];
                    }

                    areaObjs.Add(areaObj);
                    areaObj.transform.Find("可行走区域").gameObject.SetActive(false);
                }
            }

            return areaObjs;
        }

        /// <summary>
        /// Sends the trigger-area notice for every existing widget again, in addition to the one
        /// sent when each widget was created.
        /// </summary>
        private void LoadHideTargetTriggerAreas()
        {
            for (int i = 0; i < _areaWidgets.Count; i++)
            {
                AddHideTargetTriggerArea(_areaWidgets[i]);
            }
        }

        /// <summary>
        /// Sends the widget's trigger root together with an array of its HideTarget and
        /// Contraptions transforms.
        /// </summary>
        private void AddHideTargetTriggerArea(AreaWidget aw)
        {
            List<Transform> centerTransList = new List<Transform>()
            {
                aw.HideTarget.transform,
                aw.Contraptions.transform
            };
            SendNotification("mapcmds_enteri_trigers_instantiated", aw.HideTargetTrigger.transform,
                centerTransList.ToArray());
        }

        /// <summary>
        /// Shows the mask panel and then the map UI, in that order. The menu is hidden again while
        /// the map is not ready to play. Callers in StartMap do not await it.
        /// </summary>
        private async Task LoadMapMenuAsync()
        {
            await AppCore.UI.ShowAsync(UIs.FrmMaskPanel);
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.FrmMap);
            if (Destroyed) return;
            if (!_isReadyToPlayyMap)
            {
                SendNotification("mapcmds_hide_map_menu");
            }
        }

        /// <summary>
        /// Instantiates the change-car guide under the map, registers its block and sends the
        /// notice. The null check on _blockGuids stops it after OnRemoved.
        /// </summary>
        private async void LoadGuideChangeCarAsync()
        {
            XPI.Res.IRes<GameObject> ch =
                await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/prefab/map/guidechangecar.prefab",
                    releasePolicy: XPI.Res.ReleasePolicy.Dependent);
            if (!Destroyed && ch != null && _blockGuids != null)
            {
                GameObject gameObject = Object.Instantiate(ch.Result, _view.Map.transform);
                _blockGuids.Add(RegisterBlock<GuideChangeCarBlock>(_view));
                SendNotification("mapcmds_guide_change_car_instantiated", gameObject.transform);
            }
        }

        /// <summary>
        /// Instantiates only the guide-road prefab; its block was already registered in
        /// GetMapReady.
        /// </summary>
        private async Task LoadGuideRoadAsync()
        {
            XPI.Res.IRes<GameObject> gr =
                await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/prefab/guideroad.prefab",
                    releasePolicy: XPI.Res.ReleasePolicy.Dependent);
            if (!Destroyed && gr != null && _blockGuids != null)
            {
                GameObject gameObject = Object.Instantiate(gr.Result, _view.Map.transform);
                SendNotification("mapcmds_guide_road_instantiated", gameObject.transform);
            }
        }

        /// <summary>
        /// Instantiates the fall-off areas and registers FallOffBlock, with the same Destroyed and
        /// _blockGuids guards as the other deferred loaders.
        /// </summary>
        private async void LoadCarFallAsync()
        {
            XPI.Res.IRes<GameObject> fo =
                await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/prefab/map/falloffareas.prefab",
                    releasePolicy: XPI.Res.ReleasePolicy.Dependent);
            if (!Destroyed && fo != null && _blockGuids != null)
            {
                GameObject gameObject = Object.Instantiate(fo.Result, _view.Map.transform);
                _blockGuids.Add(RegisterBlock<FallOffBlock>(_view));
                SendNotification("mapcmds_fall_off_area_instantiated", gameObject.transform);
            }
        }

        /// <summary>
        /// Resumes the map. It undoes Stop's time scale of 0, installs a single fresh frame loop,
        /// shows the objects, clears the NavMeshSurface data and turns the car collider off. It
        /// then takes one of three paths: re-entry, first entry with a car, or no car yet. The last
        /// path leaves _isInMapBefore false, so a later call can still take the first-entry path.
        /// </summary>
        private void StartMap()
        {
            _mapArea.Time.TimeScale = 1;

            if (_updateHandler != null)
            {
                _mapArea.Time.Remove(_updateHandler);
                _updateHandler = null;
            }

            _updateHandler = _mapArea.Time.AddFrameLoop(_mapArea, Update);
            _view.Map.SetActive(true);
            _view.Car.SetActive(true);
            _view.Light.SetActive(true);
            // RemoveData drops the surface's current nav-mesh data; AfterCarJumpOutOnMap later
            // sends the nav-mesh update notice.
            _view.Map.GetComponent<UnityEngine.AI.NavMeshSurface>().RemoveData();
            SendNotification("movecarcmds_set_car_collider", false);
            if (_isInMapBefore)
            {
                AppCore.UI.Show(UIs.FrmMaskPanel);
                AppCore.UI.Show(UIs.FrmMap);
                // Without a car the start camera is cut to instantly and the menu stays hidden;
                // with one, road signs shine.
                if (!_gameProxy.isGetTheFirstCar)
                {
                    SendNotification("camerascmds_set_cam_blend_time", 0);
                    SendNotification("camerascmds_enable_start_cam");
                    SendNotification("mapcmds_hide_map_menu");
                }
                else
                {
                    SendNotification("roadsigncmds_start_shine");
                }

                SendNotification("calculatecarposcmds_enter_map");
                EnterMapBGM();
            }
            else if (_gameProxy.isGetTheFirstCar)
            {
                _isInMapBefore = true;
                _blockGuids.Add(RegisterBlock<MoveCarBlock>(_view));
                SendNotification("appcmd_show_gold_bar");
                // First outing with the car: the menu and BGM start now, and the start camera is
                // released after a 1.5 s timeout, which also sets _isShowFinish.
                if (_gameProxy.isNeedPlayGetFirstCar)
                {
                    SendNotification("camerascmds_set_cam_blend_time", 0f);
                    LoadMapMenuAsync();
                    EnterMapBGM();
                    _mapArea.Time.AddTimeout(_mapArea, () => { DisableStartCam(); }, 1.5f);
                    EventStatisticsTool.EventStatisticsCount("YXQC0003", "首次", null);
                }
                else
                {
                    MapItemProxy mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
                    // Shortcut when the task-lose-props flag is set: everything is started at once
                    // without the intro, and the show counts as finished at once.
                    if (mapItemProxy.isShowTaskLoseProps)
                    {
                        _isShowFinish = true;
                        _isReadyToPlayyMap = true;
                        AppCore.UI.Show(UIs.FrmMaskPanel);
                        AppCore.UI.Show(UIs.FrmMap);
                        SendNotification("mapcmds_show_map_menu");
                        SendNotification("movecarcmds_set_car_collider", true);
                        SendNotification("movecarcmds_start_move_car");
                        SendNotification("roadsigncmds_start_shine");
                        EnterMapBGM();
                        if (CheckGuideToChangeCar())
                        {
                            _isWaitToShowFindPropHint = true;
                        }
                        else
                        {
                            SendNotification("mapitemelementcmds_show_perform_over");
                        }
                    }
                    else
                    {
                        // Otherwise the intro plays, and it starts only after RegisterAfterLoading
                        // begins.
                        _mapArea.Coroutine.Add(_mapArea, StartShow());
                    }

                    EventStatisticsTool.EventStatisticsCount("YXQC0003", "非首次", null);
                }
            }

            RenderSettings.fog = true;
        }

        /// <summary>
        /// Returns false when the player has already learned to change cars or owns fewer than 2
        /// vehicles (for example, exactly 1). Otherwise it registers the guide block without a view
        /// and returns true, and the caller then defers the find-prop hint.
        /// </summary>
        private bool CheckGuideToChangeCar()
        {
            if (SaveDataProxy.IsLearnedToChangeCar || _gameProxy.VehicleDataDic.Count < 2)
            {
                return false;
            }
            _guideToChangeCarGuide = RegisterBlock<GuideToChoseCarBlock>(null);
            return true;
        }

        /// <summary>
        /// Restores a 0.3 s camera blend before disabling the start camera, then marks the show
        /// finished, which unblocks RegisterAfterLoading.
        /// </summary>
        private void DisableStartCam()
        {
            SendNotification("camerascmds_set_cam_blend_time", 0.3f);
            SendNotification("camerascmds_disable_start_cam");
            _isShowFinish = true;
        }

        /// <summary>
        /// Intro show. It plays the intro BGM once and a sound chosen by vehicle type, runs the car
        /// show, and releases the start camera. It waits out the rest of the intro BGM before
        /// starting the map BGM, UI, collider, movement and menu. For example, with an intro length
        /// of 5 s, the map BGM starts about 0.2 + 0.6 + (5 - 0.6) = 5.2 s after the intro begins,
        /// plus one frame.
        /// </summary>
        private IEnumerator StartShow()
        {
            while (!_isRegisterAfterLoadingStart)
            {
                yield return null;
            }

            float bgmLength = Audio.Bgm.Play("vehicleworld/audio/bgm/bgms6900003.ogg", false).Length;
            // The third listed type and any unlisted type play no sound.
            switch (_gameProxy.CurVehicleData.type)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6901004.ogg", false);
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6901005.ogg", false);
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    break;
                default:
                    break;
            }

            yield return Coro.Wait(0.2f);
            _view.CarWidget.PlayShow();
            yield return Coro.Wait(0.6f);
            SendNotification("camerascmds_set_cam_blend_time", 0.3f);
            yield return null;
            SendNotification("camerascmds_disable_start_cam");
            // The 0.6 s is subtracted because it was already waited after the car show.
            yield return Coro.Wait(bgmLength - 0.6f);
            _isReadyToPlayyMap = true;
            EnterMapBGM();
            yield return Coro.Wait(0.1f);
            AppCore.UI.Show(UIs.FrmMaskPanel);
            yield return null;
            AppCore.UI.Show(UIs.FrmMap);
            yield return null;
            SendNotification("movecarcmds_set_car_collider", true);
            yield return null;
            SendNotification("movecarcmds_start_move_car");
            yield return null;
            SendNotification("mapcmds_show_map_menu");
            yield return null;
            if (CheckGuideToChangeCar())
            {
                _isWaitToShowFindPropHint = true;
            }
            else
            {
                SendNotification("mapitemelementcmds_show_perform_over");
            }

            // Set before the final 2 s wait, so RegisterAfterLoading can continue while the
            // road-sign shine is still pending.
            _isShowFinish = true;
            yield return Coro.Wait(2f);
            SendNotification("roadsigncmds_start_shine");
        }

        /// <summary>
        /// Registers a new hint block and overwrites _findPropHintGuid with its GUID.
        /// </summary>
        private void RegisterFindpropHint()
        {
            _findPropHintGuid = RegisterBlock<FindPropHintBlock>(_view);
        }

        /// <summary>
        /// Cleans up after the base removal. If the map object is gone it returns early and skips
        /// the rest. Otherwise it kills tweens targeted at the map, removes the sub-blocks and any
        /// hint, nulls _blockGuids so the async loaders stop, disposes the map area and kills the
        /// volume tween.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();
            if (null == _view.Map)
            {
                return;
            }

            _view.Map.transform.DOKill();
            foreach (string item in _blockGuids)
            {
                RemoveBlock(item);
            }

            if (_findPropHintGuid != null)
            {
                RemoveBlock(_findPropHintGuid);
                _findPropHintGuid = null;
            }

            _blockGuids.Clear();
            _blockGuids = null;
            _mapArea.Dispose();

            _audioVolT?.Kill();
        }

        /// <summary>
        /// Frame-loop callback: fires update, then lateUpdate, in the same tick.
        /// </summary>
        private void Update(float t)
        {
            update.Trigger();
            LateUpdate();
        }

        private void LateUpdate()
        {
            lateUpdate.Trigger();
        }

        /// <summary>
        /// Pauses the map. A time scale of 0 and removing the frame loop stop the update events. It
        /// then hides the objects and UI, turns fog off, stops the BGM and volume tween, and
        /// removes any hint. StartMap reverses each of these.
        /// </summary>
        public void Stop()
        {
            _mapArea.Time.TimeScale = 0f;
            if (_updateHandler != null)
            {
                _mapArea.Time.Remove(_updateHandler);
                _updateHandler = null;
            }

            _view.Map.SetActive(false);
            _view.Car.SetActive(false);
            _view.Light.SetActive(false);

            AppCore.UI.Hide(UIs.FrmMaskPanel);
            AppCore.UI.Hide(UIs.FrmMap);
            AppCore.UI.Hide(UIs.WndTask);

            RenderSettings.fog = false;
            // The leave-map notice is sent only once the first car has been obtained.
            if (SaveDataProxy.IsGetTheFirstCar)
                SendNotification("mapcmds_leave_map");
            SendNotification("camerascmds_set_cam_blend_time", 0f);
            //暂停后播放，前面要求关闭所有BGM
            if (_bgmInfo != null)
            {
                _bgmInfo.Stop(false, true);
                _bgmInfo = null;
                _audioVolT?.Kill();
            }

            if (_findPropHintGuid != null)
            {
                RemoveBlock(_findPropHintGuid);
                _findPropHintGuid = null;
            }
        }
    }
}
