/*
 * Drives one duck that wanders a NavMesh between randomly chosen target points, can be grabbed and
 * dragged on non-TV devices, and walks into a house along a two-point path. FindOutside must run
 * before Init, because Init copies the path positions and picks a first target from targets. Show
 * scales the duck in and, when auto-move is on, starts the AutoMove loop. Update then re-rolls the
 * behaviour whenever the duck is within limitDis of its current target. Pointer down and up pause
 * and resume the loop. Dragging over an object whose name contains houseName, or calling
 * JumpMoveToHouse, ends wandering and runs MoveToHouse, which fires the in-house callback and
 * deactivates the duck.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Aud;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165
{
    public class In_DuckController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Holds the world positions copied from path in Init; MoveToHouse snaps the duck to the
        /// first one and tweens through all of them.
        /// </summary>
        private List<Vector3> _pathVec;

        private Transform _thisTrans;

        /// <summary>
        /// Holds the destination the agent is heading to; Update compares the duck's position
        /// against it to decide when to re-roll.
        /// </summary>
        private Vector3 _currentTargetVec;

        /// <summary>
        /// Gates Update's re-roll. Show or the first pointer release sets it, and entering the
        /// house clears it.
        /// </summary>
        private bool _isBegin;

        private bool _isAutoMove;

        [Header("----跑动的速度")]
        public float runSpeed = 1;

        [Header("----走动的速度")]
        public float walkSpeed = 0.3f;

        [Header("----待机时间")]
        public List<float> waitTime = new List<float>(){4,2.333f};

        public Vector4 limitX;
        public Vector2 limitZ;
        public Transform[] path;

        public float limitDis = 0.5f;

        public string houseName = "屋子";

        public NavMeshAgent Agent { get; private set; }

        public BoxCollider Box { get; private set; }

        public Animator Anim { get; private set; }

        public List<Transform> targets;

        public bool isInHouse = false;

        private bool _isDrag;
        private bool _isDown;
        private bool _isJumpToHouse;

        /// <summary>
        /// Holds the handle of the pending delayed AutoMove from an idle roll. Pauses, grabs, drags
        /// and new destinations cancel it, so an old timer cannot restart movement.
        /// </summary>
        private ITimeHandler _waitCor;

        #region

        /// <summary>
        /// 进入房子的回调
        /// </summary>
        private Action<In_DuckController> _inHouseCallBack;

        /// <summary>
        /// 抓起时候的回调
        /// </summary>
        private Action<In_DuckController> _downCallBack;

        /// <summary>
        /// 落地时的回调
        /// </summary>
        private Action _upCallBack;

        /// <summary>
        /// 播放发音
        /// </summary>
        private Action _chraterAction;
        #endregion

        private Camera _sceneCamera;

        private DragEvent3D _dragEvent3DWidget;

        private bool _isTv;

        private IAudioPlaybackInfo _audioPlaybackInfo;

        protected In_DuckController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Agent = gameObject.GetComponent<NavMeshAgent>();
            Box = gameObject.GetComponent<BoxCollider>();
            Anim = BaseView.FindObject("汉字新字教学@鸭子_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            // Both path points come from the same child of outParent, so that child needs at least
            // two children.
            path = new[]
            {
                outParent.Find("进入房子路径").GetChild(0),
                outParent.Find("进入房子路径").GetChild(1),
            };
            Transform points = outParent.Find("Points");
            targets = new List<Transform>(points.childCount);
            for (int i = 0; i < points.childCount; i++)
            {
                targets.Add(points.GetChild(i));
            }
        }
        
        public void Init(Action<In_DuckController> inHouseCallBack, Action<In_DuckController> downCallBack, Action upCallBack, Action chraterAction, bool isAutoMove = true)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            
            _pathVec = new List<Vector3>();
            for (int i = 0; i < path.Length; i++)
            {
                _pathVec.Add(path[i].position);
            }
            _thisTrans = this.transform;
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _inHouseCallBack = inHouseCallBack;
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
            _chraterAction = chraterAction;
            // Picking a target at once gives Update a distance to compare against before AutoMove
            // has run.
            _currentTargetVec = targets[Random.Range(0, targets.Count)].position;
            _isAutoMove = isAutoMove;
            SetPositionLimit();
            gameObject.HandleUpdateEvent(Update);
            if (!_isTv)
            {
                // The drag plane's normal runs along the camera-to-duck direction and passes
                // through the duck, so dragging moves the duck across the screen while keeping its
                // depth from the camera.
                _dragEvent3DWidget = this.AddWidget<DragEvent3DWidget>(transform)
                    .SetDrag(_sceneCamera, OnPointerDown, OnDrag, OnPointerUp)
                    .SetPlane(new Plane((_thisTrans.position - _sceneCamera.transform.position), _thisTrans.position));
                _dragEvent3DWidget.SetAreaLimit(transform.parent.GetComponent<BoxCollider>());

                // MoveToHouse deactivates the duck at its end, which destroys the drag widget
                // here, so a housed duck can no longer be dragged.
                gameObject.HandleOnDisableEvent(() =>
                {
                    _dragEvent3DWidget.DestroySelf();
                });
            }

            Show(isAutoMove);
        }

        private void Update()
        {
            if (_isBegin)
            {
                // Coming closer than limitDis (0.5 by default) to the current target triggers the
                // next random behaviour.
                if (Vector3.Distance(_currentTargetVec, _thisTrans.position) < limitDis)
                {
                    AutoMove();
                }
            }
        }

        public void Show(bool isAutoMove)
        {
            // The agent stays disabled until the 0.3 s scale-in finishes. With isAutoMove false
            // the collider and wandering stay off until the caller or the first pointer release
            // starts them.
            _thisTrans.DOScale(1.3f, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject).OnComplete(() =>
                {
                    Agent.enabled = true;
                    if (isAutoMove)
                    {
                        Box.enabled = true;
                        _isBegin = true;
                        AutoMove();
                    }
                }
            );
        }

        /// <summary>
        /// 动物会随意地动来动去
        /// </summary>
        public void AutoMove()
        {
            // A grabbed duck (_isDown) or an inactive one never re-rolls, so neither idle timers
            // nor Update can move it while it is held.
            if (!gameObject.activeInHierarchy || _isDown)
            {
                return;
            }

            // Pointer down disables the agent, so enabling it again here lets OnPointerUp resume
            // wandering.
            if (!Agent.enabled)
                Agent.enabled = true;
            
            Agent.isStopped = true;
            // The roll is 0..9. A roll of 1 gives status 1, idle (1 in 10); 6–9 give status 3, run
            // (4 in 10); 0 and 2–5 give status 2, walk (5 in 10). Status 0 is never produced here
            // and comes only from PauseMove.
            int roll = Random.Range(0, 10);
            int status = 0;
            if (roll == 1)
            {
                status = 1;
            }
            else if (roll > 5)
            {
                status = 3;
            }
            else
            {
                status = 2;
            }

            // Walk and run pick a fresh random target, which may be the same one again, and take
            // their speed from walkSpeed or runSpeed.
            if (status > 1)
            {
                int targetIndex = Random.Range(0, targets.Count);
                Vector3 vec = targets[targetIndex].position;
                _currentTargetVec = vec;
                Agent.isStopped = false;
                Agent.speed = status == 2 ? walkSpeed : runSpeed;
                _thisTrans.DOLookAt(_currentTargetVec, 0.1f).SetLink(_thisTrans.gameObject);
                if (_waitCor != null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitCor);
                }

                Agent.SetDestination(_currentTargetVec);
            }
            else
            {
                // Only status 1 reaches this branch, so it waits waitTime[1] (2.333 by default)
                // before rolling again; waitTime must hold at least two entries.
                if (_waitCor != null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitCor);
                }

                _waitCor = ChineseCharacterUtility.Invoke(RefSObject, waitTime[status], () => { AutoMove(); });
            }

            PlayAnimState(status);
        }

        public void PlayAnimState(int num)
        {
            // Stopping the previous playback keeps the run sound from going on after the duck
            // switches to idle or walk.
            if (_audioPlaybackInfo != null)
            {
                _audioPlaybackInfo.Stop();
            }

            string status = "Idle";
            switch (num)
            {
                case 0:
                    status = "Idle";
                    break;
                case 1:
                    status = "Idle2";
                    break;
                case 2:
                    status = "Walk";
                    break;
                case 3:
                    _audioPlaybackInfo = Audio.Sound.Play("z_0x5165.seg/audio/sound/sfxcgxzru10501.ogg");
                    status = "Run";
                    break;
            }

            // The trigger names must match the Animator's parameters; any num outside 0–3 falls
            // back to "Idle".
            Anim.SetTrigger(status);
        }

        private void MoveToHouse()
        {
            _chraterAction?.Invoke();
            // Placing the duck on the first path point makes DOPath start there. The path takes 1
            // s, and SetLookAt(0.01f) turns the duck toward a point just ahead on the path.
            _thisTrans.position = _pathVec[0];
            _thisTrans.DOPath(_pathVec.ToArray(), 1f).SetEase(Ease.Linear)
                .SetLink(gameObject).OnComplete(() =>
                {
                    _inHouseCallBack?.Invoke(this);
                    // Deactivation comes after the callback, so the callback still sees an active
                    // duck.
                    _thisTrans.gameObject.SetActive(false);
                }).SetLookAt(0.01f);
        }

        public void JumpMoveToHouse()
        {
            // Pausing first stops the agent and the timers so they do not fight the jump tween.
            // The jump lands on the first path point with height 1, one jump, over 0.5 s.
            PauseMove();
            _thisTrans.DOJump(_pathVec[0], 1, 1, 0.5f, false).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    ChineseCharacterUtility.ChangeLayer(transform, LayerMask.NameToLayer("Default"));
                    if (_waitCor != null)
                    {
                        ChineseCharacterUtility.CancelInvoke(_waitCor);
                    }

                    // Makes the same state change as a drag into the house: the flags block Update
                    // and pointer-up handling, and the collider and agent are turned off before
                    // the path tween.
                    isInHouse = true;
                    _isBegin = false;
                    Box.enabled = false;
                    Agent.enabled = false;
                    _thisTrans.DOScale(1.3f, 0.1f).SetLink(_thisTrans.gameObject);
                    MoveToHouse();
                });
        }

        public void RemoveTargets()
        {
            // Removes eight targets starting at index 4, leaving indices 0–3 plus any beyond 11;
            // the list needs at least 12 entries or RemoveRange throws.
            targets.RemoveRange(4,8);
        }

        #region 拖动点击事件

        public void OnDrag(DragEvent3D dragEvent3D)
        {
            _isDrag = true;
            if (_waitCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitCor);
            }

            // isInHouse keeps later drag events from restarting MoveToHouse once entry has begun.
            if (!isInHouse)
            {
                _thisTrans.DOScale(1.8f, 0.1f).SetLink(_thisTrans.gameObject);
                ChineseCharacterUtility.ChangeLayer(transform, 12);
                PauseMove();
                Vector3 mousePos = LimitDragRange();
                // The ray starts from the clamped pointer and is 100 units long. The first
                // returned hit whose name contains houseName starts the entry, and break makes it
                // run only once.
                var rayAll = Physics.RaycastAll(_sceneCamera.ScreenPointToRay(mousePos), 100);
                foreach (var data in rayAll)
                {
                    if (data.transform.gameObject.name.Contains(houseName))
                    {
                        ChineseCharacterUtility.ChangeLayer(transform, LayerMask.NameToLayer("Default"));
                        //房子移入
                        if (_waitCor != null)
                        {
                            ChineseCharacterUtility.CancelInvoke(_waitCor);
                        }

                        isInHouse = true;
                        _isBegin = false;
                        Box.enabled = false;
                        Agent.enabled = false;
                        _thisTrans.DOScale(1.3f, 0.1f).SetLink(_thisTrans.gameObject);
                        MoveToHouse();
                        break;
                    }
                }
            }
        }

        public void OnPointerDown(DragEvent3D dragEvent3D)
        {
            _isDown = true;
            // Scale 1.8 marks the held duck; OnPointerUp and house entry set it back to 1.3.
            _thisTrans.DOScale(1.8f, 0.1f).SetLink(_thisTrans.gameObject);
            if (_waitCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitCor);
            }

            PauseMove();
            // Disabling the agent stops it from driving the transform while the drag widget moves
            // the duck.
            Agent.enabled = false;
            _downCallBack?.Invoke(this);
        }

        public void OnPointerUp(DragEvent3D dragEvent3D)
        {
            // After entry this returns early and leaves _isDown set, so AutoMove stays blocked for
            // the housed duck.
            if (isInHouse)
            {
                return;
            }

            _isDrag = false;
            _isDown = false;
            ChineseCharacterUtility.ChangeLayer(transform, LayerMask.NameToLayer("Default"));
            // This also starts the Update loop, on its first release, for a duck created with
            // isAutoMove false.
            if (!_isBegin)
            {
                _isBegin = true;
            }

            _thisTrans.DOScale(1.3f, 0.1f).SetLink(_thisTrans.gameObject);
            AutoMove();
            _upCallBack?.Invoke();
        }

        /// <summary>
        /// 暂停移动
        /// </summary>
        public void PauseMove()
        {
            PlayAnimState(0);
            if (_waitCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitCor);
            }

            // isStopped may only be set on an agent placed on a NavMesh; the check skips it when
            // the agent is disabled or off the mesh.
            if (Agent.isOnNavMesh)
                Agent.isStopped = true;
        }

        #endregion

        //限制拖拽
        private Vector3 LimitDragRange()
        {
            // Clamps the pointer to 10%–90% of the screen; on a 1920-wide screen x stays within
            // 192..1728.
            float x = Mathf.Clamp(Input.mousePosition.x, Screen.width * 0.1f, Screen.width * 0.9f);
            float y = Mathf.Clamp(Input.mousePosition.y, Screen.height * 0.1f, Screen.height * 0.9f);

            Vector3 pos = new Vector3(x, y, 0);

            return pos;
        }

        #region 相机

        private int _left;
        private int _right;
        private int _up;
        private int _down;

        /// <summary>
        /// The margins are pixels for a 1366×768 reference, scaled to the current screen.
        /// Multiplying before the integer division keeps precision: left 180 on a 2732-wide screen
        /// gives 180*2732/1366 = 360.
        /// </summary>
        public void SetPositionLimit(int left = 180, int right = 200, int up = 350, int down = 120)
        {
            int width = 1366;
            _left = left * Screen.width / width;
            _right = right * Screen.width / width;
            _up = up * Screen.height / 768;
            _down = down * Screen.height / 768;
        }

        /// <summary>
        /// 限制坐标
        /// </summary>
        /// <param name="mousePos"></param>
        public Vector3 GetMousePos(Vector3 mousePos)
        {
            // min holds the upper x bound and max the lower one, so x ends in [_left, Screen.width
            // - _right] and y in [_down, Screen.height - _up]. With the defaults on 1366×768 that
            // is x 180..1166 and y 120..418.
            int minY = Screen.height - _up;
            int maxY = _down;
            int min = Screen.width - _right;
            int max = _left;
            if (mousePos.x > min)
            {
                mousePos.x = min;
            }
            else if (mousePos.x < max)
            {
                mousePos.x = max;
            }

            if (mousePos.y > minY)
            {
                mousePos.y = minY;
            }
            else if (mousePos.y < maxY)
            {
                mousePos.y = maxY;
            }

            return mousePos;
        }

        #endregion

        public void SetOnClick(Action<In_DuckController> callBack)
        {
            // This click binding is used in TV mode, so a remote selection can send this duck into
            // the house.
            gameObject.OnClick(() => callBack?.Invoke(this));
        }
    }
}
