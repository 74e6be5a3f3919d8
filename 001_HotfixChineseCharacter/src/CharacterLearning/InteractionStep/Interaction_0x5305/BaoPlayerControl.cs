/*
 * Drives the player-controlled bag character in a mini-game where it walks a NavMesh floor, eats
 * falling prop items and grows until the game manager decides the outcome. Setup runs in order:
 * InitFinder resolves child transforms, FindOutside resolves scene anchors and calls Start, the
 * Init* methods hand over pools, camera and manager, InitPlayer flies the bag in, and
 * StartInitDrag enables input. Touch drags (OnDown/OnDrag/OnUp) or TV remote calls
 * (StartTVMove/OnTVMove/StopTVMove) steer the NavMeshAgent, while the eat trigger from BaoEatAI
 * runs a timed chain of effects, growth and progress updates. Idle-hint timers, gesture guides and
 * voice prompts are restarted after each move or eat and cancelled on input or disposal. At the
 * end, SetGameOverShow plays a win sequence (crown flight) or a loss sequence.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
	/// <summary>
	/// 包小游戏玩家控制器组件类
	/// </summary>
    public class BaoPlayerControl : MonoUpdateGesture
    {
        /// <summary>
        /// Floor quad resolved in FindOutside; OnDrag only accepts raycast hits on an object whose
        /// name equals this transform's name.
        /// </summary>
        public Transform QuadTF { get; private set; }
        /// <summary>
        /// Spawn anchor: Start places the bag here, and InitPlayer's flight path ends here.
        /// </summary>
        public Transform OriPos { get; private set; }
        /// <summary>
        /// Mouth anchor; BaoEatAI is attached here in Start and eaten props fly to it.
        /// </summary>
        public Transform MouthPos { get; private set; }
        /// <summary>
        /// Crown object under the bag model; hidden on a loss, flown in by KingMapFly on a win.
        /// </summary>
        public Transform KingMap { get; private set; }
        /// <summary>
        /// World position where the character effect is placed when a prop is eaten.
        /// </summary>
        public Transform ChinesePos { get; private set; }
        /// <summary>
        /// Parent for the effect shown when a non-ink prop is eaten.
        /// </summary>
        public Transform EatPropEFPos { get; private set; }
        /// <summary>
        /// Parent for the ink-eating effect; deactivated in SetGameOverShow.
        /// </summary>
        public Transform EatInkEFPos { get; private set; }

        /// <summary>
        /// 光圈特效
        /// </summary>
        public GameObject RingEF { get; private set; }
        /// <summary>
        /// 行走特效
        /// </summary>
        public GameObject WalkEF { get; private set; }
        /// <summary>
        /// 飞天特效
        /// </summary>
        public GameObject FlyEF { get; private set; }
        /// <summary>
        /// 游戏胜利特效
        /// </summary>
        public GameObject WinEF { get; private set; }
        /// <summary>
        /// 游戏失败特效
        /// </summary>
        public GameObject FaildEF { get; private set; }
        /// <summary>
        /// 游戏最终胜利特效
        /// </summary>
        public GameObject WinJumpEF { get; private set; }

        /// <summary>
        /// Fallback speed; Start and InitPlayer replace it with the NavMeshAgent's configured
        /// speed.
        /// </summary>
        private float _bagMoveSpeed = 2.5f;

        /// <summary>
        /// 游戏是否开始剩余时间少于10秒
        /// </summary>
        public bool isGameOver;

        /// <summary>
        /// Mouth trigger widget; its eatEvent is wired to OnTriggerStayEvent in InitPlayer, not in
        /// Start.
        /// </summary>
        private BaoEatAI _eatAI;
        public BagGameManager bagGameManager;

        /// <summary>
        /// Scene camera used for raycasts, screen/world conversion and depth projection.
        /// </summary>
        private Camera _cam;

        /// <summary>
        /// 部首汉字
        /// </summary>
        private string _character;

        /// <summary>
        /// 汉字特效池
        /// </summary>
        public ItemPoolWidget chineseEFPool;

        /// <summary>
        /// 吃道具特效池
        /// </summary>
        public ItemPoolWidget eatPropEFPool;

        /// <summary>
        /// 吃墨水特效池
        /// </summary>
        public ItemPoolWidget eatInkEFPool;

        /// <summary>
        /// 游戏是否进行
        /// </summary>
        public bool isGamePlaying;

        /// <summary>
        /// 是否吃道具
        /// </summary>
        public bool isEating;

        /// <summary>
        /// 小朋友是否完成操作
        /// </summary>
        public bool isGuideOver;

        /// <summary>
        /// 当前背包值
        /// </summary>
        public float bagWeight = 1;
        /// <summary>
        /// Both of these are only initialised here; collider shrinking works directly on the
        /// CapsuleCollider's own values.
        /// </summary>
        private float _radius = 0.7f;
        private float _height = 1.8f;

        /// <summary>
        /// Set in OnDown and cleared in OnUp; OnDrag moves the bag only while it is set.
        /// </summary>
        private bool _isClickBag;
        /// <summary>
        /// When false, OnUpdate rotates the bag back to zero local rotation and then sets it true
        /// again, so clearing it queues one turn-back.
        /// </summary>
        private bool _isLookAtUs;
        /// <summary>
        /// Mirrors whether SetBoolAnim last chose "Walk"; OnDrag uses it to avoid restarting the
        /// walk state every frame.
        /// </summary>
        private bool _isWalk;

        /// <summary>
        /// Vertical lift of the middle waypoint in InitPlayer's flight arc.
        /// </summary>
        [Header("高度调整系数")]
        public float height = 3;

        /// <summary>
        /// 最高点路程比
        /// </summary>
        [Header("最高点比值（范围0-1）")]
        public float lineRate = 0.65f;

        /// <summary>
        /// Duration of InitPlayer's scale-up from zero to one.
        /// </summary>
        [Header("缩放时间")]
        public float scaleTime = 0.6f;

        /// <summary>
        /// Duration of InitPlayer's CatmullRom flight to OriPos.
        /// </summary>
        [Header("移动时间")]
        public float pathTime = 0.6f;

        /// <summary>
        /// 玩家球体引用
        /// </summary>
        private GameObject _characterPref;
        /// <summary>
        /// 动画
        /// </summary>
        private Animator _anim;
        /// <summary>
        /// 玩家球体网格地面组件
        /// </summary>
        private UnityEngine.AI.NavMeshAgent _agent;

        /// <summary>
        /// 玩家碰撞检测
        /// </summary>
        private CapsuleCollider _collider;

        /// <summary>
        /// 播放文字效果计时器
        /// </summary>
        private ITimeHandler _invoke;
        /// <summary>
        /// Handle for returning the character effect to its pool one second after it appears.
        /// </summary>
        private ITimeHandler _invokeChinese;
        /// <summary>
        /// Shared handle for eat-effect timers; each new schedule overwrites the previous handle.
        /// </summary>
        private ITimeHandler _invokeEF;

        /// <summary>
        /// Walk-sound coroutine; SetBoolAnim stops it on every state change and PlayWalkSound
        /// replaces it on each loop.
        /// </summary>
        private ILRSCoroutine.CoroutineID _walkCor;

        /// <summary>
        /// Provides DoChangeToTarget, used to move the bag to the end-show anchor.
        /// </summary>
        private TransformCommonMethodWidget _methodWidget;

        /// <summary>
        /// 提示道具
        /// </summary>
        private BaoPropItem _tipProp;
        /// <summary>
        /// Handle for the delayed NoOperateTip call that shows the drag gesture.
        /// </summary>
        private ITimeHandler _tipInvoke;

        /// <summary>
        /// Repeating handles for the first-time prompt voice, used before the first prop has been
        /// eaten.
        /// </summary>
        private List<ITimeHandler> _firstTipInvokes;
        /// <summary>
        /// Repeating handles for the regular prompt voice, used once isGuideOver is true.
        /// </summary>
        private List<ITimeHandler> _tipInvokes;

        /// <summary>
        /// Coroutine from NoOperateTip that waits for the hinted prop to fall.
        /// </summary>
        ILRSCoroutine.CoroutineID _cor;

        /// <summary>
        /// Built around an existing transform; the component lookups happen later in InitFinder and
        /// Start.
        /// </summary>
        protected BaoPlayerControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves anchors and effect objects by path under this transform; these paths must match
        /// the bag prefab hierarchy.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            MouthPos = BaseView.FindObject("EatPos", transform).transform;
            KingMap = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0/wanjiashubao01/wanjiashubao02/wanjiashubao03/wanjiashubao04/wanjiashubao32/皇冠", transform).transform;
            ChinesePos = BaseView.FindObject("字特效Pos", transform).transform;
            EatPropEFPos = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0", transform).transform;
            EatInkEFPos = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0/wanjiashubao01/wanjiashubao02/wanjiashubao03/wanjiashubao04/wanjiashubao32/wanjiashubao33", transform).transform;
            RingEF = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0/光圈特效", transform);
            WinEF = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0/完成特效", transform);
            FaildEF = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0/失败结束特效", transform);
            WinJumpEF = BaseView.FindObject("汉字新字教学@玩家书包_NOani_0/结束戴皇冠特效跳跃", transform);
        }

        /// <summary>
        /// Needs the scene root that holds the floor quad and spawn point, and calls Start
        /// afterwards because Start reads OriPos.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            QuadTF = BaseView.FindObject("PageItems/底座/Quad", outParent).transform;
            OriPos = BaseView.FindObject("包_小游戏/BagPointParent/OriPlayerPos", outParent).transform;
            Start();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _methodWidget = AddWidget<TransformCommonMethodWidget>(transform);
        }

        /// <summary>
        /// Caches components, keeps the agent disabled so the flight tween in InitPlayer can set
        /// the position freely, and hides the bag at the spawn point with zero scale.
        /// </summary>
        public void Start()
        {
            _agent = transform.GetComponent<UnityEngine.AI.NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<CapsuleCollider>();
            if (_agent != null)
            {
                _agent.enabled = false;
                _bagMoveSpeed = _agent.speed;
            }

            transform.position = OriPos.position;
            transform.localScale = Vector3.zero;

            _eatAI = AddWidget<BaoEatAI>(MouthPos);
        }

        /// <summary>
        /// Stores the pools for eat effects and the character string that SetChineseTF displays.
        /// </summary>
        public void InitPools(ItemPoolWidget inkPool, ItemPoolWidget propPool, string character)
        {
            eatPropEFPool = propPool;
            eatInkEFPool = inkPool;
            _character = character;
        }

        /// <summary>
        /// Creates the pool for character effects under poolParent; cha is the prefab that
        /// SetChineseTF instantiates into empty pool items.
        /// </summary>
        public void InitCharacterEffect(Transform poolParent, GameObject cha)
        {
            chineseEFPool = AddWidget<ItemPoolWidget>(poolParent);
            _characterPref = cha;
        }

        /// <summary>
        /// Must run before InitPlayer, which reads _cam, and before any input, which reads
        /// bagGameManager.
        /// </summary>
        public void InitWidget(BagGameManager gameManager, Camera cam)
        {
            bagGameManager = gameManager;
            _cam = cam;
        }

        /// <summary>
        /// Lazily fetches the agent and animator in case Start did not find them, wires the eat
        /// trigger, then flies the bag from the progress-bar marker to OriPos; the agent is enabled
        /// and the callback invoked only when the flight finishes.
        /// </summary>
        public void InitPlayer(TweenCallback callback = null)
        {
            if (!_agent)
            {
                _agent = transform.GetComponent<UnityEngine.AI.NavMeshAgent>();
                _agent.enabled = false;
                _bagMoveSpeed = _agent.speed;
            }
            if (!_anim)
            {
                _anim = transform.GetChild(0).GetComponent<Animator>();
            }
            _eatAI.eatEvent = OnTriggerStayEvent;
            // Depth of the bag along the camera's forward axis, used as the z for
            // ScreenToWorldPoint so the start point sits at the bag's depth.
            Vector3 targetForwardPos = Vector3.Project(transform.position - _cam.transform.position, _cam.transform.forward);
            //变成世界坐标
            Vector3 screenPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetMarkImagePos(true);
            screenPos = new Vector3(screenPos.x, screenPos.y, targetForwardPos.magnitude);
            Vector3 nextPathFinding = _cam.ScreenToWorldPoint(screenPos);

            // 控制点，用于实现圆弧曲线
            Vector3[] waypointsFix = new Vector3[3];
            waypointsFix[0] = nextPathFinding;
            waypointsFix[2] = OriPos.position;
            // Middle control point lies lineRate of the way along the line and is lifted by
            // height; for a start at (0,0,0), end at (10,0,0), lineRate 0.65 and height 3 it is
            // (6.5,3,0).
            waypointsFix[1] = (waypointsFix[2] - waypointsFix[0]) * lineRate + Vector3.up * height + waypointsFix[0];

            transform.localScale = Vector3.zero;
            transform.position = nextPathFinding;
            transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutQuint).SetLink(transform.gameObject);
            transform.DOPath(waypointsFix, pathTime, PathType.CatmullRom).SetLink(transform.gameObject).OnComplete(
            () =>
            {
                // The agent is enabled only after the tween, because an enabled agent would snap
                // the transform back onto the NavMesh during the flight.
                _agent.enabled = true;
                _isLookAtUs = true;
                App.Main.EffectManager.PlayHolders("光圈特效", RingEF);
                AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
                callback?.Invoke();
            }
            );
        }


        /// <summary>
        /// Entry point once the bag has landed: allows gestures and starts the first-time idle
        /// hints.
        /// </summary>
        public void StartInitDrag()
        {
            isGamePlaying = true;
            FirstNoOperateTip();
        }

        /// <summary>
        /// Gestures run only while playing, not mid-eat, and not after the manager reports game
        /// over.
        /// </summary>
        protected override bool IsCanGestureUpdate()
        {
            return isGamePlaying && !isEating && !bagGameManager.isGameOver;
        }
        /// <summary>
        /// Smoothly turns the bag back to face forward after a move; duration is 0.005 seconds per
        /// degree, so a yaw of 300 is treated as 60 and takes 0.3 seconds.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!_isLookAtUs && !isEating)
            {
                _isLookAtUs = true;
                float angle = transform.localEulerAngles.y;
                if (angle > 180)
                {
                    angle = 360 - angle;
                }
                SetBoolAnim("Walk");
                transform.DOLocalRotate(Vector3.zero, angle * 0.005f).SetLink(transform.gameObject).OnComplete(
                () =>
                {
                    SetBoolAnim("Idle");
                }
                );
            }
        }

        /// <summary>
        /// On touch down, stops any rotation tween, marks the turn-back as done and cancels hints
        /// so they don't overlap the drag.
        /// </summary>
        protected override void OnDown()
        {
            RaycastHit[] clickHits = Physics.RaycastAll(_cam.ScreenPointToRay(Input.mousePosition));
            _isClickBag = true;

            SetBoolAnim("Idle");
            transform.DOKill();
            _isLookAtUs = true;

            CancleNoOperateTip();
        }

        //持续点击事件
        protected override void OnDrag()
        {
            // The drag is ignored unless OnDown ran first.
            if (_isClickBag)
            {
                RaycastHit[] hits = Physics.RaycastAll(_cam.ScreenPointToRay(Input.mousePosition));

                //过滤出Quad物体
                foreach (RaycastHit item in hits)
                {
                    if (item.collider.gameObject.name == QuadTF.name)
                    {
                        // Keeps the bag's own height so the direction is horizontal only.
                        Vector3 newPoint = new Vector3(item.point.x, this.transform.position.y, item.point.z);
                        // Dead zone: the bag moves only when the touch point is more than 0.5
                        // units away, which stops jitter under the finger.
                        if (Mathf.Abs(Vector3.Distance(this.transform.position, newPoint)) > 0.5f)
                        {
                            // The animator state check and _isWalk together prevent
                            // SetBoolAnim("Walk") from restarting the walk sound every frame.
                            if (!_anim.GetCurrentAnimatorStateInfo(0).IsName("玩家书包_汉字-包_移动") && !_isWalk)
                            {
                                SetBoolAnim("Walk");
                                CancleNoOperateTip();
                            }
                            PlayerRotation(newPoint);
                            Vector3 dir = newPoint - this.transform.position;
                            dir = dir.normalized;
                            if (_agent.isStopped == true)
                            {
                                _agent.isStopped = false;
                            }
                            // Frame-rate independent step: with speed 2.5 and a 0.02 second frame
                            // the bag moves 0.05 units.
                            _agent.Move(dir * _bagMoveSpeed * Time.deltaTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops the agent, returns to idle, queues a turn-back if not facing yaw 0, and restarts
        /// the first-time or regular hint timers depending on whether a prop has been eaten.
        /// </summary>
        protected override void OnUp()
        {
            if (_isClickBag)
            {
                _isClickBag = false;
                if (_agent.enabled)
                {
                    _agent.isStopped = true;
                }
                SetBoolAnim("Idle");
                if (transform.eulerAngles.y != 0)
                {
                    _isLookAtUs = false;
                }
                //超过1秒开始倒计时提示,完成引导才有
                if (isGuideOver)
                {
                    InvokeNoOperateTip();
                }
                else
                {
                    FirstNoOperateTip();
                }
            }

        }

        /// <summary>
        /// Public view of the gesture gate for TV input callers.
        /// </summary>
        public bool IsCanOperate()
        {
            return IsCanGestureUpdate();
        }

        /// <summary>
        /// TV-remote counterpart of OnDown.
        /// </summary>
        public void StartTVMove()
        {
            SetBoolAnim("Idle");
            transform.DOKill();
            _isLookAtUs = true;

            CancleNoOperateTip();
        }

        /// <summary>
        /// Steers by remote: if a NavMesh point lies within 0.5 of the target, the target is pushed
        /// 0.5 further in the direction from the bag to that point.
        /// </summary>
        public void OnTVMove(Vector3 targetPos)
        {
            //移动至最近可移动点
            if (NavMesh.SamplePosition(targetPos, out NavMeshHit hit, 0.5f, NavMesh.AllAreas))
            {
                targetPos += (hit.position - transform.position).normalized * 0.5f;
            }

            SetBoolAnim("Walk");
            PlayerRotation(targetPos);
            Vector3 dir = targetPos - transform.position;
            dir = dir.normalized;
            // Fixed step per call that does not depend on frame time: speed 2.5 gives 0.0625 units
            // per call.
            _agent.Move(dir * _bagMoveSpeed * 0.025f);
        }

        /// <summary>
        /// TV-remote counterpart of OnUp's hint and turn-back handling; the agent is not stopped
        /// here.
        /// </summary>
        public void StopTVMove()
        {
            SetBoolAnim("Idle");
            if (transform.eulerAngles.y != 0)
            {
                _isLookAtUs = false;
            }
            //超过1秒开始倒计时提示,完成引导才有
            if (isGuideOver)
            {
                InvokeNoOperateTip();
            }
            else
            {
                FirstNoOperateTip();
            }
        }

        /// <summary>
        /// Eat handler driven by BaoEatAI; obj must be a Collision. A prop is eaten only if its
        /// name contains "propItem", no eat is in progress and it is not already marked eaten.
        /// </summary>
        private void OnTriggerStayEvent(object obj)
        {
            Collision info = (Collision)obj;
            if (bagGameManager.isGameOver)
            {
                return;
            }
            if (info.transform.name.Contains("propItem") && !isEating)
            {
                // The characters from index 10 onward must parse as an int index into
                // totalPropList; a shorter or non-numeric name throws.
                string index = info.transform.name.Substring(10);
                BaoPropItem item = bagGameManager.totalPropList[int.Parse(index)];
                if (!item.IsEated)
                {
                    //吃道具，增加尺寸
                    if (!isGuideOver)
                    {
                        // The first eat ends the first-time hint phase for all later
                        // OnUp/StopTVMove calls.
                        isGuideOver = true;
                    }
                    // isEating blocks gestures and the trigger until the final scale tween below
                    // completes; TV input is also switched off.
                    isEating = true;
                    bagGameManager.TVButtonListenSwitch(false);
                    _agent.isStopped = true;
                    // Warp resyncs the agent with the transform so the stopped agent does not pull
                    // the bag elsewhere.
                    _agent.Warp(transform.position);
                    transform.DOKill();
                    SetBoolAnim("Eat");
                    SetEatPropEF(item);
                    item.IsEated = true;
                    transform.LookAt(item.transform);
                    // Sequence: after 0.2 the character effect shows and the prop flies to the
                    // mouth in 0.3, then weight is applied, then after 0.01 the progress bar
                    // updates and the bag scales to bagWeight in 0.2. Each stage returns early if
                    // the game ended meanwhile, which leaves isEating set.
                    _invoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        if (bagGameManager.isGameOver)
                        {
                            return;
                        }
                        SetChineseTF(bagGameManager.CameraPointTF);
                        item.EatedMoveToBag(MouthPos, 0.3f, () =>
                        {
                            bagWeight += item.weight;
                            // The collider shrinks as the bag grows, apparently to offset the
                            // larger transform scale; a weight of 0.2 takes 0.05 off the radius
                            // and 0.1 off the height.
                            _collider.radius -= item.weight * 0.25f;
                            _collider.height -= item.weight * 0.5f;
                            // Clamps growth to the manager's maximum, so scale and the value
                            // passed to JudgeGameState never exceed bigWeightScale.
                            if (bagWeight >= bagGameManager.bigWeightScale)
                            {
                                bagWeight = bagGameManager.bigWeightScale;
                            }
                            _invoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                // Progress is sent before the game-over check; a weight of 0.6
                                // advances it by 0.5.
                                AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar",
                                    true, item.weight / 1.2f);
                                if (bagGameManager.isGameOver)
                                {
                                    return;
                                }
                                bagGameManager.IsGuideOverEvent();
                                // Uniform scale equals bagWeight, so the starting weight of 1
                                // means normal size.
                                transform.DOScale(bagWeight, 0.2f).SetLink(transform.gameObject).OnComplete(() =>
                                {
                                    if (bagGameManager.isGameOver)
                                    {
                                        return;
                                    }
                                    _agent.isStopped = false;
                                    bagGameManager.TVButtonListenSwitch(true);
                                    _isLookAtUs = false;
                                    isEating = false;
                                    bagGameManager.RemoveBagPropPos(item);
                                    bagGameManager.MadePropMethod();
                                    InvokeNoOperateTip();
                                    // The outcome is judged only after control has been restored
                                    // and the next prop spawned.
                                    bagGameManager.JudgeGameState(bagWeight, transform);
                                });
                            }, 0.01f);
                        });
                    }, 0.2f);
                }
            }
        }

        /// <summary>
        /// Shows the radical character above the bag for one second, parented under camTF and moved
        /// to layer 13.
        /// </summary>
        void SetChineseTF(Transform camTF)
        {
            ItemInPoolBaseWidget chineseEF = chineseEFPool.GetItem();
            chineseEF.transform.SetParent(camTF);
            // Pool items are reused, so the character prefab is instantiated and styled only the
            // first time an item is handed out.
            if (chineseEF.transform.childCount == 0)
            {
                chineseEF.gameObject.SetActive(true);
                GameObject chineseRef = Object.Instantiate(_characterPref, chineseEF.transform);
                var character = AddWidget<CharacterEffectWidget>(chineseRef.transform);
                character.GetCharacterEffect(_character, CharacterEffectType.少位移字);
                character.SetFaceColor(Color.white);
                character.SetOutLineColor(ColorType.蓝色);
            }
            chineseEF.transform.position = ChinesePos.position;
            chineseEF.transform.localEulerAngles = new Vector3(-17.98f, 0, 0);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // The object is toggled off and on around the layer change so it is active again after
            // ChangeLayer.
            chineseEF.gameObject.SetActive(false);
            ChineseCharacterUtility.ChangeLayer(chineseEF.transform, 13);
            chineseEF.gameObject.SetActive(true);

            // After one second the item is put back under the pool, hidden and recycled; the null
            // check guards a destroyed item.
            _invokeChinese = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (chineseEF != null)
                {
                    chineseEF.transform.SetParent(chineseEFPool.transform);
                    chineseEF.gameObject.SetActive(false);
                    chineseEF.Recycle();
                }
            }, 1);
        }

        /// <summary>
        /// Plays the eat sound, then the ink effect at once for 4 seconds, or any other prop's
        /// effect after 0.5 seconds for 2 seconds.
        /// </summary>
        void SetEatPropEF(BaoPropItem propItem)
        {
            Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06401.ogg", false);
            if (propItem.propType != BagPropType.Ink)
            {
                _invokeEF = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    var eatPropEF = eatPropEFPool.GetItem();
                    eatPropEF.transform.SetParent(EatPropEFPos);
                    eatPropEF.transform.localPosition = Vector3.zero;
                    eatPropEF.transform.localScale = Vector3.one;
                    eatPropEF.transform.localEulerAngles = Vector3.zero;
                    eatPropEF.gameObject.SetActive(true);
                    _invokeEF = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        eatPropEF.gameObject.SetActive(false);
                        eatPropEF.Recycle();
                    }, 2);
                }, 0.5f);
            }
            else
            {
                var eatInkEF = eatInkEFPool.GetItem();
                eatInkEF.transform.SetParent(EatInkEFPos);
                eatInkEF.transform.localPosition = Vector3.zero;
                eatInkEF.transform.localScale = Vector3.one;
                eatInkEF.transform.localEulerAngles = Vector3.zero;
                eatInkEF.gameObject.SetActive(true);

                _invokeEF = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    eatInkEF.gameObject.SetActive(false);
                    eatInkEF.Recycle();
                }, 4);
            }
        }

        /// <summary>
        /// 计算移动方向,通过面朝方向来看要往哪个方向转
        /// </summary>
        /// <param name="target"></param>
        void PlayerRotation(Vector3 target)
        {
            // Vector3.Angle gives 0 to 180 degrees with no sign, so the dot product with
            // transform.right picks the turn direction: positive means turn right.
            Vector3 dir = target - transform.position;
            float angle = Vector3.Angle(dir, transform.forward);
            dir = dir.normalized;
            if (Vector3.Dot(dir, transform.right) > 0)
            {
                Quaternion rotation = Quaternion.Euler(0, angle, 0) * transform.rotation;
                // Moves a fraction deltaTime*10 toward the target each frame, about one sixth at
                // 60 fps, so facing eases in over several frames.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 10);
            }
            else
            {
                Quaternion rotation = Quaternion.Euler(0, -angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 10);
            }
        }
        /// <summary>
        /// Clears the bool states first so the Happy trigger is not overridden by a lingering
        /// state.
        /// </summary>
        public void PlayHappyAnim()
        {
            ResetAnim();
            _anim.SetTrigger("Happy");
        }

        /// <summary>
        /// Clears every bool state the controller sets; SetBoolAnim depends on this so only one
        /// state is active at a time.
        /// </summary>
        public void ResetAnim()
        {
            _anim.SetBool("Sad", false);
            _anim.SetBool("Eat", false);
            _anim.SetBool("Walk", false);
            _anim.SetBool("Idle", false);
        }

        /// <summary>
        /// Single switch for animation states: stops any walk-sound loop, starts a new loop only
        /// for "Walk", then sets animName as the only true bool.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            _isWalk = false;
            if (_walkCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_walkCor);
            }
            if (animName == "Walk")
            {
                _isWalk = true;
                _walkCor = ChineseCharacterUtility.StartCor(RefSObject, PlayWalkSound());
            }
            ResetAnim();
            _anim.SetBool(animName, true);
        }

        /// <summary>
        /// 结束展示,复位角色表现
        /// </summary>
        /// true是胜利，否则是失败
        /// <param name="isWin"></param>
        /// <param name="endShowPos"></param>
        public void SetGameOverShow(bool isWin, Transform endShowPos)
        {
            App.Main.EffectManager.StopHolders("光圈特效", RingEF);
            _agent.isStopped = true;
            _agent.Warp(transform.position);
            _agent.enabled = false;
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            EatInkEFPos.gameObject.SetActive(false);
            _methodWidget.DoChangeToTarget(endShowPos, 0.2f, () =>
            {
                if (IsDisposed)
                {
                    return;
                }
                RingEF.SetActive(false);
                if (isWin)
                {
                    App.Main.EffectManager.PreloadHolders("通用道具拖尾", KingMap.gameObject);
                    // The crown's nested child is moved to layer 12 only when it exists.
                    if (KingMap.GetChild(0).childCount > 0)
                    {
                        ChineseCharacterUtility.ChangeLayer(KingMap.GetChild(0).GetChild(0), 12);
                    }
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        if (!IsDisposed)
                        {
                            App.Main.EffectManager.PlayHolders("完成特效", WinEF);
                            ChineseCharacterUtility.ChangeLayer(WinEF.transform, 12);
                            KingMapFly();
                        }
                    }).SetLink(gameObject);
                }
                else
                {
                    App.Main.EffectManager.PlayHolders("失败结束特效", FaildEF);
                    ChineseCharacterUtility.ChangeLayer(FaildEF.transform, 12);
                    SetBoolAnim("Sad");
                    Audio.Voice.Play("z_0x5305.seg/audio/voice/vxzbao005.ogg",false);
                    KingMap.gameObject.SetActive(false);
                }
            }, Ease.Unset, Ease.Unset, Ease.Unset);
        }

        /// <summary>
        /// Puts the crown at its resting local position to read its world target, then flies it in
        /// from the progress-bar icon along a CatmullRom arc with the middle point 0.75 of the way
        /// and 1 unit up, scaling from 0 to 1 over 0.5 seconds.
        /// </summary>
        private void KingMapFly()
        {
            ChineseCharacterUtility.ChangeLayer(KingMap, 12);
            KingMap.localPosition = new Vector3(0, 0.6f, 0);
            Vector3 targetForwardPos = Vector3.Project(KingMap.position - _cam.transform.position, _cam.transform.forward);
            //变成世界坐标
            var progressPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconTf().position;
            // The icon position's x and y are used as screen coordinates with the crown's camera
            // depth as z.
            var screenPos = new Vector3(progressPos.x, progressPos.y, targetForwardPos.magnitude);
            App.Main.EffectManager.PlayHolders("通用道具拖尾", KingMap.gameObject);
            ChineseCharacterUtility.ChangeLayer(KingMap, 12);
            Vector3 nextPathFinding = _cam.ScreenToWorldPoint(screenPos);

            // 控制点，用于实现圆弧曲线
            Vector3[] waypointsFix0 = new Vector3[3];
            waypointsFix0[0] = nextPathFinding;
            waypointsFix0[2] = KingMap.position;
            waypointsFix0[1] = (waypointsFix0[2] - waypointsFix0[0]) * 0.75f + Vector3.up * 1f + waypointsFix0[0];
            KingMap.gameObject.SetActive(true);
            KingMap.position = nextPathFinding;
            KingMap.localScale = Vector3.zero;
            KingMap.DOScale(Vector3.one, 0.5f).SetLink(KingMap.gameObject);
            KingMap.DOPath(waypointsFix0, 0.5f, PathType.CatmullRom).OnComplete(() =>
            {
                // Snaps to the exact rest pose, then a 1.2 scale pop and a drop to local y 0.3
                // make the landing.
                KingMap.localPosition = new Vector3(0, 0.6f, 0);
                KingMap.localScale = new Vector3(1, 1, 1);
                KingMap.DOScale(1.2f, 0.05f).SetLink(KingMap.gameObject).OnComplete(() =>
                {
                    KingMap.DOLocalMoveY(0.3f, 0.04f).SetDelay(0.01f).SetLink(KingMap.gameObject).OnComplete(() =>
                    {
                        Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06410.ogg", false);
                        App.Main.EffectManager.PlayHolders("结束带皇冠特效", gameObject);
                    });
                    KingMap.DOScale(1, 0.04f).SetDelay(0.01f).SetEase(Ease.OutBack).SetLink(KingMap.gameObject);
                    PlayHappyAnim();
                    App.Main.EffectManager.PlayHolders("结束戴皇冠特效跳跃", WinJumpEF);
                    // The jump effect plays twice, 0.5 seconds apart.
                    _invoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        App.Main.EffectManager.PlayHolders("结束戴皇冠特效跳跃", WinJumpEF);
                    }, 0.5f);
                    Audio.Voice.Play("z_0x5305.seg/audio/voice/vxzbao004.ogg",false);
                });
            });
        }

        /// <summary>
        /// 游戏结束展示隐藏打开本身状态
        /// </summary>
        public void HideGameOverShow()
        {
            App.Main.EffectManager.StopHolders("完成特效", WinEF);
            App.Main.EffectManager.StopHolders("失败结束特效", FaildEF);
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            SetBoolAnim("Idle");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 计时器轮询播放声音
        /// </summary>
        /// <returns></returns>
        IEnumerator PlayWalkSound()
        {
            // The integer Range excludes its maximum, so index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, 3);
            float audioTime = 0;
            switch (index)
            {
                case 0:
                    audioTime = Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06402.ogg", false).Length;
                    break;
                case 1:
                    audioTime = Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06403.ogg", false).Length;
                    break;
                default:
                    audioTime = Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06404.ogg", false).Length;
                    break;
            }
            yield return Coro.Wait(audioTime);
            ChineseCharacterUtility.RemoveCor(_walkCor);
            _walkCor = ChineseCharacterUtility.StartCor(RefSObject, PlayWalkSound());
        }

        /// <summary>
        /// 首次计时器轮询提升操作
        /// </summary>
        public void FirstNoOperateTip()
        {
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, 0);
            _firstTipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayFirstTipSound, 0, 5, 0);
        }

        /// <summary>
        /// 计时器轮询提升操作
        /// </summary>
        public void InvokeNoOperateTip()
        {
            CancleNoOperateTip();
            if (!isGameOver)
            {
                _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, 5);
                _tipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, 5, 10, 0);
            }
        }

        /// <summary>
        /// 取消计时器轮询提升操作
        /// </summary>
        public void CancleNoOperateTip()
        {
            _tipProp = null;
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_firstTipInvokes);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            Audio.Voice.GetInfo("z_0x5305.seg/audio/voice/vxzbao002.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x5305.seg/audio/voice/vxzbao003.ogg")?.Stop(false, true);

        }
        /// <summary>
        /// 判断手势是否与在场道具有关
        /// </summary>
        public void CheckIsCurProp()
        {
            if (_tipProp != null && !bagGameManager.curPropItemList.Contains(_tipProp))
            {
                _tipProp = null;
                ChineseCharacterUtility.CancelInvoke(_tipInvoke);
                NoOperateTip();

            }
        }
        /// <summary>
        /// 不操作提示话术及手势
        /// </summary>
        void NoOperateTip()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            if (bagGameManager == null || bagGameManager.curPropItemList.Count == 0)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                return;
            }
            //随机选点一个提示
            _tipProp = bagGameManager.curPropItemList[UnityEngine.Random.Range(0, bagGameManager.curPropItemList.Count)];
            // Props above height 0.5 are still falling, so the gesture waits until they land.
            if (_tipProp.transform.position.y < 0.5f)
            {
                GestureTip(transform, _tipProp.transform);
            }
            else
            {
                _cor = ChineseCharacterUtility.StartCor(RefSObject, WaitToTip());
            }
        }

        /// <summary>
        /// Polls each frame until the prop drops to 0.5 or below, or until the hint is cancelled.
        /// </summary>
        IEnumerator WaitToTip()
        {
            //等待道具下落到底部在做提示
            while (_tipProp != null && _tipProp.transform.position.y > 0.5f)
            {
                yield return null;
            }

            if (_tipProp != null)
            {
                GestureTip(transform, _tipProp.transform);
            }
        }

        /// <summary>
        /// Converts both world positions through screen space into UI-camera space; guide duration
        /// scales with distance, so 500 units gives 2.
        /// </summary>
        void GestureTip(Transform startTF, Transform endTF)
        {
            var startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(startTF.position));
            var endPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(endTF.position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true,
                Vector2.Distance(startPos, endPos) / 250f);
        }

        //播放提示音
        void PlayTipSound()
        {
            if (bagGameManager == null || bagGameManager.curPropItemList.Count == 0)
            {
                return;
            }
            Audio.Voice.Play("z_0x5305.seg/audio/voice/vxzbao002.ogg", false);
        }

        /// <summary>
        /// First-time prompt voice; skipped on TV and when there are no props.
        /// </summary>
        void PlayFirstTipSound()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            if (bagGameManager == null || bagGameManager.curPropItemList.Count == 0)
            {
                return;
            }
            Audio.Voice.Play("z_0x5305.seg/audio/voice/vxzbao003.ogg", false);
        }

        /// <summary>
        /// Cancels outstanding timers and hints and stops every coroutine owned by this object so
        /// no callback touches the bag after disposal; the gameObject check skips cleanup if the
        /// object is already gone.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
            if (_invokeChinese != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invokeChinese);
            }
            if (_invokeEF != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invokeEF);
            }

            CancleNoOperateTip();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
