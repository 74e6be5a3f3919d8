/*
 * Runs a drag-and-drop pipe puzzle across two maps, with a first and a second round of option
 * items. It is wired up by FindOutside, InitMap(widget) and Init, and StartInteraction starts it.
 * OnSelect records the option being dragged. Update then raycasts each frame to find the pipe
 * under it, and OnDrop calls CheckUp, which places a matching pipe or sends the option back. When
 * a map's water run finishes, OnAllRunning fills the pool and, once all pools are filled, moves to
 * the next map or calls the finish callback. Pending guide and hint timers are kept in one handle,
 * which each new selection cancels.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class ConnectPipeControl : BaseWidgetWithSObject
    {
        private Camera                  _cam;
        private Camera                  _uiCam;
        /// <summary>
        /// Holds one FishPoolMap per entry of MapList, and _currentMapIndex selects which one is
        /// active.
        /// </summary>
        private List<FishPoolMap>       _mapList     = new List<FishPoolMap>();
        /// <summary>
        /// The pipe that OnSelect starts shining as a hint for the selected option; CheckUp stops
        /// it on drop.
        /// </summary>
        private PipeItemBase            _shinePipe;
        private int                     _currentMapIndex;
        private Action                  _finish;
        private Ray                     _ray;
        private RaycastHit[]            _hits;
        /// <summary>
        /// _hitPipe, _lastHitPipe and _isHitRight are per-drag state. Update writes them, or
        /// CheckUp on TV, and OnSelect and CheckUp reset them.
        /// </summary>
        private PipeItemBase            _hitPipe;
        private PipeItemBase            _lastHitPipe;
        private bool                    _isHitRight;
        /// <summary>
        /// Handle of the pending delayed guide or hint call. OnSelect cancels it so a hint cannot
        /// fire while the player is dragging.
        /// </summary>
        private ITimeHandler _waitGuideCor;
        private OptionItem       _currentPickItem;
        /// <summary>
        /// Options currently shown in the common option bar. On TV, CheckUp searches this array to
        /// find the index of the option to disable.
        /// </summary>
        private OptionItem[]     _options;
        private GameObject       _itemPrefab2;
        private GameObject _itemPrefab3;
        /// <summary>
        /// Start and end of the drag guide. The start is the first round-one option, and the end is
        /// the first pipe item of map 0's running control.
        /// </summary>
        private GameObject _startPoint;
        private GameObject _endPoint;
        private GameObject _characterEffect;
        private bool       _isTV;
        /// <summary>
        /// Set only on the TV path, so that the picked option can be tweened onto its pipe.
        /// </summary>
        private Transform  _optionTrans;

        /// <summary>
        /// Stays true until the first correct placement. While true, drops fall back to the drag
        /// guide rather than the option hint.
        /// </summary>
        public bool isNeedGuide = true;

        protected ConnectPipeControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // MapList gets only index 1 here; index 0 is filled by FindOutside from an outside
            // parent.
            CameraPoint     = BaseView.FindObject("相机点", transform).transform;
            ChangeMapEffect = BaseView.FindObject("场景刷新特效", transform);
            MapList         = new GameObject[2];
            MapList[1]      = BaseView.FindObject("地图2", transform);
        }

        /// <summary>
        /// FindOutside must have run first, because InitMapComp reads MapList[0].transform. This
        /// must also run before Init, since InitUI reads _mapList[0].
        /// </summary>
        public void InitMap(Interaction_0x6c34_Widget widget)
        {
            _mapList = new List<FishPoolMap>();
            InitMapComp(widget);
        }

        public void Init(Camera uiCam, Camera mainCam, Action finish)
        {
            _cam    = mainCam;
            _uiCam  = uiCam;
            _finish = finish;

            // On TV no per-frame raycast is registered, and CheckUp resolves the target pipe
            // directly from the picked option instead.
            _isTV = ChineseCharacterUtility.IsTV();

            if (!_isTV)
            {
                gameObject.HandleUpdateEvent(Update);
            }
            
            InitUI();
        }

        public void StartInteraction()
        {
            InitMap();

            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
        }

        private void InitMap()
        {
            // Registers OnAllRunning as the callback of the current map's running control. It is
            // called again for each new map after the index advances.
            _mapList[_currentMapIndex].runningControl.InitRunningControl(OnAllRunning);
        }

        private void ShowMap()
        {
            // Hides only the map just before the current one, so this assumes maps are shown
            // strictly in index order.
            if (_currentMapIndex > 0)
            {
                _mapList[_currentMapIndex - 1].HideMap();
            }
            _mapList[_currentMapIndex].ShowMap();
        }

        public void OnSelect(OptionItem option)
        {
            if (_waitGuideCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitGuideCor);
                _waitGuideCor = null;
            }

            // Clears the previous drag's hit state so that a stale pipe from an earlier drag
            // cannot be placed by this drop.
            _hitPipe            = null;
            _lastHitPipe        = null;
            _isHitRight         = false;
            _currentPickItem    = option;

            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }

            // Asks the current map for a pipe matching the option's type and dir and makes it
            // shine as a hint. It may return null, in which case nothing shines.
            _shinePipe = _mapList[_currentMapIndex].GetShowHintPipe(_currentPickItem.type, _currentPickItem.dir);
            if (_shinePipe != null) _shinePipe.Shine(true);

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public void OnDrop()
        {
            // Ignores a drop that has no active selection.
            if (_currentPickItem == null)
                return;
            
            CheckUp();
        }

        /// <summary>
        /// Resolves the drop of the current option. The outcome is one of three: placed on a
        /// matching pipe, rejected on a wrong or already-placed pipe, or returned because no pipe
        /// was hit. It then schedules the next guide or hint. It is async only for the TV tween
        /// wait, and after that wait it checks IsDisposed before touching state.
        /// </summary>
        private async void CheckUp()
        {
            if (_lastHitPipe != null) 
                _lastHitPipe.StopShine();
            if (_shinePipe != null) 
                _shinePipe.StopShine();

            {
                // On TV there is no raycast, so the drop always counts as correct on the pipe the
                // map returns for this option, and that option's slot in the bar is disabled by
                // its index.
                if (_isTV)
                {
                    _optionTrans = _currentPickItem.transform;
                    _hitPipe = _mapList[_currentMapIndex].GetPipe(_currentPickItem);
                    _isHitRight = true;
                    for (int i = 0; i < _options.Length; i++)
                        if (_options[i] == _currentPickItem)
                        {
                            AppCore.Facade.SendNotification("interactionstepcmds_disable_common_option", i);
                            break;
                        }
                }
            }
            
            // Captures the id before clearing the selection, because the notifications below still
            // need it.
            var optionId = _currentPickItem.id;

            _currentPickItem    = null;
            _lastHitPipe        = null;

            var isTabMap = false;

            if (_hitPipe != null)
            {
                _hitPipe.StopShine();

                if (_isHitRight)
                {
                    if (_isTV)
                    {
                        // Projects the pipe from the main camera to screen, then back into the UI
                        // camera's world, keeping the option's own z. The option then moves over
                        // 0.3 s, and the delay waits the same 0.3 s.
                        Vector3 targetPos = _uiCam.ScreenToWorldPoint(_cam.WorldToScreenPoint(_hitPipe.transform.position));
                        targetPos.z = _optionTrans.position.z;
                        _optionTrans.DOMove(targetPos, 0.3F);
                        await UniTask.DelaySeconds(0.3F).SuppressCancellationThrow();
                        if (IsDisposed)
                            return;
                    }

                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", optionId);

                    _characterEffect.SetActive(false);
                    // Positions the character effect 0.3 units above the pipe while it is still
                    // hidden. The PlayPlace callback shows it.
                    _characterEffect.transform.position = _hitPipe.Pipe.position + Vector3.up * 0.3f;

                    _hitPipe.PlayPlace(() =>
                    {
                        // Turning the effect off and on restarts it. Its z is clamped to at most
                        // -0.1; for example, a z of 0.2 becomes -0.1, while -0.5 is kept.
                        _characterEffect.SetActive(false);
                        if (_characterEffect.transform.position.z > -0.1f)
                        {
                            var pos = _characterEffect.transform.position;
                            pos.z = -0.1f;
                            _characterEffect.transform.position = pos;
                        }
                        _characterEffect.SetActive(true);
                        AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                        _mapList[_currentMapIndex].UpdateRunning();
                    });

                    // Any correct placement ends the drag-guide phase for the rest of the
                    // interaction.
                    isNeedGuide = false;

                    // Once every pipe of the map is placed, the bar is hidden and NextRound runs
                    // after 0.5 s. The return skips the hint scheduling below.
                    if (CheckPipeState())
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                        ChineseCharacterUtility.Invoke(RefSObject, 0.5F, () =>
                        {
                            NextRound();
                        });
                        return;
                    }
                        
                }
                else
                {
                    Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", false);
                    // A wrong or already-placed pipe plays the error sound and voice, and the
                    // option is sent back with the shake-and-return usage type.
                    AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", optionId, OptionUsedType.摇晃并移回选项栏);
                    Voice.Play("z_0x6c34.seg/audio/voice/vxzshui002.ogg", false);
                }
            }
            else
            {
                // Dropping on no pipe only sends the option back, and isTabMap later suppresses
                // the 5 s hint for that drop.
                isTabMap = true;
                AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", optionId);
            }

            if (isNeedGuide)
            {
                // On non-TV, while the guide phase lasts, the drag guide is shown again 0.5 s
                // after a failed drop.
                if (!_isTV)
                    _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 0.5F, () =>
                    {
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPoint.transform.position, GetEndPos(), true);
                    });
            }
            else
            {
                _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 5F, () =>
                {
                    if(!isTabMap)
                        AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                });
            }
        }

        /// <summary>
        /// Registered only on non-TV platforms. While an option is held, it casts a 50-unit ray
        /// from the main camera through the screen position of the option's Decoration and looks
        /// for a pipe among the hits.
        /// </summary>
        private void Update()
        {
            if (_currentPickItem != null)
            {
                _hitPipe = null;
                _ray = _cam.ScreenPointToRay(_uiCam.WorldToScreenPoint(_currentPickItem.Decoration.position));
                _hits = Physics.RaycastAll(_ray, 50);

                for (int i = 0; i < _hits.Length; i++)
                {
                    // _hitPipe is reassigned on each hit, so without a break it ends up as the
                    // lookup result of the last hit, which may be null.
                    _hitPipe = _mapList[_currentMapIndex].GetPipe(_hits[i].transform);
                    if (_hitPipe != null)
                    {
                        // An already-placed pipe is never a valid target, even if its type and dir
                        // match.
                        if (_hitPipe.isPlaced)
                        {
                            _isHitRight = false;
                        }
                        else
                        {
                            var isResult = CheckMatch(_hitPipe, _currentPickItem);

                            if (isResult)
                            {
                                // The first unplaced matching pipe wins: it shines, and the loop
                                // stops so that _hitPipe keeps it for the drop.
                                _hitPipe.Shine(true);
                                _isHitRight = true;
                                break;
                            }
                            else
                            {
                                _isHitRight     = false;
                                // Remembers the last mismatching pipe so CheckUp can stop its
                                // shine on drop.
                                _lastHitPipe    = _hitPipe;
                            }
                        }
                    }
                }

                // When the ray ends on no pipe, the remembered mismatch is forgotten.
                if (_hitPipe == null)
                {
                    if (_lastHitPipe != null)
                    {
                        _lastHitPipe    = null;
                    }
                }
            }
        }

        /// <summary>
        /// A pipe and an option match only when both type and dir are equal. For example, option 0
        /// of round one (RightAngled, dir 0) matches only a RightAngled pipe with dir 0.
        /// </summary>
        private bool CheckMatch(PipeItemBase item1, OptionItem item2)
        {
            if (item1.type == item2.type && item1.dir == item2.dir)
            {
                return true;
            }

            return false;
        }

        private bool CheckPipeState()
        {
            return _mapList[_currentMapIndex].IsAllPipePlaced;
        }

        /// <summary>
        /// Called by the current map's running control when the water run completes. Each call
        /// plays this map's pool fill, but only when all pools of the map are filled does the map
        /// sequence move on.
        /// </summary>
        private void OnAllRunning(WaterRunningControl wrc)
        {
            var pool = _mapList[_currentMapIndex].pool;
            pool.PlayFill();

            if (_mapList[_currentMapIndex].IsAllPoolFilled)
            {
                // After the pool's feedbackDelay the index advances. Past the last map the finish
                // callback runs; with two maps, that happens when the index reaches 2.
                ChineseCharacterUtility.Invoke(RefSObject, pool.feedbackDelay, () =>
                {
                    _currentMapIndex++;
                    if (_currentMapIndex >= _mapList.Count)
                    {
                        _finish();
                        return;
                    }

                    // The map transition takes 1.5 s to the effect and re-init, 1 s to ShowMap,
                    // and 0.5 s to resume the run and show the bar. The bar therefore appears
                    // feedbackDelay + 3 s after the last pool fills, and the hint starts 5 s after
                    // that.
                    ChineseCharacterUtility.Invoke(RefSObject, 1.5F, () =>
                    {
                        InitMap();
                        
                        // Deactivating the effect before activating it restarts it even if it was
                        // still active from a previous transition.
                        ChangeMapEffect.SetActive(false);
                        ChangeMapEffect.SetActive(true);
                        EffectManager.ShowHolders(ChangeMapEffect.name, ChangeMapEffect);
                        Sound.Play("z_0x6c34.seg/audio/sound/sfxcgxzshui04505.ogg", false);

                        ChineseCharacterUtility.Invoke(RefSObject, 1F, () =>
                        {
                            ShowMap();

                            ChineseCharacterUtility.Invoke(RefSObject, 0.5F, () =>
                            {
                                _mapList[_currentMapIndex].UpdateRunning();
                                AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                                _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 5, () =>
                                {
                                    AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                                });
                            });
                        });
                    });
                });
            }
        }

        public void Stop()
        {
            // Only the last map in the list is stopped.
            _mapList[_mapList.Count - 1].Stop();
        }

        public Transform  CameraPoint { get; private set; }
        public GameObject ChangeMapEffect { get; private set; }
        public GameObject[] MapList { get; private set; }
        
        /// <summary>
        /// Loads both option prefabs, builds the round-one options and shows them in the common
        /// option bar. After 0.5 s it shows either the drag guide or the first option's hint. Each
        /// await is followed by a disposal check, so a widget torn down mid-load does no further
        /// work.
        /// </summary>
        private async void InitUI()
        {
            _itemPrefab2 = (await AppCore.Res.LoadAsync<GameObject>("z_0x6c34.seg/prefab/interaction0x6c34optionitem2.prefab", Token))?.Result;
            _itemPrefab3 = (await AppCore.Res.LoadAsync<GameObject>("z_0x6c34.seg/prefab/interaction0x6c34optionitem3.prefab", Token))?.Result;

            if (IsDisposed) 
                return;
            
            _options = InitRoundOneOption();

            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.6F, OptionUsedType.不自动控制);
            if (IsDisposed)
                return;
            
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), ignoreTimeScale: false, cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed) 
                return;

            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            _waitGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 0.5F, () =>
            {
                if (isNeedGuide)
                {
                    if (!_isTV)
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPoint.transform.position, GetEndPos(), true);
                }
                else
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
                }
            });
        }

        /// <summary>
        /// Instantiates an option from the prefab and returns it inactive. The root takes the
        /// parent placement, and the prefab's first child takes the item placement. Type and dir
        /// are what CheckMatch compares, and id is the index in the bar.
        /// </summary>
        private OptionItem InitOption(GameObject prefab, int index, ItemInfo itemParentInfo, ItemInfo itemInfo, PipeType type, int dir)
        {
            GameObject    itemGameObject    = Object.Instantiate(prefab);
            Transform     itemTransform     = itemGameObject.transform.GetChild(0);
            
            // The object is created without a parent, so this localPosition is also its world
            // position.
            itemGameObject.transform.localPosition  = itemParentInfo.pos;
            itemGameObject.transform.eulerAngles    = itemParentInfo.angle;

            itemTransform.localPosition = itemInfo.pos;
            itemTransform.eulerAngles = itemInfo.angle;
            
            
            OptionItem    item              = AddWidget<OptionItem>(itemGameObject.transform);
            item.type                       = type;
            item.dir                        = dir;
            item.id                         = index;
            
            itemGameObject.SetActive(false);

            return item;
        }

        private OptionItem[] InitRoundOneOption()
        {
            OptionItem[] temp = new OptionItem[2]
            {
                InitOption(_itemPrefab2, 0, new ItemInfo { pos = new Vector3(0f, 0f, -58f), angle = Vector3.zero }, new ItemInfo { pos = new Vector3(6.6f, 0f, -21.99998f), angle = new Vector3(-90f, 0f, 0) }, PipeType.RightAngled, 0),
                InitOption(_itemPrefab3, 1, new ItemInfo { pos = Vector3.back * 58,                angle = Vector3.zero }, new ItemInfo { pos = new Vector3(5.699989f, 0f, -21.99998f), angle = Vector3.up * 90f },      PipeType.Straight,    0)
            };
            
            _startPoint = temp[0].gameObject;
            // Needs _mapList already built by InitMap(widget). The first pipe item of map 0
            // becomes the drag guide's target.
            _endPoint = _mapList[0].runningControl.PipeItemList[0];

            return temp;
        }

        /// <summary>
        /// Builds the three round-two options: two RightAngled with dir 1 and dir 2, and one
        /// Straight with dir 1. Each dir must match a pipe of map 1 for CheckMatch to accept it.
        /// </summary>
        private OptionItem[] InitRoundTwoOption()
        {
            OptionItem[] temp = new OptionItem[3]
            {
                InitOption(_itemPrefab2, 0, new ItemInfo { pos = Vector3.back * 58, angle = Vector3.zero }, new ItemInfo { pos = Vector3.right * 3f,  angle = new Vector3(180f, 90f,  -90f) }, PipeType.RightAngled, 1),
                InitOption(_itemPrefab2, 1, new ItemInfo { pos = Vector3.back * 58, angle = Vector3.zero }, new ItemInfo { pos = Vector3.zero,        angle = new Vector3(90f,  -90f, 90f) },  PipeType.RightAngled, 2),
                InitOption(_itemPrefab3, 2, new ItemInfo { pos = Vector3.back * 58, angle = Vector3.zero }, new ItemInfo { pos = Vector3.zero,        angle = new Vector3(90f,  90f,  0f) },   PipeType.Straight,    1)
            };
            
            return temp;
        }
        
        public async void NextRound()
        {
            // The round-one bar is closed before the round-two options are built and shown with
            // the same settings.
            AppCore.UI.Close(UIs.WndCommonOptionBar);

            _options = InitRoundTwoOption();
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.6F, OptionUsedType.不自动控制);
        }

        private void InitMapComp(Interaction_0x6c34_Widget widget)
        {
            // Each map widget is created, linked to the page items outside this transform, and
            // initialised with its index.
            for (int i = 0; i < MapList.Length; i++)
            {
                _mapList.Add(AddWidget<FishPoolMap>(MapList[i].transform));
                _mapList[i].FindOutside(widget.PageItems.transform);
                _mapList[i].Init(i, widget);
            }

            // The coordinate lists are assigned after Init, so FishPoolMap.Init runs before they
            // exist. Map 0 gets 25 (x, y) entries here and map 1 gets 41.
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

        public void FindOutside(Transform outParent)
        {
            // Fills MapList[0], which stays null until this runs. It must be called before
            // InitMap(widget).
            MapList[0] = BaseView.FindObject("PageItems/新汉字-新字教学-第17课场景-汉字水01-土壤/地图1", outParent);
        }

        public Vector3 GetEndPos()
        {
            // Converts a main-camera world point into the UI camera's world. The z passed to
            // ScreenToWorldPoint is the point's depth from the main camera, and it is used as a
            // distance from the UI camera.
            var screenPos = _cam.WorldToScreenPoint(_endPoint.transform.position);
            return _uiCam.ScreenToWorldPoint(screenPos);
        }

        public void LoadCharactEffect(string character)
        {
            // Loads synchronously, then instantiates under this transform tilted 45° about x. The
            // outline colour works out to about (0.52, 0.73, 0.97). The effect stays hidden until
            // a correct placement shows it.
            var res = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab");
            _characterEffect = Object.Instantiate(res.Result, transform);
            _characterEffect.transform.eulerAngles = Vector3.right * 45f;

            var compt = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            compt.GetCharacterEffect(character, CharacterEffectType.叠字);
            compt.SetFaceColor(Color.white);
            compt.SetOutLineColor(new Color(133f / 255, 186f / 255, 247f / 255));
            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// Returns the active map. After the final map completes, the index equals the list count.
        /// </summary>
        public FishPoolMap GetCurFishPoolMap()
        {
            return _mapList[_currentMapIndex];
        }
    }
}
