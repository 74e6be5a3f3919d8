/*
 * Drives a player car across a map: it takes a steering direction, moves it along a NavMesh and
 * keeps it resting on the ground. The NavMeshAgent only computes positions, because its
 * updatePosition is off. MoveToDir snaps the agent's next position down onto ground colliders,
 * then DoUpdate probes under each wheel to set the car's height and tilt. LateUpdate, which runs
 * once SetUpdateCar has registered it with the map, tilts the balancer, spins the wheels and
 * switches loop sounds while moving. ChangeCar or InitCar must attach a loaded vehicle model
 * first, since InitCarTrans builds the wheel, balancer and animator references that most other
 * methods read. Climb state, speed and animator are shared with CarProxy, and rebounds, falls and
 * auto-moves are DOTween sequences that turn _isUpdate off while they play.
 */
using UnityEngine.AI;
using System;
using System.Threading.Tasks;
using Babybus.Uno;
using ILRuntime.Redstone;
using Sirenix.Utilities;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using Cinemachine;
using UnityEngine.Events;
using static XPI.Aud;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CarWidget : BaseWidget
    {
        #region 常量可调试参数
        public const string AB = "vehicleworld/prefab/car.prefab";
        /// <summary>
        /// Also sets the probe windows: MoveToDir casts from rayDistance above the agent position
        /// over twice that length, and DoUpdate probes each wheel over rayDistance * 2.
        /// </summary>
        public float rayDistance = 0.5f; //hit最近点的射线长度
        public float stationaryCheckTime = 0.05f; //检测车移动的间隔
        /// <summary>
        /// Lerp factor used by DoUpdate for position and rotation and by LateUpdate for the
        /// balancer, so with 0.3 each call covers 30% of the remaining gap.
        /// </summary>
        public float balanceSmoothness = 0.3f; //平衡平滑
        public float wheelRadius = 0.318f;
        /// <summary>
        /// Distance under which DoUpdate keeps the old position. It is compared squared, so 0.01
        /// becomes 0.0001.
        /// </summary>
        public float positionTolerance = 0.01f;
        public float rotateSpeed = 2f;
        #endregion

        /// <summary>
        /// Speed that MoveToDir puts on the agent velocity. UpdateRotate raises it toward 1.5x the
        /// normal speed or lowers it toward 0.8x, depending on the car's pitch.
        /// </summary>
        public float currentSpeed;
        public bool isCarReady;
        public AudioListener audioListener;
        public GameObject dizzyEffect; //眩晕特效
        public GameObject moveEffect; //移动特效
        public GameObject hitEffect; //撞击特效
        public GameObject fallEffect; //掉落特效
        public GameObject changeCarEffect; //换车特效
        /// <summary>
        /// When true, LateUpdate reruns ground fitting on frames where MoveToDir did not already
        /// fit the car.
        /// </summary>
        public bool isAlwaysUpdateRotete;
        NavMeshAgent _agent;
        private Transform _vehicle;
        private Transform _balancer;
        /// <summary>
        /// Four wheel transforms. Judging by the midpoint math in FixCarFromVehicle, 0 and 1 form
        /// the front pair, 2 and 3 the rear, 0 and 2 one side, 1 and 3 the other.
        /// </summary>
        private Transform[] _wheels;
        private Transform _frontPoint;
        private Collider _carColl;
        private Animator _carAnim;
        private float _normalSpeed;
        /// <summary>
        /// True from the first frame with a pose change until the car has been still for longer
        /// than stationaryCheckTime. It gates the move effect and the move sounds.
        /// </summary>
        private bool _isMoving;
        private bool _isForbidAwakeAudio;
        private float _moveStationaryTimer;
        private Vector3 _lastPosition;
        private Quaternion _lastRotation;
        /// <summary>
        /// Offset from the car root to the mean of the four wheels, kept in local space so DoUpdate
        /// can rotate it back with the current orientation.
        /// </summary>
        private Vector3 _carCenterOffset;
        private Vector3 _center;
        private Vector3 _frontGround;
        private Vector3 _rearGround;
        private Vector3 _leftGround;
        private Vector3 _rightGround;
        private Vector3 _lastUp;
        /// <summary>
        /// Master switch for the per-frame work in LateUpdate. Show and rebound animations clear it
        /// and set it again when they finish.
        /// </summary>
        private bool _isUpdate;
        /// <summary>
        /// Set when MoveToDir has already ground-fitted the car this frame, so LateUpdate does not
        /// fit it a second time. Cleared at the end of every LateUpdate.
        /// </summary>
        private bool _isBeenUpdated;
        private float _movement;
        /// <summary>
        /// Two-slot hit buffer shared by MoveToDir, CheckPosition and AutoMoveToPos. The second
        /// slot lets CheckPosition see that more than one collider lies under a wheel.
        /// </summary>
        private RaycastHit[] _raycastHits;
        private RaycastHit _raycastHit;
        private float _climbAngle;
        private float _wheelAngle;
        private Vector3 _posOffset;
        private Vector3[] _wheelPositions;
        private Vector3 _climbDir;
        private Vector3 _currentPos;
        private Vector3 _newPos;
        private Vector3 _dragDir;
        private float _moveToDis;
        private bool _isWait;
        private bool _isRebounding;
        private Collider[] _wheelColls;
        private bool _isFalling;
        private float _targetFallY;
        private Quaternion _targetRot;

        public DIYVehicleEntityWidget _entityWidget;
        private CarProxy _carProxy;
        /// <summary>
        /// The current AutoMoveToPos or LookAtPos tween, killed before a new auto-move starts so
        /// two tweens never drive the car at once.
        /// </summary>
        private Tween _autoMoveToPosTween = null;
        private Quaternion _carRot;
        private Vector3 _carUp = Vector3.zero;
        private ITimeHandler _timehandler;
        private IAudioPlaybackInfo _curAudInfo;
        private IAudioPlaybackInfo _stepOnWoodAudInfo;
        private ITimeHandler _waitCarStartUpTimeHandler;
        private SArea _mapArea;
        private PlayOptions _moveSoundPlayOptions;
        private bool _isStepOnWood;
        /// <summary>
        /// Number of wheels whose last ground probe hit a collider named with 浮桥. Reset before each
        /// four-wheel pass.
        /// </summary>
        private int _stepOnWoodCount;
        private bool _isPlayingStepOnWoodSound;

        private Vector3 _velocity;
        private Vector3 _hitOrigin;
        private Vector3 _hitDir;
        private Vector3 _tempVector;
        private Vector3 _tempVector2;
        private float _tempFloat;

        private bool _isOnNavMesh;
        /// <summary>
        /// Ensures the NavMesh refresh request is sent once per off-mesh spell rather than on every
        /// MoveToDir call.
        /// </summary>
        private bool _isTryToFixOnNavMesh;

        //从carBase拷贝的常量设置
        private float _wheelRotateFactor;

        /// <summary>
        /// LateUpdate is attached to this event, and SetUpdateCar hands the event to the map, which
        /// invokes it.
        /// </summary>
        public readonly Babybus.Uno.SimpleEvent lateUpdate = new Babybus.Uno.SimpleEvent();
        /// <summary>
        /// The same event instances are stored on CarProxy in Initialize, so other code can listen
        /// to moved and stopMove without a reference to this widget.
        /// </summary>
        public readonly Babybus.Uno.SimpleEvent moved = new Babybus.Uno.SimpleEvent();
        public readonly Babybus.Uno.SimpleEvent stopMove = new Babybus.Uno.SimpleEvent(); //停止移动

        protected CarWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            base.Initialize();

            isCarReady = false;
            isAlwaysUpdateRotete = false;

            // ------------ 假装穿过第一次 -----------
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Places the car at a fixed start point when the first-car sequence is still pending,
            // before _currentPos and the last-pose fields copy the position below.
            if (!gameProxy.isGetTheFirstCar && gameProxy.isNeedPlayGetFirstCar)
            {
                transform.position = new Vector3(-10, 0.02f, 4.1f);
            }

            // ---------------------------------------
            _currentPos = transform.position;

            // 射线数组长度是2
            _raycastHits = new RaycastHit[2];

            _carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            _carProxy.carTrans = transform;
            _carProxy.climbState = 0;

            // Publishes this widget's events and transform through CarProxy. A climbState of 0
            // means flat ground for UpdateRotate and CarStartUp.
            _carProxy.moved = moved;
            _carProxy.stopMove = stopMove;

            _isMoving = false;

            // Every move, climb and wood sound uses these looping options with fades, so each one
            // keeps playing until StopCurAud stops it.
            _moveSoundPlayOptions = new PlayOptions
            {
                Loop = true,
                FadeOptions = new FadeOptions(0.1f, 0.6f, 1f)
            };

            _isForbidAwakeAudio = true;
            // Starting the last pose at the current pose stops the first CheckIsMoving from seeing
            // a move that never happened.
            _lastPosition = transform.position;
            _lastRotation = transform.rotation;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _vehicle = FindObject("Vehicle", transform).transform;
            _frontPoint = FindObject("Front", transform).transform;
            // The placeholder vehicle starts hidden. InitCar attaches the entity widget to it, and
            // ChangeCar destroys it when a different vehicle takes its place.
            _vehicle.gameObject.SetActive(false);
            dizzyEffect = FindObject("眩晕特效", transform);
            moveEffect = FindObject("移动特效", transform);
            hitEffect = FindObject("撞击特效", transform);
            fallEffect = FindObject("掉落特效", transform);
            changeCarEffect = FindObject("换车特效", transform);
            audioListener = transform.GetComponent<AudioListener>();
        }

        /// <summary>
        /// Swaps in a vehicle that is already loaded. Colliders and updates stay off while it is
        /// fitted, so no physics or LateUpdate work runs on a half-built car.
        /// </summary>
        public void ChangeCar(DIYVehicleEntityWidget vw, bool isAutoShow)
        {
            SetCollider(false);
            isCarReady = false;
            _isUpdate = false;
            // The dizzy and move effects are parented inside the old model by InitCarTrans. Moving
            // them back to the car root keeps them from being destroyed along with the old vehicle
            // below.
            dizzyEffect.transform.SetParent(transform);
            moveEffect.transform.SetParent(transform);
            _entityWidget = vw;
            _entityWidget.transform.SetParent(transform);
            // Resets the new vehicle's local transform so it sits at the car root before its
            // wheels are measured.
            Utility.Reset(_entityWidget.transform);
            FixCarFromVehicle(isAutoShow);

            if (null != _vehicle && _vehicle != _entityWidget.transform)
            {
                UnityEngine.Object.Destroy(_vehicle.gameObject);
            }

            _vehicle = _entityWidget.transform;
            // SetCollider(true) turns the body collider back on but leaves the wheel colliders
            // that SetCollider(false) turned off.
            if (isAutoShow)
            {
                _vehicle.gameObject.SetActive(false);
                SetCollider(true);
            }
        }

        /// <summary>
        /// Loads vehicle data into the entity widget and fits the car. When changeCollider is set,
        /// the car collider is switched off for the whole load through a notification and switched
        /// back on afterwards.
        /// </summary>
        public async Task InitCar(GameProxy.VehicleData data, bool changeCollider)
        {
            if (changeCollider)
            {
                AppCore.Facade.SendNotification("movecarcmds_set_car_collider", false);
            }

            isCarReady = false;
            _isUpdate = false;
            dizzyEffect.transform.SetParent(transform);
            moveEffect.transform.SetParent(transform);
            // Creates the entity widget on the placeholder vehicle the first time, or again after
            // the old one has been disposed.
            if (null == _entityWidget || _entityWidget.IsDisposed)
            {
                _entityWidget = this.AddWidget<DIYVehicleEntityWidget>(_vehicle);
            }

            DestroyChildren();
            await _entityWidget.LoadVehicle(data, true, false);
            // The widget can be disposed while the load is awaited. Returning here skips fitting
            // and the notification that would turn the collider back on.
            if (IsDisposed)
            {
                return;
            }

            FixCarFromVehicle(true);

            if (changeCollider)
            {
                AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true);
            }
        }

        /// <summary>
        /// Rebuilds everything derived from the model: wheel references, wheel spin factor, ground
        /// midpoints, the center offset and the balancer's starting up vector. Update and the ready
        /// flag turn on only when isAutoShow is true.
        /// </summary>
        private void FixCarFromVehicle(bool isAutoShow)
        {
            InitCarTrans();
            wheelRadius = _entityWidget.wheelRadius;

            #region 从carBase里复制过来的修改
            //原先用的wheelCollider 半径是0.318f
            _wheelRotateFactor = 4.5f / (2f * Mathf.PI * wheelRadius) * 360f;
            #endregion

            _carColl = transform.GetComponent<Collider>();

            _frontGround = (_wheels[0].position + _wheels[1].position) * 0.5f;
            _rearGround = (_wheels[2].position + _wheels[3].position) * 0.5f;
            _leftGround = (_wheels[0].position + _wheels[2].position) * 0.5f;
            _rightGround = (_wheels[1].position + _wheels[3].position) * 0.5f;
            // Both averaged midpoint pairs equal the mean of the four wheels, so _center is the
            // plain average of the wheel positions.
            _center = ((_frontGround + _rearGround) * 0.5f + (_leftGround + _rightGround) * 0.5f) * 0.5f;
            _carCenterOffset =
                transform.InverseTransformVector(_center - transform.position); //把a(世界坐标系)相对于b(局部坐标系)坐标转换成局部坐标 / a相对b的分量
            // The balancer's forward axis acts as its up axis. LateUpdate turns that forward axis
            // toward the car's smoothed up vector.
            _lastUp = _balancer.forward;
            _wheelPositions = new Vector3[4];

            _lastPosition = transform.position;
            _carAnim.enabled = true;

            if (isAutoShow)
            {
                _isUpdate = true;
                isCarReady = true;
            }
        }

        /// <summary>
        /// Must run after a vehicle is fitted and before MoveToDir, which reads _agent without a
        /// null check.
        /// </summary>
        public void InitAgent()
        {
            _agent = transform.GetComponent<NavMeshAgent>();
            _agent.enabled = true;
            // With the up axis, position and (in MoveToDir) velocity all handled by this widget,
            // the agent only simulates nextPosition and never moves or rotates the transform
            // itself.
            _agent.updateUpAxis = false;
            if (_agent.isOnNavMesh)
            {
                _agent.velocity = Vector3.zero;
                // Warping moves the agent's internal position to the transform, so its simulation
                // starts from the car's real location.
                _agent.Warp(transform.position);
            }

            _agent.updatePosition = false;
            _normalSpeed = _carProxy.carNormalSpeed;
            currentSpeed = _normalSpeed;
            _agent.speed = 250f; //这里不能写0,0.001f 卡轮子
            // The map area's timer service, used later to schedule and cancel effect timeouts.
            _mapArea = SGlobal.CurrentScene.GetArea("MapArea");
        }

        public void UpdateCarSpeed()
        {
            _normalSpeed = _carProxy.carNormalSpeed;
            // Only flat driving snaps to the new normal speed. On slopes UpdateRotate keeps
            // working on currentSpeed against the new clamp limits.
            if (_carProxy.climbState == 0)
            {
                currentSpeed = _normalSpeed;
            }
        }

        // 初始化时这里就绑了Action并注册函数
        public void SetUpdateCar()
        {
            // Calling this a second time adds the listener again. Call it once per car.
            lateUpdate.AddListener(LateUpdate);
            AppCore.Facade.SendNotification("mapcmds_add_late_update_listener", lateUpdate);
        }

        /// <summary>
        /// Steers the car one step along dir, which is scaled by currentSpeed. The agent computes
        /// the step on the NavMesh, and the car is then snapped to the ground below that point and
        /// fitted to it.
        /// </summary>
        public void MoveToDir(Vector3 dir)
        {
            // While _isWait is set, any steering input is turned into a stop instead of a move.
            if (_isWait)
            {
                StopMove(true);
                return;
            }

            _currentPos = transform.position;
            _isOnNavMesh = _agent.isOnNavMesh;

            // Off the NavMesh, no move happens. A mesh rebuild is requested once, and later calls
            // just wait for the agent to be back on the mesh.
            if (!_isOnNavMesh)
            {
                if (!_isTryToFixOnNavMesh)
                {
                    AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
                    _isTryToFixOnNavMesh = true;
                }

                return;
            }

            if (_isTryToFixOnNavMesh)
            {
                _isTryToFixOnNavMesh = false;
            }

            // The first call after StopMove only clears the stop and syncs the agent to the car.
            // Movement resumes on the next call.
            if (_agent.isStopped)
            {
                _agent.isStopped = false;
                _agent.Warp(_currentPos);
                return;
            }

            _isBeenUpdated = false;
            _velocity = dir * currentSpeed;
            _agent.velocity = _velocity;
            // The downward ray starts rayDistance above the agent's next position and runs 2 ×
            // rayDistance, so with 0.5 it finds ground from 0.5 above to 0.5 below that point.
            _hitOrigin = transform.up * rayDistance;
            _hitOrigin = _agent.nextPosition + _hitOrigin;
            _hitDir = -transform.up;

            // The 32768 mask keeps the ray to a single layer. If nothing is hit the car stays
            // where it is, but CheckIsMoving still runs so a stop can be detected.
            if (Physics.RaycastNonAlloc(_hitOrigin, _hitDir, _raycastHits, rayDistance * 2f, 32768) > 0)
            {
                transform.position = _raycastHits[0].point;
                transform.position = DoUpdate(_raycastHits[0].point);

                _isBeenUpdated = true;
            }

            CheckIsMoving();
        }

        // 计算了车位置那些信息,并从第二周期放到Lerp化
        private Vector3 DoUpdate(Vector3 position)
        {
            // Returning the old position leaves the car where it was when no wheels have been
            // fitted yet.
            if (null == _wheels[0])
            {
                return _currentPos;
            }

            _posOffset = position - _currentPos;

            //--------------------------------------自己优化的射线检测地面-----------------------------------------
            _stepOnWoodCount = 0;
            _tempFloat = rayDistance * 2f;
            _tempVector = _wheels[0].position + _posOffset;
            _wheelPositions[0] = CheckPosition(_tempVector, _tempFloat);
            _tempVector = _wheels[1].position + _posOffset;
            _wheelPositions[1] = CheckPosition(_tempVector, _tempFloat);
            _tempVector = _wheels[2].position + _posOffset;
            _wheelPositions[2] = CheckPosition(_tempVector, _tempFloat);
            _tempVector = _wheels[3].position + _posOffset;
            _wheelPositions[3] = CheckPosition(_tempVector, _tempFloat);

            if (_stepOnWoodCount > 0)
            {
                _isStepOnWood = true;
            }
            else
            {
                _isStepOnWood = false;
            }

            //----------------------相同代码------------------------
            _tempVector = _wheelPositions[0] + _wheelPositions[1];
            _frontGround = _tempVector * 0.5f;
            _tempVector = _wheelPositions[2] + _wheelPositions[3];
            _rearGround = _tempVector * 0.5f;
            _tempVector = _wheelPositions[0] + _wheelPositions[2];
            _leftGround = _tempVector * 0.5f;
            _tempVector = _wheelPositions[1] + _wheelPositions[3];
            _rightGround = _tempVector * 0.5f;
            _climbDir = _frontGround - _rearGround;
            _tempVector = (_frontGround + _rearGround) * 0.5f;
            _tempVector2 = (_leftGround + _rightGround) * 0.5f;
            _tempVector += _tempVector2;
            _center = _tempVector * 0.5f;
            _tempVector = transform.TransformVector(_carCenterOffset);
            _newPos = _center - _tempVector;
            // The tilt is applied only when the rear-to-front direction is more than 10° away from
            // straight up. Near vertical, the LookRotation would be unstable.
            if (Vector3.Angle(_climbDir, Vector3.up) > 10f)
            {
                _tempVector2 = _rightGround - _leftGround;
                // The car's up vector is perpendicular to both the front-back and the left-right
                // directions of the wheel plane.
                _carUp = Vector3.Cross(_climbDir, _tempVector2);
                _carRot = Quaternion.LookRotation(_climbDir, _carUp);
                transform.rotation = Quaternion.Lerp(transform.rotation, _carRot, balanceSmoothness);
            }

            _tempVector = _newPos - _currentPos;
            _tempFloat = _tempVector.sqrMagnitude;
            // With tolerance 0.01, a target 0.005 away is ignored. A target 0.1 above gives 0.1² =
            // 0.01 > 0.0001, so with smoothness 0.3 the car rises 0.03 this call.
            if (_tempFloat <= positionTolerance * positionTolerance)
            {
                return _currentPos;
            }

            return Vector3.Lerp(_currentPos, _newPos, balanceSmoothness);
        }

        private void UpdateWheelPos(float t)
        {
            _stepOnWoodCount = 0;
            for (int i = 0; i < _wheelPositions.Length; i++)
            {
                _wheelPositions[i] = CheckPosition(_wheels[i].position, 2f);
                _wheels[i].position = Vector3.Lerp(_wheels[i].position, _wheelPositions[i], t);
            }

            if(_stepOnWoodCount > 0)
            {
                _isStepOnWood = true;
            }
            else
            {
                _isStepOnWood = false;
            }
        }

        /// <summary>
        /// Per-frame pass driven by the map's late update: it steps an active fall, then, if
        /// updating, smooths the balancer, spins the wheels, optionally refits to the ground and
        /// updates sounds, and finally stores the pose.
        /// </summary>
        public void LateUpdate()
        {
            if (_isFalling)
            {
                Falling();
            }

            if (_isUpdate)
            {
                _lastUp = Vector3.Lerp(_lastUp, transform.up, balanceSmoothness);
                // Turns the balancer so its forward axis moves 30% of the way toward the car's
                // current up each frame. The body follows slopes smoothly while the root snaps.
                _balancer.rotation = Quaternion.FromToRotation(_balancer.forward, _lastUp) * _balancer.rotation; //平滑过渡正对与斜对轮子方向

                // 位置变化了就旋转轮子
                _tempVector = transform.position - _lastPosition;
                _movement = _tempVector.sqrMagnitude;
                // 0.0001 is a squared value, so pose changes shorter than 0.01 units do not spin
                // the wheels.
                if (_movement > 0.0001f)
                {
                    _wheelAngle = _movement * _wheelRotateFactor;
                    // Each wheel turns about its own right axis, so the mirrored wheels 0 and 2
                    // roll the same way as 1 and 3.
                    _wheels[0].rotation = Quaternion.AngleAxis(_wheelAngle, _wheels[0].right) * _wheels[0].rotation;
                    _wheels[1].rotation = Quaternion.AngleAxis(_wheelAngle, _wheels[1].right) * _wheels[1].rotation;
                    _wheels[2].rotation = Quaternion.AngleAxis(_wheelAngle, _wheels[2].right) * _wheels[2].rotation;
                    _wheels[3].rotation = Quaternion.AngleAxis(_wheelAngle, _wheels[3].right) * _wheels[3].rotation;
                }

                if (isAlwaysUpdateRotete && !_isBeenUpdated)
                {
                    transform.position = DoUpdate(transform.position);
                }

                if (_isMoving)
                {
                    // 判断是否开始播放上坡音效
                    UpdateMoveSound();
                }
            }

            // Storing the pose after all other work means the next CheckIsMoving compares against
            // this frame's final pose. Rotation-only changes also count as movement.
            _lastPosition = transform.position;
            _lastRotation = transform.rotation; 
            _isBeenUpdated = false;
        }

        public void SetUpdate(bool isUpdate)
        {
            _isUpdate = isUpdate;
        }

        /// <summary>
        /// Casts down along the car's negative up axis through a window of length dis centred on
        /// newPos, and returns the ground hit lifted by wheelRadius, which is where a wheel's
        /// centre rests. It returns newPos unchanged when nothing is hit.
        /// </summary>
        private Vector3 CheckPosition(Vector3 newPos, float dis)
        {
            if (Physics.RaycastNonAlloc(newPos + transform.up * dis * 0.5f, -transform.up, _raycastHits, dis, 32768) >
                0)
            {
                // When the second buffer slot holds a hit, a single Raycast is used instead,
                // because it reports the closest hit rather than an arbitrary one from the buffer.
                if (_raycastHits[1].transform != null)
                {
                   if(Physics.Raycast(newPos + transform.up * dis * 0.5f, -transform.up, out _raycastHit, dis, 32768))
                    {
                        // 浮桥
                        if(_raycastHit.transform.name.Contains("浮桥"))
                        {
                            _stepOnWoodCount++;
                        }
                        return _raycastHit.point + transform.up * wheelRadius;
                    }
                   else
                    {
                        _isStepOnWood = false;
                        return newPos;
                    }
                }
                else
                {
                    // 浮桥
                    if (_raycastHits[0].transform.name.Contains("浮桥"))
                    {
                        _stepOnWoodCount++;
                    }
                    return _raycastHits[0].point + transform.up * wheelRadius;
                }
                
            }

            return newPos;
        }

        /// <summary>
        /// Called only while moving. It starts the looping wood sound on entering such ground, and
        /// on leaving it stops all sounds and restarts the engine sound for the current climb
        /// state.
        /// </summary>
        public void UpdateMoveSound()
        {
            if (_isStepOnWood && !_isPlayingStepOnWoodSound)
            {
                _stepOnWoodAudInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902091.ogg", _moveSoundPlayOptions);
                _isPlayingStepOnWoodSound = true;
            }
            else if (!_isStepOnWood && _isPlayingStepOnWoodSound)
            {
                StopCurAud();
                CarStartUp();
                _isPlayingStepOnWoodSound = false;
            }
        }

        /// <summary>
        /// Halts the agent if it is on the mesh and running. With isCheck, it also runs the
        /// movement and slope checks at once, so stop events and speed react without waiting for
        /// the next move.
        /// </summary>
        public void StopMove(bool isCheck)
        {
            if (_agent.isOnNavMesh && !_agent.isStopped)
            {
                _agent.velocity = Vector3.zero;
                _agent.isStopped = true;
            }

            if (isCheck)
            {
                CheckIsMoving();
                UpdateRotate();
            }
        }

        /// <summary>
        /// A move is a change of position or rotation since the last LateUpdate. A stop needs
        /// stationaryCheckTime of stillness: with 0.05 and 60 fps frames of about 0.0167 s, the
        /// fourth still call sees the timer above 0.05 and stops.
        /// </summary>
        private void CheckIsMoving()
        {
            // 判断是否移动了，是则播放相关的车运动效果，并修改状态
            if (transform.position != _lastPosition || transform.rotation != _lastRotation)
            {
                if (!_isMoving)
                {
                    moveEffect.SetActive(true);
                    _isMoving = true;
                    // On the first moving frame the move effect turns on and the sounds restart,
                    // so the right engine or wood loop plays from the start.
                    StopCurAud();
                    CarStartUp();
                }

                moved.Trigger();
                _moveStationaryTimer = 0f;
                UpdateRotate();
            }

            // 判断是否停止，是则相应地改变状态
            else
            {
                if (_moveStationaryTimer > stationaryCheckTime)
                {
                    if (_isMoving)
                    {
                        DoStopMove();
                    }
                }
                else
                {
                    // The timer stops growing once it passes the threshold, and any movement
                    // resets it to zero.
                    _moveStationaryTimer += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Ends the moving state: listeners get stopMove, the move effect hides, any pending
        /// start-up timeout is removed and all move sounds stop.
        /// </summary>
        public void DoStopMove()
        {
            _isMoving = false;
            stopMove.Trigger();
            moveEffect.SetActive(false);

            if (_waitCarStartUpTimeHandler != null)
            {
                _mapArea.Time.Remove(_waitCarStartUpTimeHandler);
            }

            StopCurAud();

            // 车如果是开始状态的话,是不会播放该音效的
            if (_isForbidAwakeAudio)
            {
                _isForbidAwakeAudio = false;
            }
        }

        /// <summary>
        /// Sorts the car's pitch by the angle between its forward and world up: 90° is level. Above
        /// 95° the nose points down and climbState becomes 1. Below 85° the nose points up and it
        /// becomes -1. Sound changes only on a state change.
        /// </summary>
        private void UpdateRotate()
        {
            _climbAngle = Vector3.Angle(transform.forward, Vector3.up);
            if (_climbAngle > 95f)
            {
                // 防止二次触发 
                if (_carProxy.climbState != 1)
                {
                    _carProxy.climbState = 1;
                    if (!_isStepOnWood)
                    {
                        StopCurAud();
                        _curAudInfo = Audio.Sound.Play(_carProxy.carSpeedUpSoundKey, _moveSoundPlayOptions);
                    }
                }

                if (currentSpeed > _normalSpeed * 1.5f)
                {
                    currentSpeed = _normalSpeed * 1.5f;
                }
                else
                {
                    // Adds (angle - 90) per second. At 100° and a 0.02 s frame, speed grows by 0.2
                    // per call. Once it passes 1.5x normal it is clamped on the next call.
                    currentSpeed += (_climbAngle - 90) * Time.deltaTime;
                }
            }
            else if (_climbAngle < 85f)
            {
                // 防止二次触发
                if (_carProxy.climbState != -1)
                {
                    _carProxy.climbState = -1;
                    if (!_isStepOnWood)
                    {
                        StopCurAud();
                        _curAudInfo = Audio.Sound.Play(_carProxy.carSlowDownSoundKey, _moveSoundPlayOptions);
                    }
                }

                if (currentSpeed < _normalSpeed * 0.8f)
                {
                    currentSpeed = _normalSpeed * 0.8f;
                }
                else
                {
                    // Here (angle - 90) is negative. At 80° and 0.02 s speed drops by 0.2 per
                    // call, with a floor of 0.8x normal.
                    currentSpeed += (_climbAngle - 90) * Time.deltaTime;
                }
            }
            else
            {
                if (_carProxy.climbState != 0)
                {
                    _carProxy.climbState = 0;
                    // On returning to level ground, speed snaps back to normal. The move loop is
                    // restarted only if a sound handle had been assigned before.
                    currentSpeed = _normalSpeed;

                    if (!_isStepOnWood)
                    {
                        StopCurAud();
                        if(_curAudInfo != null)
                        {
                            _curAudInfo = Audio.Sound.Play(_carProxy.carMoveSoundKey, _moveSoundPlayOptions);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the sound for the current state, but only while moving: the wood loop if on
        /// wood, plus the engine loop chosen by climbState, where 0 is move, 1 speed-up and -1
        /// slow-down.
        /// </summary>
        private void CarStartUp()
        {
            if (_isMoving)
            {
                StopCurAud();

                if (_isStepOnWood)
                {
                    _stepOnWoodAudInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902091.ogg", _moveSoundPlayOptions);
                }

                switch (_carProxy.climbState)
                {
                    case 0:
                        _curAudInfo = Audio.Sound.Play(_carProxy.carMoveSoundKey, _moveSoundPlayOptions);
                        break;

                    case 1:
                        _curAudInfo = Audio.Sound.Play(_carProxy.carSpeedUpSoundKey, _moveSoundPlayOptions);
                        break;

                    case -1:
                        _curAudInfo = Audio.Sound.Play(_carProxy.carSlowDownSoundKey, _moveSoundPlayOptions);
                        break;
                }
            }
        }

        /// <summary>
        /// Stops both the engine loop and the wood loop if they are playing. The handles are kept,
        /// so a later IsPlaying check reports false.
        /// </summary>
        public void StopCurAud()
        {
            if (_curAudInfo != null && _curAudInfo.IsPlaying)
            {
                _curAudInfo.Stop(false, true);
            }

            if (_stepOnWoodAudInfo != null && _stepOnWoodAudInfo.IsPlaying)
            {
                _stepOnWoodAudInfo.Stop(false, true);
            }
        }

        /// <summary>
        /// Puts the agent back at the car's transform with zero velocity, for use after the car has
        /// been moved by something other than the agent.
        /// </summary>
        public void ResetAgentState()
        {
            if (null != _agent && null != transform && _agent.isOnNavMesh)
            {
                _agent.velocity = Vector3.zero;
                _agent.Warp(transform.position);
            }
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent);
        }

        /// <summary>
        /// Turning the body collider off also turns off the wheel colliders. Turning it on leaves
        /// the wheels alone, and SetWheelCollider turns them on separately.
        /// </summary>
        public void SetCollider(bool isEnable)
        {
            if (null != _carColl)
            {
                _carColl.enabled = isEnable;
                if (!isEnable)
                {
                    SetWheelCollider(false);
                }
            }
        }

        public void SetCarCollider(bool isEnable)
        {
            if (null != _carColl)
            {
                _carColl.enabled = isEnable;
            }
        }

        /// <summary>
        /// Requires the wheel collider array filled by InitCarTrans. Enabled wheels go to layer 18,
        /// disabled ones back to layer 0.
        /// </summary>
        public void SetWheelCollider(bool isEnable)
        {
            if (isEnable)
            {
                for (int i = 0; i < _wheelColls.Length; i++)
                {
                    _wheelColls[i].enabled = true;
                    _wheelColls[i].gameObject.layer = 18;
                }
            }
            else
            {
                for (int i = 0; i < _wheelColls.Length; i++)
                {
                    _wheelColls[i].enabled = false;
                    _wheelColls[i].gameObject.layer = 0;
                }
            }
        }

        /// <summary>
        /// Plays the Show animation with a yaw wiggle: wait 0.6 s, turn +60° over 0.16 s, wait 0.23
        /// s, turn back over 0.33 s, wait 0.5 s. Updating resumes after 1.82 s. Targeting the
        /// transform lets DOKill cancel it.
        /// </summary>
        public void PlayShow()
        {
            _isUpdate = false;
            _carAnim.SetTrigger("Show");
            DOTween.Sequence()
                .AppendInterval(0.6f)
                .Append(transform.DOBlendableLocalRotateBy(Vector3.up * 60f, 0.16f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                .AppendInterval(0.23f)
                .Append(transform.DOBlendableLocalRotateBy(Vector3.up * -60f, 0.33f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                .AppendInterval(0.5f)
                .AppendCallback(() => { _isUpdate = true; })
                .SetTarget(transform);
        }

        public void PlayFall()
        {
            _carAnim.SetTrigger("Fall");
            DOVirtual.DelayedCall(0.1f, () =>
            {
                if (this != null )
                {
                    // Turning the effect off and on again makes it restart even if it is still
                    // active from an earlier fall.
                    fallEffect.SetActive(false);
                    fallEffect.SetActive(true);
                }
            }).SetTarget(transform);
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902010.ogg");
        }

        public void PlayRebound(Action callback)
        {
            PlayRebound(-transform.forward, callback);
        }

        /// <summary>
        /// Knocks the car back along dir with a jump of 1.3 units, 1.2 high, over 0.53 s, and shows
        /// dizzy and fall effects. At 0.93 s, update resumes and callback runs. At 1.53 s the
        /// effects are cleared. A second call while rebounding does nothing.
        /// </summary>
        public void PlayRebound(Vector3 dir, Action callback)
        {
            if (_isRebounding)
            {
                return;
            }
            
            _isRebounding = true; 
            _isUpdate = false;
            // Kills every tween aimed at the transform, such as a show or an auto-move, so none of
            // them fights the jump.
            transform.DOKill();
            _carAnim.SetTrigger("Rebound");
            DOTween.Sequence()
                .Append(transform.DOJump(transform.position + dir * 1.3f, 1.2f, 1, 0.53f, false))
                .AppendCallback(() =>
                {
                    if (this != null )
                    {
                        dizzyEffect.SetActive(false);
                        dizzyEffect.SetActive(true);
                    }
                })
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    if (this != null )
                    {
                        fallEffect.SetActive(false);
                        fallEffect.SetActive(true);
                    }
                })
                .AppendInterval(0.3f)
                .AppendCallback(() =>
                {
                    if (this != null)
                    {
                        // This is the point where control comes back: the rebound flags clear,
                        // listeners are told, and the caller's callback runs before the final
                        // effect cleanup.
                        _isUpdate = true;
                        _isRebounding = false;
                        _carProxy.isCarRebounding = false;
                        AppCore.Facade.SendNotification("movecarcmds_car_finish_rebound");
                        callback?.Invoke();
                    }
                })
                .AppendInterval(0.6f)
                .AppendCallback(() =>
                {
                    if (this != null )
                    {
                        dizzyEffect.SetActive(false);
                        hitEffect.SetActive(false);
                        fallEffect.SetActive(false);
                        // The hit effect is detached at impact so it stays where the hit happened
                        // while the car jumps away. It is reattached at the front point once the
                        // sequence ends.
                        hitEffect.transform.SetParent(transform);
                        hitEffect.transform.localPosition = _frontPoint.localPosition;
                    }
                }).SetTarget(transform);
            _carProxy.isCarRebounding = true;
            AppCore.Facade.SendNotification("movecarcmds_car_start_rebound");
            hitEffect.SetActive(false);
            hitEffect.transform.SetParent(null);
            hitEffect.SetActive(true);
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902029.ogg");
            Audio.Sound.Play(_carProxy.GetCarDizzySoundKey());
        }

        /// <summary>
        /// Starts a fall from a ledge. A 10-unit downward ray, cast from just ahead of the car,
        /// looks for ground more than 0.2 below the car. The first such hit in array order sets the
        /// landing height and the landing tilt from its normal.
        /// </summary>
        public void FallOff()
        {
            RaycastHit[] hitInfos = Physics.RaycastAll(new Ray(transform.position + transform.forward * 0.1f, Vector3.down), 10f, 32768);
            _targetFallY = transform.position.y;
            for (int i = 0; i < hitInfos.Length; i++)
            {
                if (_targetFallY - hitInfos[i].point.y > 0.2f)
                {
                    _targetFallY = hitInfos[i].point.y;
                    _targetRot = Quaternion.LookRotation(transform.forward, hitInfos[i].normal);
                    _isFalling = true;
                    return;
                }
            }

            //落到了虚空中
            AppCore.Facade.SendNotification("mapcmds_car_landed", false);
            return;
        }

        /// <summary>
        /// Moves forward at 1.5x speed and down at a constant 9.8 units per second, without
        /// acceleration, so a 0.02 s frame drops it 0.196. Each frame the rotation eases 35% toward
        /// the landing tilt, and the car lands by clamping to the target height.
        /// </summary>
        private void Falling()
        {
            transform.position += (transform.forward * (currentSpeed * 1.5f) + Vector3.up * -9.8f) * Time.deltaTime;
            transform.rotation = Quaternion.Lerp(transform.rotation, _targetRot, 0.35f);
            if (transform.position.y <= _targetFallY)
            {
                Vector3 pos = transform.position;
                pos.y = _targetFallY;
                transform.position = pos;
                PlayFall();
                AppCore.Facade.SendNotification("mapcmds_car_landed", false);
                _isFalling = false;
            }
        }
        
        /// <summary>
        /// Ends a fall at once by snapping to the landing height, and reports true instead of the
        /// false used by a normal landing.
        /// </summary>
        public void ForceFallLand()
        {
            if (_isFalling)
            {
                Vector3 pos = transform.position;
                pos.y = _targetFallY;
                transform.position = pos;
                AppCore.Facade.SendNotification("mapcmds_car_landed", true);
                _isFalling = false;
            }
        }

        /// <summary>
        /// Drives the car to pos with tweens instead of the agent. It returns true only when a move
        /// tween starts. In every other case it just turns toward lookTarget, and each path reports
        /// reaching the target through a notification.
        /// </summary>
        public bool AutoMoveToPos(Vector3 pos, Vector3 lookTarget)
        {
            if (_autoMoveToPosTween != null)
            {
                _autoMoveToPosTween.Kill();
            }

            // A target closer than √0.001 ≈ 0.032 units counts as already reached, so the car only
            // turns.
            if ((pos - transform.position).sqrMagnitude < 0.001f)
            {
                _autoMoveToPosTween = LookAtPos(lookTarget, () => { AppCore.Facade.SendNotification("movecarcmds_car_reach_target"); });
                return false;
            }

            // 需要先检测目的点是否在NavMesh上
            NavMeshHit hitNavMesh = new NavMeshHit();
            NavMeshQueryFilter filter = new NavMeshQueryFilter
            {
                agentTypeID = _agent.agentTypeID,
                areaMask = 1
            };
            // The target must lie within 1 unit of the NavMesh for this agent type, area mask 1,
            // and ground must lie within 1 unit below that point. Otherwise the car only turns.
            if (NavMesh.SamplePosition(pos, out hitNavMesh, 1f, filter))
            {
                
                // 射到地图才行
                if (Physics.RaycastNonAlloc(hitNavMesh.position, -transform.up, _raycastHits, 1f,
                        32768) >= 1)
                {
                    pos = _raycastHits[0].point;
                    Vector3 upDir = _raycastHits[0].normal;
                    Quaternion quaternion = Quaternion.LookRotation(pos - transform.position, upDir);
                    // 计算车到目的点的距离
                    float dis = (pos - transform.position).magnitude;
                    // The duration keeps the current speed with a 0.3 s minimum. At speed 5, 3
                    // units take 0.6 s, and 1 unit would take 0.2 s, so it is raised to 0.3.
                    float duringTime = dis / currentSpeed;
                    duringTime = duringTime < 0.3f ? 0.3f : duringTime;
                    Sequence sequence = DOTween.Sequence();
                    // The 0.3 s turn from LookAtPos is inserted at time 0, so turning and moving
                    // start together.
                    sequence.Append(LookAtPos(lookTarget, null)).Insert(0,
                            transform.DOMove(pos, duringTime))
                        .OnComplete(() =>
                        {
                            if (this != null)
                            {
                                AppCore.Facade.SendNotification("movecarcmds_car_reach_target");
                                DoStopMove();
                            }
                        });
                    _autoMoveToPosTween = sequence;
                    return true;
                }
                else
                {
                    _autoMoveToPosTween = LookAtPos(lookTarget,
                        () => { AppCore.Facade.SendNotification("movecarcmds_car_reach_target"); });
                    return false;
                }
            }
            else
            {
                _autoMoveToPosTween = LookAtPos(lookTarget,
                    () => { AppCore.Facade.SendNotification("movecarcmds_car_reach_target"); });
                return false;
            }
        }

        /// <summary>
        /// Turns the car over 0.3 s to face p projected onto the car's ground plane, so yaw changes
        /// but tilt does not. It returns the tween, or null after running cb at once when no
        /// projection is found.
        /// </summary>
        public Tween LookAtPos(Vector3 p, Action cb)
        {
            // 射线与平面的相交点，可以方便的求角度
            Plane plane = new Plane(transform.up, transform.position);
            // The ray starts 1 unit above p along the car's up axis and points down. If p lies
            // more than 1 unit below the car's plane, the ray starts under the plane and misses,
            // which leads to the null path.
            Ray ray = new Ray(p + transform.up * 1f, transform.up * -5f);
            // distanceOnEnter为 射线起始点到相交点的 距离
            if (plane.Raycast(ray, out float distanceOnEnter))
            {
                Quaternion quaternion = Quaternion.LookRotation(ray.GetPoint(distanceOnEnter) - transform.position, transform.up);
                Sequence sequence = DOTween.Sequence();
                sequence.Append(transform.DORotateQuaternion(quaternion, 0.3f)).OnComplete(() =>
                {
                    if (this != null && cb != null)
                    {
                        cb();
                    }
                });
                return sequence;
            }

            cb?.Invoke();
            return null;
        }

        public void PlayHonk()
        {
            _carAnim.SetTrigger("Honk");
        }

        public void PlayChangeShow()
        {
            _carAnim.SetTrigger("ChangeShow");
            Audio.Sound.Play(_carProxy.GetCarChangeShowSoundKey());
        }

        /// <summary>
        /// Restarts the change-car effect at a fixed world yaw of 220°. Any pending hide is
        /// cancelled first, so back-to-back changes still get a full 1.5 s before
        /// HideChangeCarEffect runs.
        /// </summary>
        public void PlayChangeCarEffect()
        {
            _mapArea.Time.Remove(_timehandler);
            changeCarEffect.SetActive(false);
            changeCarEffect.transform.eulerAngles = Vector3.up * 220f;
            changeCarEffect.SetActive(true);
            _timehandler = _mapArea.Time.AddTimeout(_mapArea, HideChangeCarEffect, 1.5f, true);
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900026.ogg");
        }

        private void HideChangeCarEffect()
        {
            if (_timehandler != null)
            {
                _mapArea.Time.Remove(_timehandler);
            }

            changeCarEffect.SetActive(false);
        }

        public void SetCarDisplay(bool isShow)
        {
            _frontPoint.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Connects the loaded vehicle to this car's rig. It reparents the four wheels to named
        /// mount points, gathers their colliders, mounts the tool on the balancer, puts the shell
        /// under the front point, moves the effects into the model and publishes the animator to
        /// CarProxy.
        /// </summary>
        private void InitCarTrans()
        {
            DestroyChildren();
            Transform car2 = _entityWidget.shell.carRootModel;
            _carAnim = car2.GetComponent<Animator>();
            Transform car = FindObject("che_base/che_001", car2).transform;
            _balancer = FindObject("chejia", car).transform;
            _entityWidget.wheels[0].transform.SetParent(FindObject("lunzi002_base/lunzi002", car).transform);
            _entityWidget.wheels[1].transform.SetParent(FindObject("lunzi001_base/lunzi001", car).transform);
            _entityWidget.wheels[2].transform.SetParent(FindObject("lunzi003_base/lunzi003", car).transform);
            _entityWidget.wheels[3].transform.SetParent(FindObject("lunzi004_base/lunzi004", car).transform);
            _wheels = new Transform[4];

            _wheels[0] = _entityWidget.wheels[0].transform;
            _wheels[0].localPosition = Vector3.zero;
            // Wheels 0 and 2 are rotated 180° about z and mirrored on x, so the same wheel model
            // faces outward on both sides.
            _wheels[0].localEulerAngles = Vector3.forward * 180f;
            _wheels[0].localScale = new Vector3(-1f, 1f, 1f);

            _wheels[1] = _entityWidget.wheels[1].transform;
            _wheels[1].localPosition = Vector3.zero;
            _wheels[1].localEulerAngles = Vector3.zero;
            _wheels[1].localScale = Vector3.one;

            _wheels[2] = _entityWidget.wheels[2].transform;
            _wheels[2].localPosition = Vector3.zero;
            _wheels[2].localEulerAngles = Vector3.forward * 180f;
            _wheels[2].localScale = new Vector3(-1f, 1f, 1f);

            _wheels[3] = _entityWidget.wheels[3].transform;
            _wheels[3].localPosition = Vector3.zero;
            _wheels[3].localEulerAngles = Vector3.zero;
            _wheels[3].localScale = Vector3.one;

            if (_wheelColls == null)
            {
                _wheelColls = new Collider[_wheels.Length];
            }

            for (int i = 0; i < _wheels.Length; i++)
            {
                // Each wheel's collider is the MeshCollider on its second child. The array is
                // created once and refilled for every vehicle.
                _wheelColls[i] = _wheels[i].GetChild(1).GetComponent<MeshCollider>();
            }

            if (_entityWidget.tool != null && null != _entityWidget.tool.transform)
            {
                switch (_entityWidget.tool.toolType)
                {
                    case LoadAssetsDataProxy.ToolType.警笛:
                        _entityWidget.tool.transform.SetParent(_entityWidget.shell.ToolParent_Top.transform);
                        break;
                    case LoadAssetsDataProxy.ToolType.挖掘臂:
                        _entityWidget.tool.transform.SetParent(_entityWidget.shell.ToolParent_Top.transform);
                        break;
                    case LoadAssetsDataProxy.ToolType.水枪:
                        _entityWidget.tool.transform.SetParent(_entityWidget.shell.ToolParent_Top.transform);
                        break;
                    case LoadAssetsDataProxy.ToolType.吸尘器:
                        _entityWidget.tool.transform.SetParent(_entityWidget.shell.ToolParent_Front.transform);
                        break;
                    case LoadAssetsDataProxy.ToolType.大炮:
                        _entityWidget.tool.transform.SetParent(_entityWidget.shell.ToolParent_Top.transform);
                        break;
                }

                // The tool snaps to its type's mount point and is then reparented to the balancer
                // with its world pose kept, so it tilts with the body.
                Utility.Reset(_entityWidget.tool.transform);
                _entityWidget.tool.transform.SetParent(_balancer);
            }

            _entityWidget.SetWheelShadowMat();
            _entityWidget.shell.transform.SetParent(_frontPoint.GetChild(0));
            // The dizzy and move effects now live inside the model, which is why ChangeCar and
            // InitCar pull them back to the root before the model is replaced.
            dizzyEffect.transform.SetParent(_entityWidget.shell.transform);
            dizzyEffect.transform.position = _entityWidget.shell.transform.position;
            moveEffect.transform.SetParent(FindObject("che_base", car2).transform);
            Utility.Reset(moveEffect.transform);
            // Puts the whole car hierarchy on the CarProxy map layer.
            Utility.ChangeLayer(transform, CarProxy.CARMAPLAYER);
            _carProxy.carAnimator = _carAnim;
            _carProxy.animTrans = car2;
        }

        /// <summary>
        /// Destroys every child of the front point's mount. Destroy runs at the end of the frame,
        /// so counting children while looping still reaches all of them.
        /// </summary>
        private void DestroyChildren()
        {
            Transform trans = _frontPoint.GetChild(0);
            for (int i = 0; i < trans.childCount; i++)
            {
                UnityEngine.Object.Destroy(trans.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Kills all tweens aimed at the transform, covering show, rebound and delayed fall
        /// effects, and cancels the pending change-effect hide.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            transform.DOKill();
            if (_timehandler != null)
            {
                SGlobal.CurrentScene.GetArea("MapArea").Time.Remove(_timehandler);
            }
        }

        /// <summary>
        /// Forwards the trigger, callback and distance to the vehicle widget's tool animation.
        /// </summary>
        public void ToolWidgetAction(string triggerName, Action callBack, float dis = 0F)
        {
            _entityWidget.PlayAnim(triggerName, callBack, dis);
        }

        public void StopToolWidgetAction()
        {
            _entityWidget.StopAnim();
        }
    }
}
