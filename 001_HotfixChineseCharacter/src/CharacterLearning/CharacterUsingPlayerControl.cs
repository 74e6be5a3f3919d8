/*
 * Moves a player character through a character-learning scene, steering a NavMeshAgent from editor
 * mouse input or from the first touch on devices, and crossfading a body Animator and a cloth
 * Animator together. Initialize finds the child components. Init must then bind the agent to a
 * NavMeshSurface, camera, trigger handler and proxy before StartUpdate registers Update. Scripted
 * walks (GotoTargetPoint, GotoEnding) raise a flag that suspends input, let the agent path to a
 * point, and fire a one-shot arrival action. Press and release send guide notifications through
 * AppCore.Facade, and touching a door or bridge while holding a card sends that card flying to an
 * answer point.
 */
using ILRuntime.Redstone;
using System;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using static Hotfix.Audio;
using Animancer;
using System.Linq;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingPlayerControl : BaseWidget
    {
        #region JumpPoint
        public NavMeshAgent agent;
        /// <summary>
        /// Written only by PlayAnimState, which forces Catch while a scripted walk is active;
        /// Update accepts arrival only in Catch.
        /// </summary>
        public RoleState roleState;
        #endregion

        #region Update
        /// <summary>
        /// Handle returned by AddUpdate in StartUpdate; Update does not run until StartUpdate is
        /// called.
        /// </summary>
        private ITimeHandler _updateHandler;
        private ISObject _refObj;
        #endregion

        #region Anim
        public Animator playerAnim;
        private Animator _playerClothAnim;
        #endregion

        #region LoadCard
        private Transform _cardPar;
        /// <summary>
        /// Last card created by LoadCharacterCard; sent with the fly-to-target notification when a
        /// door or bridge is reached.
        /// </summary>
        private Transform _currentCard;
        /// <summary>
        /// Keeps the card parent 1.75 units above the agent each update.
        /// </summary>
        private Vector3 _offsetPos;
        /// <summary>
        /// Set once a card is loaded and cleared by the first qualifying door or bridge trigger, so
        /// one card starts only one scripted walk.
        /// </summary>
        public bool isFindCard = false;
        #endregion

        #region Go ToTargetPoint
        /// <summary>
        /// While true, Update skips all input handling and checks for arrival instead.
        /// </summary>
        private bool _isGotoTargetPoint;
        /// <summary>
        /// One-shot arrival callback; Update clears it after invoking it, so it runs at most once
        /// per walk.
        /// </summary>
        private Action _arrAction;
        #endregion

        #region GameGuide
        /// <summary>
        /// While set, a press sends the thinkbox guide notification instead of the no-operate one,
        /// and dragging does not move the character.
        /// </summary>
        public bool isThinkboxFirstGuiding = false;
        /// <summary>
        /// While set, Update ignores all pointer input.
        /// </summary>
        public bool isForceGuide = false;
        public bool isAnswering = false;
        public bool isGuiding = false;
        #endregion

        /// <summary>
        /// True only between a press that did not start over UI and the next release; it gates
        /// dragging and the release notifications.
        /// </summary>
        private bool _isClick = false;
        public bool isMoving = false;

        private Camera _useCamera;
        private Vector3 _targetPos;

        private CharacterUsingManagerProxy _proxy;

        protected CharacterUsingPlayerControl(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            // The agent lives on the 多宝 child, so the agent's transform, not this widget's root,
            // is the one that moves and rotates.
            agent = transform.Find("多宝").GetComponent<NavMeshAgent>();
            _refObj = new SObjectInternal(); //所有引用全部修改成SObjectInternal
            
            // On pause, OnApplicationPause halts any drag in progress.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            playerAnim = transform.Find("多宝/汉字@新多宝_日常服_NOani_0").GetComponent<Animator>();
            _playerClothAnim = transform.Find("多宝/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0").GetComponent<Animator>();
            _cardPar = transform.Find("CharacterCard");
            _offsetPos = new Vector3(0f, 1.75f, 0f);
        }

        /// <summary>
        /// 初始化Agent参数
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="startPos"></param>
        /// <param name="camera"></param>
        public void Init(NavMeshSurface surface,Vector3 startPos,Camera camera)
        {
            // The agent type must match the surface's type, or the agent cannot place itself on
            // that baked mesh.
            agent.agentTypeID = surface.agentTypeID;
            transform.position = startPos;
            agent.enabled = true;
            _useCamera = camera;
            // Setting the destination to the start point leaves the freshly enabled agent with
            // nowhere to travel.
            agent.SetDestination(startPos);
            // Triggers are hooked on the agent child, since that is the object that collides with
            // doors and bridges.
            transform.Find("多宝").gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);

            _proxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");

        }

        /// <summary>
        /// 启动Update
        /// </summary>
        public void StartUpdate()
        {
            _updateHandler = _refObj.AddUpdate(Update);
        }

        /// <summary>
        /// Update方法
        /// </summary>
        /// <param name="t">deltaTime</param>
        private void Update(float t)
        {
            // The card holder follows the agent every tick, whether or not input is accepted.
            if(_cardPar != null) _cardPar.transform.position = agent.transform.position + _offsetPos;
            if (agent.enabled && !_isGotoTargetPoint && !isForceGuide)
            {
                    // The editor reads mouse button 0; other platforms read only the first touch,
                    // and further fingers are ignored.
                    if (XPI.Sys.Info.IsEditor)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            HandleMouseOrTouchDown();
                        }
                        else if (Input.GetMouseButton(0))
                        {
                            HandleMouseOrTouchHold();
                        }
                        else if (Input.GetMouseButtonUp(0))
                        {
                            HandleMouseOrTouchUp();
                        }
                    }
                    else
                    {
                        if (Input.touchCount > 0)
                        {
                            Touch currentTouch = Input.GetTouch(0);
                            switch (currentTouch.phase)
                            {
                                case TouchPhase.Began:
                                    HandleMouseOrTouchDown();
                                    break;
                                case TouchPhase.Moved:
                                case TouchPhase.Stationary:
                                    // The touch is passed on so its screen position is used; the
                                    // mouse path passes null and falls back to
                                    // Input.mousePosition.
                                    HandleMouseOrTouchHold(currentTouch);
                                    break;
                                case TouchPhase.Ended:
                                case TouchPhase.Canceled:
                                    HandleMouseOrTouchUp();
                                    break;
                            }
                        }
                    }
              
            }

            if (_isGotoTargetPoint && agent.enabled)
            {
                // Rotation eases toward the agent's next steering corner; at 60 fps the factor is
                // about 0.1, so each tick closes roughly a tenth of the remaining angle.
                if (agent.pathPending || (agent.remainingDistance > 0.1f))
                {
                    Vector3 direction = (agent.steeringTarget - agent.transform.position).normalized;

                    // 确保方向向量不是零向量
                    if (direction.sqrMagnitude > Mathf.Epsilon)
                    {
                        Quaternion targetRotation = Quaternion.LookRotation(direction);
                        agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation, targetRotation, Time.deltaTime * 6f);
                    }
                }
                float distanceToTarget = Vector3.Distance(agent.transform.position, agent.destination);
                // Arrival is only accepted while in Catch state, which PlayAnimState forces
                // whenever a scripted walk is active; the agent counts as arrived once it is within
                // 0.01 of the point or its path has run down to the stopping distance.
                if (roleState == RoleState.Catch && !agent.pathPending && (distanceToTarget <= 0.01f || agent.remainingDistance <= agent.stoppingDistance))
                {
                    // The arrival actions disable the agent and clear the flag, so this block
                    // stops running after arrival.
                    _arrAction?.Invoke();
                    _arrAction = null;
                }
            }
        }

        /// <summary>
        /// Any tween held here is killed on each press.
        /// </summary>
        private Tween _delayTween;



        private void HandleMouseOrTouchDown()
        {
            // A press that lands on UI is ignored entirely; _isClick stays false, so the following
            // hold and release skip movement and guide logic.
            if (ChineseCharacterUtility.IsPointerOverUIObject()) return;
            _isClick = true;

            _delayTween?.Kill();

            if (isThinkboxFirstGuiding)
            {
                AppCore.Facade.SendNotification("characterusingmanagercmds_first_thinkbox_guide",false);
            }
            else
            {
                AppCore.Facade.SendNotification("characterusingmanagercmds_with_no_operate_guide",false);
            }
        }

        private void HandleMouseOrTouchHold(Touch? touch = null)
        {
            // A hold with no recorded press, for example after pausing, does not move the
            // character.
            if (!_isClick)
                return; // 只有点击状态下才移动
            // During guiding, dragging resets the no-operate guide with false, but movement
            // continues.
            if(isGuiding) AppCore.Facade.SendNotification("characterusingmanagercmds_with_no_operate_guide",false);
            if (isThinkboxFirstGuiding) return;
            Ray ray;
            if (touch != null)
            {
                ray = _useCamera.ScreenPointToRay(touch.Value.position);
            }
            else
            {
                ray = _useCamera.ScreenPointToRay(Input.mousePosition);
            }

            // Only up to three hits within 100 units are collected; unused slots keep a null
            // collider and are skipped below.
            RaycastHit[] allBumpCollider = new RaycastHit[3];
            Physics.RaycastNonAlloc(ray, allBumpCollider, 100);
            foreach (RaycastHit target in allBumpCollider)
            {
                if (target.collider==null) continue;
                // Only colliders whose object name contains 路径 count as walkable targets.
                if (target.transform.name.Contains("路径"))
                {
                    // The hit point is flattened to the agent's height, so turning and the
                    // distance test are horizontal.
                    Vector3 position = new Vector3(target.point.x, agent.transform.position.y, target.point.z);
                    // A squared-distance threshold of 0.01 means hits within 0.1 units of the
                    // agent cause no movement.
                    if (Vector3.SqrMagnitude(agent.transform.position - position) > 0.01)
                    {
                        isMoving = true;
                        PlayerChangeRotate(position);
                        if (agent.isStopped)
                        {
                            agent.isStopped = false;
                        }
                        // Clearing any path lets the manual Move below, not a destination, drive
                        // the agent.
                        agent.ResetPath();
                        if (roleState != RoleState.Walk)
                        {
                            PlayAnimState("多宝_通用_走路");
                        }
                        Vector3 dir = target.point - agent.transform.position;
                        dir = dir.normalized;
                        // The step is speed times frame time, applied once for each qualifying
                        // hit; for example, a speed of 3.5 at 60 fps moves about 0.058 units.
                        agent.Move(dir * agent.speed * Time.deltaTime);
                    }
                }
            }
        }

        /// <summary>
        /// PC端 鼠标抬起事件       移动端 手指离开事件
        /// </summary>
        public void HandleMouseOrTouchUp()
        {
            // Release always stops the agent and plays idle, even with no recorded press; only the
            // notifications depend on _isClick.
            isMoving = false;
            if(agent.enabled)agent.isStopped = true;
            PlayAnimState("多宝_通用_待机");

            if (!_isClick) // 如果没有点击过，直接返回
                return;

            _isClick = false;

            // Before the first guide has been completed, release starts it; afterwards, release
            // restarts the no-operate guide with true, unless thinkbox guiding or answering is
            // active.
            if (!_proxy.IsFirstGuideEd)
            {
                AppCore.Facade.SendNotification("characterusingmanagercmds_game_first_guide");
            }
            else
            {
                if (!isThinkboxFirstGuiding && !isAnswering)
                {
                    AppCore.Facade.SendNotification("characterusingmanagercmds_with_no_operate_guide", true);
                }
            }
            
            
        }

        /// <summary>
        /// 改变多宝靠近目标点的朝向 （仅移动时有用）
        /// </summary>
        /// <param name="targetPos"></param>
        private void PlayerChangeRotate(Vector3 targetPos)
        {
            Vector3 direction = (targetPos - agent.transform.position).normalized;

            // 确保方向向量不是零向量
            if (direction.sqrMagnitude > Mathf.Epsilon)
            {
                Quaternion targetRotation = Quaternion.LookRotation(direction);
                // Slerp factor 5 times frame time gives a gentle turn on each hold tick rather
                // than an instant snap.
                agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation, targetRotation, Time.deltaTime * 5f);
            }
        }

        /// <summary>
        /// 播放动画状态
        /// </summary>
        /// <param name="animName"></param>
        public void PlayAnimState(string animName)
        {
            // Both animators receive the same state name and the same 0.2 s fixed-time blend,
            // which keeps the cloth in step with the body.
            playerAnim.CrossFadeInFixedTime(animName, 0.2f);
            _playerClothAnim.CrossFadeInFixedTime(animName, 0.2f);
            switch (animName)
            {
                case "多宝_通用_待机": 
                    roleState = RoleState.Idle;
                    break;
                case "多宝_通用_走路": 
                    roleState = RoleState.Walk;
                    break;
                case "多宝_通用_说话": 
                    roleState = RoleState.Idle;
                    break;
                case "多宝_救小嘀嗒_奔跑": 
                    roleState = RoleState.Run;
                    break;
                // Unlisted names, including the talking state, map to Idle.
                default: roleState = RoleState.Idle;
                    break;
            }

            // Runs after the switch, so during a scripted walk the state is Catch whatever
            // animation plays.
            if (_isGotoTargetPoint)
                roleState = RoleState.Catch;
        }

        public void DoRotateLookAtCamera()
        {
            PlayAnimState("多宝_通用_走路");
            // Turns to local Y 40 over 0.8 s; SetLink ties the tween to the agent object's
            // lifetime.
            agent.transform.DOLocalRotate(new Vector3(0, 40, 0), 0.8f)
                .OnComplete(() =>
                {
                    PlayAnimState("多宝_通用_待机");
                }).SetLink(agent.gameObject);
        }

        public async void LoadCharacterCard()
        {
            // A cancelled load gives a default result, which the null check below turns into an
            // early return.
            var (isSuccess, result) = await _proxy.LoadCharacterCardPrefab().SuppressCancellationThrow();
            if (result == null) return;
            GameObject temp = GameObject.Instantiate(result, _cardPar);
            // The card starts at zero scale and grows to 0.7 over 0.5 s.
            temp.transform.localScale = Vector3.zero;
            temp.transform.localEulerAngles = new Vector3(30, -135, 0);
            CharacterUsingCharacterCard tempCard = AddWidget<CharacterUsingCharacterCard>(temp.transform);
            isFindCard = true;
            tempCard.Init(_proxy.GetCardWord(), _proxy.GetCardData());
            _currentCard = temp.transform;
            temp.transform.DOScale(Vector3.one * 0.7f, 0.5f).SetLink(temp);
        }

        /// <summary>
        /// Arguments that are not Colliders fall through both checks and do nothing.
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            Collider other = obj as Collider;
            if (other != null)
            {
                // A door or bridge only reacts while a card is held; isFindCard is cleared first,
                // so repeated contacts cannot start another walk.
                if (other.transform.name.Contains("木门") || other.transform.name.Contains("木桥"))
                {
                    if (isFindCard)
                    {
                        isFindCard = false;
                        agent.enabled = false;
                        // The walk target is the 答题点 child of the touched door or bridge, and the
                        // card flight starts only on arrival.
                        GotoTargetPoint(other.transform.Find("答题点").position, () =>
                        {
                            AppCore.Facade.SendNotification("characterusingmanagercmds_card_fly_to_target",_currentCard,other.transform);
                        });
                        // Returning here skips the door sound check for this contact.
                        return;
                    }
                }
            }
            if (other != null)
            {
                if(other.transform.name.Contains("通用森林迷宫场景-秋天-门"))
                {
                    Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy002.ogg", Token);
                }
            }
            
        }

        public void GotoEnding(Vector3 endPos,UniTaskCompletionSource<bool> taskCompletionSource)
        {
            // The flag is set before PlayAnimState, so the running animation still leaves
            // roleState as Catch, which Update needs for arrival.
            _isGotoTargetPoint = true;
            agent.enabled = true;
            agent.isStopped = false;
            agent.SetDestination(endPos);
            _targetPos = endPos;
            PlayAnimState("多宝_救小嘀嗒_奔跑");
            _arrAction = () =>
            {
                agent.enabled = false;
                _isGotoTargetPoint = false;
                PlayAnimState("多宝_通用_待机");
                // On arrival the object is hidden, and the awaiting caller is released with true;
                // TrySetResult ignores a source that is already completed.
                gameObject.SetActive(false);
                taskCompletionSource.TrySetResult(true);
            };
            
        }

        public void GotoTargetPoint(Vector3 endPos,Action callBack)
        {
            _isGotoTargetPoint = true;
            agent.enabled = true;
            agent.isStopped = false;
            agent.SetDestination(endPos);
            // The flag is already set, so this walk animation yields Catch rather than Walk.
            PlayAnimState("多宝_通用_走路");
            _arrAction = () =>
            {
                agent.enabled = false;
                _isGotoTargetPoint = false;
                PlayAnimState("多宝_通用_待机");
                callBack?.Invoke();
            };
        }
        private void OnApplicationPause(object obj)
        {
            // Only the pause event (true) is handled; resuming does nothing here.
            if ((bool)obj)
            {
                // 如果之前点击过并且正在移动，停止移动
                if (_isClick) // 如果之前是点击事件，则停止当前的移动
                {
                    _isClick = false;
                    isMoving = false; // 设置为不移动状态
                    // Setting the destination to its own position halts any remaining path while
                    // the agent stays enabled.
                    agent.SetDestination(agent.transform.position); // 停止当前的移动
                    PlayAnimState("多宝_通用_待机"); // 播放待机动画
                }
            }
        }
    }
}
