/*
 * Drives the vehicle world scene through notifications: it switches between map, garage and DIY by
 * registering and removing blocks, and it moves the audio listener between the main camera and the
 * car. It also shows and closes the loading window while setting GameProxy.isLoading, which
 * BackCmd checks. Readiness is chained: MAP_READY or GUIDE_FIRST_READY leads to GAME_READY, which
 * becomes START_PLAY_GAME. OnRegistered builds the widgets, the fixed blocks and, when needed, the
 * first-car guide; OnRemoved removes all of them.
 */
using System;
using System.Collections.Generic;
using Animancer;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using Babybus.Evo.SubAppSys;
using Babybus.Evo.Product.Ads;
using RootMotion.FinalIK;
using UnityEngine;
using PureMVC.Interfaces;
using Sirenix.Utilities;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
using UnityEngine.Rendering;
using DG.Tweening;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.VehicleWorld {
    public class VehicleWorldSceneMediator : SceneMediator {
        public const string NAME = "VehicleWorldSceneMediator";
        
        public AudioListener cameraAudioListener;

        private readonly VehicleWorldSceneView _view = null;

        /// <summary>
        /// GUIDs of the blocks kept for the mediator's whole life; garage, DIY and guide blocks
        /// have their own fields because they come and go with the state.
        /// </summary>
        List<string> _blockGuids = null;
        private string _garageBlockGuid = null;
        private string _diyWorkshopGuid = null;
        private string _guideFirstGuid = null;

        private Transform _oriCarParent;

        /// <summary>
        /// When true, CheckGarageLoading waits 0.5 s before EnterDiy instead of 1.2 s.
        /// </summary>
        private bool _isGarageLoadingTimeout; //  车库加载超时
        private bool _isMapLoadingTimeout; //   地图加载超时
        /// <summary>
        /// Cleared by LoadDIYWorkshop and set by DIY_READY; both loading checks need it.
        /// </summary>
        private bool _isDIYReady; //   DIY ready模块准备好
        /// <summary>
        /// Starts as the inverse of isGetTheFirstCar and is cleared only by FinishGuideFirst.
        /// </summary>
        private bool _isNeedGuideFirst; //    是否需要第一次车辆引导

        private IResourceManager _guideFirstManager;
        private GameProxy _gameProxy;

        public VehicleWorldSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent) {
            _view = viewComponent as VehicleWorldSceneView;
        }

        public override List<IProxy> RegisterProxies() {
            var proxies = new List<IProxy> {
                new CarProxy()
            };
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes() {
            return null;
        }

        public override List<string> ListenNotices() {
            var notices = new List<string> {
                VehicleWorldCmds.ENTER_MAP,
                VehicleWorldCmds.ENTER_GARAGE,
                VehicleWorldCmds.ENTER_DIY,
                VehicleWorldCmds.CAR_SET_PARENT,
                DIYWorkshopCmds.DIY_READY,
                GarageCmds.GARAGE_READY,
                GuideFirstCmds.GUIDE_FIRST_COMPLETE,
                GuideFirstCmds.GUIDE_FIRST_READY,
                MapCmds.MAP_READY,
                AppCmd.GAME_READY,
            };
            return notices;
        }

        public override void HandleNotices(string name, object[] args) {
            switch (name) {
                case VehicleWorldCmds.ENTER_MAP:
                    StopGestureAndAudioTip();
                    // The gold bar is shown again only when coming back from the garage, because
                    // entering the garage hid it.
                    if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).lastGameState == GameProxy.GameSate.Garage) {
                        SendNotification(AppCmd.SHOW_GOLD_BAR);
                    }

                    // Both unloads run whatever the previous state was; each does nothing when its
                    // GUID is empty.
                    UnloadGarage();
                    UnloadDIYWorkshop();

                    AppCore.UI.Show(UIs.FrmCommon);

                    StartMap();

                    break;
                case VehicleWorldCmds.ENTER_GARAGE:
                    StopGestureAndAudioTip();
                    // Stays true until GARAGE_READY clears it, so BackCmd ignores presses while
                    // the garage loads.
                    _gameProxy.isLoading = true;
                    SendNotification(AppCmd.HIDE_GOLD_BAR);
                    AppCore.UI.Show(UIs.WndMapToDiyLoading);
                    
                    UnloadDIYWorkshop();
                    LoadGarage();
                    // In garage and DIY, sound is heard through the main camera; StartMap moves it
                    // back to the car.
                    cameraAudioListener.enabled = true;
                    _view.CarWidget.audioListener.enabled = false;
                    
                    // The interstitial ad is shown only from the second launch on, using the
                    // counter raised in OnRegistered.
                    if (SaveDataProxy.EnterGameTimes > 1) {
                        InsertAD.Show();
                    }

                    break;
                case VehicleWorldCmds.ENTER_DIY:
                    StopGestureAndAudioTip();
                    // Coming from the garage starts the 1.2 s garage timer. From any other state
                    // the timeout is marked as already reached, so the fade after DIY_READY is 0.5
                    // s. The map loading window is skipped while the first guide runs.
                    if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).lastGameState == GameProxy.GameSate.Garage) {
                        ShowGarageLoadingWnd();
                    } else {
                        _isGarageLoadingTimeout = true;
                        if (!_isNeedGuideFirst) {
                            ShowMapLoadingWnd();
                        }
                    }

                    LoadDIYWorkshop();
                    cameraAudioListener.enabled = true;
                    _view.CarWidget.audioListener.enabled = false;
                    // The DIY block is registered before the garage block is removed.
                    UnloadGarage();
                    
                    break;
                case VehicleWorldCmds.CAR_SET_PARENT:
                    // With an argument, the car is reparented to that Transform; with no arguments
                    // or an empty array, it returns to the parent saved at registration.
                    if (args != null && args.Length > 0) {
                        Log.Info("     ???    car parent  1 "+ (args[0] as Transform).name);
                        _view.CarWidget.SetParent(args[0] as Transform);
                    }
                    else {
                        _view.CarWidget.SetParent(_oriCarParent);
                        if (_oriCarParent!=null) {
                            Log.Info("     ???     car parent   2 "+ _oriCarParent.name);

                        }
                        else {
                            Log.Info("     ???     car parent   3 null");

                        }

                    }

                    break;
                case DIYWorkshopCmds.DIY_READY:
                    // The map check closes the window only if its 1 s timer has also fired; the
                    // garage check schedules EnterDiy.
                    _isDIYReady = true;
                    CheckMapLoading();
                    CheckGarageLoading();
                    break;
                case GarageCmds.GARAGE_READY:
                    AppCore.UI.Close(UIs.WndMapToDiyLoading);
                    _gameProxy.isLoading = false;
                    // Runs after the garage is ready, so assets released by the unloaded DIY block
                    // can be freed.
                    Resources.UnloadUnusedAssets();
                    break;
                case GuideFirstCmds.GUIDE_FIRST_COMPLETE:
                    FinishGuideFirst();
                    break;
                case GuideFirstCmds.GUIDE_FIRST_READY:
                    // While the first guide is needed, GAME_READY comes from here, and MAP_READY
                    // below is ignored.
                    SendNotification(AppCmd.GAME_READY);
                    break;
                case MapCmds.MAP_READY:
                    if (!_isNeedGuideFirst) {
                        SendNotification(AppCmd.GAME_READY);
                    }
                    break;
                case AppCmd.GAME_READY:
                    SendNotification(AppCmd.START_PLAY_GAME);
                    break;
            }
        }

        public override void OnInitData() {
            AppCore.Facade.GetProxy<GlobalConfigProxy>(GlobalConfigProxy.NAME).InitConfig();
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// Order matters: _gameProxy is fetched before the guide check, and CarWidget exists before
        /// its parent is saved.
        /// </summary>
        protected override void OnRegistered() {
            base.OnRegistered();

            cameraAudioListener = _view.MainCamera.GetComponent<AudioListener>();

            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _view.CarWidget = AddWidget<CarWidget>(_view.Car.transform);
            _view.VirCams01Widget = AddWidget<VirCams01Widget>(_view.VirCams01.transform);

            _isNeedGuideFirst = !_gameProxy.isGetTheFirstCar;
            if (_isNeedGuideFirst) {
                LoadFirstGuide();
            }

            _blockGuids = new List<string> {
                RegisterBlock<CamerasBlock>(_view),
                RegisterBlock<MapBlock>(_view),
                RegisterBlock<AudioPlayBlock>(_view),
            };

            // CheatBlock is added only in debug or editor builds; its GUID joins the list, so
            // OnRemoved removes it too.
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor )
            {
                _blockGuids.Add(RegisterBlock<CheatBlock>(_view));
            }

            // Saved so that CAR_SET_PARENT with no argument can restore it.
            _oriCarParent = _view.CarWidget.transform.parent;

            // Destroying the scene sends QUIT_GAME.
            _view.SceneManager.HandleOnDestroyEvent(OnDestroy);
            _gameProxy.SetGameState(GameProxy.GameSate.Welcome);

            LoadShieldOprationPanel();

            // 每次进入添加
            var num = SaveDataProxy.EnterGameTimes;
            num ++;
            if (num > 999999) {
                num = 999999;
            }
            SaveDataProxy.EnterGameTimes = num;

            // On foreign channels, Escape is turned into AppCmd.BACK; returning true reports it as
            // handled. OnRemoved unregisters it under the same check.
            if (GlobalConfigProxy.IsForeignChannel) {
                App.Main.EscapeHandler.RegisterHandler(SpecialEscapeHandler);
            }
        }

        private bool SpecialEscapeHandler() {
            SendNotification(AppCmd.BACK);
            return true;
        }

        private void OnDestroy() {
            AppCore.Facade.SendNotification(AppCmd.QUIT_GAME);
        }

        private void LoadWelcomePlayFrame() {
            AppCore.UI.Show(UIs.FrmWelcomePlay, (object[])null);
        }

        private async void LoadShieldOprationPanel() {
            await AppCore.UI.ShowAsync(UIs.FrmShieldOprationPanel);
        }

        private void StopGestureAndAudioTip() {
            Audio.Voice.StopAll();

            AppCore.Facade.SendNotification(AudioPlayCmds.CANCEL_AUDIO_TIP_INVOKE, true);
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            AppCore.Facade.SendNotification(AppCmd.HIDE_MASK_GUIDE);

            AppCore.Facade.SendNotification(MapCmds.HIDE_MASK);
        }

        /// <summary>
        /// Async void: the guide prefab loads in the background. If the mediator was destroyed
        /// meanwhile, or the load returned null, nothing is registered and _guideFirstGuid stays
        /// null.
        /// </summary>
        private async void LoadFirstGuide() {
            _guideFirstManager = Res.GetManager("GuideFirst");
            var resLoad = await _guideFirstManager.LoadAsync<GameObject>(
                "vehicleworld/prefab/map/guidefirst.prefab", releasePolicy: ReleasePolicy.Dependence);

            if (Destroyed || resLoad == null) {
                return;
            }

            var staticSceneObj = Object.Instantiate(resLoad.Result);

            // The guide block is registered before the instantiated transform is announced.
            _guideFirstGuid = RegisterBlock<GuideFirstBlock>(_view);
            SendNotification(MapCmds.GUIDE_FIRST_INSTANTIATED, staticSceneObj.transform);
        }

        private void FinishGuideFirst()
        {
            _isNeedGuideFirst = false;

            UnloadGuideFirst();
        }

        /// <summary>
        /// A second call does nothing because the GUID is cleared. The resource manager is disposed
        /// only if the guide block was registered.
        /// </summary>
        private void UnloadGuideFirst()
        {
            if (!string.IsNullOrEmpty(_guideFirstGuid))
            {
                RemoveBlock(_guideFirstGuid);
                _guideFirstGuid = null;

                Res.DisposeManager(_guideFirstManager);
            }
        }

        /// <summary>
        /// Frees assets left by the garage and DIY blocks unloaded just before, starts the map, and
        /// moves listening to the car.
        /// </summary>
        private void StartMap() {
            UnityEngine.Resources.UnloadUnusedAssets();
           SendNotification("appcmd_play_map");


            cameraAudioListener.enabled = false;
            _view.CarWidget.audioListener.enabled = true;
        }

        protected override void OnRemoved() {
            base.OnRemoved();
            if (GlobalConfigProxy.IsForeignChannel) {
                App.Main.EscapeHandler.UnRegisterHandler(SpecialEscapeHandler);
            }
               

            // Removes the fixed blocks, then the state blocks, whose unloads skip any that are not
            // loaded.
            foreach(var guid in _blockGuids) {
                RemoveBlock(guid);
            }
            _blockGuids.Clear();
            
            UnloadGarage();
            UnloadDIYWorkshop();
            UnloadGuideFirst();
        }

        private void LoadGarage() {
            _garageBlockGuid = RegisterBlock<GarageBlock>(_view);
        }

        private void UnloadGarage() {
            if (!string.IsNullOrEmpty(_garageBlockGuid)) {
                RemoveBlock(_garageBlockGuid);
                _garageBlockGuid = null;
            }
        }

        private void UnloadDIYWorkshop() {
            if (!string.IsNullOrEmpty(_diyWorkshopGuid)) {
                RemoveBlock(_diyWorkshopGuid);
                _diyWorkshopGuid = null;
            }
        }

        /// <summary>
        /// The flag is cleared before registering, so only a DIY_READY sent after this load counts.
        /// </summary>
        private void LoadDIYWorkshop() {
            _isDIYReady = false;
            _diyWorkshopGuid = RegisterBlock<DIYWorkshopBlock>(_view);
        }

        /// <summary>
        /// Hides the common frame, clears the garage timeout and starts its 1.2 s timer; unused
        /// assets are freed 0.2 s later.
        /// </summary>
        private void ShowGarageLoadingWnd() {
            AppCore.UI.Hide(UIs.FrmCommon);

            _isGarageLoadingTimeout = false;
            
            AppCore.UI.Show(UIs.WndMapToDiyLoading);
            
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => {
                UnityEngine.Resources.UnloadUnusedAssets();
            }, 0.2f);
            
            _gameProxy.isLoading = true;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, GarageLoadingTimeout, 1.2f );
        }

        private void ShowMapLoadingWnd() {
            AppCore.UI.Show(UIs.WndMapToDiyLoading);

            _gameProxy.isLoading = true;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, MapLoadingTimeOut, 1f );
        }

        private void GarageLoadingTimeout() {
            _isGarageLoadingTimeout = true;
        }

        private void MapLoadingTimeOut() {
            _isMapLoadingTimeout = true;
            CheckMapLoading();
        }

        /// <summary>
        /// Example from the garage: if DIY_READY arrives at 0.8 s, the 1.2 s timer has not fired,
        /// so EnterDiy runs 1.2 s later at 2.0 s. If it arrives at 1.5 s, the timer has fired, so
        /// the wait is 0.5 s, again ending at 2.0 s.
        /// </summary>
        private void CheckGarageLoading() {
            if (_isDIYReady) {
                SendNotification(GarageCmds.GARAGE_LOADING_FADE_OFF);

                float loadingFadeOffDuration = 1.2f;

                if (_isGarageLoadingTimeout) {
                    loadingFadeOffDuration = 0.5f;
                }
                
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, EnterDiy, loadingFadeOffDuration );
            }
        }

        /// <summary>
        /// Called on DIY_READY and on the 1 s timeout, so the window closes at whichever comes
        /// last. For example, DIY ready at 0.4 s closes it at 1.0 s.
        /// </summary>
        private void CheckMapLoading() {
            if (_isDIYReady && _isMapLoadingTimeout) {
                
                AppCore.UI.Close(UIs.WndMapToDiyLoading);
                _gameProxy.isLoading = false;
            }
        }

        /// <summary>
        /// During the first guide, the gold bar and common frame stay hidden after DIY starts.
        /// </summary>
        private void EnterDiy() {
            AppCore.UI.Close(UIs.WndMapToDiyLoading);

            _gameProxy.isLoading = false;

            SendNotification(DIYWorkshopCmds.START_DIY);

            if (_isNeedGuideFirst) {
                return;
            }
            
            SendNotification(AppCmd.SHOW_GOLD_BAR);
            AppCore.UI.Show(UIs.FrmCommon);
        }
    }
}
