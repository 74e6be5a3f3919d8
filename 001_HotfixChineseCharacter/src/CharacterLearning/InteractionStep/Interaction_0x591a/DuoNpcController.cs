/*
 * Drives the NPC that patrols a path of points with a NavMeshAgent and bursts when the player
 * touches it. Each lap walks the path children, in a random direction after the first lap, and
 * ends at the origin point, then loops. A trigger hit hides the model, plays a sound and a burst
 * effect, and after waitShowTime brings the NPC back at the origin once the player has moved away.
 * _isGameOver is checked at the start of every tween and timer callback, so GameOverHideNPC stops
 * all pending restarts. FindOutside must run before InitNpc, because it sets the origin, path and
 * effect objects.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public class DuoNpcController : BaseWidgetWithSObject
    {
        //播放音效
        IAudioPlaybackInfo _info;

        //碰撞器
        Collider _collider;

        //动画
        Animator _anim;

        //导航
        NavMeshAgent _agent;

        //是否在游走
        bool _isPatrol = false;

        //是否首次触发游戏
        private bool _isFirstTrigger = false;

        //游戏完成
        private bool _isGameOver = false;

        //触发碰撞
        private BoxTriggerWidget _triggerWidget;

        //等待
        bool _isWait = false;

        //调度
        ITimeHandler _invoe;

        //初始化npc调度
        CoroutineID _initNpcCor;

        //爆浆特效
        public GameObject ExplosionEF { get; private set; }
        public Transform OriTF { get; private set; }
        public Transform MovePathParent { get; private set; }

        //目标transform
        public Transform CurTarget { get; private set; }

        //当前路径
        public List<Transform> curMovePath = new List<Transform>();

        //移动向哪
        public int targetIndex = -1;

        //移动方向    1 为正向  0 反向
        public int moveToward = 1;

        //导航移动速度
        private float _moveSpeed = 2.5f;

        //等待显示时间
        public float waitShowTime = 8f;

        /// <summary>
        /// Starts the NPC hidden and inert: the agent and collider are off, and the model child is
        /// scaled to zero until InitNpc.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _agent = transform.GetComponent<NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            _agent.enabled = false;
            _collider.enabled = false;
            // Caches the agent speed configured in the scene; ChangeToNextPos drops the speed to
            // 0.5 while turning and restores this value.
            _moveSpeed = _agent.speed;
            transform.GetChild(0).localScale = Vector3.zero;
            _triggerWidget = AddWidget<BoxTriggerWidget>(transform);
            _triggerWidget.Init(OnTriggerEnter, null, null);
            // Registers Update; OnDispose unregisters it.
            gameObject.HandleUpdateEvent(Update);
        }

        /// <summary>
        /// 插入位置
        /// </summary>
        public void InitNpc()
        {
            if (_isGameOver)
            {
                return;
            }

            // The model grows to 1.5 at the origin over 0.3 seconds, then the first lap starts
            // with isFirst set, which forces the forward direction.
            transform.position = OriTF.position;
            transform.GetChild(0).DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f)
                .SetLink(transform.GetChild(0).gameObject).OnComplete(() =>
                {
                    // SetLink kills the tween along with its GameObject, so this callback does not
                    // run on a destroyed object.
                    RestMoveParameter(true);
                });
        }

        /// <summary>
        /// 重置移动参数
        /// </summary>
        /// <param name="isFirst"></param>
        void RestMoveParameter(bool isFirst = false)
        {
            if (_isGameOver)
            {
                return;
            }

            // Clearing CurTarget and _isPatrol stops Update from advancing waypoints while the NPC
            // turns back.
            CurTarget = null;
            targetIndex = -1;
            _isPatrol = false;
            SetBoolAnim("Idle");
            var angle = transform.localEulerAngles.y;
            // Converts the yaw to the shortest angle back to zero, then turns at 0.005 seconds per
            // degree: yaw 270 gives angle 90 and a 0.45-second turn.
            if (angle > 180)
            {
                angle = 360 - angle;
            }

            transform.DOLocalRotate(Vector3.zero, angle * 0.005f).SetLink(gameObject).OnComplete(() =>
            {
                // The agent and collider are switched on only once the NPC faces forward, so it
                // cannot move or be hit mid-reset.
                _agent.enabled = true;
                _collider.enabled = true;
                StartMovePath(isFirst);
            });
        }

        /// <summary>
        /// 导航开始移动
        /// </summary>
        /// <param name="isFirst"></param>
        void StartMovePath(bool isFirst = false)
        {
            if (_isGameOver)
            {
                return;
            }

            GetCurMovePath(isFirst);
            _isPatrol = true;
            SetBoolAnim("Walk");
            ChangeToNextPos();
        }

        /// <summary>
        /// 获取当前移动路径
        /// </summary>
        /// <param name="isFirst"></param>
        void GetCurMovePath(bool isFirst = false)
        {
            // Random.Range with int arguments excludes the maximum, so the result is 0 or 1, which
            // is reverse or forward.
            moveToward = Random.Range(0, 2);
            if (isFirst)
            {
                moveToward = 1;
            }

            curMovePath.Clear();
            var tranWidget = AddWidget<TransformCommonMethodWidget>(MovePathParent);
            if (moveToward == 1)
            {
                curMovePath = tranWidget.GetChildrenTransforms(true);
            }
            else
            {
                curMovePath = tranWidget.GetChildrenTransforms(false);
            }

            // Adding the origin last makes every lap end back at the starting point.
            curMovePath.Add(OriTF);
        }

        /// <summary>
        /// 走向位置
        /// </summary>
        void ChangeToNextPos()
        {
            // Starts from -1 after a reset, so the first call targets index 0.
            targetIndex++;
            if (targetIndex < curMovePath.Count && targetIndex >= 0)
            {
                CurTarget = curMovePath[targetIndex];
                // The speed drops while the NPC turns toward the target, at 1/200 second per
                // degree (90° takes 0.45 s), then is restored and the destination set.
                _agent.speed = 0.5f;
                var angle = Vector3.Angle(transform.forward, CurTarget.position - transform.position);
                transform.DOLookAt(CurTarget.position, (angle / 200f), AxisConstraint.None).SetLink(gameObject)
                    .OnComplete(() =>
                    {
                        // The trigger can disable the agent during the turn; in that case no
                        // destination is set.
                        if (_agent.enabled)
                        {
                            _agent.speed = _moveSpeed;
                            _agent.SetDestination(CurTarget.position);
                        }
                    });
            }
            else
            {
                // Past the last point, the next lap starts, with a random direction.
                RestMoveParameter(false);
            }
        }

        /// <summary>
        /// 游戏结束隐藏除了音乐
        /// </summary>
        public void GameOverHideNPC()
        {
            StopToWait();
            _isGameOver = true;
            // Kills tweens on the root only; the model child's tweens are not killed here.
            transform.DOKill();
            // The shrink runs only while the agent is enabled. After a hit the agent is off and
            // the model has already been scaled to zero.
            if (_agent.enabled)
            {
                _agent.isStopped = true;
                SetBoolAnim("Idle");
                transform.DOScale(0f,0.5f).SetLink(gameObject);
            }
        }

        public void Update()
        {
            // Advances to the next point once within 0.1 units, and only while patrolling.
            // Patrolling is off during the reset turn and after a hit.
            if (gameObject && CurTarget && _isPatrol && Vector3.Distance(transform.position, CurTarget.position) < 0.1f)
            {
                ChangeToNextPos();
            }
        }

        #region 碰撞

        public void OnTriggerEnter(Collider other)
        {
            // Reacts only to a collider whose GameObject has exactly this name.
            if (other.name == "辰龙")
            {
                if (!_isFirstTrigger)
                {
                    _isFirstTrigger = true;
                }

                _isPatrol = false;
                _agent.isStopped = true;
                _agent.ResetPath();
                _agent.enabled = false;
                // Disabling the collider stops repeated hits until the NPC reappears.
                _collider.enabled = false;
                transform.DOKill();
                transform.GetChild(0).DOKill();
                transform.GetChild(0).localScale = Vector3.zero;
                Audio.Sound.Play("z_0x591a.seg/audio/sound/sfxcgxzjiu08002.ogg", false);
                // Stops the looping walk sound started by SetBoolAnim.
                _info?.Dispose();
                App.Main.EffectManager.ShowHolders("通用爆浆特效", ExplosionEF);
                App.Main.EffectManager.PlayHolders("通用爆浆特效", ExplosionEF);
                ShowNPC(other.transform);
            }
        }

        /// <summary>
        /// 显示NPC
        /// </summary>
        /// <param name="playerTF"></param>
        public void ShowNPC(Transform playerTF)
        {
            // After waitShowTime seconds (8 by default), the NPC regrows at the origin if the
            // player is more than 1 unit from it. Otherwise it waits in WaitInitNPC until the
            // player is beyond 2 units. The burst effect stays visible until one of these paths
            // hides it.
            _invoe = RefSObject.Invoke(() =>
            {
                if (_isGameOver)
                {
                    return;
                }

                if (Mathf.Abs(Vector3.Distance(OriTF.position, playerTF.transform.position)) > 1f)
                {
                    App.Main.EffectManager.HideHolders("通用爆浆特效", ExplosionEF);
                    _collider.enabled = true;
                    transform.position = OriTF.position;
                    transform.localEulerAngles = Vector3.zero;
                    transform.GetChild(0).DOKill();
                    // The model grows back, and patrol restarts at the origin only if the game has
                    // not ended during the growth.
                    transform.GetChild(0).DOScale(1.5f, 0.3f).SetLink(transform.GetChild(0).gameObject).OnComplete(
                        () =>
                        {
                            if (_isGameOver)
                            {
                                return;
                            }

                            transform.position = OriTF.position;
                            transform.localEulerAngles = Vector3.zero;
                            _agent.enabled = true;
                            RestMoveParameter();
                        });
                }
                else
                {
                    _isWait = true;
                    _initNpcCor = RefSObject.StartCor(WaitInitNPC(playerTF));
                }
            }, waitShowTime);
        }

        IEnumerator WaitInitNPC(Transform playerTF)
        {
            // Polls once per frame. _isWait is cleared only by distance, so the loop ends only
            // when the player is more than 2 units from the origin or the coroutine is removed.
            while (_isWait)
            {
                if (Mathf.Abs(Vector3.Distance(OriTF.position, playerTF.transform.position)) > 2f)
                {
                    _isWait = false;
                }

                yield return null;
            }

            App.Main.EffectManager.HideHolders("通用爆浆特效", ExplosionEF);
            _collider.enabled = true;
            transform.position = OriTF.position;
            transform.localEulerAngles = Vector3.zero;
            transform.GetChild(0).DOKill();
            transform.GetChild(0).DOScale(1.5f, 0.3f).SetLink(transform.GetChild(0).gameObject).OnComplete(() =>
            {
                if (_isGameOver)
                {
                    return;
                }

                transform.position = OriTF.position;
                transform.localEulerAngles = Vector3.zero;
                _agent.enabled = true;
                RestMoveParameter();
            });
        }

        #endregion

        #region anim

        private void SetBoolAnim(string name)
        {
            // Clears both bools first, so exactly one of Walk and Idle is true after each call;
            // any other name leaves both false and sets only itself.
            _anim.SetBool("Walk", false);
            _anim.SetBool("Idle", false);
            _info?.Dispose();
            if (name == "Walk")
            {
                // The looping walk sound is kept in _info so that the next state change or a hit
                // can stop it.
                _info = Audio.Sound.Play("z_0x591a.seg/audio/sound/sfxcgxzduo08902.ogg", true);
            }
            _anim.SetBool(name, true);
        }

        #endregion

        public void StopToWait()
        {
            // Removes the pending reappearance wait, so the NPC does not respawn after game over.
            if (_initNpcCor != default)
            {
                ChineseCharacterUtility.RemoveCor(_initNpcCor);
            }
        }

        protected override void OnDispose()
        {
            // Cleans up the per-frame hook, the loop sound, the pending reappearance timer and the
            // wait coroutine.
            gameObject.UnHandleUpdateEvent(Update);
            base.OnDispose();
            _info?.Dispose();
            if (_invoe != default)
            {
                ChineseCharacterUtility.CancelInvoke(_invoe);
            }

            if (_initNpcCor != default)
            {
                ChineseCharacterUtility.RemoveCor(_initNpcCor);
            }
        }

        protected DuoNpcController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // Paths are resolved under the root widget passed in, not under this NPC's own
            // transform.
            OriTF = BaseView.FindObject("多_小游戏/OriPosParent/NpcOriPos", outParent).transform;
            MovePathParent = BaseView.FindObject("多_小游戏/NpcPathParent", outParent).transform;
            ExplosionEF = BaseView.FindObject("通用爆浆特效", outParent);
        }
    }
}
