/*
 * Runs the computer-controlled bag character in a bag-filling mini-game. It flies in along a
 * curved path, then moves on a NavMeshAgent in a loop: rest, compare its bag weight with the
 * player's to pick a chance of walking to a prop, walk there, and eat props it touches, growing to
 * match its weight. `Start` needs `MouthPos` from `InitFinder` and `OriPos` from `FindOutside`,
 * which calls it. `InitWidgets` must come before `InitNPC`, which reads the camera, and
 * `NpcStartEat` turns on the per-frame logic. The flags `isEating`, `isFly`, `isLookAtUs` and
 * `_curTargetTF` are shared by `Update`, `FlyTriggerEvent` and the eat handler.
 */
using System;
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class BaoNpcControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Widget on the mouth transform; `InitNPC` points its `eatEvent` at `OnTriggerStayEvent`,
        /// so collisions it reports start the eating sequence.
        /// </summary>
        private BaoEatAI _baoEatAI;

        public Transform OriPos { get; private set; } //出生点

        public Transform MouthPos { get; private set; } //嘴巴位置

        public Transform KingMap { get; private set; }

        public GameObject FlyEF { get; private set; }

        public GameObject WalkEF { get; private set; }

        public Transform EatPropEFPos { get; private set; }

        public Transform EatInkEFPos { get; private set; }

        public Transform EatInkEfPool { get; private set; }

        public Transform EatProEfPool { get; private set; }

        private Camera _cam;

        public BaoPlayerControl baoPlayerControl;
        public BagGameManager bagGameManager;

        private TransformCommonMethodWidget _transformCommon;

        /// <summary>
        /// Tracks whether the looping walk sound is playing, so repeated `SetBoolAnim("Walk")`
        /// calls do not restart it.
        /// </summary>
        private bool _isWalkSoundPlay;

        /// <summary>
        /// True from the moment a prop is eaten until the grow tween completes; it blocks further
        /// eating and the turn-back in `Update`.
        /// </summary>
        public bool isEating = false;
        public bool isFly = false;
        /// <summary>
        /// Knock-back destination one unit from the player, kept at the NPC's own height;
        /// `Vector3.one * 100` marks a knock-back that found no full path.
        /// </summary>
        private Vector3 _flyTargetPos;

        private bool _isSetGameOver = false;
        /// <summary>
        /// Set when a blocked knock-back hands the turn-back to `Update`, so `FlyTriggerEvent` does
        /// not also call `JudgeIsLookForProp`.
        /// </summary>
        private bool _isFlyTurnBack = false;

        [Header("高度调整系数")] public float height = 1.4f;

        /// <summary>
        /// Fraction of the way from the entry point to `OriPos` where the middle path point sits
        /// before `height` lifts it.
        /// </summary>
        [Header("最高点比值（范围0-1）")] public float lineRate = .6f;

        [Header("缩放时间")] public float scaleTime = .75f;

        [Header("移动时间")] public float pathTime = .75f;

        /// <summary>
        /// False means the NPC must rotate back to a local y angle of 0; `Update` then turns it and
        /// makes a new move decision when the turn ends.
        /// </summary>
        public bool isLookAtUs = false;

        /// <summary>
        /// Stays false until `NpcStartEat`, so `Update` does nothing during the entry flight.
        /// </summary>
        private bool _isAppearNpcBag = false;
        /// <summary>
        /// Starts at 1 and grows by each eaten prop's weight, capped at `bigWeightScale`; it is
        /// also used directly as the uniform scale.
        /// </summary>
        private float _bagWeight = 1;

        [SerializeField] private Transform _curTargetTF;

        private Animator _anim;
        private NavMeshAgent _agent;
        private Vector3 _originEurAngle;

        public ItemPoolWidget eatPropEFPool;
        public ItemPoolWidget eatInkEFPool;

        private IAudioPlaybackInfo _loopInfo;

        /// <summary>
        /// Most recent timer handles, kept so `OnDispose` can cancel them.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _judgeInvoke;
        private ILRuntime.Redstone.ITimeHandler _delayInvoke;
        private ILRuntime.Redstone.ITimeHandler _invokeEF;

        private CoroutineID _waitCor;

        protected BaoNpcControl(Transform transform) : base(transform)
        {
        }

        public void Start()
        {
            // The agent is disabled so it does not drive the transform while the entry tweens in
            // `InitNPC` move it.
            _agent = transform.GetComponent<NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();

            if (_agent != null)
            {
                _agent.enabled = false;
            }

            // The NPC starts at its spawn point at zero scale, so it stays invisible until
            // `InitNPC` grows it.
            transform.position = OriPos.position;
            transform.localScale = Vector3.zero;
            _baoEatAI = AddWidget<BaoEatAI>(MouthPos);
        }

        public void InitPools(ItemPoolWidget inkPool, ItemPoolWidget propPool)
        {
            eatPropEFPool = propPool;
            eatInkEFPool = inkPool;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MouthPos = BaseView.FindObject("EatPos (1)", transform).transform;
            KingMap = BaseView.FindObject("汉字新字教学@AI书包_NOani_0/aibag_01/aibag_02/aibag_03/aibag_04/aibag_05" +
                                 "/aibag_06/aibag_07/aibag_08/aibag_20/皇冠 (1)", transform).transform;
            EatPropEFPos = BaseView.FindObject("汉字新字教学@AI书包_NOani_0", transform).transform; //道具特效生长位置
            EatInkEFPos = BaseView.FindObject("汉字新字教学@AI书包_NOani_0/aibag_01/aibag_02/aibag_03/aibag_04/aibag_05" +
                                     "/aibag_06/aibag_07/aibag_08/GameObject", transform).transform;
        }

        /// <summary>
        /// Resolves scene points outside this object, then runs `Start`, which needs `OriPos` to be
        /// set.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            OriPos = BaseView.FindObject("包_小游戏/BagPointParent/OriNPCPos", outParent).transform;

            EatProEfPool = BaseView.FindObject("包_小游戏/书包/吃道具特效池", outParent).transform;
            EatInkEfPool = BaseView.FindObject("包_小游戏/书包/吃墨水特效池", outParent).transform;

            Start();
        }

        public void InitWidgets(BaoPlayerControl playerControl, BagGameManager gameManager, Camera cam)
        {
            baoPlayerControl = playerControl;
            bagGameManager = gameManager;
            _cam = cam;

            // Registers `Update` to run every frame; it relies on `bagGameManager`, which is
            // assigned just above.
            gameObject.HandleUpdateEvent(Update);
        }

        public void InitNPC()
        {
            // Fetches the agent and animator here too, in case they were not found in `Start`.
            if (_agent == null)
            {
                _agent = transform.GetComponent<NavMeshAgent>();
                _agent.enabled = false;
            }

            if (_anim == null)
            {
                _anim = transform.GetChild(0).GetComponent<Animator>();
            }

            isLookAtUs = true;
            _baoEatAI.eatEvent = OnTriggerStayEvent;

            // Projects the camera-to-NPC offset onto the camera's forward axis. Its length gives
            // the depth at which the screen-space mark is turned into a world point.
            var distance = Vector3.Project(transform.position - _cam.transform.position, _cam.transform.forward);
            Vector3 midPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetMarkImagePos(false);
            midPos = new Vector3(midPos.x, midPos.y, distance.magnitude);
            var posCot = new Vector3[3];
            posCot[0] = _cam.ScreenToWorldPoint(midPos);
            posCot[2] = OriPos.position;
            // Lifted middle point of the path. Example: entry at (0,0,0) and origin at (10,0,0)
            // with `lineRate` .6 and `height` 1.4 give an offset of (6,1.4,0), so the middle point
            // is (6,1.4,0).
            var maxY = (posCot[2] - posCot[0]) * lineRate + Vector3.up * height;
            posCot[1] = maxY + posCot[0];

            transform.localScale = Vector3.zero;
            transform.position = posCot[0];

            transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutQuint)
                .SetLink(transform.gameObject);
            // A Catmull-Rom curve through entry, lifted middle and spawn point, running at the
            // same time as the scale-up.
            transform.DOPath(posCot, pathTime, PathType.CatmullRom, PathMode.Full3D).SetLink(transform.gameObject)
                .OnComplete(() => { });

            // `SetGameOverShow` uses this widget, so `InitNPC` must run before it.
            _transformCommon = AddWidget<TransformCommonMethodWidget>(transform);
        }

        public void NpcStartEat()
        {
            _agent.enabled = true;
            _isAppearNpcBag = true;
            _originEurAngle = transform.eulerAngles;
            // Waits three seconds before the first move decision.
            WaitToRest(3);
        }

        /// <summary>
        /// Turns the weight gap into a move chance. The NPC being 0.04 or more lighter gives 1, up
        /// to .02 heavier gives .8, and above .05 heavier gives .4. In between it scales linearly:
        /// a gap of .03 gives 1 - .3 = .7. The chance drops from .5 to .4 just past .05.
        /// </summary>
        public void JudgeIsLookForProp()
        {
            if (bagGameManager.isGameOver) return;
            var weightDif = _bagWeight - baoPlayerControl.bagWeight;

            if (weightDif <= -.04f)
            {
                GetRateToSetMove(1);
            }
            else if (weightDif > -.04 && weightDif <= .02)
            {
                GetRateToSetMove(.8f);
            }
            else if (weightDif > .02 && weightDif <= .05)
            {
                GetRateToSetMove(1 - weightDif * 10);
            }
            else
            {
                GetRateToSetMove(.4f);
            }
        }

        private void GetRateToSetMove(float rate)
        {
            // `Random.Range(0, 10)` returns an integer from 0 to 9, so a rate of .7 passes on 0–6,
            // which is 70%. A rate of 1 always passes.
            if (UnityEngine.Random.Range(0, 10) < rate * 10)
            {
                // Stopping and warping to the current position clears the agent's old path state
                // before a new destination is set.
                _agent.isStopped = true;
                _agent.Warp(transform.position);
                MoveToNearProp();
            }
            else
            {
                // Otherwise the NPC rests two seconds and decides again, which keeps the
                // rest/decide loop going.
                WaitToRest();
            }
        }

        public void WaitToRest(float time = 2)
        {
            _agent.isStopped = true;
            _agent.Warp(transform.position);

            SetBoolAnim("Idle");
            // The scheduled call closes the loop: `JudgeIsLookForProp` leads back here or to
            // `MoveToNearProp`.
            _judgeInvoke = ChineseCharacterUtility.Invoke(RefSObject, () => { JudgeIsLookForProp(); }, time);
        }

        public void MoveToNearProp()
        {
            _curTargetTF = bagGameManager.GetNpcTargetPos();
            if (_curTargetTF == null)
            {
                // The manager has no target, so this polls each frame until an unselected point
                // exists, then asks for the target again and walks to it.
                _waitCor = ChineseCharacterUtility.StartCor(RefSObject, WaitPropAppear(() =>
                {
                    _agent.isStopped = false;
                    _curTargetTF = bagGameManager.GetNpcTargetPos();
                    _agent.SetDestination(_curTargetTF.position);
                    SetBoolAnim("Walk");
                }));
            }
            else
            {
                _agent.isStopped = false;
                _agent.SetDestination(_curTargetTF.position);
                SetBoolAnim("Walk");
            }
        }

        IEnumerator WaitPropAppear(TweenCallback callback)
        {
            // Checked once before the loop and again each frame; the callback runs on the first
            // frame the count is above zero.
            var isAppear = bagGameManager.GetunSelectPointListCount() > 0;
            while (!isAppear)
            {
                isAppear = bagGameManager.GetunSelectPointListCount() > 0;
                yield return null;
            }

            callback?.Invoke();
        }

        public void Update()
        {
            if (bagGameManager.isGameOver)
            {
                // In the game-over branch only this flag is set; movement and knock-back checks
                // stop.
                if (!isEating && !_isSetGameOver)
                {
                    _isSetGameOver = true;
                }
            }
            else
            {
                if (_isAppearNpcBag)
                {
                    if (_curTargetTF)
                    {
                        var distance =
                            Vector3.Distance(_curTargetTF.position, transform.position);
                        // The target was taken off the unselected list, for example eaten or
                        // picked by the player, so the NPC drops it and rests half a second unless
                        // a pending turn-back will make the next decision.
                        if (!bagGameManager.IsInUnSelectPointList(_curTargetTF))
                        {
                            _curTargetTF = null;
                            if (isLookAtUs) WaitToRest(.5f);
                        }

                        // Within half a unit of the target, the NPC stops. If it is not facing y =
                        // 0 it clears `isLookAtUs` so the block below turns it; otherwise it
                        // idles.
                        if (Mathf.Abs(distance) <= .5f)
                        {
                            _agent.isStopped = true;
                            _agent.Warp(transform.position);

                            if (transform.eulerAngles.y != 0)
                            {
                                isLookAtUs = false;
                            }
                            else
                            {
                                SetBoolAnim("Idle");
                            }
                        }
                    }

                    if (!isLookAtUs && !isEating)
                    {
                        isLookAtUs = true;
                        var euler = transform.localEulerAngles.y;
                        // Folds the angle so the turn time depends on the shorter way round. For
                        // example, 270 becomes 90, which takes 0.45 seconds at .005 seconds per
                        // degree.
                        if (euler > 180) euler = 360 - euler;
                        SetBoolAnim("Walk");
                        transform.DOLocalRotate(Vector3.zero, euler * .005f).SetLink(transform.gameObject)
                            .OnComplete(() =>
                            {
                                SetBoolAnim("Idle");
                                JudgeIsLookForProp();
                            });
                    }

                    // The knock-back check runs every active frame, even while a turn or eat is in
                    // progress.
                    FlyTriggerEvent();
                }
            }
        }

        /// <summary>
        /// Handles being bumped by the player. On contact the NPC plays a directional fly animation
        /// and heads one unit away from the player. On leaving contact it stops at that point, or
        /// ends the fly state at once if no full path was found.
        /// </summary>
        void FlyTriggerEvent()
        {
            var distance =
                Vector3.Distance(baoPlayerControl.transform.position, transform.position);
            var dir = transform.position - baoPlayerControl.transform.position;
            // Contact happens when the centres are within half the sum of both x scales. For
            // example, scales 1 and 1.2 give a threshold of 1.1.
            if (Mathf.Abs(distance) <= (baoPlayerControl.transform.localScale.x + transform.localScale.x) / 2)
            {
                if (!isFly)
                {
                    isFly = true;

                    // The dominant horizontal axis of the player-to-NPC direction picks the
                    // animation; a positive x picks `LeftFly`.
                    if (Mathf.Abs(dir.x) >= Mathf.Abs(dir.z))
                    {
                        if (dir.x > 0)
                        {
                            SetBoolAnim("LeftFly");
                        }
                        else
                        {
                            SetBoolAnim("RightFly");
                        }
                    }
                    else
                    {
                        if (dir.z > 0)
                        {
                            SetBoolAnim("FrontFly");
                        }
                        else
                        {
                            SetBoolAnim("BackFly");
                        }
                    }

                    // Drops the current prop target so `Update` stops tracking it during the
                    // knock-back.
                    _agent.ResetPath();
                    _curTargetTF = null;
                    _flyTargetPos = transform.position + dir.normalized;
                    _flyTargetPos = new Vector3(_flyTargetPos.x, transform.position.y, _flyTargetPos.z);
                    NavMeshPath path = new NavMeshPath();
                    _agent.CalculatePath(_flyTargetPos, path);
                    // A destination that cannot be fully reached is not used. The NPC stops in
                    // place and the sentinel is stored, so the next frame out of contact ends the
                    // fly state.
                    if (path.status == NavMeshPathStatus.PathInvalid || path.status == NavMeshPathStatus.PathPartial)
                    {
                        _flyTargetPos = Vector3.one * 100;
                        _agent.isStopped = true;
                        _agent.Warp(transform.position);
                        SetBoolAnim("Idle");
                        if (transform.eulerAngles.y != 0)
                        {
                            isLookAtUs = false;
                            _isFlyTurnBack = true;
                            return;
                        }
                    }
                    else
                    {
                        _agent.SetDestination(_flyTargetPos);
                    }
                }
            }
            else
            {
                // `isFly` stays true until arrival, so a new contact during the knock-back does
                // not start another one.
                if (isFly)
                {
                    // Sentinel set above for a blocked knock-back: end the fly state and decide
                    // again at once, unless the turn-back in Update makes that decision.
                    if (_flyTargetPos == Vector3.one * 100)
                    {
                        isFly = false;
                        if (!_isFlyTurnBack) JudgeIsLookForProp();
                        _isFlyTurnBack = false;
                        return;
                    }

                    distance = Vector3.Distance(_flyTargetPos, transform.position);
                    if (Mathf.Abs(distance) <= .5f)
                    {
                        isFly = false;
                        _agent.isStopped = true;
                        _agent.Warp(transform.position);

                        if (transform.eulerAngles.y != 0)
                        {
                            // Clearing this makes `Update` turn the NPC back and then call
                            // `JudgeIsLookForProp`.
                            isLookAtUs = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Eating sequence started by the mouth widget. The prop is marked eaten at once so
        /// repeated stay events skip it. After .3 s it moves to the mouth over .3 s and its weight
        /// is added. After another second the progress bar gets `weight / 1.2`, the NPC grows to
        /// its new weight, and the manager refreshes props and checks the game state. Each stage
        /// returns early once the game is over.
        /// </summary>
        private void OnTriggerStayEvent(object obj)
        {
            Collision collision = (Collision) obj;
            BaoPropItem propItem;
            if (bagGameManager.isGameOver) return;
            if (collision.transform.name.Contains("propItem") && !isEating)
            {
                // The characters from position 10 onward are parsed as the index into
                // `totalPropList`.
                int index = int.Parse(collision.transform.name.Substring(10));
                propItem = bagGameManager.totalPropList[index];
                if (!propItem.IsEated)
                {
                    isEating = true;
                    _agent.isStopped = true;
                    _agent.Warp(transform.position);
                    // Kills running tweens on the transform, such as a turn-back whose completion
                    // would otherwise start a new move decision in the middle of eating.
                    transform.DOKill();
                    SetBoolAnim("Eat");
                    SetEatPropEF(propItem);
                    transform.LookAt(propItem.transform);
                    propItem.IsEated = true;
                    _delayInvoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        if (bagGameManager.isGameOver) return;
                        propItem.EatedMoveToBag(MouthPos, .3f, () =>
                        {
                            _bagWeight += propItem.weight;
                            if (_bagWeight >= bagGameManager.bigWeightScale)
                            {
                                _bagWeight = bagGameManager.bigWeightScale;
                            }

                            _delayInvoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                Facade.SendNotification("interactionstepcmds_upprecent_progress_bar", false,
                                    propItem.weight / 1.2f);

                                if (bagGameManager.isGameOver) return;
                                transform.DOScale(_bagWeight, .25f).SetLink(transform.gameObject).OnComplete(() =>
                                {
                                    if (bagGameManager.isGameOver) return;
                                    _agent.isStopped = false;
                                    // Clearing `isLookAtUs` makes `Update` turn the NPC forward
                                    // and decide its next move.
                                    isLookAtUs = false;
                                    isEating = false;
                                    bagGameManager.RemoveBagPropPos(propItem);
                                    bagGameManager.baoPlayerControl.CheckIsCurProp();
                                    bagGameManager.MadePropMethod();
                                    bagGameManager.JudgeGameState(_bagWeight, transform);
                                });
                            }, 1);
                        });
                    }, .3f);
                }
            }
        }

        /// <summary>
        /// Clears all nine animator bools, so exactly one is set by `SetBoolAnim`.
        /// </summary>
        public void ResetAnim()
        {
            _anim.SetBool("Idle", false);
            _anim.SetBool("Sad", false);
            _anim.SetBool("Happy", false);
            _anim.SetBool("Eat", false);
            _anim.SetBool("Walk", false);
            _anim.SetBool("FrontFly", false);
            _anim.SetBool("BackFly", false);
            _anim.SetBool("LeftFly", false);
            _anim.SetBool("RightFly", false);
        }

        /// <summary>
        /// Sets one animator state and manages sound. Entering Walk starts the looping footstep
        /// sound once, leaving Walk stops it, and any Fly state also plays a one-shot sound.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName, true);

            if (animName == "Walk")
            {
                if (!_isWalkSoundPlay)
                {
                    _isWalkSoundPlay = true;
                    _loopInfo?.Dispose();
                    _loopInfo = Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06405.ogg", true);
                }
            }
            else
            {
                if (_isWalkSoundPlay)
                {
                    _isWalkSoundPlay = false;
                    _loopInfo?.Dispose();
                }

                if (animName.Contains("Fly"))
                {
                    Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06406.ogg", false);
                }
            }
        }

        public void SetGameOverShow(bool isWin, Transform endShowPos)
        {
            ChineseCharacterUtility.ChangeLayer(transform, 12); //切换相机，让角色正常显示出来
            // The agent is stopped and disabled so `DoChangeToTarget` can move the transform to
            // the show point.
            _agent.isStopped = true;
            _agent.Warp(transform.position);
            _agent.enabled = false;
            EatInkEFPos.gameObject.SetActive(false);
            _transformCommon.DoChangeToTarget(endShowPos, .2f, () =>
            {
                // The move callback can fire after disposal; this guard skips animator access
                // then.
                if (IsDisposed)
                {
                    return;
                }

                if (isWin)
                {
                    SetBoolAnim("Happy");
                }
                else
                {
                    SetBoolAnim("Sad");
                }
            });
        }

        public void HideGameOverShow()
        {
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            SetBoolAnim("Idle");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the eat effect from a pool. Non-ink props get the prop effect under `EatPropEFPos`
        /// after .5 s, recycled 2 s later. Ink gets the ink effect under `EatInkEFPos` at once,
        /// recycled after 4 s. Each copy is reset to local zero position and rotation and unit
        /// scale.
        /// </summary>
        private void SetEatPropEF(BaoPropItem propItem)
        {
            if (propItem.propType != BagPropType.Ink)
            {
                _invokeEF = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    ItemInPoolBaseWidget effect;
                    effect = eatPropEFPool.GetItem();
                    effect.transform.SetParent(EatPropEFPos);
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localScale = Vector3.one;
                    effect.transform.localEulerAngles = Vector3.zero;
                    effect.gameObject.SetActive(true);
                    _invokeEF = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        effect.gameObject.SetActive(false);
                        effect.Recycle();
                    }, 2F);
                }, .5f);
            }
            else
            {
                var inkEF = eatInkEFPool.GetItem();
                inkEF.transform.SetParent(EatInkEFPos);
                inkEF.transform.localPosition = Vector3.zero;
                inkEF.transform.localScale = Vector3.one;
                inkEF.transform.localEulerAngles = Vector3.zero;
                inkEF.gameObject.SetActive(true);
                _invokeEF = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    inkEF.gameObject.SetActive(false);
                    inkEF.Recycle();
                }, 4f);
            }
        }

        /// <summary>
        /// Stops the walk loop sound and cancels the stored coroutine and timers, so their
        /// callbacks do not run on a disposed widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _loopInfo?.Dispose();
            if (_waitCor != null) ChineseCharacterUtility.RemoveCor(_waitCor);
            if (_judgeInvoke != null) ChineseCharacterUtility.CancelInvoke(_judgeInvoke);
            if (_delayInvoke != null) ChineseCharacterUtility.CancelInvoke(_delayInvoke);
            if (_invokeEF != null) ChineseCharacterUtility.CancelInvoke(_invokeEF);
        }
    }
}
