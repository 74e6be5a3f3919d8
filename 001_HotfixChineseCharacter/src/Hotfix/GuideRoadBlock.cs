/*
 * Drives a guide character that leads the player's car along a NavMesh path to a target point,
 * with an arrow effect under the car pointing the way. A notice carrying the guide-road root
 * transform runs InitGuide, which wires up trigger widgets and loads the guider asynchronously. A
 * click notice then runs StartGuide, which picks a target, computes path corners and flies the
 * guider in. After landing, CheckGuide runs on every car move as a state machine over GuideState,
 * and contraption trigger callbacks switch between guiding, waiting and following. StopGuide and
 * FinishGuide remove the listeners and reset the shared flags.
 */
using UnityEngine;
using UnityEngine.AI;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using static XPI.Res;
using App.Main;
using static XPI.Aud;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// A mediator block that registers GuideRoadProxy and reacts only to the notice names returned
    /// by ListenNotices. Most of its fields are per-guide state that StartGuide resets and
    /// FinishGuide clears.
    /// </summary>
    public class GuideRoadBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base constant with the same string that the constructor passes to the base
        /// class.
        /// </summary>
        public new const string NAME = "GuideRoadBlock";

        /// <summary>
        /// The guider is moved to this layer while it flies in, which is when the prop camera is
        /// enabled, and is set back to GuiderLayer on landing or when StopGuide cancels the flight.
        /// </summary>
        private const int PropCamLayer = 8;
        private const int GuiderLayer = 10;
        /// <summary>
        /// Layer mask for every OverlapSphereNonAlloc query that looks for contraption trigger
        /// colliders at path corners or at the car.
        /// </summary>
        private const int PropTriggerMask = 131072;
        /// <summary>
        /// Layer mask for the short downward raycast in UpdatePointers that reads the ground normal
        /// under the car.
        /// </summary>
        private const int MapMask = 32768;

        private List<GameObject> _cornerMarks = new List<GameObject>();
        /// <summary>
        /// Disabled while CalculatePath queries the NavMesh and re-enabled on every exit from it.
        /// </summary>
        private DynamicNavMeshBuilder _carNavMeshBuilder;
        private Transform _guideTrans;
        private Transform _pointer;
        /// <summary>
        /// The pointer's GameObject, toggled by ShowPointer and HidePointer, with _isPointerShowing
        /// tracking its state.
        /// </summary>
        private GameObject _poinerObj;
        private Transform _pointerEffect;
        private GameObject _guideMap;
        private CarWidget _carWidget;
        private GuideCharacterWidget _guideCharacterWidget;
        private ColliderWidget _collWidget;
        private CarProxy _carProxy;
        /// <summary>
        /// Moved to the chosen guide position when a guide starts.
        /// </summary>
        private Transform _tempGuidePoint;

        private NavMeshSurface _navMeshSurface;
        /// <summary>
        /// Reused by every CalculatePath call; its corners are cleared after they are copied into
        /// _corners.
        /// </summary>
        private NavMeshPath _path;

        /// <summary>
        /// Distance in units from the car at which the guider is placed at start.
        /// CheckSartGetThrouhLink compares squared distances against 2 * 2 = 4.
        /// </summary>
        private float _pointerDis;
        /// <summary>
        /// Base squared follow distance: 16, that is 4 units. _carFollowDistanceLimitSqr falls back
        /// to this value whenever the car gets this close.
        /// </summary>
        private float _guiderDisSqr;
        /// <summary>
        /// Squared radius around _waitPos inside which the car counts as approaching a contraption.
        /// It is overwritten per link as the car's squared distance plus 1.
        /// </summary>
        private float _waitDisSqr;
        /// <summary>
        /// Path corners from the last CalculatePath. Only the first _cornersLength entries are
        /// current, because the array is reused and only grows.
        /// </summary>
        private Vector3[] _corners;
        /// <summary>
        /// The "in" wait point where the guider stands while the car enters the target contraption.
        /// </summary>
        private Vector3 _waitPos;
        /// <summary>
        /// The "out" point paired with _waitPos, where the guider goes while the car passes through
        /// and where it expects the car to come out.
        /// </summary>
        private Vector3 _showPos;
        /// <summary>
        /// Single-slot buffer, so each overlap query sees at most one collider, and only that one
        /// is checked against the proxy.
        /// </summary>
        private Collider[] _hitColls;
        /// <summary>
        /// The contraption trigger that the current path is known to pass through. It is null when
        /// the next stretch has no contraption, and several branches test it for that.
        /// </summary>
        private Collider _waitFinishLinkColl;

        public enum GuideState
        {
            Guide,          //正常引导状态
            WaitCarEnter,   //等待小车进入机关，机关动画完成后进入WaitCarExit
            WaitCarExit,    //等待小车离开机关，小车离开机关后进入WaitCarFollow或者FinishGuide
            WaitCarFollow,  //等待小车跟随，小车重新跟上引导后，进入Guide状态
            FinishGuide,    //小车到达终点后的状态
            StopGuide,      //停止引导
        }
        /// <summary>
        /// SetGuideState copies the old value into _lastState before changing it. WaitCarFollow
        /// uses _lastState to decide which state to return to.
        /// </summary>
        private GuideState _state;
        private GuideState _lastState;
        /// <summary>
        /// Becomes true only after the guider prefab is loaded and instantiated. Until then, click
        /// notices are ignored.
        /// </summary>
        private bool _isGuideReady;
        private bool _isGuiding;
        /// <summary>
        /// Navigation target. It may be replaced by an override from guidePointDic and then snapped
        /// onto the NavMesh, while _realGuidePos keeps the actual point that the pointer aims at in
        /// FinishGuide state.
        /// </summary>
        private Vector3 _guidePos;
        private Vector3 _realGuidePos;
        /// <summary>
        /// Handle of the PlayFinish coroutine, kept so that StopGuide and FinishGuide can cancel it
        /// early.
        /// </summary>
        private ILRSCoroutine.CoroutineID _finishCor;
        private SArea _mapArea;
        private Vector3 _carSamplePos;
        private NavMeshHit _hit;
        private GuideRoadProxy _guideProxy;
        private List<ColliderWidget> _triggerWidgets;
        private bool _isEnterHideArea;
        private bool _isPointerShowing;
        private bool _isGuiderGoingToWaitPos;
        private Vector3 _carPos;
        private Vector3 _guiderPos;
        private Vector3[] _pointerPosArray;
        private int _pointerPosArrayLeagth;
        /// <summary>
        /// Index of the corner the guider is heading for and the pointer aims at. Corner 0 is the
        /// car's own sampled start point.
        /// </summary>
        private int _cornerStartIndex;
        /// <summary>
        /// Set to the start corner only when the car begins right at a contraption, and -1
        /// otherwise. IsGoThroughLink treats that corner specially.
        /// </summary>
        private int _guideStartCornerIndex;
        private int _cornerEndIndex;
        private int _cornersLength;
        /// <summary>
        /// Scratch values shared by many methods to avoid allocations. Any called method may
        /// overwrite them, so they carry no meaning across calls.
        /// </summary>
        private Vector3 _tempVector;
        private Vector3 _tempVector2;
        private Vector3 _tempVector3;
        private Vector3 _findGuiderPos;
        private int _guiderStartIndex;
        private RaycastHit[] _raycastHits;
        private int _hitCount;
        private int _nearestHitIndex;
        private float _distance;
        private float _tempFloat;
        private float _tempFloat2;
        /// <summary>
        /// True when the last path reached the target. If it is false, UpdatePath recomputes the
        /// whole path from the car instead of advancing to the next corner.
        /// </summary>
        private bool _isFindCompletePath;
        private Transform _obstacleTrans;
        private bool _isCheckObstacle;
        /// <summary>
        /// Tool type chosen by an obstacle tool guide, and None for a normal guide. The 水枪 value
        /// loosens several follow, height and pointer-hiding limits. StopGuide resets it to None.
        /// </summary>
        private LoadAssetsDataProxy.ToolType _specifiedObstacleProp = LoadAssetsDataProxy.ToolType.None;

        private NavMeshHit _navHit;
        private bool _isHitResult;
        private List<GameObject> _tempPointers;
        private GameObject _cornerMark;
        private int _index;
        private Vector3 _checkPointOffset;
        /// <summary>
        /// Lift applied to segment midpoints before checking them for contraption triggers.
        /// </summary>
        private Vector3 _pointerCheckOffset;
        private int _carFollowIndex;
        private ILRSCoroutine.CoroutineID _playGuiderFlyToLandCor;
        /// <summary>
        /// Current squared car-to-guider distance under which the car counts as following. It is
        /// widened to the wait distance at contraptions and to the exit distance in FinishLink, and
        /// it shrinks back to _guiderDisSqr once the car comes within 4 units.
        /// </summary>
        private float _carFollowDistanceLimitSqr;
        private ColliderWidget _triggerLearnToGuideAreaWidget;
        /// <summary>
        /// Keeps the voice prompt loop in PlayGuideToClickGuideButton running. StartGuide clears
        /// it.
        /// </summary>
        private bool _isShowingGuideToClickGuideRoadBtn;
        /// <summary>
        /// When set, finishing the guide reports isCountDown false instead of true, and the flag is
        /// then cleared.
        /// </summary>
        private bool _isJustLearnedToGuideRoad;
        private bool _isPause;
        private MaterialPropertyBlock _pointerProp;
        /// <summary>
        /// Every child particle renderer of the pointer effect is given the same new material, so
        /// one ZTest change in SetPointerAlways affects all of them.
        /// </summary>
        private ParticleSystemRenderer[] _pointerRenderers;
        private Material _pointerMat;
        private bool _isPointerAlways;
        /// <summary>
        /// Squared car-to-guider distance, written by CheckIsCarFollow and read afterwards by
        /// UpdateGuider and the WaitCarFollow branch.
        /// </summary>
        private float _carGuiderDistance;
        /// <summary>
        /// Corner index at which the path enters _waitFinishLinkColl, and -1 when there is none.
        /// When the guider reaches this corner, UpdateGuider switches to waiting instead of
        /// advancing.
        /// </summary>
        private int _getThroughLinkIndex;
        private GameObject _blockObjs;
        /// <summary>
        /// Set on the first CheckGuide after a start. Until then, OnTriggerEnter does not jump
        /// straight to WaitCarExit, and the WaitCarEnter branch of CheckGuide handles the target
        /// link instead.
        /// </summary>
        private bool _isCarMovedAfterStartGuide;
        private bool _isCarEnterTargetLink;
        private bool _isCarEnterAnyLink;
        private string _targePointName;
        private Transform _unlockPointsParent;
        /// <summary>
        /// Squared guider-to-target distance that ends the guide. It is 0.5 (about 0.71 units) for
        /// unlock areas and 6.25 (2.5 units) for prop points.
        /// </summary>
        private float _reachTargetDis;

        public GuideRoadBlock() : base("GuideRoadBlock")
        {
        }

        /// <summary>
        /// The proxy created here is fetched again by name in InitGuide.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var proxyTypes = new List<IProxy>();
            proxyTypes.Add(new GuideRoadProxy());
            return proxyTypes;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Every name here has a matching case in HandleNotices. A notice not listed here never
        /// reaches the switch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notes = new List<string>();
            notes.Add("mapcmds_guide_road_instantiated");
            notes.Add("mapcmds_click_guide_button");
            notes.Add("mapcmds_leave_map");
            notes.Add("guideroadcmds_guider_enter_obstacle");
            notes.Add("guideroadcmds_guider_exit_obstacle");
            notes.Add("guideroadcmds_finish_one_time_contraption");
            notes.Add("guidechangecarcmds_start_guide_change_car");
            notes.Add("guidechangecarcmds_finish_guide_change_car");
            notes.Add("guidechangecarcmds_lead_to_diy");
            notes.Add("mapcmds_car_fall_off");
            notes.Add("mapcmds_car_landed");
            notes.Add("guideroadcmds_add_off_mesh_link_info");
            notes.Add("guideroadcmds_start_obstacle_tool_guide");
            notes.Add("mappropinstancecmds_prop_trigger_enter");
            notes.Add("mappropinstancecmds_prop_box_show");
            notes.Add("mappropinstancecmds_get_all_props");
            notes.Add("movecarcmds_car_start_rebound");
            notes.Add("movecarcmds_car_finish_rebound");
            notes.Add("tunnelcmds_car_down_into_tunnel");
            notes.Add("tunnelcmds_car_out_of_tunnel");
            return notes;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_guide_road_instantiated"://接收初始化通知，进行初始化
                    // args[0] is the root of the guide road prefab, and InitGuide depends on its
                    // child order.
                    InitGuide(args[0] as Transform);
                    break;
                case "mapcmds_click_guide_button"://请求引导
                    // A click that arrives before the guider prefab has loaded does nothing.
                    if (_isGuideReady)
                    {
                        StartGuide();
                    }
                    break;
                case "mapcmds_leave_map":
                    // Leaving the map ends the guide at once, without the closing talk animation.
                    StopGuide(false);
                    break;
                case "guideroadcmds_guider_enter_obstacle":
                    // While an obstacle is set, the guider spins and gets a collider widget,
                    // created only once, so that GuiderEnter fires when it touches a collider
                    // under that obstacle.
                    _obstacleTrans = args[0] as Transform;
                    _isCheckObstacle = true;
                    _guideCharacterWidget.PlayRotate();
                    if (_collWidget == null)
                    {
                        _collWidget = AddWidget<ColliderWidget>(_guideCharacterWidget.transform);
                        _collWidget.SetTriggerEventCallBack(GuiderEnter, null);
                    }
                    break;
                case "guideroadcmds_guider_exit_obstacle":
                    // Undoes the enter case and removes the guider's collider widget so that
                    // GuiderEnter stops firing.
                    _obstacleTrans = null;
                    _isCheckObstacle = false;
                    _guideCharacterWidget.StopRotate();
                    if (_collWidget != null)
                    {
                        RemoveWidget(_collWidget, false);
                        _collWidget = null;
                    }
                    break;
                case "guideroadcmds_finish_one_time_contraption":
                    // Stored as "first/second" so that StopGuide and FinishLink can find the
                    // contraption object with _guideMap.transform.Find and deactivate it. A third
                    // argument also tells an active guide that the contraption is passed.
                    string tempContName = (string)args[0] + "/" + (string)args[1];
                    _guideProxy.closeContraptionNames.Add(tempContName);
                    if (_isGuiding && args.Length > 2)
                    {
                        FinishLink();
                    }
                    break;
                case "guidechangecarcmds_start_guide_change_car":
                    // Pause only acts while guiding, and CheckGuide then returns early until
                    // Unpause.
                    Pause();
                    break;
                case "guidechangecarcmds_finish_guide_change_car":
                    Unpause();
                    break;
                case "mapcmds_car_fall_off":
                    if (_isGuiding)
                    {
                        // With the 水枪 tool, HidePointer(false) returns without hiding, so the
                        // pointer stays visible.
                        HidePointer(false);
                    }
                    break;
                case "mapcmds_car_landed":
                    if (_isGuiding)
                    {
                        // If the guider is more than 1 unit above the car after it lands, the car
                        // has dropped below the guide, and the guide stops. Otherwise the pointer
                        // is aimed again at the current corner, with a full snap, unless the car
                        // is inside a contraption trigger.
                        if (_state != GuideState.FinishGuide && _guideCharacterWidget.transform.position.y - _carWidget.transform.position.y > 1.0f)
                        {
                            StopGuide(false);
                        }
                        else
                        {
                            if (!_isCarEnterAnyLink)
                            {
                                _carPos = _carWidget.transform.position;
                                UpdatePointers(_corners[_cornerStartIndex], 1f);
                                ShowPointer();
                            }
                        }
                    }
                    break;
                case "guideroadcmds_add_off_mesh_link_info":
                    // Stores a named contraption link with its two end points in the proxy.
                    // CheckIsGoThroughLink later judges path segments against these by name.
                    _guideProxy.UpdateOffMeshLineInfo(args[0] as string, (Vector3)args[1], (Vector3)args[2]);
                    break;
                case "guideroadcmds_start_obstacle_tool_guide":
                    StartObstacleToolGuide((LoadAssetsDataProxy.ToolType)args[0]);
                    break;
                case "guidechangecarcmds_lead_to_diy"://进入DIY界面后去掉，不判断为飞入场景的引导
                    Pause();
                    break;
                case "mappropinstancecmds_prop_trigger_enter":
                case "mappropinstancecmds_prop_box_show":
                    // Touching a prop ends the guide. In FinishGuide state it skips the rest of
                    // PlayFinish, because FinishGuide cancels _finishCor. Any other state stops
                    // the guide without the countdown.
                    if (_isGuiding)
                    {
                        if (_state == GuideState.FinishGuide)
                        {
                            if (_isJustLearnedToGuideRoad)
                            {
                                _isJustLearnedToGuideRoad = false;
                                FinishGuide(false);
                            }
                            else
                            {
                                FinishGuide(true);
                            }
                        }
                        else
                        {
                            StopGuide(false);
                        }
                        Audio.Voice.StopAll();
                    }
                    break;
                case "mappropinstancecmds_get_all_props":
                    // Once every prop is collected, no guide is offered any more.
                    _guideProxy.isNeedGuide = false;
                    SendNotification("mapcmds_hide_map_menu_guide_btn");
                    break;
                case "movecarcmds_car_start_rebound":
                    if (_isGuiding)
                    {
                        HidePointer();
                    }
                    break;
                case "movecarcmds_car_finish_rebound":
                    // After a rebound the pointer is aimed again. In FinishGuide state it aims at
                    // the real target; otherwise, if the car is within about 0.77 units (squared
                    // 0.6) of the current corner, it aims at the following corner.
                    if (_isGuiding && !_isCarEnterAnyLink && _state != GuideState.WaitCarExit)
                    {
                        _carPos = _carWidget.transform.position;
                        if (_state == GuideState.FinishGuide)
                        {
                            UpdatePointers(_realGuidePos, 0.5f);
                        }
                        else
                        {
                            _tempVector = _carPos - _corners[_cornerStartIndex];
                            if (_tempVector.sqrMagnitude <= 0.6f)
                            {
                                UpdatePointers(_corners[_cornerStartIndex + 1], 1.0f);
                            } else
                            {
                                UpdatePointers(_corners[_cornerStartIndex], 1.0f);
                            }
                        }
                        ShowPointer();
                    }
                    break;
                case "tunnelcmds_car_down_into_tunnel":
                    if (_isGuiding)
                    {
                        // A guide never continues into a tunnel. The proxy flag is set even when
                        // no guide is running.
                        StopGuide(false);
                    }
                    _guideProxy.isInTunnel = true;
                    break;
                case "tunnelcmds_car_out_of_tunnel":
                    _guideProxy.isInTunnel = false;
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Both flags start false, so clicks are ignored until InitGuide's async load sets
            // _isGuideReady.
            _isGuideReady = false;
            _isGuiding = false;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Ends a running setup without the countdown when the block is removed, unless it is
            // already destroyed.
            if (!Destroyed && _isGuideReady)
            {
                StopGuide(false);
            }
        }

        /// <summary>
        /// Depends on the prefab layout: child 0 holds the pointer as its first child, child 1 is
        /// the temporary guide point, child 2 is the guide map of contraption triggers and child 4
        /// holds the hide areas. The named children are looked up with Find.
        /// </summary>
        private void InitGuide(Transform transform)
        {
            _guideTrans = transform;
            _guideProxy = AppCore.Facade.GetProxy<GuideRoadProxy>("GuideRoadProxy");
            Transform guide = transform.GetChild(0);
            _pointer = guide.GetChild(0);
            _poinerObj = _pointer.gameObject;
            // _corners starts with two slots and is enlarged in CalculatePath when a path has more
            // corners.
            _pointerPosArrayLeagth = 5;
            _pointerPosArray = new Vector3[_pointerPosArrayLeagth];
            _cornersLength = 2;
            _corners = new Vector3[_cornersLength];
            _tempGuidePoint = transform.GetChild(1);
            _guideMap = transform.GetChild(2).gameObject;

            _unlockPointsParent = transform.Find("GuideUnlockArea");

            // A fresh list on every init, filled by one-time contraption notices and emptied by
            // StopGuide.
            _guideProxy.closeContraptionNames = new List<string>();

            _pointerDis = 2f;
            _guiderDisSqr = 16f;
            // 3.5 * 3.5 = 12.25. This is only a default until GetGuiderPos or SetWait sets a
            // per-link value.
            _waitDisSqr = 3.5f * 3.5f;
            _hitColls = new Collider[1];
            _waitFinishLinkColl = null;
            // The ground raycast keeps up to three hits and then picks the nearest of them.
            _raycastHits = new RaycastHit[3];

            _path = new NavMeshPath();
            _guideProxy.UpdateDic(transform.Find("FixGuidePos"));

            _hit = new NavMeshHit();
            _triggerWidgets = new List<ColliderWidget>();
            Transform map = _guideMap.transform;
            // Each grandchild of the guide map, which is a contraption trigger, gets a widget
            // routed to OnTriggerEnter and OnTriggerExit. The group/contraption nesting matches
            // the "first/second" names kept in closeContraptionNames.
            for (int index = 0; index < map.childCount; index++)
            {
                for (int j = 0; j < map.GetChild(index).childCount; j++)
                {
                    ColliderWidget cw = AddWidget<ColliderWidget>(map.GetChild(index).GetChild(j));
                    cw.SetTriggerEventCallBack(OnTriggerEnter, OnTriggerExit);
                    _triggerWidgets.Add(cw);
                }
            }

            Transform guideHide = transform.GetChild(4);
            // Hide-area triggers only toggle the guide button and the _isEnterHideArea flag. They
            // do not stop a running guide.
            for (int i = 0; i < guideHide.childCount; i++)
            {
                ColliderWidget cw = AddWidget<ColliderWidget>(guideHide.GetChild(i));
                cw.SetTriggerEventCallBack(EnterHideArea, ExitHideArea);
            }

            // Not awaited. InitGuide returns before the guider exists, and _isGuideReady gates
            // every use of it.
            LoadGuiderAsyns();

            _carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");

            _cornerMark = transform.Find("Sphere").gameObject;

            _checkPointOffset = Vector3.up * 1.5f;
            _pointerCheckOffset = Vector3.up * 1f;
            _mapArea = ILRuntime.Redstone.SGlobal.CurrentScene.GetArea("MapArea");
            // These objects stay inactive except inside RebuildNavMesh, so they take part only in
            // the NavMesh bake.
            _blockObjs = transform.Find("尖尖不可行走区域").gameObject;
            _blockObjs.SetActive(false);
        }

        private void EnterLearnToGuideArea(object arg1, ColliderWidget arg2)
        {
            if ((arg1 as Collider).gameObject.name.Equals("Car"))
            {
                _triggerLearnToGuideAreaWidget.gameObject.SetActive(false);
                RemoveWidget(_triggerLearnToGuideAreaWidget);
                _guideProxy.SetLearnedToGuideRoad();
                SendNotification("appcmd_shielding_all_operation");

                //大车到达引导点触发新手引导
                SendNotification("vehicleworldcmds_car_move_limit", false);
                _mapArea.Coroutine.Add(_mapArea, PlayGuideToClickGuideButton());
            }
        }

        /// <summary>
        /// Sets the tool before the prompt, so that the next GetGuideTarget picks the point whose
        /// first prop name matches this tool.
        /// </summary>
        private void StartObstacleToolGuide(LoadAssetsDataProxy.ToolType obstacleType)
        {
            _specifiedObstacleProp = obstacleType;
            _mapArea.Coroutine.Add(_mapArea, PlayGuideToClickGuideButton());
        }

        /// <summary>
        /// Shows the guide button with a mask and a click hint at the guider's UI position, then
        /// repeats a voice line every clip length plus 5 seconds. Because StartGuide clears the
        /// flag, the loop ends after its current wait.
        /// </summary>
        IEnumerator PlayGuideToClickGuideButton()
        {
            var pos = AppCore.Facade.GetProxy<MapProxy>("MapProxy").guiderUIPos;
            SendNotification("mapcmds_show_map_menu_guide_btn", true);
            SendNotification("appcmd_show_mask_guide", pos, 3.5f, 0.3f);
            yield return Coro.Wait(0.35f);
            SendNotification("appcmd_show_click_guide", pos);
            _isShowingGuideToClickGuideRoadBtn = true;
            SendNotification("appcmd_cancel_shielding_all_operation");

            while (_isShowingGuideToClickGuideRoadBtn)
            {
                var voice = Audio.Voice.Play("$voice/vs6901041.ogg");
                voice.Source.bypassReverbZones = true;
                yield return Coro.Wait(voice.Length + 5f);
            }
        }

        private void EnterHideArea(object arg1, ColliderWidget arg2)
        {
            // Only the collider named "Car" counts, so other objects passing through do not hide
            // the button.
            if ((arg1 as Collider).gameObject.name.Equals("Car"))
            {
                _isEnterHideArea = true;
                _guideProxy.isInHideGuideArea = true;
                SendNotification("mapcmds_hide_map_menu_guide_btn");
            }
        }

        private void ExitHideArea(object arg1, ColliderWidget arg2)
        {
            if ((arg1 as Collider).gameObject.name.Equals("Car"))
            {
                _guideProxy.isInHideGuideArea = false;
                SendNotification("mapcmds_show_map_menu_guide_btn");
                _isEnterHideArea = false;
            }
        }

        /// <summary>
        /// Loads and instantiates the guider under the guide root, hidden. The Destroyed check
        /// after the await keeps a load that finishes after removal from touching the block.
        /// </summary>
        private async void LoadGuiderAsyns()
        {
            var loadTask = AppCore.Res.LoadAsync<GameObject>("vehicleworld/prefab/guidecharacter.prefab");
            var guider = await loadTask;
            if (Destroyed)
            {
                return;
            }
            if (guider != null && this != null)
            {
                GameObject guiderInst = GameObject.Instantiate(guider.Result, _guideTrans);
                _guideCharacterWidget = AddWidget<GuideCharacterWidget>(guiderInst.transform);
                guiderInst.name = "GuideCharacter";
                _guideCharacterWidget.Hide();
                _isGuideReady = true;
            }
        }

        private void StartGuide()
        {
            // Both flags must be reset before GetGuiderPos, because it may set
            // _isGuiderGoingToWaitPos for a start at a contraption.
            _isCarMovedAfterStartGuide = false;
            _isGuiderGoingToWaitPos = false;
            // FinishGuide sets _carWidget to null, so it is fetched again from the scene view on
            // every start.
            if (_carWidget == null)
            {
                VehicleWorldSceneView view = ViewComponent as VehicleWorldSceneView;
                _carWidget = view.CarWidget;
            }
            _obstacleTrans = null;
            _isCheckObstacle = false;
            _carPos = _carWidget.transform.position;
            // If no target is found, or the car is already within 1.5 units of it, nothing else
            // happens and no guide begins.
            if (GetGuideTarget())
            {
                _isPause = false;
                _isFindCompletePath = false;
                _isCarEnterAnyLink = false;
                _isCarEnterTargetLink = false;
                // The trigger map is activated before the path is computed, so contraption
                // triggers can report the car from the first frame.
                _guideMap.SetActive(true);
                _tempGuidePoint.position = _guidePos;
                //设定引导路线点
                if (!ResetPath())
                {
                    // ResetPath has already called StopGuide(false) when the path could not be
                    // computed.
                    return;
                }
                // The state is set first so that pointer updates run. Setting _lastState to Guide
                // as well means an early WaitCarFollow returns to Guide.
                SetGuideState(GuideState.Guide);
                _lastState = GuideState.Guide;
                _hitColls[0] = null;
                _waitFinishLinkColl = null;
                _isGuiding = true;
                _guideProxy.isGuidingRoad = true;
                _guiderStartIndex = 0;
                // This must come after ResetPath, because InitPointerPosQueue resets
                // _getThroughLinkIndex, which CheckSartGetThrouhLink may set to 1 here. It can
                // also switch the state to WaitCarEnter.
                GetGuiderPos();
                _guideCharacterWidget.GetReady();
                _guideCharacterWidget.SetPos(_findGuiderPos);
                _guideCharacterWidget.LookAtPos(_corners[_cornerStartIndex], 1f);
                _guideCharacterWidget.SetSpeed(_carWidget.currentSpeed);
                _carFollowDistanceLimitSqr = _guiderDisSqr;
                SendNotification("vehicleworldcmds_car_move_limit", false);
                SendNotification("appcmd_shielding_all_operation");
                HidePointer();
                // _pointerProp doubles as a marker that the effect and its shared material have
                // already been set up, so this runs only on the first guide.
                if (_pointerProp == null)
                {
                    _pointerProp = new MaterialPropertyBlock();
                    _pointerEffect = EffectManager.Load(_pointer.GetComponent<EffectHolder>().Address, _pointer);
                    _pointerRenderers = new ParticleSystemRenderer[_pointerEffect.childCount];
                    for (int i = 0; i < _pointerEffect.childCount; i++)
                    {
                        _pointerRenderers[i] = _pointerEffect.GetChild(i).GetComponent<ParticleSystemRenderer>();
                        if (i == 0)
                        {
                            _pointerMat = new Material(_pointerRenderers[0].material);
                        }
                        _pointerRenderers[i].material = _pointerMat;
                    }
                }
                
                //设定引导员飞向引导开始点
                _playGuiderFlyToLandCor = _mapArea.Coroutine.Add(_mapArea, PlayGuiderFlyToLand());

                SendNotification("guideroadcmds_start_guide_road");
                var guiderStart = Audio.Voice.Play("$voice/vs6905026.ogg");
                guiderStart.Source.bypassReverbZones = true;
                // If the player got here through the click prompt, the prompt is closed and the
                // guide is marked as just learned, which changes what FinishGuide reports.
                if (_isShowingGuideToClickGuideRoadBtn)
                {
                    _isJustLearnedToGuideRoad = true;
                    _isShowingGuideToClickGuideRoadBtn = false;
                    SendNotification("appcmd_hide_guide");
                    SendNotification("appcmd_hide_mask_guide");
                }
            }
        }

        /// <summary>
        /// Starts the guider at the guide button's screen position, projected at the guider's own
        /// screen depth, and flies it for 0.8 seconds on the prop camera layer. After landing and
        /// 0.5 more seconds, CheckGuide and StopCheckGuide are subscribed to the car's move events,
        /// and car control is handed back.
        /// </summary>
        IEnumerator PlayGuiderFlyToLand()
        {
            var cam = (ViewComponent as VehicleWorldSceneView).MainCamera_Camera;
            var chaScreenPos = cam.WorldToScreenPoint(_guideCharacterWidget.transform.position);
            var guiderUIPos = AppCore.Facade.GetProxy<MapProxy>("MapProxy").guiderUIPos;
            guiderUIPos.z = chaScreenPos.z;
            var guiderUIPosInWorld = cam.ScreenToWorldPoint(guiderUIPos);
            //开prop相机显示引导员
            SendNotification("camerascmds_enable_prop_cam");
            Utility.ChangeLayer(_guideCharacterWidget.transform, PropCamLayer);
            _guideCharacterWidget.ShowGuiderFromPos(guiderUIPosInWorld, 0.8f);
            _guideCharacterWidget.PlayFly();
            // Checks whether the car already sits inside a contraption trigger before it moves. If
            // that trigger is the target link, CheckGuide's WaitCarEnter branch moves straight to
            // WaitCarExit.
            if (Physics.OverlapSphereNonAlloc(_carPos, 0.5f, _hitColls, PropTriggerMask) >= 1)
            {
                _isCarEnterAnyLink = true;
                if (_hitColls[0] == _waitFinishLinkColl)
                {
                    _isCarEnterTargetLink = true;
                }
            }
            yield return Coro.Wait(0.8f);
            Utility.ChangeLayer(_guideCharacterWidget.transform, GuiderLayer);
            SendNotification("camerascmds_disable_prop_cam");
            _guideCharacterWidget.PlayLand();
            yield return Coro.Wait(0.5f);
            _guiderPos = _findGuiderPos;
            // Sets the guider idle before the listeners are added, unless the guide is already
            // finishing.
            StopCheckGuide();
            _guideCharacterWidget.SetGuideState();
            _carProxy.moved.AddListener(CheckGuide);
            _carProxy.stopMove.AddListener(StopCheckGuide);
            UpdatePointers(_corners[_cornerStartIndex], 1f);
            if (!_isCarEnterAnyLink && !_carProxy.isCarRebounding)
            {
                ShowPointer();
            }
            // Sends the move-limit notice with true, pairing the false sent in StartGuide, and
            // lifts the operation shielding.
            SendNotification("vehicleworldcmds_car_move_limit", true);
            SendNotification("appcmd_cancel_shielding_all_operation");
        }

        /// <summary>
        /// Chooses _guidePos, _realGuidePos, _targePointName and _reachTargetDis. When no prop
        /// points are left, it targets the first unlock area, in child order, that is not saved as
        /// unlocked; if every area is unlocked, the guide button is hidden. Otherwise it targets a
        /// prop point, and it returns false when the car is already within 1.5 units of that point.
        /// </summary>
        private bool GetGuideTarget()
        {
            if (null == _navMeshSurface)
            {
                VehicleWorldSceneView view = ViewComponent as VehicleWorldSceneView;

                _navMeshSurface = view.Map.GetComponent<NavMeshSurface>();
                _carNavMeshBuilder = view.SceneManager.GetComponentInChildren<DynamicNavMeshBuilder>();

            }
            // The NavMesh is baked again on every start, before any path query.
            RebuildNavMesh();
            var mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");

            if (mapItemProxy.propPointInfoList.Count == 0)
            {
                List<string> unlockPointName = new List<string>();
                unlockPointName.AddRange(SaveDataProxy.GetUnlockAreasData());
                int index = -1;
                for (int i = 0; i < _unlockPointsParent.childCount; i++)
                {
                    if (!unlockPointName.Contains(_unlockPointsParent.GetChild(i).name))
                    {
                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    _targePointName = _unlockPointsParent.GetChild(index).name;
                    _guidePos = _unlockPointsParent.GetChild(index).position;
                    _realGuidePos = _guidePos;
                    _reachTargetDis = 0.5f;
                    return true;
                }

                _guideProxy.isNeedGuide = false;
                SendNotification("mapcmds_hide_map_menu_guide_btn");
                return false;
            }
            else//道具cmd还有剩余则进行正常判断
            {
                _carPos = _carWidget.transform.position;
                float closestDis = float.PositiveInfinity;
                float distance = 0f;
                Vector3 pointPos = Vector3.zero;
                string guidePointName = "";
                if (_specifiedObstacleProp != LoadAssetsDataProxy.ToolType.None)
                {
                    for (int i = 0; i < mapItemProxy.propPointInfoList.Count; i++)
                    {
                        MapItemProxy.PosData posData = mapItemProxy.propPointInfoList[i];

                        // With an obstacle tool set, only the first point whose first prop name
                        // equals the tool's enum name is used, whatever its distance.
                        if (posData.propNameList[0] == _specifiedObstacleProp.ToString())
                        {
                            guidePointName = posData.posName;
                            _guidePos = mapItemProxy.pointInfoDic[guidePointName].transform.position;

                            break;
                        }
                    }
                }
                else
                {
                    string name = "";
                    for (int i = 0; i < mapItemProxy.propPointInfoList.Count; i++)
                    {
                        name = mapItemProxy.propPointInfoList[i].posName;

                        // Points without an entry in pointInfoDic are skipped.
                        if (mapItemProxy.pointInfoDic.ContainsKey(name))
                        {
                            pointPos = mapItemProxy.pointInfoDic[name].transform.position;
                            // The vertical difference is weighted 1000 times, so points on another
                            // level lose. For a car at the origin, (3,0,4) scores 25 and (1,0.2,1)
                            // scores 1 + 40 + 1 = 42, so the first point wins, unless the second
                            // has a guideWeight above 17.
                            distance = (pointPos.x - _carPos.x) * (pointPos.x - _carPos.x)
                                + (pointPos.y - _carPos.y) * (pointPos.y - _carPos.y) * 1000
                                + (pointPos.z - _carPos.z) * (pointPos.z - _carPos.z);
                            distance -= mapItemProxy.propPointInfoList[i].guideWeight;
                            if (distance < closestDis)
                            {
                                _guidePos = pointPos;
                                guidePointName = name;
                                closestDis = distance;
                            }
                        }
                    }
                }

                _targePointName = guidePointName;

                _realGuidePos = _guidePos;

                // An override from guidePointDic replaces the navigation target, but the pointer
                // still uses _realGuidePos at the end.
                if (_guideProxy.guidePointDic.ContainsKey(guidePointName))
                {
                    _guidePos = _guideProxy.guidePointDic[guidePointName];
                }

                // Snaps the target to the NavMesh within 1 unit. If that fails, the unsnapped
                // point is used as the path end.
                if (NavMesh.SamplePosition(_guidePos, out _hit, 1f, -1))
                {
                    _guidePos = _hit.position;
                }
                else
                {
                    _tempGuidePoint.position = _guidePos;
                }

                _tempVector = _carPos - _guidePos;
                if (Vector3.SqrMagnitude(_tempVector) <= 1.5f * 1.5f)
                {
                    Audio.Voice.Play("$voice/vs6901010.ogg");
                    SendNotification("mappropinstancecmds_tip_shake_prop", _targePointName);
                    return false;
                }
                    
                // 2.5 * 2.5 = 6.25, which is how close the guider must get to a prop point.
                _reachTargetDis = 2.5f * 2.5f;
            }

            return true;
        }

        /// <summary>
        /// The guider heads for corner 1, because corner 0 is the car's own start, and no
        /// contraption corner is known yet.
        /// </summary>
        private void InitPointerPosQueue()
        {
            _cornerStartIndex = 1;
            _getThroughLinkIndex = -1;
        }

        /// <summary>
        /// Subscribed to the car's moved event, so it runs only while the car moves. It refreshes
        /// _carPos, steps the guide state machine and updates the pointer's depth test. While the
        /// guider is flying to a point, only the pointer turns.
        /// </summary>
        public void CheckGuide()
        {
            if (!_isGuiding)
            {
                return;
            }
            if (_isPause)
            {
                return;
            }
            _carPos = _carWidget.transform.position;
            if (_guideCharacterWidget.isChangingPosition)
            {
                if (_isPointerShowing)
                {
                    UpdatePointers(_corners[_cornerStartIndex], 0.1f);
                }return;
            }
            _guiderPos = _guideCharacterWidget.transform.position;
            bool isNeedHighSpeed = _specifiedObstacleProp == LoadAssetsDataProxy.ToolType.水枪;
            switch (_state)
            {
                case GuideState.Guide:
                    // Reaching the target calls StopGuide with the countdown, which switches the
                    // state to FinishGuide.
                    if (!CheckReachTarget())
                    {
                        // The lenient check adds 6 to the squared limit. If the car falls behind,
                        // the guider idles and the state becomes WaitCarFollow.
                        if (CheckIsCarFollow(true))
                        {
                            if (!_isGuiderGoingToWaitPos)
                            {
                                UpdateGuider();
                            }
                        }
                        else
                        {
                            _guideCharacterWidget.SetIdle();
                            SetGuideState(GuideState.WaitCarFollow);
                        }

                        if (!_isPointerShowing && !_isCarEnterAnyLink && !_carProxy.isCarRebounding && _carProxy.isCarInteractive)
                        {
                            ShowPointer();
                        }
                        UpdatePointers(_corners[_cornerStartIndex], 0.1f);
                    }
                    break;
                case GuideState.WaitCarEnter:
                    // While the car stays within _waitDisSqr of the wait point, the guider walks
                    // there and then blocks and waits. If the car drifts out, the state becomes
                    // WaitCarFollow, and that state later returns here through _lastState.
                    _tempVector = _carPos - _waitPos;
                    _tempFloat = _tempVector.sqrMagnitude;
                    if (_tempFloat <= _waitDisSqr)
                    {
                        if (_guideCharacterWidget.IsInPostion(_waitPos))
                        {
                            _guideCharacterWidget.SetWaitState();
                            _guideCharacterWidget.SetBlock(true);
                        }
                        else
                        {
                            _guideCharacterWidget.GoToPositionInSpeed(_waitPos);
                            _guideCharacterWidget.LookAtPos(_waitPos, 0.1f);
                        }
                    }
                    else
                    {
                        SetGuideState(GuideState.WaitCarFollow);
                        if (!_isCarEnterAnyLink && !_carProxy.isCarRebounding)
                        {
                            ShowPointer();
                        }
                    }
                    CheckCarFollowIndex();
                    _tempVector2 = _carPos - _corners[_cornerStartIndex];
                    _tempFloat2 = _tempVector2.sqrMagnitude;
                    // Once the car is within about 1.73 units (squared 3) of the current corner,
                    // the pointer already aims at the next corner.
                    if (_tempFloat2 <= 3f)
                    {
                        UpdatePointers(_corners[_cornerStartIndex + 1], 0.1f);
                    }
                    else
                    {
                        UpdatePointers(_corners[_cornerStartIndex], 0.1f);
                    }
                    // Covers a car that entered the target link before it moved, which
                    // OnTriggerEnter deliberately leaves to this branch.
                    if (_isCarEnterTargetLink)
                    {
                        PlayWaitCarExit();
                        return;
                    }
                    break;
                case GuideState.WaitCarExit:
                    // The pointer stays hidden while the car passes through, except with the 水枪
                    // tool, where it keeps tracking.
                    if (isNeedHighSpeed)
                    {
                        UpdatePointers(_corners[_cornerStartIndex], 0.1f);
                    }
                    else
                    {
                        HidePointer();
                    }
                    break;
                case GuideState.WaitCarFollow:
                    // The strict follow check is used here. If the previous state was also
                    // WaitCarFollow, for example when OnTriggerEnter set it again, the guide
                    // returns to Guide rather than staying stuck.
                    if (CheckIsCarFollow(false) || isNeedHighSpeed)
                    {
                        if (_lastState == GuideState.WaitCarFollow)
                        {
                            SetGuideState(GuideState.Guide);
                        }
                        else
                        {
                            SetGuideState(_lastState);
                        }
                    }
                    else
                    {
                        // For example, with a limit of 16 the guide stops beyond a squared
                        // distance of 56, about 7.5 units. With the 水枪 tool, the multiplier of 3
                        // raises this to 168.
                        float carFollowDisLimit = Mathf.Max(_guiderDisSqr, _carFollowDistanceLimitSqr);
                        int multi = isNeedHighSpeed ? 3 : 1;
                        if (_carGuiderDistance > carFollowDisLimit * 3.5f * multi)
                        {
                            StopGuide(false);
                            return;
                        }
                        // A height gap of more than 2.4 units between car and guider means the car
                        // left the guide's level. This ends the guide except with the 水枪 tool.
                        _tempFloat = _carPos.y - _guideCharacterWidget.transform.position.y;
                        if (_tempFloat > 2.4f || _tempFloat < -2.4f)
                        {
                            if (!isNeedHighSpeed)
                            {
                                StopGuide(false);
                                return;
                            }
                        }
                    }
                    UpdatePointers(_corners[_cornerStartIndex], 0.1f);
                    break;
                case GuideState.FinishGuide:
                    UpdatePointers(_realGuidePos, 0.5f);
                    break;
            }

            // While the car is climbing, the pointer may be drawn over the scene; otherwise normal
            // depth testing is restored.
            if (_carProxy.climbState != 0)
            {
                CheckPointerAlways();
            } else
            {
                SetPointerAlways(false);
            }

            if (!_isCarMovedAfterStartGuide)
            {
                _isCarMovedAfterStartGuide = true;
            }
        }

        /// <summary>
        /// Every state except WaitCarExit snaps the pointer to the current corner and shows it, if
        /// the car is outside contraptions, not rebounding and interactive. WaitCarExit leaves the
        /// pointer for PlayWaitCarExit to hide.
        /// </summary>
        public void SetGuideState(GuideState state)
        {
            _lastState = _state;
            _state = state;
            if (_state != GuideState.WaitCarExit)
            {
                _carPos = _carWidget.transform.position;
                UpdatePointers(_corners[_cornerStartIndex], 1f);
                if (_state == GuideState.WaitCarEnter)
                {
                    _carFollowIndex = 0;
                }
                if (!_isCarEnterAnyLink && !_carProxy.isCarRebounding && _carProxy.isCarInteractive)
                {
                    ShowPointer();
                }
            }
        }

        private void CheckCarFollowIndex()
        {
        }

        /// <summary>
        /// Subscribed to the car's stopMove event, so the guider idles whenever the car stops,
        /// except during the finish sequence.
        /// </summary>
        private void StopCheckGuide()
        {
            if (_state != GuideState.FinishGuide)
            {
                _guideCharacterWidget.SetIdle();
            }
        }

        /// <summary>
        /// Never moves past the last valid corner. Each advance also decides whether the new corner
        /// enters a contraption.
        /// </summary>
        private void AddPointerPos()
        {
            if (_cornerStartIndex < _cornersLength - 1)
            {
                _cornerStartIndex++;
                CheckThroughLink();
            }
        }

        /// <summary>
        /// A corner that enters a contraption is kept as it is and gets wait points. Any other
        /// corner is pushed away from the NavMesh edge by FixPointers.
        /// </summary>
        private void CheckThroughLink()
        {
            if (IsGoThroughLink())
            {
                _getThroughLinkIndex = _cornerStartIndex;
                GetLinkPoints();
            }
            else
            {
                FixPointers(_cornerStartIndex);
                _getThroughLinkIndex = -1;
            }
        }

        /// <summary>
        /// Writes _carGuiderDistance and returns whether the car is within the follow limit, which
        /// is 6 larger when isFlexible and 5 times larger with the 水枪 tool. For example, a limit of
        /// 16 becomes 22 (about 4.7 units) when flexible. A car within 1 unit makes the guider
        /// block, and one within 4 units resets a widened limit to 16.
        /// </summary>
        private bool CheckIsCarFollow(bool isFlexible)
        {
            _tempVector = _carPos - _guideCharacterWidget.transform.position;
            _carGuiderDistance = _tempVector.sqrMagnitude;
            if (isFlexible)
            {
                _tempFloat = _carFollowDistanceLimitSqr + 6;
            } else
            {
                _tempFloat = _carFollowDistanceLimitSqr;
            }
            int multi = _specifiedObstacleProp == LoadAssetsDataProxy.ToolType.水枪 ? 5 : 1;
            if (_carGuiderDistance <= _tempFloat * multi)
            {
                if (_state != GuideState.FinishGuide)
                {
                    if (_carGuiderDistance <= 1)
                    {
                        _guideCharacterWidget.SetBlock(true);
                    } else
                    {
                        _guideCharacterWidget.SetBlock(false);
                    }
                }
                if (_carGuiderDistance <= _guiderDisSqr)
                {
                    _carFollowDistanceLimitSqr = _guiderDisSqr;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places the pointer 0.1 above the car and turns it toward the target at the car's height.
        /// The two cross products project the direction onto the plane normal to the up vector.
        /// With t below 0.9 the car's up is used; with larger t, used by the 1.0 snap calls, the up
        /// vector is the ground normal from a 1-unit downward ray, taking the nearest of its hits.
        /// </summary>
        private void UpdatePointers(Vector3 targetPos, float t = 0.1f)
        {
            targetPos.y = _carPos.y;
            _tempVector = targetPos - _carPos;
            _tempVector.Normalize();
            _tempVector3 = _carPos;
            _tempVector3.y += 0.1f;
            _pointer.position = _tempVector3;

            if (t < 0.9f)
            {
                _tempVector2 = _carWidget.transform.up;
            } else
            {
                _hitCount = Physics.RaycastNonAlloc(_tempVector3, -Vector3.up, _raycastHits, 1, MapMask);
                if (_hitCount > 0)
                {
                    _tempFloat = float.PositiveInfinity;
                    for (_index = 0; _index < _hitCount; _index++)
                    {
                        if (_raycastHits[_index].distance < _tempFloat)
                        {
                            _nearestHitIndex = _index;
                            _tempFloat = _raycastHits[_index].distance;
                        }
                    }
                    _tempVector2 = _raycastHits[_nearestHitIndex].normal;
                } else
                {
                    _tempVector2 = _carWidget.transform.up;
                }
            }
            _tempVector = Vector3.Cross(_tempVector, _tempVector2);
            _tempVector = Vector3.Cross(_tempVector2, _tempVector);
            // t is the lerp factor per call: 0.1 turns the pointer gradually on each car move, and
            // 1 snaps it fully.
            _pointer.rotation = Quaternion.Lerp(_pointer.rotation, Quaternion.LookRotation(_tempVector, _tempVector2), t);
        }

        private void ShowPointer()
        {
            if (!_isPointerShowing)
            {
                _poinerObj.SetActive(true);
                _isPointerShowing = true;
            }
        }

        /// <summary>
        /// Idempotent through _isPointerShowing. With the 水枪 tool, only callers passing
        /// isTriggerObstacle true, such as OnTriggerEnter, can hide the pointer.
        /// </summary>
        private void HidePointer(bool isTriggerObstacle = false)
        {
            if (_specifiedObstacleProp == LoadAssetsDataProxy.ToolType.水枪 && !isTriggerObstacle)
            {
                return;
            }
            if (_isPointerShowing)
            {
                _poinerObj.SetActive(false);
                _isPointerShowing = false;
            }
        }

        /// <summary>
        /// Moves the guider toward the current corner. When the guider is within one frame's step
        /// plus 0.5, it either starts waiting at a contraption entry corner or advances the path.
        /// </summary>
        private void UpdateGuider()
        {
            _tempVector = _corners[_cornerStartIndex] - _guiderPos;
            _distance = _tempVector.magnitude;
            _tempFloat = _guideCharacterWidget.speed * Time.deltaTime;
            if (_distance < _tempFloat + 0.5f)
            {
                if (_getThroughLinkIndex == _cornerStartIndex)
                {
                    SetWait();
                    return;
                }
                else
                {
                    UpdatePath();
                    _tempVector = _corners[_cornerStartIndex] - _guiderPos;
                }
            }
            _distance = _tempVector.sqrMagnitude;
            _tempVector.Normalize();

            _tempVector2 = _corners[_cornerStartIndex] - _carPos;
            _tempFloat2 = _tempVector2.sqrMagnitude;

            // If the car is nearer to the corner than the guider, 6 is added so the guider pulls
            // ahead. Otherwise the boost is 2.5 plus 0.2 per unit of squared distance that the car
            // is inside the follow limit. For example, with a limit of 16 and a car at 6, the
            // boost is 2.5 + 10 * 0.2 = 4.5.
            if (_tempFloat2 <= _distance)
            {
                _tempFloat += 6;
            }
            else
            {
                if (_carGuiderDistance < _carFollowDistanceLimitSqr)
                {
                    _tempFloat = _guideCharacterWidget.speed * Time.deltaTime;
                    _tempFloat2 = 2.5f + (_carFollowDistanceLimitSqr - _carGuiderDistance) * 0.2f;
                    _tempFloat += _tempFloat2;
                } else
                {
                    _tempFloat += 2.5f;
                }
            }

            _guideCharacterWidget.SetSpeed(_tempFloat);

            _guideCharacterWidget.GoToPositionInDir(_tempVector);

            _guideCharacterWidget.SetRun();

            _guideCharacterWidget.SetGuideState();
        }

        /// <summary>
        /// Finds the corner the guider starts at and where it spawns. If the path starts at a
        /// contraption, it also finds the in and out wait points next to the car. When the car is
        /// already at a contraption (isFindStart), the guide begins in WaitCarEnter, and the guider
        /// spawns at the wait point instead of 2 units ahead.
        /// </summary>
        private void GetGuiderPos()
        {
            _cornerStartIndex = 0;
            _guideStartCornerIndex = -1;
            bool isFindStart = CheckSartGetThrouhLink();

            if (null != _waitFinishLinkColl)
            {
                _guiderPos = _carPos;
                Transform waitPoints = _waitFinishLinkColl.transform.Find("waitPoints");
                float closestIn = float.PositiveInfinity;
                Transform closetTrans = null;
                string tempString = "";
                string tempString2 = "";
                int closestChildIndex = 0;
                // Takes the "in" child nearest the car and keeps the last character of its name,
                // which pairs it with the "out" child whose name ends the same way.
                for (_index = 0; _index < waitPoints.childCount; _index++)
                {
                    tempString2 = waitPoints.GetChild(_index).name;
                    if (tempString2.Contains("in"))
                    {
                        _tempVector = _carPos - waitPoints.GetChild(_index).position;
                        float distance = _tempVector.sqrMagnitude;
                        if (closestIn > distance)
                        {
                            closestIn = distance;
                            closetTrans = waitPoints.GetChild(_index);
                            tempString = tempString2.Substring(tempString2.Length - 1, 1);
                            closestChildIndex = _index;
                        }
                    }
                }
                //看无法获得关联的出的点的索引
                if (waitPoints.childCount <= 2)
                {
                    if (closestChildIndex == 0)
                    {
                        _showPos = waitPoints.GetChild(1).position;
                    } else
                    {
                        _showPos = waitPoints.GetChild(0).position;
                    }
                } else
                {
                    for (_index = 0; _index < waitPoints.childCount; _index++)
                    {
                        tempString2 = waitPoints.GetChild(_index).name;
                        if (tempString2.Contains("out") && tempString2.EndsWith(tempString))
                        {
                            _showPos = waitPoints.GetChild(_index).position;
                            break;
                        }
                    }
                }
                
                _waitPos = closetTrans.position;
                _tempVector = _carPos - _waitPos;
                // Adding 1 keeps the car's current distance inside the wait radius, so
                // WaitCarEnter does not drop straight to WaitCarFollow.
                _waitDisSqr = _tempVector.sqrMagnitude + 1f;
                if (isFindStart)
                {
                    _carFollowDistanceLimitSqr = _waitDisSqr;
                    SetGuideState(GuideState.WaitCarEnter);
                    //等待前往准备点
                    _isGuiderGoingToWaitPos = true;
                    //上来就是进入这个机关，引导员先等着小车下来，而不是传送到前一个拐点后再飞往机关
                    _findGuiderPos = _waitPos;
                }
            }
        }

        /// <summary>
        /// On a complete path it advances one corner. On a partial path it recomputes from the car,
        /// which restarts the corner index at 1.
        /// </summary>
        private bool UpdatePath()
        {
            if (_isFindCompletePath)
            {
                AddPointerPos();
                return true;
            }
            return ResetPath();
        }

        private void ShowCorners()
        {
        }

        /// <summary>
        /// Recomputes the path and restarts the corner queue. If no path can be found, the whole
        /// guide is stopped without the countdown, so callers must return when this gives false.
        /// </summary>
        private bool ResetPath()
        {
            if (Destroyed)
            {
                return false;
            }
            if (!CalculatePath())
            {
                StopGuide(false);
                return false;
            }
            ShowCorners();
            InitPointerPosQueue();
            HidePointer();
            return true;
        }
        
        /// <summary>
        /// Cancels the fly-in and finish coroutines, deactivates finished one-time contraptions and
        /// the trigger map, and drops the baked NavMesh data. With isCountDown, the guider stays in
        /// FinishGuide state for PlayFinish, and CheckGuide keeps running until FinishGuide removes
        /// it; without it, the guide is finished at once.
        /// </summary>
        private void StopGuide(bool isCountDown = true)
        {
            if (_playGuiderFlyToLandCor != null)
            {
                if (_mapArea != null)
                {
                    _mapArea.Coroutine.Remove(_playGuiderFlyToLandCor);
                    _playGuiderFlyToLandCor = null;
                }
                // A cancelled fly-in would otherwise leave the guider on the prop camera layer
                // with that camera enabled.
                Utility.ChangeLayer(_guideCharacterWidget.transform, GuiderLayer);
                SendNotification("camerascmds_disable_prop_cam");
            }
            
            for (int i = 0; i < _guideProxy.closeContraptionNames.Count; i++)
            {
                _guideMap.transform.Find(_guideProxy.closeContraptionNames[i]).gameObject.SetActive(false);
            }

            _guideProxy.closeContraptionNames.Clear();

            _guideMap.SetActive(false);


            if (_finishCor != null)
            {
                if (_mapArea != null)
                {
                    _mapArea.Coroutine.Remove(_finishCor);
                    _finishCor = null;
                }
            }

            _specifiedObstacleProp = LoadAssetsDataProxy.ToolType.None;

            if (isCountDown)
            {
                SetGuideState(GuideState.FinishGuide);
                _finishCor = _mapArea.Coroutine.Add(_mapArea, PlayFinish());
                _guideCharacterWidget.SetBlock(true);
            }
            else
            {
                FinishGuide(false);
            }

            if (null != _navMeshSurface)
            {
                _navMeshSurface.RemoveData();
            }

            _waitFinishLinkColl = null;
        }

        /// <summary>
        /// Turns the guider toward the main camera at its own height, plays the talk clip for its
        /// full length, idles for 0.5 seconds and then finishes. A prop notice can cut this short
        /// through FinishGuide.
        /// </summary>
        IEnumerator PlayFinish()
        {
            Vector3 checkPos = (ViewComponent as VehicleWorldSceneView).MainCamera.transform.position;
            checkPos.y = _guiderPos.y;
            _guideCharacterWidget.LookAtPosInTween(checkPos, 0.3f);
            yield return Coro.Wait(0.3f);
            _guideCharacterWidget.PlayTalk();
            var talkInfo = Audio.Voice.Play("$voice/vs6901010.ogg");
            talkInfo.Source.bypassReverbZones = true;
            yield return Coro.Wait(talkInfo.Length);
            _guideCharacterWidget.PlayIdle();
            yield return Coro.Wait(0.5f);

            if (_isJustLearnedToGuideRoad)
            {
                _isJustLearnedToGuideRoad = false;
                FinishGuide(false);
            }
            else
            {
                FinishGuide(true);
            }
        }

        /// <summary>
        /// Final teardown shared by every exit path. It unsubscribes from the car events, hides the
        /// pointer and guider, clears the guiding flags and _carWidget, and announces the stop with
        /// isCountDown.
        /// </summary>
        private void FinishGuide(bool isCountDown)
        {
            if (_finishCor != null)
            {
                if (_mapArea != null)
                {
                    _mapArea.Coroutine.Remove(_finishCor);
                    _finishCor = null;
                }
            }
            _carProxy.moved.RemoveListener(CheckGuide);
            _carProxy.stopMove.RemoveListener(StopCheckGuide);
            
            HidePointer();
            _carWidget = null;
            _isGuiding = false;
            _guideProxy.isGuidingRoad = false;
            if (_guideCharacterWidget != null)
            {
                _guideCharacterWidget.Hide();
            }
            SendNotification("guideroadcmds_stop_guide_road", isCountDown);
            // The hide-area flag is cleared and the guide button is shown again.
            if (_isEnterHideArea)
            {
                _isEnterHideArea = false;
                SendNotification("mapcmds_show_map_menu_guide_btn");
            }
            SendNotification("mappropinstancecmds_show_prop_pos");
        }

        /// <summary>
        /// Entered when the guider reaches a contraption entry corner. The wait radius and follow
        /// limit are both set to the car's current squared distance plus 1, so the car starts out
        /// inside them.
        /// </summary>
        private void SetWait()
        {
            _tempVector = _carPos - _waitPos;
            _waitDisSqr = _tempVector.sqrMagnitude + 1f;
            _carFollowDistanceLimitSqr = _waitDisSqr;
            SetGuideState(GuideState.WaitCarEnter);
            //等待前往准备点
            _isGuiderGoingToWaitPos = true;
        }

        /// <summary>
        /// Same wait-point pairing as in GetGuiderPos, but the "in" point is chosen by distance to
        /// the guider, because this runs when the guider advances onto a contraption corner.
        /// </summary>
        private void GetLinkPoints()
        {
            Transform waitPoints = _waitFinishLinkColl.transform.Find("waitPoints");
            float closestIn = float.PositiveInfinity;
            Transform closetTrans = null;
            string tempString = "";
            string tempString2 = "";
            int closestChildIndex = 0;
            for (_index = 0; _index < waitPoints.childCount; _index++)
            {
                tempString2 = waitPoints.GetChild(_index).name;
                if (tempString2.Contains("in"))
                {
                    _tempVector = _guideCharacterWidget.transform.position - waitPoints.GetChild(_index).position;
                    float distance = _tempVector.sqrMagnitude;
                    if (closestIn > distance)
                    {
                        closestIn = distance;
                        closetTrans = waitPoints.GetChild(_index);
                        tempString = tempString2.Substring(tempString2.Length - 1, 1);
                        closestChildIndex = _index;
                    }
                }
            }
            //看无法获得关联的出的点的索引
            if (waitPoints.childCount <= 2)
            {
                if (closestChildIndex == 0)
                {
                    _showPos = waitPoints.GetChild(1).position;
                }
                else
                {
                    _showPos = waitPoints.GetChild(0).position;
                }
            }
            else
            {
                for (_index = 0; _index < waitPoints.childCount; _index++)
                {
                    tempString2 = waitPoints.GetChild(_index).name;
                    if (tempString2.Contains("out") && tempString2.EndsWith(tempString))
                    {
                        _showPos = waitPoints.GetChild(_index).position;
                        break;
                    }
                }
            }

            _waitPos = closetTrans.position;
        }

        /// <summary>
        /// Reports whether the segment leaving the current corner passes through a contraption, and
        /// sets _waitFinishLinkColl. It checks a 0.5-radius sphere at the corner and at the segment
        /// midpoint raised by _pointerCheckOffset, and the proxy confirms each hit from its name
        /// and the two corners. Segments starting at the second-to-last corner or later are never
        /// treated as contraptions.
        /// </summary>
        private bool IsGoThroughLink()
        {
            // At the start corner, the answer only repeats what CheckSartGetThrouhLink already
            // decided.
            if (_cornerStartIndex == _guideStartCornerIndex)
            {
                return _getThroughLinkIndex == _cornerStartIndex;
            }
            if (_cornerStartIndex >= _cornersLength - 2)
            {
                _hitColls[0] = null;
                _waitFinishLinkColl = null;
                return false;
            }
            else
            {
                if (Physics.OverlapSphereNonAlloc (_corners[_cornerStartIndex], 0.5f, _hitColls, PropTriggerMask) >= 1 && _guideProxy.CheckIsGoThroughLink(_hitColls[0].transform.name, _corners[_cornerStartIndex], _corners[_cornerStartIndex + 1]))
                {
                    _waitFinishLinkColl = _hitColls[0];
                    return true;
                }
                _tempVector = _corners[_cornerStartIndex] + _pointerCheckOffset;
                _tempVector2 = _corners[_cornerStartIndex + 1] + _pointerCheckOffset - _tempVector;
                _tempVector += _tempVector2 * 0.5f;
                if (Physics.OverlapSphereNonAlloc(_tempVector, 0.5f, _hitColls, PropTriggerMask) >= 1 && _guideProxy.CheckIsGoThroughLink(_hitColls[0].transform.name, _corners[_cornerStartIndex], _corners[_cornerStartIndex + 1]))
                {
                    _waitFinishLinkColl = _hitColls[0];
                    return true;
                }
                _hitColls[0] = null;
                _waitFinishLinkColl = null;
                return false;
            }
        }

        /// <summary>
        /// Finds the first corner at least 2 units from the car and places the guider 2 units
        /// toward it. Only that corner is examined. If the segment before it runs through a
        /// contraption, it steps back one corner and returns true, meaning the car starts at that
        /// contraption. If instead corner 1 or its following segment has one, it records the
        /// contraption with _getThroughLinkIndex 1 and returns false, so the guider waits once it
        /// gets there.
        /// </summary>
        private bool CheckSartGetThrouhLink()
        {
            for (_index = 1; _index < _cornersLength; _index++)
            {
                _tempVector = _corners[_index] - _carPos;
                _tempFloat = _tempVector.sqrMagnitude;
                if (_tempFloat >= _pointerDis * _pointerDis)
                {
                    _tempVector.Normalize();
                    _findGuiderPos = _carPos + _tempVector * _pointerDis;
                    _cornerStartIndex = _index;
                    if (_cornerStartIndex == 1 && _cornersLength > 2)
                    {
                        if (Physics.OverlapSphereNonAlloc(_corners[_cornerStartIndex], 0.5f, _hitColls, PropTriggerMask) >= 1 && _guideProxy.CheckIsGoThroughLink(_hitColls[0].transform.name, _corners[_cornerStartIndex], _corners[_cornerStartIndex + 1]))
                        {
                            _waitFinishLinkColl = _hitColls[0];
                            _getThroughLinkIndex = 1;
                            XPI.Log.Info("机关点01 " + _getThroughLinkIndex);
                            return false;
                        }
                        // Midpoint of the segment raised by half the offset: ((c2 - c1) + offset)
                        // * 0.5 + c1.
                        _tempVector = _corners[_cornerStartIndex + 1];
                        _tempVector2 = _corners[_cornerStartIndex];
                        _tempVector -= _tempVector2;
                        _tempVector += _pointerCheckOffset;
                        _tempVector *= 0.5f;
                        _tempVector += _tempVector2;
                        Debug.DrawLine(_corners[_cornerStartIndex], _tempVector, Color.red, 10f);
                        if (Physics.OverlapSphereNonAlloc(_tempVector, 0.5f, _hitColls, PropTriggerMask) >= 1 && _guideProxy.CheckIsGoThroughLink(_hitColls[0].transform.name, _corners[_cornerStartIndex + 1], _corners[_cornerStartIndex]))
                        {
                            _waitFinishLinkColl = _hitColls[0];
                            _getThroughLinkIndex = 1;
                            return false;
                        }
                    }

                    _tempVector = _corners[_cornerStartIndex];
                    _tempVector2 = _corners[_cornerStartIndex - 1];
                    _tempVector -= _tempVector2;
                    _tempVector += _pointerCheckOffset;
                    _tempVector *= 0.5f;
                    _tempVector += _tempVector2;

                    if (Physics.OverlapSphereNonAlloc(_tempVector, 0.5f, _hitColls, PropTriggerMask) >= 1 && _guideProxy.CheckIsGoThroughLink(_hitColls[0].transform.name, _corners[_cornerStartIndex], _corners[_cornerStartIndex - 1]))
                    {
                        _waitFinishLinkColl = _hitColls[0];
                        _cornerStartIndex--;
                        _guideStartCornerIndex = _cornerStartIndex;
                        return true;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            _hitColls[0] = null;
            _waitFinishLinkColl = null;
            return false;
        }

        /// <summary>
        /// Samples the car within 3 units of the NavMesh and computes a path to _guidePos, copying
        /// its corners into _corners. A partial path still returns true but is marked incomplete.
        /// False is returned only when sampling or the path query fails.
        /// </summary>
        private bool CalculatePath()
        {
            _carNavMeshBuilder.enabled = false;
            if (NavMesh.SamplePosition(_carPos, out _hit, 3f, -1))
            {
                _carSamplePos = _hit.position;
                if (NavMesh.CalculatePath(_carSamplePos, _guidePos, -1, _path))
                {
                    if (_path.status == NavMeshPathStatus.PathComplete)
                    {
                        _cornersLength = _path.corners.Length;
                        if (_corners.Length < _cornersLength)
                        {
                            _corners = new Vector3[_cornersLength];
                        }
                        _path.GetCornersNonAlloc(_corners);
                        _isFindCompletePath = true;
                        _carNavMeshBuilder.enabled = true;
                        _path.ClearCorners();
                        return true;
                    }
                    else
                    {
                        _cornersLength = _path.GetCornersNonAlloc(_corners);
                        if (_corners.Length < _cornersLength)
                        {
                            _corners = new Vector3[_cornersLength];
                            _path.GetCornersNonAlloc(_corners);
                        }

                        _isFindCompletePath = false;
                        _carNavMeshBuilder.enabled = true;
                        _path.ClearCorners();

                        return true;
                    }
                }
            }
            _carNavMeshBuilder.enabled = true;
            return false;
        }

        /// <summary>
        /// A corner within 0.8 of a NavMesh edge is moved inward. A raycast runs 10 units along the
        /// edge normal; if it hits the opposite edge within about 2.83 units (squared 8), the
        /// corner goes to the middle of the gap. Otherwise it is placed 0.8 from the edge. For
        /// example, with an opposite edge 2 units away, the corner ends up 1 unit from each side.
        /// </summary>
        private void FixPointers(int target = -1)
        {
            if (target >= 0)
            {
                _isHitResult = NavMesh.FindClosestEdge(_corners[target], out _navHit, -1);
                if (_isHitResult && _navHit.distance < 0.8f)
                {
                    Vector3 startPos = _navHit.position;
                    Vector3 normal = _navHit.normal;
                    _tempVector2 = normal * 10f;
                    _tempVector2 += startPos;
                    if (NavMesh.Raycast(startPos, _tempVector2, out _navHit, -1))
                    {
                        _tempVector2 = _navHit.position - startPos;
                        _tempFloat = _tempVector2.sqrMagnitude;
                        if (_tempFloat <= 8f)
                        {
                            _corners[target] = startPos + _tempVector2 * 0.5f;
                        }
                        else
                        {
                            _corners[target] = startPos + normal * 0.8f;
                        }
                    }
                    else
                    {
                        _corners[target] = startPos + normal * 0.8f;
                    }
                }
                ShowCorners();
                return;
            }
            // The same inward adjustment, applied in a loop with a squared gap threshold of 5.
            for (_index = 0; _index < _pointerPosArrayLeagth; _index++)
            {
                _isHitResult = NavMesh.FindClosestEdge(_corners[_index], out _navHit, -1);
                if (_isHitResult && _navHit.distance < 0.8f)
                {
                    Vector3 startPos = _navHit.position;
                    Vector3 normal = _navHit.normal;
                    _tempVector2 = normal * 10f;
                    _tempVector2 += startPos;
                    if (NavMesh.Raycast(startPos, _tempVector2, out _navHit, -1))
                    {
                        _tempVector2 = _navHit.position - startPos;
                        _tempFloat = _tempVector2.sqrMagnitude;
                        if (_tempFloat <= 5f)
                        {
                            _corners[_index] = startPos + _tempVector2 * 0.5f;
                        }
                        else
                        {
                            _corners[_index] = startPos + normal * 0.8f;
                        }
                    }
                    else
                    {
                        _corners[_index] = startPos + normal * 0.8f;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the guider's position, not the car's. Arrival starts the countdown finish through
        /// StopGuide().
        /// </summary>
        private bool CheckReachTarget()
        {
            _tempVector = _guidePos - _guiderPos;
            if (_tempVector.sqrMagnitude <= _reachTargetDis)
            {
                StopGuide();
                return true;
            }
            return false;
        }

        //重新生成navmesh
        private void RebuildNavMesh()
        {
            // The blocking objects are active only during the bake, so they shape the NavMesh
            // without staying in the scene.
            _navMeshSurface.RemoveData();
            _blockObjs.SetActive(true);
            _navMeshSurface.BuildNavMesh();
            _blockObjs.SetActive(false);
        }

        /// <summary>
        /// The car is inside the target contraption. The guider is sent on to the out point, with a
        /// smaller speed factor for one named contraption, and the pointer is hidden until the car
        /// comes out.
        /// </summary>
        private void PlayWaitCarExit()
        {
            SetGuideState(GuideState.WaitCarExit);
            if (!_guideCharacterWidget.IsInPostion(_showPos))
            {
                if (_waitFinishLinkColl.gameObject.name.Equals("CtpJumpBoard_D0"))
                {
                    _guideCharacterWidget.SetPoint(_showPos, 0.06f);
                }
                else
                {
                    _guideCharacterWidget.SetPoint(_showPos, 0.15f);
                }
            }
            HidePointer();
            _isGuiderGoingToWaitPos = false;
        }

        /// <summary>
        /// Any contraption the car enters hides the pointer, even with the 水枪 tool. Entering the
        /// expected contraption leads to WaitCarExit once the car has moved; entering any other one
        /// only switches to WaitCarFollow.
        /// </summary>
        private void OnTriggerEnter(object obj, ColliderWidget cw)
        {
            if ((obj as Collider).gameObject.name.Equals("Car"))
            {
                _isCarEnterAnyLink = true;
                HidePointer(true);
                if (null == _waitFinishLinkColl)
                {
                    return;
                }
                if (cw.gameObject == _waitFinishLinkColl.gameObject)
                {
                    _isCarEnterTargetLink = true;
                    if (_isCarMovedAfterStartGuide)
                    {
                        PlayWaitCarExit();
                    }
                }
                else
                {
                    SetGuideState(GuideState.WaitCarFollow);
                }
            }
        }

        /// <summary>
        /// On leaving a contraption trigger, the pointer comes back. For the target contraption, if
        /// the nearest exit point is more than 0.2 units from _showPos, the car left by another
        /// side and is waited for; otherwise the contraption counts as passed. Leaving an unrelated
        /// contraption while no longer following ends the guide.
        /// </summary>
        private void OnTriggerExit(object obj, ColliderWidget cw)
        {
            if ((obj as Collider).gameObject.name.Equals("Car"))
            {
                _isCarEnterAnyLink = false;
                _carPos = _carWidget.transform.position;
                if (null == _waitFinishLinkColl)
                {
                    if (!CheckIsCarFollow(true))
                    {
                        StopGuide(false);
                        return;
                    }
                    if (_state != GuideState.WaitCarExit && _carProxy.isCarInteractive && !_carProxy.isCarRebounding)
                    {
                        ShowPointer();
                    }
                }
                else
                {
                    // && binds tighter than ||, so the 水枪 tool shows the pointer whatever the
                    // state.
                    if (_state != GuideState.WaitCarExit && _carProxy.isCarInteractive || _specifiedObstacleProp == LoadAssetsDataProxy.ToolType.水枪)
                    {
                        ShowPointer();
                    }

                    if (cw.gameObject == _waitFinishLinkColl.gameObject)
                    {
                        //大车离开时要看哪个出的点近
                        Transform waitPoints = cw.transform.GetChild(0);
                        float closestIn = float.PositiveInfinity;
                        Transform closetTrans = null;
                        float distance = 0;
                        if (waitPoints.childCount <= 2)
                        {
                            for (_index = 0; _index < waitPoints.childCount; _index++)
                            {
                                _tempVector = _carPos - waitPoints.GetChild(_index).position;
                                distance = _tempVector.sqrMagnitude;
                                if (closestIn > distance)                            
                                {
                                    closestIn = distance;
                                    closetTrans = waitPoints.GetChild(_index);
                                }
                            }
                        } else
                        {
                            for (_index = 0; _index < waitPoints.childCount; _index++)
                            {
                                if (waitPoints.GetChild(_index).name.Contains("out"))
                                {
                                    _tempVector = _carPos - waitPoints.GetChild(_index).position;
                                    distance = _tempVector.sqrMagnitude;
                                    if (closestIn > distance)
                                    {
                                        closestIn = distance;
                                        closetTrans = waitPoints.GetChild(_index);
                                    }
                                }
                            }
                        }
                        _tempVector = closetTrans.position - _showPos;
                        _tempFloat = _tempVector.sqrMagnitude;
                        if (waitPoints.childCount > 0 &&  _tempFloat > 0.2f * 0.2f)
                        {
                            SetGuideState(GuideState.WaitCarFollow);
                        }
                        else
                        {
                            FinishLink();
                        }
                        _isCarEnterTargetLink = false;
                    }
                    else
                    {
                        if (!CheckIsCarFollow(true))
                        {
                            StopGuide(false);
                            return;
                        }
                        SetGuideState(GuideState.WaitCarFollow);
                    }
                }
            }
        }

        /// <summary>
        /// Advances the corner index twice, past the entry corner and the contraption's far corner,
        /// and once more if the next corner is nearer to the exit point than to the current corner
        /// and reachable in a straight NavMesh line from it. The follow limit becomes the car's
        /// squared distance to the exit point, so the car counts as following straight away.
        /// </summary>
        private void FinishLink()
        {
            Vector3 tempWaitPos = _showPos;
            UpdatePath();
            UpdatePath();
            if (_cornerStartIndex + 1 < _cornersLength)
            {
                _tempFloat = (_corners[_cornerStartIndex + 1] - _corners[_cornerStartIndex]).sqrMagnitude;
                _tempFloat2 = (_corners[_cornerStartIndex + 1] - tempWaitPos).sqrMagnitude;
                if (_tempFloat2 < _tempFloat && !NavMesh.Raycast(tempWaitPos, _corners[_cornerStartIndex + 1], out _navHit, -1))
                {
                    UpdatePath();
                }
            }
            if (_state == GuideState.WaitCarEnter && !_guideCharacterWidget.IsInPostion(tempWaitPos))
            {
                // If the guider never reached the exit point, it is placed and shown there
                // directly.
                _guideCharacterWidget.SetPointAndShow(tempWaitPos);
            }
            _isCarEnterAnyLink = false;
            _isCarEnterTargetLink = false;
            SetGuideState(GuideState.Guide);
            _tempVector = tempWaitPos - _carPos;
            _carFollowDistanceLimitSqr = _tempVector.sqrMagnitude;
            _guideCharacterWidget.SetGuideState();

            if (_guideProxy.closeContraptionNames.Count > 0)
            {

                // Passed one-time contraptions are deactivated. If the target link's name matches
                // one of them, it is forgotten.
                for (_index = 0; _index < _guideProxy.closeContraptionNames.Count; _index++)
                {
                    _guideMap.transform.Find(_guideProxy.closeContraptionNames[_index]).gameObject.SetActive(false);
                    if (null != _waitFinishLinkColl && _waitFinishLinkColl.gameObject.name.Equals(_guideProxy.closeContraptionNames[_index]))
                    {
                        _waitFinishLinkColl = null;
                    }
                }
            }
        }

        /// <summary>
        /// Fires once per obstacle: the flag is cleared after the auto-resolve notice is sent.
        /// </summary>
        private void GuiderEnter(object collObj, ColliderWidget arg2)
        {
            if (_isCheckObstacle && (collObj as Collider).transform.parent == _obstacleTrans)
            {
                SendNotification("mapobstacleinstancecmds_auto_resolve_obstacle");//场景中的自动解除障碍
                _isCheckObstacle = false;
            }
        }

        /// <summary>
        /// Hides the guider object and pointer. CheckGuide ignores moves until Unpause.
        /// </summary>
        private void Pause()
        {
            if (_isGuiding)
            {
                _isPause = true;
                _guideCharacterWidget.gameObject.SetActive(false);
                HidePointer();
            }
        }

        private void Unpause()
        {
            if (_isGuiding)
            {
                _isPause = false;
                // A guide already in FinishGuide state keeps its guider hidden.
                if (_isGuiding && _state != GuideState.FinishGuide)
                {
                    _guideCharacterWidget.gameObject.SetActive(true);
                    UpdatePointers(_corners[_cornerStartIndex], 1f);
                    if (!_isCarEnterAnyLink && !_carProxy.isCarRebounding)
                    {
                        ShowPointer();
                    }
                }
            }
        }

        /// <summary>
        /// Compares the car's z with the pointer effect's z to choose between always drawing the
        /// pointer and normal depth testing.
        /// </summary>
        private void CheckPointerAlways()
        {
            if (_carPos.z < _pointerEffect.position.z)
            {
                SetPointerAlways(false);
            } else
            {
                SetPointerAlways(true);
            }
        }

        /// <summary>
        /// Writes the material's "_ZTest" value only when the mode changes. Because every pointer
        /// renderer shares _pointerMat, the change applies to all of them.
        /// </summary>
        private void SetPointerAlways(bool isAlways)
        {
            if (isAlways != _isPointerAlways)
            {
                if (isAlways)
                {
                    _isPointerAlways = true;
                    _pointerMat.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Always);
                } else
                {
                    _isPointerAlways = false;
                    _pointerMat.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.LessEqual);
                }
            }
        }
    }
}
