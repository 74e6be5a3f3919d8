/*
 * Turns pointer and touch drags into car steering, and reacts to map and prop notices by pausing,
 * resuming or animating the car. OnRegistered wires the scene view's car widget, nav-mesh builder
 * and camera, then hands the _update event to the map so UpdateMove runs from the map's update
 * loop. Input is ignored until START_MOVE_CAR sets _isUpdateInput. While dragging, the pointer is
 * projected onto a plane through the car and the car is steered toward the hit point. CarMoved
 * adds up movement time and starts async nav-mesh rebuilds, and _isWaitAsyncUpdateNavMesh holds
 * off further rebuilds until a timeout clears it. A first-time drag guide is shown and hidden
 * alongside.
 */
using UnityEngine.AI;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System;
using UnityEngine;
using Babybus.Uno;
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix.VehicleWorld
{
    public class MoveCarBlock : BlockMediator
    {
        public const string NAME = "MoveCarBlock";
        private VehicleWorldSceneView _view;
        /// <summary>
        /// The map invokes this event. UpdateMove is the listener added to it in OnRegistered.
        /// </summary>
        private SimpleEvent _update = new SimpleEvent();
        private DynamicNavMeshBuilder _navMeshBuilder;
        private CarWidget _carWidget;
        private Camera _playerCam;
        private bool _isUpdateInput;
        private bool _isPointerDown;
        private Plane _carPlane;
        private Ray _ray;
        private float _rayDis;
        private ITimeHandler _hintDelay;
        /// <summary>
        /// Seconds the pointer has been held. Steering starts only once this reaches moveCarDelay,
        /// so a quick tap does not move the car.
        /// </summary>
        private float _moveCarTime;
        private DragCarPointerProxy _pointerProxy;
        private bool _isWorking;
        private CarProxy _carProxy;
        private Vector3 _dir;
        /// <summary>
        /// Set to half a unit above the car in OnRegistered. It lifts the drag plane off the car's
        /// pivot.
        /// </summary>
        private Vector3 _carPointOffset;
        private Vector3 _carPlanPos;
        private Vector3 _carPlanNormal;
        /// <summary>
        /// Seconds of car movement since the last rebuild. Setting it to 100 makes the next
        /// CarMoved take the rebuild branch whenever _waitTargetTime is below 100.
        /// </summary>
        private float _waitToUpdateNavMeshTime;
        /// <summary>
        /// Rebuild threshold, chosen from the climb state in UpdateMove. It stays 0 until the first
        /// state change, so early moves pass the check at once.
        /// </summary>
        private float _waitTargetTime;
        private Vector2 _carScreenPoint;
        private Vector2 _fingerScreenPoint;
        /// <summary>
        /// Set once the prop hint has finished and the guide has been shown. It lets a later
        /// pointer release show the guide again.
        /// </summary>
        private bool _isReadyToShowGuide;
        private bool _isNeedGuide;
        private bool _isShowingGuide;
        /// <summary>
        /// Car position recorded when interaction is turned off. SetInteractive(true) compares
        /// against it to decide whether the nav mesh must be rebuilt.
        /// </summary>
        private Vector3 _lastCarPos;
        /// <summary>
        /// True from the start of an async rebuild until the timeout in CarMoved clears it. While
        /// true, CarMoved starts no new async rebuild and CheckUpdateNavMesh defers to a coroutine.
        /// </summary>
        private bool _isWaitAsyncUpdateNavMesh;
        /// <summary>
        /// Starts at a value unlike the handled climb states -1, 0 and 1, so the first drag frame
        /// normally recomputes _waitTargetTime.
        /// </summary>
        private int _lastClimeState = -100;
        /// <summary>
        /// Id of the pending wait coroutine. UpdateNavMesh sets it back to null, so
        /// CheckUpdateNavMesh can schedule a new one.
        /// </summary>
        private ILRSCoroutine.CoroutineID _waitUpdateNavMeshCor;
        private SArea _area;
        /// <summary>
        /// Hold time in seconds before a drag starts steering.
        /// </summary>
        public float moveCarDelay = 0.1f;
        public MoveCarBlock() : base(NAME)
        {
        }
        /// <summary>
        /// This block registers no proxies and no command types of its own. It only reacts to the
        /// notices listed below.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add(MoveCarCmds.START_MOVE_CAR);
            list.Add(VehicleWorldCmds.CAR_MOVE_LIMIT);
            list.Add(MapCmds.UPDATE_NAV_MESH);
            list.Add(MoveCarCmds.ADD_UPDATE_WITH_CAR_MOVE);
            list.Add(MoveCarCmds.REMOVE_UPDATE_WITH_CAR_MOVE);
            list.Add(MoveCarCmds.SET_CAR_WHEEL_COLLIDER);
            list.Add(MoveCarCmds.SET_CAR_COLLIDER);
            list.Add(MoveCarCmds.CAR_REBOUND);
            list.Add(MoveCarCmds.CAR_JUMP_ON_PLANE);
            list.Add(MapCmds.LEAVE_MAP);
            list.Add(MapCmds.CAR_FALL_OFF);
            list.Add(MapCmds.CAR_LANDED);
            list.Add(MoveCarCmds.ALWAYS_UPDATE_VEHICLE_ROTATE);
            list.Add(MoveCarCmds.MOVE_CAR_TO);
            list.Add(MoveCarCmds.PLAY_HONK);
            list.Add(FindPropHintCmds.FIND_PROP_HINT_COMPLETE);
            list.Add(MapPropInstanceCmds.PROP_TRIGGER_ENTER);
            list.Add(MapPropInstanceCmds.PROP_SHOW_COMPLETE);
            list.Add(MapPropInstanceCmds.PROP_BOX_SHOW);
            list.Add(MapPropInstanceCmds.PROP_BOX_SHOW_COMPLETE);
            list.Add(MoveCarCmds.CAR_TRANSFER);
            list.Add(MoveCarCmds.CAR_TRANSFER_END);
            list.Add(VehicleWorldCmds.CAR_DISPLAY);
            return list;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case MoveCarCmds.START_MOVE_CAR:
                    // _isWorking gates CAR_MOVE_LIMIT, so limits sent before this notice are
                    // ignored. Clearing the async flag and setting the timer to 100 makes the
                    // first car move start a rebuild right away.
                    if (!_isWorking) _isWorking = true;
                    _isUpdateInput = true;
                    _isWaitAsyncUpdateNavMesh = false;
                    _waitToUpdateNavMeshTime = 100;
                    _carWidget.SetUpdate(true);
                    _carProxy.isCarInteractive = true;
                    break;
                case VehicleWorldCmds.CAR_MOVE_LIMIT:
                    if (_isWorking)
                    {
                        SetInteractive((bool)args[0]);
                    }
                    break;
                case MapCmds.UPDATE_NAV_MESH:
                    CheckUpdateNavMesh();
                    break;
                case MoveCarCmds.ADD_UPDATE_WITH_CAR_MOVE:
                    // args[0] must be a SimpleEvent. REMOVE only detaches the listener if it
                    // receives the same instance, because the method-group delegates then compare
                    // equal.
                    _carWidget.moved.AddListener((args[0] as SimpleEvent).Trigger);
                    break;
                case MoveCarCmds.REMOVE_UPDATE_WITH_CAR_MOVE:
                    _carWidget.moved.RemoveListener((args[0] as SimpleEvent).Trigger);
                    break;
                case MoveCarCmds.SET_CAR_WHEEL_COLLIDER:
                    _carWidget.SetWheelCollider((bool)args[0]);
                    break;
                case MoveCarCmds.SET_CAR_COLLIDER:
                    _carWidget.SetCarCollider((bool)args[0]);
                    break;
                case MoveCarCmds.CAR_REBOUND:
                    // With arguments, args[0] is the event triggered when the rebound ends, and an
                    // optional Vector3 in args[1] is passed to PlayRebound.
                    if (args != null && args.Length > 0)
                    {
                        SimpleEvent callbackEvent = args[0] as SimpleEvent;
                        if (args.Length > 1)
                            _carWidget.PlayRebound((Vector3)args[1], () =>
                           {
                               callbackEvent.Trigger();
                           });
                        else
                            _carWidget.PlayRebound(() =>
                            {
                                callbackEvent.Trigger();
                            });
                    }
                    else //无回调
                    {
                        // With no arguments, the car is locked through CAR_MOVE_LIMIT, which this
                        // block also listens for, and unlocked when the rebound finishes.
                        SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, new object[] { false });
                        _carWidget.PlayRebound(() => { SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, new object[] { true }); });
                    }
                    break;
                case MoveCarCmds.CAR_JUMP_ON_PLANE:
                    _carWidget.PlayFall();
                    break;
                case MapCmds.LEAVE_MAP:
                    // Leaving the map stops input and interaction, cancels any pending rebuild
                    // wait, and stops the car's current audio.
                    _isUpdateInput = false;
                    _carProxy.isCarInteractive = false;
                    if (_waitUpdateNavMeshCor != null)
                        StopWaitUpdateNavMesh();
                    if (_carWidget != null)
                        _carWidget.StopCurAud();
                    break;
                case MapCmds.CAR_FALL_OFF:
                    // A falling car loses control and CarProxy is flagged as falling until
                    // CAR_LANDED.
                    SetInteractive(false);
                    AppCore.Facade.GetProxy<CarProxy>(CarProxy.NAME).isCarFalling = true;
                    _carWidget.FallOff();
                    break;
                case MapCmds.CAR_LANDED:
                    CheckUpdateNavMesh();
                    // args[0] true keeps the car non-interactive after landing. false hands
                    // control back.
                    if (!(bool)args[0])
                        SetInteractive(true);
                    AppCore.Facade.GetProxy<CarProxy>(CarProxy.NAME).isCarFalling = false;
                    break;
                case MoveCarCmds.ALWAYS_UPDATE_VEHICLE_ROTATE:
                    _carWidget.isAlwaysUpdateRotete = (bool)args[0];
                    break;
                case MoveCarCmds.MOVE_CAR_TO:
                    _carWidget.AutoMoveToPos((Vector3)args[0], (Vector3)args[1]);
                    break;
                case MoveCarCmds.PLAY_HONK:
                    _carWidget.PlayHonk();
                    break;
                case FindPropHintCmds.FIND_PROP_HINT_COMPLETE:
                    CheckDragCarGuide();
                    break;
                case MapPropInstanceCmds.PROP_TRIGGER_ENTER:
                case MapPropInstanceCmds.PROP_BOX_SHOW:
                    // A prop trigger or box reveal forces the car to land and pauses its update
                    // until the matching *_COMPLETE notice resumes it.
                    _carWidget.ForceFallLand();
                    _carWidget.SetUpdate(false);
                    break;
                case MapPropInstanceCmds.PROP_SHOW_COMPLETE:
                case MapPropInstanceCmds.PROP_BOX_SHOW_COMPLETE:
                    _carWidget.SetUpdate(true);
                    break;
                case MoveCarCmds.CAR_TRANSFER:
                    _carProxy.isTransfering = true;
                    break;
                case MoveCarCmds.CAR_TRANSFER_END:
                    _carProxy.isTransfering = false;
                    break;
                case VehicleWorldCmds.CAR_DISPLAY:
                    _carWidget.SetCarDisplay((bool)args[0]);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs after the prop hint finishes, and only while the save data says the drag was never
        /// learned. The guide is drawn in screen space from 0.3 units above the car to 1.7 units to
        /// its right.
        /// </summary>
        private void CheckDragCarGuide()
        {
            if (_isNeedGuide)
            {
                AppCore.UI.Show(UIs.WndGuideDragCar);
                var p = _carWidget.transform.position + new Vector3(0, .3f, 0);
                SendNotification(AppCmd.SHOW_DRAG_GUIDE, _playerCam.WorldToScreenPoint(p), _playerCam.WorldToScreenPoint(p + Vector3.right * 1.7f));
                _isShowingGuide = true;
                _isReadyToShowGuide = true;
            }
        }
        /// <summary>
        /// 车辆交互控制
        /// </summary>
        public void SetInteractive(bool isInteractive)
        {
            // Returns early once the mediator is destroyed or the car widget or proxy is gone, so
            // late notices cannot touch released objects.
            if (Destroyed)
                return;
            //车速边查找丢失发现，手动释放了的情况，需要加判null
            if ( _carWidget == null || null == _carWidget.gameObject || _carWidget.IsDisposed || _carProxy == null)
                return;    
            if (isInteractive)
            {
                if (_carWidget != null)
                {
                    _carWidget.ResetAgentState();
                }
                _isUpdateInput = true;
                _carProxy.isCarInteractive = true;
                if (null != _carWidget.moveEffect)
                    _carWidget.moveEffect.SetActive(true);
                // 0.06 as a squared distance means a move of about 0.245 units since interaction
                // was disabled. Beyond that, the timer is set so the next car move rebuilds the
                // nav mesh.
                if (Vector3.SqrMagnitude(_carWidget.transform.position - _lastCarPos) > 0.06f)
                {
                    _waitToUpdateNavMeshTime = 100;//需要刷新
                }
            }
            else
            {
                _isUpdateInput = false;
                _carProxy.isCarInteractive = false;
                // Disabling stops the car, then remembers where it stopped for the check above.
                _carWidget.StopMove(true);
                _carWidget.DoStopMove();
                _lastCarPos = _carWidget.transform.position;
            }
        }
        /// <summary>
        /// The nav-mesh builder is pointed at the car and builds a mesh before InitAgent is called
        /// on the car widget.
        /// </summary>
        protected override void OnRegistered()
        {
            _view = ViewComponent as VehicleWorldSceneView;
            _navMeshBuilder = _view.SceneManager.GetComponentInChildren<DynamicNavMeshBuilder>();
            _playerCam = _view.MainCamera.GetComponent<Camera>();
            _carWidget = _view.CarWidget;
            _carProxy = AppCore.Facade.GetProxy<CarProxy>(CarProxy.NAME);
            _isNeedGuide = !SaveDataProxy.IsLearnedToDragCar;
            // Placeholder plane. It is rebuilt from the car's pose on every steering frame.
            _carPlane = new Plane(Vector3.up, _carWidget.transform.position);
            _navMeshBuilder.trackingTarget = _carWidget.transform;
            _navMeshBuilder.UpdateNavMesh();
            _carWidget.InitAgent();
            _carWidget.moved.AddListener(CarMoved);
            _isUpdateInput = false;
            _carProxy.isCarInteractive = false;
            _update.AddListener(UpdateMove);
            // From here on the map's update loop calls UpdateMove.
            SendNotification(MapCmds.ADD_UPDATE_LISTENER, args:_update);
            _carWidget.SetUpdateCar();
            _pointerProxy = AppCore.Facade.GetProxy<DragCarPointerProxy>(DragCarPointerProxy.NAME);
            _isPointerDown = false;
            _isWorking = false;
            _carPointOffset = new Vector3(0, .5f, 0);
            // If no area with this name exists, _area stays null and CheckUpdateNavMesh never
            // schedules a wait. CarMoved, however, uses _area without a check.
            _area = SGlobal.CurrentScene.GetArea("MapArea");
        }
        /// <summary>
        /// Each frame takes one of three branches: press, hold or move, and otherwise release. When
        /// input is off, it only keeps the pointer proxy in sync.
        /// </summary>
        public void UpdateMove()
        {
            if (_isUpdateInput)
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    // A press that lands on UI (other than the mask) does not start a drag.
                    if (!Utility.IsPointerOverUIExceptMask(Input.mousePosition))
                    {
                        _isPointerDown = true;
                        _moveCarTime = 0;
                    }
                }
                else if (Input.GetMouseButton(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    if (_isPointerDown)
                    {
                        if (_moveCarTime >= moveCarDelay)
                        {
                            _carPlanPos = _carWidget.transform.position + _carPointOffset;
                            _carPlanNormal = _carWidget.transform.up;
                            // Zeroing x keeps the plane normal in the y-z plane. For example, an
                            // up vector of (1,0,0) becomes zero, Normalize leaves it zero, and the
                            // check below falls back to world up.
                            _carPlanNormal.x = 0;
                            _carPlanNormal.Normalize();
                            if (_carPlanNormal.sqrMagnitude < .04f)
                                _carPlanNormal = Vector3.up;
                            _carPlane.SetNormalAndPosition(_carPlanNormal, _carPlanPos);
                            _ray = _playerCam.ScreenPointToRay(Input.mousePosition);
                            // Raycast fails when the ray is parallel to the plane or the plane is
                            // behind the camera. The retry keeps the same origin but aims along
                            // the camera's forward axis.
                            if (_carPlane.Raycast(_ray, out _rayDis))
                            {
                                _dir = _ray.GetPoint(_rayDis) - _carWidget.transform.position;
                                // Only the direction from the car to the hit point is passed on,
                                // so the drag distance does not change the speed.
                                _dir.Normalize();
                                _carWidget.MoveToDir(_dir);
                            }
                            else
                            {
                                _ray.direction = _playerCam.transform.forward;
                                if (_carPlane.Raycast(_ray, out _rayDis))
                                {
                                    _dir = _ray.GetPoint(_rayDis) - _carWidget.transform.position;
                                    _dir.Normalize();
                                    _carWidget.MoveToDir(_dir);
                                }
                            }
                            if (!_pointerProxy.isDraging)
                                _pointerProxy.isDraging = true;
                        
                            _pointerProxy.pointerPos = Input.mousePosition;
                            if (_isNeedGuide)
                            {
                                if (_isShowingGuide)
                                {
                                    SendNotification(AppCmd.HIDE_GUIDE);
                                    _isShowingGuide = false;
                                    AppCore.UI.Close(UIs.WndGuideDragCar);
                                }
                                // The guide counts as learned once the car passes x = -5.9. This
                                // is saved so it is not shown again.
                                if (_carWidget.transform.position.x > -5.9f)
                                {
                                    _isNeedGuide = false;
                                    SaveDataProxy.IsLearnedToDragCar = true;
                                }
                            }
                        }
                        else
                        {
                            _moveCarTime += UnityEngine.Time.deltaTime;
                        }
                        // The threshold is this frame's deltaTime times the interval for the climb
                        // state. For example, 0.02 s × 10 gives 0.2 s of movement between
                        // rebuilds. Any other state keeps the previous threshold.
                        if (_lastClimeState != _carProxy.climbState)
                        {
                            _lastClimeState = _carProxy.climbState;
                            switch (_carProxy.climbState)
                            {
                                case -1:
                                    _waitTargetTime = Time.deltaTime * _carProxy.uphillUpdateMeshInterval;
                                    break;
                                case 0:
                                    _waitTargetTime = Time.deltaTime * _carProxy.planeUpdateMeshInterval;
                                    break;
                                case 1:
                                    _waitTargetTime = Time.deltaTime * _carProxy.downhillUpdateMeshInterval;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // Release: stop the car and the drag. If the player has not learned to drag
                    // yet, the guide reappears after the first hint.
                    _isPointerDown = false;
                    _carWidget.StopMove(true);
                    _pointerProxy.isDraging = false;
                    if (_isNeedGuide && _isReadyToShowGuide && !_isShowingGuide)
                    {
                        AppCore.UI.Show(UIs.WndGuideDragCar);
                        var p = _carWidget.transform.position + new Vector3(0, .3f, 0);
                        SendNotification(AppCmd.SHOW_DRAG_GUIDE, _playerCam.WorldToScreenPoint(p), _playerCam.WorldToScreenPoint(p + Vector3.right * 1.7f));
                        _isShowingGuide = true;
                    }
                }
            }
            else
            {
                // Input is off: the car is stopped each frame, but an ongoing drag still updates
                // or ends the pointer proxy.
                _carWidget.StopMove(false);
                if (Input.GetMouseButtonUp(0))
                {
                    _isPointerDown = false;
                    if (_pointerProxy.isDraging)
                        _pointerProxy.isDraging = false;
                }
                else if(_isPointerDown)
                {
                    if (Input.GetMouseButton(0) && _moveCarTime >= moveCarDelay)
                    {
                        if(_pointerProxy.isDraging)
                            _pointerProxy.pointerPos = Input.mousePosition;
                    }
                }
            }
        }
        /// <summary>
        /// 检查是否需要重新生成导航网格
        /// </summary>
        private void CheckUpdateNavMesh()
        {
            // While an async rebuild is in progress, the synchronous rebuild waits in a coroutine.
            // At most one wait runs at a time.
            if (_isWaitAsyncUpdateNavMesh)
            {
                if (_area != null)
                {
                    if (_waitUpdateNavMeshCor == null)
                        _waitUpdateNavMeshCor = _area.Coroutine.Add(_area, WaitToUpdateNavMesh());
                }
            }
            else
            {
                UpdateNavMesh();
            }
        }

        /// <summary>
        /// 停止等待重新生成导航网格协程
        /// </summary>
        private void StopWaitUpdateNavMesh()
        {
            if (_area != null)
                _area.Coroutine.Remove(_waitUpdateNavMeshCor);
        }

        /// <summary>
        /// 等待异步重新生成导航网格
        /// </summary>
        private IEnumerator WaitToUpdateNavMesh()
        {
            var t = 0f;
            // Polls every 0.1 s until the CarMoved timeout clears the flag, then rebuilds
            // synchronously.
            while (_isWaitAsyncUpdateNavMesh)
            {
                yield return Coro.Wait(0.1f);
                t += 0.1f;
            }
            UpdateNavMesh();
        }

        /// <summary>
        /// 更新导航网格
        /// </summary>
        void UpdateNavMesh()
        {
            // Resets the movement timer and frees the coroutine slot, so later checks can schedule
            // again.
            _navMeshBuilder.UpdateNavMesh();
            _waitToUpdateNavMeshTime = 0;
            _waitUpdateNavMeshCor = null;
        }
        void CarMoved()
        {
            // Called on each car move. Time accumulates until it reaches _waitTargetTime, and then
            // an async rebuild starts.
            if (_waitToUpdateNavMeshTime >= _waitTargetTime)
            {
                if (!_isWaitAsyncUpdateNavMesh)
                {
                    _navMeshBuilder.UpdateNavMeshAsync();
                    // In crash-test mode the flag and timeout are skipped, so async rebuilds can
                    // start on back-to-back moves.
                    if (!_carProxy.isTestUpdateMeshCrash)
                    {
                        _isWaitAsyncUpdateNavMesh = true;
                        _area.Time.AddTimeout(_area, () =>
                        {
                            _isWaitAsyncUpdateNavMesh = false;
                        }, _carProxy.updateNavMeshInterval,true);
                    }
                    _waitToUpdateNavMeshTime = 0;
                }
                // In test mode a synchronous rebuild is also requested. It usually waits, because
                // the flag was just set.
                if (_carProxy.isTestUpdateMesh)
                    CheckUpdateNavMesh();
            }
            else
            {
                _waitToUpdateNavMeshTime += UnityEngine.Time.deltaTime;
            }
        }
        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Input and interaction are switched off so the car stays idle after the block is
            // removed.
            _isUpdateInput = false;
            if(_carProxy != null)
            {
                _carProxy.isCarInteractive = false;
            }
            if(_hintDelay != null)
            {
                SGlobal.CurrentScene.GetArea("MapArea").Time.Remove(_hintDelay);
                _hintDelay = null;
            }
        }
    }
}
