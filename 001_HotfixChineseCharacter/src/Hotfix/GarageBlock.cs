/*
 * Builds and runs the garage scene. Registration loads the garage prefab and a column of lifting
 * platforms, then creates one option slot for the add-new-car button plus one per stored vehicle.
 * After the last slot, Ready raises the platforms and starts the music; after a delay it runs
 * either the add-car guide or normal interaction. Vertical drags scroll the platform parent, and
 * release snaps it to a platform height. Every await is followed by a Destroyed check, because the
 * mediator can be removed while a load is pending; OnRemoved then tears down the area, drag hooks,
 * scene object and AfterSceneClose resources.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using static XPI.Aud;
using static XPI.Res;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 车库
    /// </summary>
    public class GarageBlock : BlockMediator
    {
        public const string NAME = "GarageBlock";
        private VehicleWorldSceneView _view;
        private GarageBlockWidget _widget;
        /// <summary>
        /// Built once in StartInteractive and used again in OnRemoved to unhook the same handlers
        /// from the drag area.
        /// </summary>
        private UGUIEventHandleData[] _dragDatas;
        /// <summary>
        /// Pointer height as a fraction of screen height, written by CheckRay; _lastY holds the
        /// previous sample so drags work in deltas.
        /// </summary>
        private float _currentY;
        private float _lastY;
        /// <summary>
        /// x is the lowest snap height of the platform parent, y the highest; KeepRolling snaps
        /// between them in steps of 5.
        /// </summary>
        private Vector2 _vLimit;
        /// <summary>
        /// Pointer delta scaled by 15 into local units, used by Roll and then as the fling speed in
        /// KeepRolling.
        /// </summary>
        private float _dragVOffset;
        /// <summary>
        /// Platform parent height when the drag sound last played; a new sound plays each time the
        /// parent moves more than 5 units from it.
        /// </summary>
        private float _layerOffset;
        private Ray _ray;
        /// <summary>
        /// Number of lifting platforms; each platform holds three option slots.
        /// </summary>
        private int _platformLength;
        private Transform _platFormParent;
        private GarageLiftingPlatformWidget[] _platformWidgets;
        private List<GarageCarOptionWidget> _optionList;
        private SArea _garageArea;
        private bool _isInteractive;
        private GameProxy.VehicleData _firstVehicleData;
        private ResManagerProxy _resProxy;
        private ScaleWidget _addCarOptionScaleWidget;
        private string _lastDragSoundKey;
        private bool _isGuideToAddNewCar;
        public int lockLimit = 2;
        /// <summary>
        /// Captured in Ready and used by CheckRay to normalise pointer positions; drag handlers are
        /// attached only after Ready has run.
        /// </summary>
        private float _screenHeight;
        /// <summary>
        /// Set by Ready so a late-finishing LoadBGM knows it must start the music itself.
        /// </summary>
        private bool _isReady;
        private AudioClip _bgmClip;
        /// <summary>
        /// Id of the pointer that owns the current drag; -100 means no owner, and BeginDragArea
        /// tests for anything below -99.
        /// </summary>
        private int _curPointerId = -100;

        public GarageBlock() : base(NAME)
        {

        }

        /// <summary>
        /// Registers a GarageProxy together with this mediator.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return new List<IProxy>
            {
                new GarageProxy()
            };
        }

        /// <summary>
        /// Maps the notification sent by ClickOption to ClickCarOptionBtnCmd.
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return new Dictionary<string, System.Type>
            {
                {"garagecmds_click_car_option_btn", typeof(ClickCarOptionBtnCmd)}
            };
        }

        /// <summary>
        /// Subscribes to no notices, and HandleNotices below is empty to match.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, params object[] args)
        {

        }

        /// <summary>
        /// Runs as async void, so each stage resumes after its load and must recheck Destroyed. The
        /// stages are garage prefab, lifting platforms and option prefab; the option loaders finish
        /// by calling Ready.
        /// </summary>
        protected override async void OnRegistered()
        {
            _view = ViewComponent as VehicleWorldSceneView;
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
            _garageArea = SGlobal.CurrentScene.GetOrCreateArea(GarageProxy.GARAGEAREANAME);
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            GlobalConfigProxy globalConfigProxy = AppCore.Facade.GetProxy<GlobalConfigProxy>(GlobalConfigProxy.NAME);
            // Slots are VehicleCountLimit + 1 (the extra one is the add button), three per
            // platform; a limit of 8 gives 9 / 3 = 3 platforms, and integer division drops any
            // remainder.
            _platformLength = (globalConfigProxy.VehicleCountLimit + 1) / 3;

            _vLimit.x = 4.82f;
            // Platforms are stacked 5 units apart, so with 3 platforms the parent snaps between
            // 4.82 and 4.82 + 2 * 5 = 14.82.
            _vLimit.y = _vLimit.x + (_platformLength - 1) * 5;
            _lastDragSoundKey = null;
            _isInteractive = false;
            gameProxy.SetSelectVehicle(null);

            _isGuideToAddNewCar = gameProxy.isGuideDiyNewCar;
            var isForceFisnishPlay = false;
            var gParent = await LoadGaragePrefab();
            // Stops here if the mediator was removed while the prefab was loading.
            if (Destroyed)
            {
                return;
            }
            if (null != gParent)
            {
                var garageObj = GameObject.Instantiate(gParent);
                _widget = AddWidget<GarageBlockWidget>(garageObj.transform);
                _platFormParent = _widget.PlatformParent.transform;
                _widget.DragArea.SetActive(false);

                // The intro animation is skipped during the add-car guide or when the garage was
                // already entered once, since Ready sets isEnterGarage.
                if (_isGuideToAddNewCar || gameProxy.isEnterGarage)
                {
                    isForceFisnishPlay = true;
                }
                SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 0f);//直接切换摄像机
                _widget.InitCamera(isForceFisnishPlay);
            }

            //背景音乐，可能在其他地方已经加载了
            var bgmInfo = Audio.Bgm.GetInfo("vehicleworld/audio/bgm/bgms6900005.ogg");
            // The clip is loaded only when the garage track is not already playing; LoadBGM or
            // Ready then starts playback.
            if (bgmInfo == null || !bgmInfo.IsPlaying)
            {
                LoadBGM();
            }

            //加载升降台
            gParent = await LoadLiftingPlatform();
            if (Destroyed)
            {
                return;
            }
            if (null != gParent)
            {
                _platformWidgets = new GarageLiftingPlatformWidget[_platformLength];
                for (var i = 0; i < _platformLength; i++)
                {
                    // Each platform is parented under PlatformParent, so moving that one transform
                    // scrolls the whole column.
                    var platGO = GameObject.Instantiate(gParent, _widget.PlatformParent.transform);
                    // Platform 0 gets no suffix and later ones get " (1)", " (2)" and so on.
                    var indexStr = i == 0 ? "" : $" ({i})";
                    platGO.name = $"车库场景-升降台{indexStr}";
                    // Platform i sits 5 * i units below the first, which is why the snap heights
                    // in _vLimit step by 5.
                    platGO.transform.localPosition += (i * -5) * Vector3.up;
                    _platformWidgets[i] = AddWidget<GarageLiftingPlatformWidget>(platGO.transform);
                }
            }
            //加载车辆选择框
            var handle = await _resProxy.garageResManager.LoadAsync<GameObject>("vehicleworld/prefab/garage/garagecaroption.prefab", releasePolicy: ReleasePolicy.AfterSceneClose);

            if (!Destroyed && null != handle && null != handle.Result)
            {
                _optionList = new List<GarageCarOptionWidget>();
                var allVehicleIds = gameProxy.GetAllVehicleIds();
                var path = AppCore.Facade.GetProxy<CarProxy>(CarProxy.NAME).CarTexSavePath;
                // Assumes at least one stored vehicle id; this first vehicle is the one given a
                // show animation in WaitToPlayStart.
                _firstVehicleData = gameProxy.GetVehicleDataById(allVehicleIds[0]);
                // High performance devices build the slots with async/await; other devices build
                // them in a coroutine on the garage area, one slot per wait.
                if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.High)
                {
                    LoadOptionsAsync(handle.Result, allVehicleIds, path, isForceFisnishPlay);
                }
                else
                {
                    _garageArea.Coroutine.Add(_garageArea, LoadOptions(handle.Result, allVehicleIds, path, isForceFisnishPlay));
                }
            }
        }

        /// <summary>
        /// Plays the track itself only when Ready has already run and the game is in the Garage
        /// state; otherwise the clip is just cached for Ready to use.
        /// </summary>
        private async void LoadBGM()
        {
            var handle = await AppCore.Res.LoadAsync<AudioClip>("vehicleworld/audio/bgm/bgms6900005.ogg", releasePolicy: ReleasePolicy.Auto);
            if (Destroyed)
            {
                return;
            }
            if (null != handle && null != handle.Result)
            {
                _bgmClip = handle.Result;
                //如果已经初始化好了，并且在车库里，还没有播放该背景音乐
                if (_isReady && AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).gameState == GameProxy.GameSate.Garage)
                {
                    //播放背景音乐
                    Audio.Bgm.Play("vehicleworld/audio/bgm/bgms6900005.ogg", _bgmClip, new PlayOptions { Loop = true, FadeOptions = new FadeOptions(0f, 1f, 1f) });
                }
            }
        }

        /// <summary>
        /// Called once, after the last option slot has been created by either loader.
        /// </summary>
        private void Ready(bool isForceFisnishPlay)
        {
            _isReady = true;
            SendNotification("garagecmds_garage_ready");
            SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 0f);//直接切换摄像机     

            //进入车库场景 播放BGM
            {
                if (isForceFisnishPlay)
                {
                    // Forced path: the parent jumps up 8.35 units at once and interaction starts
                    // 0.1 s later.
                    _platFormParent.Translate(0, 8.35f, 0, Space.Self);
                    for (var i = 0; i < _platformWidgets.Length; i++)
                    {
                        _platformWidgets[i].UpdatePlatform();
                    }
                    _widget.ForceFinishPlay();
                    _garageArea.Coroutine.Add(_garageArea, WaitToPlayStart(0.1f));
                }
                else
                {
                    // Animated path: after 0.53 s the parent eases up 8.35 units over 2 s,
                    // refreshing every platform each frame.
                    DOTween.Sequence().AppendInterval(0.53f).Append(_platFormParent.DOBlendableLocalMoveBy(Vector3.up * 8.35f, 2f).SetEase(Ease.InOutSine)).OnUpdate(() =>
                    {
                        if (null != this)
                        {
                            for (var i = 0; i < _platformWidgets.Length; i++)
                            {
                                _platformWidgets[i].UpdatePlatform();
                            }
                        }
                    }).SetTarget(_platFormParent);
                    _widget.StartPlay();
                    // 2.6 s starts interaction just after the 0.53 s delay plus the 2 s rise has
                    // finished.
                    _garageArea.Coroutine.Add(_garageArea, WaitToPlayStart(2.6f));
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903001.ogg");
                }
            }
            // Makes the next garage registration take the forced, non-animated path.
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).isEnterGarage = true;
            var bgm = Audio.Bgm.GetInfo("vehicleworld/audio/bgm/bgms6900005.ogg");
            //无需判断全局设置，交给AudioComponent类处理
            if (bgm == null || !bgm.IsPlaying)
            {
                // Uses the clip cached by LoadBGM when it has arrived, otherwise lets PlayAsync
                // load and play it.
                if (null != _bgmClip)
                {
                    Audio.Bgm.Play("vehicleworld/audio/bgm/bgms6900005.ogg", _bgmClip, new PlayOptions { Loop = true, FadeOptions = new FadeOptions(0f, 1f, 1f) });
                }
                else
                {
                    Audio.Bgm.PlayAsync("vehicleworld/audio/bgm/bgms6900005.ogg", new PlayOptions { Loop = true, FadeOptions = new FadeOptions(0f, 1f, 1f) });
                }
            }
            //进入车库时的上报
            EventStatisticsTool.EventStatisticsCount("YXQC0013", null, null);
            if (_isGuideToAddNewCar)
            {
                AppCore.Facade.GetProxy<EventStatisticsProxy>(EventStatisticsProxy.NAME).SendCollectEnterGarage("Garage", "进入车库");
            }
            // Captured here so CheckRay has a divisor before any drag handler is attached.
            _screenHeight = Screen.height;
        }

        /// <summary>
        /// Runs after the platforms have risen. It plays the reveal of the first vehicle the first
        /// time only, and persists the isShowed flag so later entries skip it. Index 1 is that
        /// vehicle's slot, because index 0 is the add button.
        /// </summary>
        private IEnumerator WaitToPlayStart(float d)
        {
            yield return Coro.Wait(d);
            if (!_firstVehicleData.isShowed)
            {
                _firstVehicleData.isShowed = true;
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).SaveVehicleData(_firstVehicleData, false);
                _optionList[1].SetEnable(false);
                _optionList[1].PlayShow(() =>
                {
                    if (!_isGuideToAddNewCar)
                    {
                        // Re-enables the revealed slot only outside the guide, where
                        // PlayGuideToAddNewCar keeps every slot but the add button disabled.
                        _optionList[1].SetEnable(true);
                    }
                });
                yield return Coro.Wait(1.3f);
            }
            // The add button gets a scale widget whose pulse BeginDragArea restarts.
            _addCarOptionScaleWidget = AddWidget<ScaleWidget>(_optionList[0].transform);
            _ray.direction = _view.MainCamera.transform.forward;
            if (_isGuideToAddNewCar)//引导添加新车
            {
                _garageArea.Coroutine.Add(_garageArea, PlayGuideToAddNewCar());
            }
            else
            {
                Audio.Voice.Play("$voice/vs6902007.ogg");
                StartInteractive();
            }
        }

        private IEnumerator PlayGuideToAddNewCar()
        {
            // Projects the add button to screen space so the mask and click guide centre on it.
            var pos = _view.MainCamera_Camera.WorldToScreenPoint(_optionList[0].transform.position);
            SendNotification(AppCmd.SHOW_MASK_GUIDE, pos, 5f, 0.4f);
            yield return Coro.Wait(0.4f);
            SendNotification(AppCmd.SHOW_CLICK_GUIDE, pos);
            _optionList[0].SetClickCallback(ClickOption);
            /**设置只能点击+号按钮 */
            _optionList[0].isOnlyClick = true;
            _optionList[0].SetEnable(true);
            for (var i = 1; i < _optionList.Count; i++)
            {
                _optionList[i].SetEnable(false);
            }
            // The first play's Length is used as the prompt's duration, so each repeat starts 5
            // seconds after the previous one would end, for as long as the coroutine runs.
            var isPlaying = Audio.Voice.Play("$voice/vs6901035.ogg").Length;
            while (true)
            {
                yield return Coro.Wait(isPlaying + 5f);
                Audio.Voice.Play("$voice/vs6901035.ogg");
            }
        }

        protected override void OnRemoved()
        {
            // Restores the car movement limit when the player has already learned to drag cars.
            if (SaveDataProxy.IsLearnedToDragCar)
            {
                SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, true);
            }
            if (null != _platFormParent)
            {
                // Kills any rise, drag or snap tween still targeting the platform parent.
                _platFormParent.DOKill();
            }

            //音效的关闭
            var soundInfo = Audio.Sound.GetInfo("vehicleworld/audio/sound/diy/sfxs6903001.ogg");
            if (null != soundInfo && soundInfo.IsPlaying)
            {
                soundInfo.Stop(false);
            }

            // Teardown runs only when the garage prefab was instantiated. It disposes the garage
            // area that hosts the coroutines, unhooks the drag handlers and destroys the scene
            // object. Finally it releases everything loaded with AfterSceneClose.
            if (null != _widget && null != _widget.gameObject)
            {
                _garageArea.Dispose();
                _garageArea = null;
                if (null != _dragDatas)
                {
                    _widget.DragArea.UnHandleUGUIEvents(_dragDatas);
                }
                GameObject.Destroy(_widget.gameObject);
                _resProxy.garageResManager.UnloadAll(ReleasePolicy.AfterSceneClose);
            }
        }

        /// <summary>
        /// The null check keeps a repeat call from subscribing the drag handlers twice.
        /// </summary>
        private void StartInteractive()
        {
            SetInteractive(true);
            if (null == _dragDatas)
            {
                _dragDatas = new UGUIEventHandleData[]{                
                new UGUIEventHandleData(UGUIEventName.BeginDrag, BeginDragArea),
                new UGUIEventHandleData(UGUIEventName.Drag, DragArea),
                new UGUIEventHandleData(UGUIEventName.EndDrag, EndDragArea)
            };
                _widget.DragArea.HandleUGUIEvents(_dragDatas);
            }
            // Hooks up slots created so far; slots created later are hooked up by the loaders,
            // which check _isInteractive.
            for (int i = 0; i < _optionList.Count; i++)
            {
                _optionList[i].CheckDrag(BeginDragArea, DragArea, EndDragArea);
                _optionList[i].SetClickCallback(ClickOption);
                _optionList[i].SetEnable(true);
            }
        }

        /// <summary>
        /// Toggles every slot and the drag area together; callers outside this mediator can pause
        /// interaction through it.
        /// </summary>
        public void SetInteractive(bool isInteractive)
        {
            _isInteractive = isInteractive;
            for (int i = 0; i < _optionList.Count; i++)
            {
                _optionList[i].SetEnable(isInteractive);
            }
            _widget.DragArea.SetActive(isInteractive);
        }

        /// <summary>
        /// 加载车库场景
        /// </summary>
        private async System.Threading.Tasks.Task<GameObject> LoadGaragePrefab()
        {
            var handle = await _resProxy.garageResManager.LoadAsync<GameObject>("vehicleworld/prefab/garage/garageblock.prefab", releasePolicy: ReleasePolicy.AfterSceneClose);
            if (!Destroyed)
            {
                if (null != handle && null != handle.Result)
                {
                    return handle.Result;
                }
            }
            return null;
        }
        private async System.Threading.Tasks.Task<GameObject> LoadLiftingPlatform()
        {
            var handle = await _resProxy.garageResManager.LoadAsync<GameObject>("vehicleworld/prefab/garage/garageliftingplatform.prefab", releasePolicy: ReleasePolicy.AfterSceneClose);
            if (!Destroyed)
            {
                if (null != handle && null != handle.Result)
                {
                    return handle.Result;
                }
            }
            return null;
        }

        private void BeginDragArea(PointerEventData data)
        {
            // The first pointer claims the drag; other pointers are ignored until EndDragArea
            // clears the owner.
            if (_curPointerId < -99)
            {
                _curPointerId = data.pointerId;
            }
            else
            {
                return;
            }

            // Stops a running snap tween so the finger takes over from the current position.
            _platFormParent.DOKill();
            CheckRay(data.position);
            // Resets the baseline so the first DragArea delta starts from this touch, not the last
            // drag.
            _lastY = _currentY;

            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");

            _layerOffset = _platFormParent.localPosition.y;

            if (_addCarOptionScaleWidget != null)
            {
                if (!_addCarOptionScaleWidget.isPlaying)
                {
                    _addCarOptionScaleWidget.Reset();
                    _addCarOptionScaleWidget.StartFlow();
                }
            }
        }

        /// <summary>
        /// Example: a finger moving up 2% of the screen height between events gives 0.02 * 15 = 0.3
        /// units of upward scroll.
        /// </summary>
        private void DragArea(PointerEventData data)
        {
            if (data.pointerId != _curPointerId)
            {
                return;
            }
            CheckRay(data.position);
            _dragVOffset = _currentY - _lastY;
            _dragVOffset *= 15;

            Roll();

            _lastY = _currentY;
        }

        private void EndDragArea(PointerEventData data)
        {
            if (data.pointerId == _curPointerId)
            {
                CheckRay(data.position);
                _dragVOffset = _currentY - _lastY;
                _dragVOffset *= 15;
                //约束下最大滚动速度
                if (_dragVOffset > 0.5f)
                {
                    _dragVOffset = 0.5f;
                }

                KeepRolling();

                _lastY = _currentY;
            }
            // Ownership is cleared here, so the next BeginDragArea can claim the drag.
            _curPointerId = -100;
        }

        /// <summary>
        /// Only normalises the y coordinate: 0 is the bottom of the screen and 1 the top.
        /// </summary>
        private void CheckRay(Vector2 screenPos)
        {
            _currentY = screenPos.y / _screenHeight;
        }

        /// <summary>
        /// 滚动过程中，拖拽万向盘触发
        /// </summary>
        private void Roll()
        {
            // The blendable move lasts one frame, so successive small moves add up instead of
            // replacing each other.
            _platFormParent.DOBlendableLocalMoveBy(Vector3.up * _dragVOffset, Time.deltaTime);
            for (var i = 0; i < _platformWidgets.Length; i++)
            {
                _platformWidgets[i].UpdatePlatform();
            }
            UpdateDragSound();
        }

        /// <summary>
        /// Projects the fling 20 times the last speed ahead and snaps to a platform height. The
        /// loop finds the first height above the target; if that height is more than 2.5 away, the
        /// one below it is used instead. Example with limits 4.82 to 14.82: a target of 11 meets
        /// 14.82, which is 3.82 away, so it snaps to 9.82. A target of 13 snaps to 14.82, and a
        /// target beyond the top keeps y at _vLimit.y.
        /// </summary>
        private void KeepRolling()
        {
            var desy = _platFormParent.localPosition.y + _dragVOffset * 20;
            var y = _vLimit.y;
            for (var i = 1; i <= _platformLength; i++)
            {
                y = _vLimit.x + 5 * (i - 1);
                if (desy < y)
                {
                    if (y - desy > 2.5f)
                    {
                        y = i == 1 ? _vLimit.x : _vLimit.x + 5 * (i - 2);
                    }
                    break;
                }
            }
            // OutBack overshoots slightly before settling; SetLink kills the tween if the platform
            // object is destroyed.
            _platFormParent.DOLocalMoveY(y, 0.8f).SetLink(_platFormParent.gameObject).SetEase(Ease.OutBack).OnUpdate(() =>
            {
                if (null != this)
                {
                    for (var i = 0; i < _platformWidgets.Length; i++)
                    {
                        _platformWidgets[i].UpdatePlatform();
                    }
                    UpdateDragSound();
                }
            });
        }

        private void UpdateDragSound()
        {
            // The baseline moves with each sound, so one sound plays per 5 units of travel in
            // either direction.
            if (_platFormParent.localPosition.y - _layerOffset > 5)
            {
                _layerOffset = _platFormParent.localPosition.y;
                PlayDragSound();
            }
            else if (_platFormParent.localPosition.y - _layerOffset < -5)
            {
                _layerOffset = _platFormParent.localPosition.y;
                PlayDragSound();
            }
        }

        private void PlayDragSound()
        {
            if (_lastDragSoundKey != null)
            {
                var info = Audio.Sound.GetInfo(_lastDragSoundKey);
                if (null != info)
                {
                    info.Stop(false);
                }
            }
            // Random.Range with integer bounds returns 0, 1 or 2; 0 falls to the default clip, and
            // the previous clip is stopped first so only one plays.
            switch (Random.Range(0, 3))
            {
                case 1:
                    _lastDragSoundKey = "vehicleworld/audio/sound/diy/sfxs6903050.ogg";
                    break;
                case 2:
                    _lastDragSoundKey = "vehicleworld/audio/sound/diy/sfxs6903051.ogg";
                    break;
                default:
                    _lastDragSoundKey = "vehicleworld/audio/sound/diy/sfxs6903041.ogg";
                    break;
            }
            Audio.Sound.Play(_lastDragSoundKey);
        }

        private async void LoadOptionsAsync(GameObject optionPre, List<string> list, string path, bool isForceFinishPlay)
        {
            // Slots are the add button plus one per vehicle; slot i goes on platform i / 3 at
            // point i % 3. Slot 4, for example, goes on platform 1 at point 1. The list must fit
            // within 3 * _platformLength.
            for (int i = 0; i < (list.Count + 1); i++)
            {
                var obj = GameObject.Instantiate(optionPre, _platformWidgets[(i / 3)].GetPoint(i % 3));
                var option = AddWidget<GarageCarOptionWidget>(obj.transform);
                _optionList.Add(option);
                option.SetEnable(false);
                if (_isInteractive)
                {
                    option.CheckDrag(BeginDragArea, DragArea, EndDragArea);
                    option.SetClickCallback(ClickOption);
                }
                // The first six slots, which fill two platforms, start their texture without
                // waiting for it; later slots await their texture before the next one is created.
                if (i < 6)//直接显示
                {
                    if (i == 0)
                    {
                        // Slot 0 is always the add-new-car button and has no vehicle id.
                        SetOptionTex(option, path, null, true);
                    }
                    else
                    {
                        SetOptionTex(option, path, list[i - 1]);
                    }
                    //这一帧先绘制出来
                    await System.Threading.Tasks.Task.Delay((int)(Time.deltaTime * 1.5f));
                }
                else
                {
                    //等待贴图加载出来再绘制    
                    await SetOptionTex(option, path, list[i - 1]);
                    if (Destroyed)
                    {
                        return;
                    }
                    await System.Threading.Tasks.Task.Delay((int)(Time.deltaTime));
                }

                if (Destroyed)
                {
                    return;
                }
            }
            // Reached only when no Destroyed check returned early.
            Ready(isForceFinishPlay);
        }

        /// <summary>
        /// Coroutine version of LoadOptionsAsync: it never awaits textures and waits 1.5 frame
        /// lengths between slots.
        /// </summary>
        private IEnumerator LoadOptions(GameObject optionPre, List<string> list, string path, bool isForceFinishPlay)
        {
            for (int i = 0; i < (list.Count + 1); i++)
            {
                var obj = GameObject.Instantiate(optionPre, _platformWidgets[(i / 3)].GetPoint(i % 3));
                var option = AddWidget<GarageCarOptionWidget>(obj.transform);
                _optionList.Add(option);
                option.SetEnable(false);
                if (_isInteractive)
                {
                    option.CheckDrag(BeginDragArea, DragArea, EndDragArea);
                    option.SetClickCallback(ClickOption);
                }
                if (i == 0)
                {
                    SetOptionTex(option, path, null, true);
                }
                else
                {
                    SetOptionTex(option, path, list[i - 1]);
                }

                yield return Coro.Wait(Time.deltaTime * 1.5f);
            }
            Ready(isForceFinishPlay);
        }

        /// <summary>
        /// Names the widget after the vehicle id, which ClickOption later sends as the selected id;
        /// the add button gets a null name. Vehicle textures are read from path/texName.png through
        /// TextureSaveTool.
        /// </summary>
        private async System.Threading.Tasks.Task SetOptionTex(GarageCarOptionWidget op, string path, string texName, bool isAddNewCar = false)
        {
            op.name = texName;
            if (isAddNewCar)
            {
                var handle = await _resProxy.garageResManager.LoadAsync<Texture>("vehicleworld/textures/garage/addnewcar.png", releasePolicy: ReleasePolicy.AfterSceneClose);
                if (Destroyed)
                {
                    return;
                }
                op.SetOptionTex(handle.Result, true);
                op.isAddNewCar = true;
            }
            else
            {
                var texture = TextureSaveTool.LoadTexture(path, texName + ".png");
                op.SetOptionTex(texture);
                texture = null;
                op.isAddNewCar = false;
            }
        }

        /// <summary>
        /// The first click during the guide also ends it, hiding both overlays and clearing the
        /// guide flag in GameProxy and locally.
        /// </summary>
        private void ClickOption(ObjBtnWidget option)
        {
            if (_isGuideToAddNewCar)
            {
                SendNotification(AppCmd.HIDE_GUIDE);
                SendNotification(AppCmd.HIDE_MASK_GUIDE);
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).isGuideDiyNewCar = false;
                _isGuideToAddNewCar = false;
            }
            var op = option as GarageCarOptionWidget;
            // Handled by ClickCarOptionBtnCmd, which RegisterCommandTypes maps to this name.
            SendNotification("garagecmds_click_car_option_btn", op.name, op.GetTex());
        }
    }
}
