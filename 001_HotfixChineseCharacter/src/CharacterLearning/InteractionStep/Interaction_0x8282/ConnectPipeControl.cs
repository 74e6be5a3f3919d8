/*
 * Runs a two-map pipe-laying drill: the player drags pipe options from a shared option bar onto
 * empty slots of the current FishPoolMap, and once water runs through and all pools fill, the
 * scene switches to the next map until _finish is called. Setup needs an order: FindOutside fills
 * MapList[0] before InitMap(widget) wraps each map in a FishPoolMap, Init then stores the cameras
 * and builds the round-one options from _mapList[0], and StartInteraction arms the current map's
 * running control. On touch devices Update raycasts each frame from the dragged option into the 3D
 * scene to find a matching pipe; on TV there is no raycast and CheckUp takes the pipe the map
 * reports for the option. OnSelect, Update and CheckUp share the pick and hit fields, and
 * _waitGuideCor holds the pending guide or hint timer so a new pick can cancel it.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    /// <summary>
    /// Widgets made here (maps, options, effects, position fixes) are created through this widget's
    /// AddWidget, and its RefSObject is the owner passed to every delayed Invoke.
    /// </summary>
    public class ConnectPipeControl : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        public GameObject ChangeMapEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        /// <summary>
        /// _cam renders the 3D pipe maps and _uiCam the option bar; positions move between the two
        /// through screen space in Update, CheckUp and GetEndPos.
        /// </summary>
        private Camera _cam;
        private Camera _uiCam;
        /// <summary>
        /// Cached once in Init; when true, Update is never hooked and CheckUp snaps the option onto
        /// the pipe the map pairs with it.
        /// </summary>
        private bool _isTV;
        /// <summary>
        /// Pipe lit as a hint when an option is picked; its shine is stopped on drop.
        /// </summary>
        private PipeItemBase _shinePipe;
        private List<FishPoolMap> _mapList = new List<FishPoolMap>();
        /// <summary>
        /// Index into _mapList of the map in play; advanced only in OnAllRunning, and equal to
        /// _mapList.Count once every map is done.
        /// </summary>
        private int _currentMapIndex;
        private System.Action _finish;
        /// <summary>
        /// Stays true until the first correct placement; while true, drops on non-TV re-show the
        /// drag guide instead of scheduling the 5-second option hint.
        /// </summary>
        public bool isNeedGuide = true;
        private Ray _ray;
        private RaycastHit[] _hits;
        /// <summary>
        /// _hitPipe and _isHitRight hold the drop target as last computed by Update (or set
        /// directly on TV) and are read by CheckUp; OnSelect clears them before each drag.
        /// </summary>
        private PipeItemBase _hitPipe;
        private PipeItemBase _lastHitPipe;
        private bool _isHitRight;
        /// <summary>
        /// Handle of the pending delayed guide or hint; OnSelect cancels it so an old prompt does
        /// not appear mid-drag.
        /// </summary>
        private ITimeHandler _waitGuideCor;
        
        /// <summary>
        /// Option being dragged; non-null only between OnSelect and the drop, and Update does
        /// nothing while it is null.
        /// </summary>
        private OptionItem _currentPickItem;
        /// <summary>
        /// Options shown in the bar this round; each option's array index equals its id and is the
        /// index sent to disable it on TV.
        /// </summary>
        private OptionItem[] _options;
        private GameObject _itemPrefab2;
        private GameObject _itemPrefab3;
        /// <summary>
        /// The drag guide runs from _startPoint (first round-one option, UI space) to _endPoint
        /// (first pipe slot of map 0, scene space, converted by GetEndPos).
        /// </summary>
        private GameObject _startPoint;
        private GameObject _endPoint;
        private GameObject _characterEffect;
        private Transform _optionTrans;
        /// <summary>
        /// Correct placements on the current map, counted inside the placement callback; it picks
        /// the voice line and is reset in Init and on each map change.
        /// </summary>
        private int _placeCount = 0;
        /// <summary>
        /// Scene roots of the two maps: slot 1 is found in InitFinder under this transform, slot 0
        /// in FindOutside under an outer parent.
        /// </summary>
        public GameObject[] MapList{ get; private set; }

        protected ConnectPipeControl(Transform transform) : base(transform) { }

        /// <summary>
        /// Rebuilds _mapList from MapList, so FindOutside must already have filled MapList[0];
        /// calling it again replaces the list and adds new FishPoolMap widgets.
        /// </summary>
        public void InitMap(Interaction_0x8282_Widget widget)
        {
            _mapList = new List<FishPoolMap>();
            InitMapComp(widget);
        }

        /// <summary>
        /// Must follow InitMap(widget), since InitUI reads _mapList[0] when it builds the round-one
        /// options. InitUI is not awaited, so Init returns before the option bar appears.
        /// </summary>
        public void Init(Camera uiCam, Camera mainCam, System.Action finish)
        {
            _cam = mainCam;
            _uiCam = uiCam;
            _finish = finish;
            _placeCount = 0;
            _isTV = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            if (!_isTV)
            {
                // Only non-TV builds hook Update for raycasting; OnDispose removes the hook.
                gameObject.HandleUpdateEvent(Update);
            }
            InitUI();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("相机点", transform).transform;
            CharacterEffect = FindObject("字特效", transform);
            ChangeMapEffect = FindObject("场景刷新特效", transform);
            // Two map slots; InitMapComp walks all of them, so slot 0 must be filled by
            // FindOutside before it runs.
            MapList = new GameObject[2];
            MapList[1] = FindObject("地图2", transform);
        }

        public void FindOutside(Transform outParent)
        {
            MapList[0] = FindObject("PageItems/新汉字-新字教学-第17课场景-汉字水01-土壤/地图1", outParent);
        }

        /// <summary>
        /// Arms the current map's running control so OnAllRunning fires when its water completes,
        /// then moves the scene camera to CameraPoint over 0.7 seconds and shows the option bar.
        /// </summary>
        public void StartInteraction()
        {
            InitMap();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
        }

        /// <summary>
        /// Registers OnAllRunning with the running control of the map at _currentMapIndex; called
        /// at start and again after each map change.
        /// </summary>
        private void InitMap()
        {
            _mapList[_currentMapIndex].runningControl.InitRunningControl(OnAllRunning);
        }

        /// <summary>
        /// Hides the previous map and shows the current one; on the first map there is nothing to
        /// hide.
        /// </summary>
        private void ShowMap()
        {
            if (_currentMapIndex > 0)
            {
                _mapList[_currentMapIndex - 1].HideMap();
            }
            _mapList[_currentMapIndex].ShowMap();
        }

        /// <summary>
        /// Starts a drag: cancels any pending prompt, clears the hit state of the last drag so a
        /// stale target cannot be used on drop, and lights the pipe the map suggests for the
        /// option's type and direction, if there is one.
        /// </summary>
        public void OnSelect(OptionItem option)
        {
            if (_waitGuideCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitGuideCor);
                _waitGuideCor = null;
            }
            _hitPipe = null;
            _lastHitPipe = null;
            _isHitRight = false;
            _currentPickItem = option;
            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            _shinePipe = _mapList[_currentMapIndex].GetShowHintPipe(_currentPickItem.type, _currentPickItem.dir);
            if (_shinePipe != null)
            {
                _shinePipe.Shine(true);
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        /// <summary>
        /// A drop without a prior OnSelect is ignored.
        /// </summary>
        public void OnDrop()
        {
            if (_currentPickItem == null)
                return;
            CheckUp();
        }

        /// <summary>
        /// Resolves a drop. A correct target hides the option and plays the placement; a placed or
        /// mismatched pipe shakes the option back to the bar; no pipe just moves it back. It then
        /// schedules the next prompt, except when the map became complete, where it hides the bar
        /// and starts NextRound after 0.5 seconds.
        /// </summary>
        async void CheckUp()
        {
            if (_lastHitPipe != null)
            {
                _lastHitPipe.StopShine();
            }
            if (_shinePipe != null)
            {
                _shinePipe.StopShine();
            }
            
            // TV has no drag raycast, so the target is whatever pipe the map pairs with the
            // option, treated as correct if one is returned, and the option is disabled in the bar
            // by its index in _options.
            if (_isTV)
            {
                _optionTrans = _currentPickItem.transform;
                _hitPipe = _mapList[_currentMapIndex].GetPipe(_currentPickItem);
                _isHitRight = true;
                for (int i = 0; i < _options.Length; i++)
                {
                    if (_options[i] == _currentPickItem)
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_disable_common_option", i);
                        break;
                    }
                }
            }
            
            // The pick is cleared before any await, so Update stops raycasting and a second OnDrop
            // returns early.
            var id = _currentPickItem.id;
            _currentPickItem = null;
            _lastHitPipe = null;
            bool isTabMap = false;
            if (_hitPipe != null)
            {
                _hitPipe.StopShine();
                if (_isHitRight)
                {
                    // Local copy because the await below lets _hitPipe change (a new OnSelect sets
                    // it to null) before the placement code runs.
                    var hitPipe = _hitPipe;
                    if (_isTV)
                    {
                        // Maps the pipe from the scene camera into UI world space through screen
                        // coordinates; WorldToScreenPoint's z is the distance from _cam, so z is
                        // replaced with the option's own z to keep the tween in the option's
                        // plane.
                        var pos = _uiCam.ScreenToWorldPoint(_cam.WorldToScreenPoint(_hitPipe.transform.position));
                        pos.z = _optionTrans.position.z;
                        _optionTrans.DOMove(pos, 0.3f);
                        // Waits for the 0.3-second tween; the widget may be disposed meanwhile,
                        // hence the check.
                        await UniTask.Delay(TimeSpan.FromSeconds(0.3f)).SuppressCancellationThrow();
                        if (IsDisposed)
                            return;
                    }
                    
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", id);
                    _characterEffect.SetActive(false);
                    // The character effect is parked 0.3 units above the pipe while hidden and
                    // shown only when the placement finishes.
                    _characterEffect.transform.position = hitPipe.Pipe.position + Vector3.up * 0.3f;
                    hitPipe.PlayPlace(() => {
                        _placeCount++;
                        _characterEffect.SetActive(false);
                        // Clamps the effect's z to at most -0.1: a pipe at z 0.2 gives an effect
                        // at z 0.2, which becomes -0.1, while z -0.5 is kept.
                        if (_characterEffect.transform.position.z > -0.1f)
                        {
                            var effectPos = _characterEffect.transform.position;
                            effectPos.z = -0.1f;
                            _characterEffect.transform.position = effectPos;
                        }
                        // Toggled off then on so the effect restarts for each placement.
                        _characterEffect.SetActive(true);
                        _mapList[_currentMapIndex].UpdateRunning();
                        // First placement on a map plays voice 004, the second 005, every later
                        // one 006.
                        switch (_placeCount)
                        {
                            case 1: Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie004.ogg"); break;
                            case 2: Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie005.ogg"); break;
                            default: Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie006.ogg"); break;
                        }
                    });
                    // Any correct placement turns the drag guide off for the rest of the
                    // interaction.
                    isNeedGuide = false;
                    // Checked right after PlayPlace is started, not inside its callback.
                    if (CheckPipeState())
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                        ChineseCharacterUtility.Invoke(RefSObject, 0.5f, NextRound);
                        return;
                    }
                }
                else
                {
                    // Wrong or already placed pipe: the option shakes and returns to the bar.
                    AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", id, OptionUsedType.摇晃并移回选项栏);
                }
            }
            else
            {
                // Dropped off every pipe; isTabMap makes the 5-second hint below do nothing.
                isTabMap = true;
                AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", id);
            }

            // While the guide is needed, non-TV shows the drag guide again after 0.5 seconds and
            // TV schedules nothing; otherwise the option hint starts after 5 seconds, skipped if
            // the drop missed every pipe.
            if (isNeedGuide)
            {
                if(!_isTV)
                    _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, ()=> {
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPoint.transform.position, GetEndPos(), true);
                });
            }
            else
            {
                _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 5f, ()=> {
                    if (!isTabMap)
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                    }
                });
            }
        }

        /// <summary>
        /// While an option is dragged, keeps the first unplaced pipe under it whose type and
        /// direction match, lights it and sets _isHitRight.
        /// </summary>
        private void Update()
        {
            if (_currentPickItem != null)
            {
                _hitPipe = null;
                // 从相机向方块位置发射射线
                _ray = _cam.ScreenPointToRay(_uiCam.WorldToScreenPoint(_currentPickItem.Decoration.position));
                _hits = Physics.RaycastAll(_ray, 50);
                for (int i = 0; i < _hits.Length; i++)
                {
                    // _hitPipe is reassigned for every hit, so when no match breaks the loop it
                    // holds the lookup of the last hit, which is null if that hit is not a pipe.
                    _hitPipe = _mapList[_currentMapIndex].GetPipe(_hits[i].transform);
                    if (_hitPipe != null)
                    {
                        if (_hitPipe.isPlaced)
                        {
                            _isHitRight = false;
                        }
                        else
                        {
                            if (CheckMatch(_hitPipe, _currentPickItem))
                            {
                                _hitPipe.Shine(true);
                                _isHitRight = true;
                                break;
                            }
                            _isHitRight = false;
                            // Remembered so CheckUp can stop its shine on drop.
                            _lastHitPipe = _hitPipe;
                        }
                    }
                }
                // When the final hit gave no pipe, the remembered pipe is forgotten as well.
                if (_hitPipe == null && _lastHitPipe != null)
                {
                    _lastHitPipe = null;
                }
            }
        }

        /// <summary>
        /// An option fits a pipe only when both type and direction are equal.
        /// </summary>
        private bool CheckMatch(PipeItemBase item1, OptionItem item2)
        {
            if (item1.type == item2.type && item1.dir == item2.dir)
                return true;
            else
                return false;
        }

        private bool CheckPipeState()
        {
            return _mapList[_currentMapIndex].IsAllPipePlaced;
        }

        /// <summary>
        /// Called by the current map's running control when its water has run through; fills the
        /// pool, and once all of the map's pools are full starts the map change. After
        /// feedbackDelay: 1.5 seconds later the old map stops and the change effect and sound play,
        /// 0.8 seconds later the maps swap, 0.5 seconds later the bar returns, and 5 seconds after
        /// that the option hint starts.
        /// </summary>
        private void OnAllRunning(WaterRunningControl wrc)
        {
            var pool = _mapList[_currentMapIndex].pool;
            pool.PlayFill();
            if (_mapList[_currentMapIndex].IsAllPoolFilled)
            {
                ChineseCharacterUtility.Invoke(RefSObject, pool.feedbackDelay, () => {
                    _placeCount = 0;
                    _currentMapIndex++;
                    // After the last map _finish runs and no change sequence is scheduled; with
                    // two maps, index 1 becomes 2 and ends the interaction.
                    if (_currentMapIndex >= _mapList.Count)
                    {
                        _finish();
                        return;
                    }
                    ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () => {
                        // The map just left is one below the already advanced index.
                        _mapList[_currentMapIndex - 1].Stop();
                        InitMap();
                        // Deactivated then activated so the effect replays from its start.
                        ChangeMapEffect.SetActive(false);
                        ChangeMapEffect.SetActive(true);
                        App.Main.EffectManager.ShowHolders(ChangeMapEffect.name, ChangeMapEffect);
                        Audio.Sound.Play("z_0x8282.seg/audio/sound/sfxcgxzshui04505.ogg");
                        ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () => {
                            ShowMap();
                            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => {
                                _mapList[_currentMapIndex].UpdateRunning();
                                AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                                _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 5f, () => {
                                    AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                                });
                            });
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Stops only the last map in _mapList.
        /// </summary>
        public void Stop()
        {
            _mapList[_mapList.Count-1].Stop();
        }

        /// <summary>
        /// Loads both option prefabs with the widget's Token, builds round one and shows it in the
        /// option bar with automatic handling off, waits 0.2 seconds, then shows the bar and after
        /// 0.5 seconds plays the opening voice followed by the drag guide or the option hint.
        /// IsDisposed is checked after each await because the widget may be torn down while
        /// loading.
        /// </summary>
        async void InitUI()
        {
            var prefab2 = (await AppCore.Res.LoadAsync<GameObject>("z_0x8282.seg/prefab/interaction0x8282optionitem2.prefab", Token))?.Result;
            // A failed load leaves the field as it was, which is null on first run.
            if (prefab2!=null)
                _itemPrefab2 = prefab2;
            
            var prefab3 = (await AppCore.Res.LoadAsync<GameObject>("z_0x8282.seg/prefab/interaction0x8282optionitem3.prefab", Token))?.Result;
            if (prefab3!=null)
                _itemPrefab3 = prefab3;
            
            if (IsDisposed)
                return;
            
            _options = InitRoundOneOption();
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.6f,
                OptionUsedType.不自动控制);
            if (IsDisposed)
                return;
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token)
                .SuppressCancellationThrow();
            if (IsDisposed)
                return;
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => {
                    Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie002.ogg");
                    if (isNeedGuide)
                    {
                        if (!_isTV)
                            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPoint.transform.position, GetEndPos(), true);
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
                    }
                }
            );
        }

        /// <summary>
        /// Builds one hidden option: the root is placed by itemParentInfo and its first child, the
        /// visible piece, by itemInfo. The prefab is instantiated without a parent, so
        /// localPosition here is also world position. type and dir are what CheckMatch compares;
        /// index becomes the id used with the option bar.
        /// </summary>
        private OptionItem InitOption(GameObject prefab, int index, ItemInfo itemParentInfo, ItemInfo itemInfo, PipeType type, int dir)
        {
            var item = UnityEngine.Object.Instantiate(prefab);
            var itemTrans = item.transform.GetChild(0);
            item.transform.localPosition = itemParentInfo.pos;
            item.transform.eulerAngles = itemParentInfo.angle;
            itemTrans.localPosition = itemInfo.pos;
            itemTrans.eulerAngles = itemInfo.angle;
            var option = AddWidget<OptionItem>(item.transform);
            option.type = type;
            option.dir = dir;
            option.id = index;
            item.SetActive(false);
            return option;
        }

        /// <summary>
        /// Round one: a right-angled pipe and a straight pipe, both direction 0, ids 0 and 1. Also
        /// sets the drag guide's start (option 0) and end (first pipe slot of map 0).
        /// </summary>
        private OptionItem[] InitRoundOneOption()
        {
            OptionItem[] items = new OptionItem[2];
            items[0] = InitOption(_itemPrefab2, 0,
                new ItemInfo()
                {
                    pos = new Vector3(0, 0, -58),
                    angle = Vector3.zero,
                },
                new ItemInfo()
                {
                    pos = new Vector3(6.6f, 0, -21.99998f),
                    angle = new Vector3(-90, 0, 0),
                },
                PipeType.RightAngled, 0);
            items[1] = InitOption(_itemPrefab3, 1,
                new ItemInfo()
                {
                    pos = Vector3.back * 58,
                    angle = Vector3.zero,
                },
                new ItemInfo()
                {
                    pos = new Vector3(5.699989f, 0, -21.99998f),
                    angle = Vector3.up * 90,
                },
                PipeType.Straight, 0);
            _startPoint = items[0].gameObject;
            _endPoint = _mapList[0].runningControl.PipeItemList[0];
            return items;
        }

        /// <summary>
        /// Round two: right-angled pipes with directions 1 and 2 and a straight pipe with direction
        /// 1, ids 0 to 2; the guide points stay as set in round one.
        /// </summary>
        private OptionItem[] InitRoundTwoOption()
        {
            OptionItem[] items = new OptionItem[3];
            items[0] = InitOption(_itemPrefab2, 0,
                new ItemInfo()
                {
                    pos = Vector3.back * 58,
                    angle = Vector3.zero,
                },
                new ItemInfo()
                {
                    pos = Vector3.right * 3f,
                    angle = new Vector3(180, 90, -90),
                },
                PipeType.RightAngled, 1);
            items[1] = InitOption(_itemPrefab2, 1,
                new ItemInfo()
                {
                    pos = Vector3.back * 58,
                    angle = Vector3.zero,
                },
                new ItemInfo()
                {
                    pos = Vector3.zero,
                    angle = new Vector3(90, -90, 90),
                },
                PipeType.RightAngled, 2);
            items[2] = InitOption(_itemPrefab3, 2,
                new ItemInfo()
                {
                    pos = Vector3.back * 58,
                    angle = Vector3.zero,
                },
                new ItemInfo()
                {
                    pos = Vector3.zero,
                    angle = new Vector3(90, 90, 0),
                },
                PipeType.Straight, 1);
            return items;
        }

        /// <summary>
        /// Called 0.5 seconds after a map's pipes are all placed; replaces the bar contents with
        /// the round-two options. The map itself changes separately, in OnAllRunning.
        /// </summary>
        public async void NextRound()
        {
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            _options = InitRoundTwoOption();
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.6f,
                OptionUsedType.不自动控制);
        }

        /// <summary>
        /// Wraps each MapList root in a FishPoolMap, resolves its outside objects under the page
        /// items and initialises it with its index; only the first map's pool plays audio. It then
        /// assigns fixed grid coordinates to hideCoordinateList, 25 for map 0 and 41 for map 1, so
        /// it needs at least two maps.
        /// </summary>
        private void InitMapComp(Interaction_0x8282_Widget widget)
        {
            for (var i = 0; i < MapList.Length; i++)
            {
                _mapList.Add(AddWidget<FishPoolMap>(MapList[i].transform));
                _mapList[i].FindOutside(widget.PageItems.transform);
                _mapList[i].Init(i, widget);
                _mapList[i].pool.isPlayAudio = i == 0;
            }
            
            _mapList[0].hideCoordinateList = new List<PoolMapCoordinate>();
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 1, y = 3 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 2, y = 3 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 2, y = 4 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 2, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 3, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 4, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 5, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 6, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 8, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 9, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 10, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 11, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 13, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 5 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 4 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 3 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 4 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 3 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 13, y = 4 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 13, y = 3 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 3 });
            _mapList[0].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 4 });

            _mapList[1].hideCoordinateList = new List<PoolMapCoordinate>();
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 3, y = 3 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 4, y = 3 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 4, y = 4 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 4, y = 5 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 4, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 4, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 5, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 6, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 5 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 4 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 3 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 7, y = 2 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 8, y = 2 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 9, y = 2 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 10, y = 2 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 11, y = 2 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 2 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 3 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 4 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 5 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 11, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 11, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 13, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 13, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 5 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 14, y = 8 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 5 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 15, y = 8 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 12, y = 8 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 16, y = 8 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 16, y = 7 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 16, y = 6 });
            _mapList[1].hideCoordinateList.Add(new PoolMapCoordinate() { x = 16, y = 5 });
        }

        /// <summary>
        /// Converts the guide end from scene to UI world space: screen point via _cam, then back to
        /// world via _uiCam, using the screen z (distance from _cam) as the depth from _uiCam.
        /// </summary>
        public Vector3 GetEndPos()
        {
            Vector3 point = _cam.WorldToScreenPoint(_endPoint.transform.position);
            return _uiCam.ScreenToWorldPoint(point);
        }
        
        /// <summary>
        /// Loads the character effect synchronously, creates it under this transform tilted 45
        /// degrees about x, and sets a white fill and a light blue outline (133, 186, 247 over
        /// 255). It starts hidden and must exist before the first correct drop, which moves and
        /// shows it.
        /// </summary>
        public void LoadCharactEffect(string character)
        {
            var source = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = GameObject.Instantiate(source, transform);
            _characterEffect.transform.eulerAngles = Vector3.right * 45;
            var charactEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            charactEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            charactEffectWidget.SetFaceColor(UnityEngine.Color.white);
            charactEffectWidget.SetOutLineColor(new Color(133/255f, 186/255f, 247/255f, 1f));
            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// Attaches an ItemRotAndPosFix to six scene items under root, each with a world-space
        /// (changeLocal false) target position and rotation, and calls OnInit on all of them only
        /// after every one is configured.
        /// </summary>
        public List<ItemRotAndPosFix> CreateItemRotAndPosFix(Transform root)
        {
            var list = new List<ItemRotAndPosFix>();
            var effectItem1 = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景花L", root);  // 前景花L
            var rotAndPos1 = this.AddWidget<ItemRotAndPosFix>(effectItem1.transform);
            rotAndPos1.itemTrans = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景花L", root).transform;
            rotAndPos1.changePos = new Vector3(3.503f, -2.555f, 0.897745f);
            rotAndPos1.changeRot = new Vector3(-49.344f, 0f, 0f);
            rotAndPos1.changeLocal = false;
            list.Add(rotAndPos1);
            GameObject effectItem2 = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物R", root);  // 前景植物R
            ItemRotAndPosFix rotAndPos2 = this.AddWidget<ItemRotAndPosFix>(effectItem2.transform);
            rotAndPos2.itemTrans = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物R", root).transform;
            rotAndPos2.changePos = new Vector3(-2.662f, -2.554f, 1.787f);
            rotAndPos2.changeRot = new Vector3(-44.777f, 0f, 0f);
            rotAndPos2.changeLocal = false;
            list.Add(rotAndPos2);
            GameObject effectItem3 = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物L", root);  // 前景植物L
            ItemRotAndPosFix rotAndPos3 = this.AddWidget<ItemRotAndPosFix>(effectItem3.transform);
            rotAndPos3.itemTrans = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物L", root).transform;
            rotAndPos3.changePos = new Vector3(4.067f, -2.526f, 1.66f);
            rotAndPos3.changeRot = new Vector3(-47.857f, 0f, 0f);
            rotAndPos3.changeLocal = false;
            list.Add(rotAndPos3);
            GameObject effectItem4 = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景石头L", root);  // 前景石头L
            ItemRotAndPosFix rotAndPos4 = this.AddWidget<ItemRotAndPosFix>(effectItem4.transform);
            rotAndPos4.itemTrans = FindObject("PageItems/新字教学-第17课场景-汉字水01-前景石头L", root).transform;
            rotAndPos4.changePos = new Vector3(3.044f, -2.327f, 1.767f);
            rotAndPos4.changeRot = new Vector3(-47.576f, 0f, 0f);
            rotAndPos4.changeLocal = false;
            list.Add(rotAndPos4);
            GameObject effectItem5 = FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物R", root);  // 背景植物R
            ItemRotAndPosFix rotAndPos5 = this.AddWidget<ItemRotAndPosFix>(effectItem5.transform);
            rotAndPos5.itemTrans = FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物R", root).transform;
            rotAndPos5.changePos = new Vector3(-2.089f, -2.23f, -1.57f);
            rotAndPos5.changeRot = new Vector3(-8.028001f, 0f, 0f);
            rotAndPos5.changeLocal = false;
            list.Add(rotAndPos5);
            GameObject effectItem6 = FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物L", root);  // 背景植物L
            ItemRotAndPosFix rotAndPos6 = this.AddWidget<ItemRotAndPosFix>(effectItem6.transform);
            rotAndPos6.itemTrans = FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物L", root).transform;
            rotAndPos6.changePos = new Vector3(3.72f, -2.46f, -1.469f);
            rotAndPos6.changeRot = new Vector3(-35.714f, -1.626f, 5.021f);
            rotAndPos6.changeLocal = false;
            list.Add(rotAndPos6);
            for (var i = 0; i < list.Count; i++)
                list[i].OnInit();
            return list;
        }

        /// <summary>
        /// Same prompt as the delayed step at the end of InitUI: opening voice, then the drag guide
        /// on non-TV while the guide is needed, else the option hint.
        /// </summary>
        private void pow()
        {
            Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie002.ogg");
            if (isNeedGuide)
            {
                if (!_isTV)
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPoint.transform.position, GetEndPos(), true);
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
            }
        }

        /// <summary>
        /// Removes the Update hook added in Init after the base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
        }


    }
}
