/*
 * Drives a computer-controlled rival that competes with the player to collect pencils on a
 * NavMesh. After InitNPC's entrance and StartMove, a decision loop compares its pencil count with
 * the player's and randomly chooses either to head for a pencil picked by lingGameControl or to
 * rest a second, then repeats. A 0.1-second coroutine meanwhile sends it away whenever the player
 * comes close. A mouth trigger handles eating a pencil, which raises getNum and feeds back into
 * the loop. These paths share _curTargetTF, isFly, isEating and _restVersion, and the proximity
 * check and the eating handler each clear the target and cancel any pending rest before taking
 * over.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// 铃铛控制器
    /// </summary>
    public class LingNpcControl : BaseWidgetWithSObject
    {
        protected LingNpcControl(Transform transform) : base(transform)
        {
        }

        #region 数据

        private Animator _anim;
        private NavMeshAgent _agent;
        /// <summary>
        /// Pencils this NPC has eaten; raised in OnTriggerStayEvent and compared with the player's
        /// getNum in JudgeIsLookForProp.
        /// </summary>
        public int getNum;
        /// <summary>
        /// True from when the mouth trigger accepts a pencil until 0.3 s after it reaches the
        /// mouth; blocks a second pencil meanwhile and keeps MovingJudgeProp from restarting the
        /// decision.
        /// </summary>
        public bool isEating;
        public bool isGamePlaying;
        /// <summary>
        /// True while the NPC is moving away from the nearby player; set and cleared in
        /// JudgeBothBookDis and also cleared when eating starts.
        /// </summary>
        public bool isFly;
        public LingGameControl lingGameControl;
        [SerializeField]
        private LingPropItem _curTargetTF;
        /// <summary>
        /// Point the NPC retreats to; Vector3.one * 100 is used as a marker meaning no usable
        /// point, which JudgeBothBookDis checks to end the retreat.
        /// </summary>
        private Vector3 _flyTargetPos;
        private Transform _playerTF;
        /// <summary>
        /// Coroutine handles kept so SetCurTargetNull and StopAgentControl can stop them.
        /// </summary>
        private ILRSCoroutine.CoroutineID _waitAppearPropCo;
        private ILRSCoroutine.CoroutineID _movingJudgePropCo;
        private ILRSCoroutine.CoroutineID _judgeBothBookDis;
        /// <summary>
        /// Last pencil eaten; IsWinMethod shows it, so the win display relies on at least one
        /// pencil having been eaten.
        /// </summary>
        private LingPropItem _lasterPropItem;
        /// <summary>
        /// Generation counter for WaitToRest: each delayed decision captures the value, and any
        /// later increment (a newer rest, a retreat starting, eating starting) makes older pending
        /// decisions do nothing.
        /// </summary>
        private int _restVersion;


        [Tooltip("飞行参数：高度调整系数、最高点比值（范围0-1）、缩放时间、移动时间")]
        public float[] flyParam = new float[] { 1.4f, 0.6f, 0.75f, 0.75f };
        [Tooltip("玩家获得数量-npc数量：>2:移动可能性70%  0<x<2:30%  <1:10%  <=0：0%")]
        public float[] moveWeight = new float[] { 1, 0.3f, 0.1f, 0 };

        #endregion
        #region 初始化

        /// <summary>
        /// Resets the NPC to its hidden start state: agent off, placed at OriPos, scale zero,
        /// effects off. OriPos comes from FindOutside, so that must run first.
        /// </summary>
        public void Init()
        {
            _agent = transform.GetComponent<NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            if (_agent)
            {
                // The agent stays off until the end of InitNPC's entrance.
                _agent.enabled = false;
            }
            transform.position = OriPos.position;
            transform.localScale = Vector3.zero;
            FlyEF.SetActive(false);
            GetPencilEF.SetActive(false);
            ShadowObj.SetActive(false);
            MagnetEF.Hide();
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // If the GameObject is null, nothing is unsubscribed or cleared.
            if (null == gameObject)
            {
                return;
            }
            MouthPos.GetChild(0).gameObject.UnHandleOnTriggerEnterEvent(OnTriggerStayEvent);
            SetCurTargetNull();
        }
        /// <summary>
        /// Contact distance to the player; StartMove replaces it with the sum of both agents'
        /// radii, and JudgeBothBookDis adds 0.4 to it.
        /// </summary>
        private float _bothBookNearDis = 1f;

        public Transform MouthPos { get; private set; }
        public GameObject ShadowObj { get; private set; }
        public Transform OriPos { get; private set; }
        public GameObject FlyEF { get; private set; }
        public GameObject GetPencilEF { get; private set; }
        public EffectHolder MagnetEF { get; private set; }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            MouthPos = FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵_1/磁铁今精灵_2/磁铁今精灵_6/GetPos", transform).transform;
            ShadowObj = FindObject("影子 (1)", transform);
            FlyEF = FindObject("道具拖尾效果", transform);
            GetPencilEF = FindObject("吸到铅笔特效", transform);
            MagnetEF = FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵_1/磁铁今精灵_2/光波特效红", transform).GetComponent<EffectHolder>();
        }
        /// <summary>
        /// Finds OriPos outside this NPC's hierarchy; Init and InitNPC both use it, so this has to
        /// run before them.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            OriPos = FindObject("Lin_interaction/BookPointParent/OriNPCPos", outParent).transform;
        }
        #endregion

        #region NPC表现

        // 玩家道具被吸引后调用
        public void InitNPC(System.Action action)
        {
            // Entrance: flies in via lingGameControl, then grows the shadow from 0 to 1.5 over 0.2
            // s, shows the magnet effect, calls action and only then enables the agent, so
            // whatever action starts runs before the agent is on.
            SetTriggerAnim("IdleMove");
            //监听嘴部碰撞拾取道具
            MouthPos.GetChild(0).gameObject.HandleOnTriggerEnterEvent(OnTriggerStayEvent);
            lingGameControl.InitFlyToStart(false, this.transform, FlyEF, OriPos, flyParam, () =>
            {
                FlyEF.SetActive(false);
                ShadowObj.SetActive(true);
                ShadowObj.transform.localScale = Vector3.zero;
                ShadowObj.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutBack).SetLink(ShadowObj.gameObject).OnComplete(() =>
                {
                    MagnetEF.Show();
                    action?.Invoke();
                    _agent.enabled = true;
                });
                
            });
        }
        
        
        private void SetTriggerAnim(string name)
        {
            // Clearing every state bool first leaves only the requested one true.
            ResetAnim();
            _anim.SetBool(name,true);
        }
        private void ResetAnim()
        {
            _anim.SetBool("Sad",false);
            _anim.SetBool("Happy",false);
            _anim.SetBool("IdleMove",false);
            _anim.SetBool("Inhale",false);
        }
        
        public void StopAgentControl()
        {
            // Stops and disables the agent, hides shadow and magnet effect, drops the target and
            // stops the proximity coroutine; isGamePlaying is left as it is.
            _agent.isStopped = true;
            _agent.enabled = false;
            gameObject.layer = 13;
            ShadowObj.SetActive(false);
            MagnetEF.Hide();
            SetCurTargetNull();
            _judgeBothBookDis.RemoveCor();
        }
        public void HideGameOverShow()
        {
            gameObject.layer = 0;
            SetTriggerAnim("IdleMove");
            gameObject.SetActive(false);
        }
        
        #endregion
        #region AI控制

        // 游戏开始 初始化Target 开始判断距离
        public void StartMove()
        {
            _playerTF = lingGameControl.playerControl.transform;
            // Both agent radii added, e.g. 0.5 + 0.5 = 1.0, so JudgeBothBookDis reacts within 1.4.
            _bothBookNearDis = _playerTF.GetComponent<NavMeshAgent>().radius + _agent.radius;
            isGamePlaying = true;
            FlyEF.SetActive(false);
            // Starts the decision loop and the 0.1-second proximity check, which run side by side
            // while isGamePlaying is true.
            JudgeIsLookForProp();
            _judgeBothBookDis = RefSObject.StartCor(JudgeBothBookDis());
        }

        #endregion

        #region NPC自动移动部分

        public void JudgeIsLookForProp()
        {
            if(!isGamePlaying)
            {
                return;
            }
            // Player's lead over the NPC: player 5, NPC 2 gives 3, selecting moveWeight[0]; player
            // 2, NPC 3 gives -1, selecting moveWeight[3].
            int num = lingGameControl.playerControl.getNum - getNum;
            if(num > 2)
            {
                GetRateToSetMove(moveWeight[0]);
            }
            else if(num > 0 && num <= 2)
            {
                GetRateToSetMove(moveWeight[1]);
            }
            else if (num == 0)
            {
                GetRateToSetMove(moveWeight[2]);
            }
            else
            {
                GetRateToSetMove(moveWeight[3]);
            }
        }
        // 随机获取概率 达到概率则找道具身边移动 否则等待一会
        private void GetRateToSetMove(float rate)
        {
            // Random.Range with int arguments returns 0 to 9, so rate 0.3 passes for 0, 1 and 2
            // (30%), rate 1 always passes and rate 0 never does.
            if (Random.Range(0, 10) < rate * 10)
            {
                // The current path is dropped before a new target is chosen.
                _agent.isStopped = true;
                _agent.ResetPath();
                MoveToNearProp();
            }
            else
            {
                WaitToRest(1f);
            }
        }

        // 停止移动 等待Time后 随机获取概率 判断移动
        private void WaitToRest(float time = 1f)
        {
            _agent.isStopped = true;
            _agent.ResetPath();
            // The callback checks the captured version, so only the latest rest continues the
            // loop; a retreat or eating that bumps _restVersion cancels it.
            int version = ++_restVersion;
            RefSObject.Invoke(() =>
            {
                if (version != _restVersion)
                {
                    return;
                }
                JudgeIsLookForProp();
            }, time);
        }

        // 检索那个铅笔移动几率大
        public void MoveToNearProp()
        {
            // lingGameControl chooses the pencil; null means none is available now.
            _curTargetTF = lingGameControl.GetNpcTargetPos();

            // 当前无可吸铅笔 等待有可吸铅笔后 移动过去
            if (null == _curTargetTF)
            {
                // Waits until a pencil exists, then asks for a target again and heads for it.
                _waitAppearPropCo = RefSObject.StartCor(WaitPropAppear(() =>
                {
                    _curTargetTF = lingGameControl.GetNpcTargetPos();
                    MoveToTargetProp();
                }));
            }
            // 否则 立即开始移动
            else
            {
                MoveToTargetProp();
            }
        }

        // 移动到指定铅笔位置 并判断距离
        private void MoveToTargetProp()
        {
            _agent.isStopped = false;
            // The destination is the pencil's position at this moment, while MovingJudgeProp
            // measures distance to its current position.
            _agent.SetDestination(_curTargetTF.transform.position);
            _movingJudgePropCo = RefSObject.StartCor(MovingJudgeProp());
        }

        // 等待有可吸的铅笔出现
        private System.Collections.IEnumerator WaitPropAppear(DG.Tweening.TweenCallback callback)
        {
            if (!isGamePlaying)
            {
                yield return null;
            }
            // Checks the pencil count every frame; the callback runs as soon as the count is above
            // zero.
            bool isAppear = lingGameControl.GetCurPencilItemsCount() > 0;
            while (!isAppear)
            {
                isAppear = lingGameControl.GetCurPencilItemsCount() > 0;
                yield return null;
            }
            callback?.Invoke();
        }

        // 判断是否到达目标地点 达到就开始判断进食
        private System.Collections.IEnumerator MovingJudgeProp()
        {
            // Target fetched again if it was cleared before this coroutine first ran.
            if (_curTargetTF == null)
            {
                _curTargetTF = lingGameControl.GetNpcTargetPos();
            }
            float dis = Vector3.Distance(_curTargetTF.transform.position, transform.position);
            // Rechecks every 0.1 s until within 0.5 units, and stops early if SetCurTargetNull
            // cleared the target.
            while (dis >= 0.5f)
            {
                yield return Coro.Wait(0.1f);
                if (_curTargetTF == null)
                {
                    break;
                }
                dis = Vector3.Distance(_curTargetTF.transform.position, transform.position);
            }

            //防止正进食过程中召唤协程走到这里
            if (!isEating && !lingGameControl.IsInCurPropItems(_curTargetTF))
            {
                JudgeIsLookForProp();
            }
        }

        #endregion

        #region NPC吸到玩家部分

        // 判断发现玩家及玩家远离
        private System.Collections.IEnumerator JudgeBothBookDis()
        {
            while (isGamePlaying)
            {
                float dis = Vector3.Distance(_playerTF.position, transform.position);
                // dir points from the player to the NPC, so the retreat point lies as far beyond
                // the NPC as the player is behind it: NPC (2,0,0), player (1,0,0) gives (3,0,0).
                Vector3 dir = transform.position - _playerTF.transform.position;
                // 到达玩家位置 吸取玩家
                if (dis <= _bothBookNearDis + 0.4f)
                {
                    // Set up once per approach; later ticks in range do nothing while isFly is
                    // true.
                    if (!isFly)
                    {
                        isFly = true;
                        _agent.ResetPath();
                        // Clearing the target and bumping _restVersion stops seeking and any
                        // pending rest decision, so neither overrides the retreat.
                        SetCurTargetNull();
                        _restVersion++;
                        _flyTargetPos = transform.position + dir;
                        Audio.Sound.Play("z_0x4ee4.seg/audio/sound/sfxcgxzling14101.ogg");
                        // Keeps the retreat point at the NPC's own height.
                        _flyTargetPos = new Vector3(_flyTargetPos.x, transform.position.y, _flyTargetPos.z);
                        // 判断是否是有效的导航地点 有效设定目标地点 否则设置当前位置移动
                        NavMeshPath path = new NavMeshPath();
                        _agent.CalculatePath(_flyTargetPos, path);
                        // A partial or invalid path is not followed; the marker makes the
                        // out-of-range branch end the retreat and decide again.
                        if (path.status == NavMeshPathStatus.PathInvalid|| path.status == NavMeshPathStatus.PathPartial)
                        {
                            _flyTargetPos = Vector3.one * 100;
                            _agent.isStopped = true;
                        }
                        else
                        {
                            _agent.isStopped = false;
                            _agent.SetDestination(_flyTargetPos);
                        }
                        
                    }
                }
                else
                {
                    if (isFly)
                    {
                        // 无法或许导航目标地点
                        if (_flyTargetPos == Vector3.one * 100)
                        {
                            isFly = false;
                            JudgeIsLookForProp();
                        }
                        else
                        {
                            float tmpDis = Vector3.Distance(_flyTargetPos, transform.position);
                            // 到达目标地点
                            if (null == _curTargetTF)
                            {
                                if (tmpDis <= 0.5f)
                                {
                                    isFly = false;
                                    _agent.isStopped = true;
                                    JudgeIsLookForProp();
                                }
                            }
                            else
                            {
                                _flyTargetPos = Vector3.one * 100;
                            }
                        }
                        
                    }
                }
                yield return Coro.Wait(0.1f);
            }
        }
        #endregion

        #region 进食部分

        // 玩家碰撞道具飞向NPC后 NPC进行碰撞检测
        // 当嘴部碰撞到铅笔后开始进食判断
        private void OnTriggerStayEvent(object obj)
        {
            // Registered as the mouth child's trigger-enter handler in InitNPC.
            Collider col = obj as Collider;
            if (!isGamePlaying)
            {
                return;  
            }
            // Pencils carry the Respawn tag; isEating stops a second pencil starting while one is
            // in progress.
            if (col.transform.tag.Equals("Respawn")
                && !isEating)
            {
                // 进食开始 停止移动
                _agent.isStopped = true;
                // Cancels movement, retreat, seeking and any pending rest, so eating owns the NPC
                // until it calls WaitToRest.
                _agent.ResetPath();
                isFly = false;
                
                _flyTargetPos = Vector3.one * 100;
                SetCurTargetNull();
                _restVersion++;

                isEating = true;
                // 转换成当前物体
                var propItem = lingGameControl._itemsDic[col.transform.name] as LingPropItem;
                // 进食铅笔 获得数量增加
                getNum++;
                SetTriggerAnim("Inhale");
                _lasterPropItem = propItem;
                // 当ITEMS中移除道具
                lingGameControl.RemoveCurTipPencil(propItem);
                //铅笔飞到嘴部
                propItem.FlyToBookPos(MouthPos,() =>
                {
                    ShowPencilEF();
                    SetTriggerAnim("IdleMove");
                    // After 0.3 s the pencil goes to GetPencilMethod with false, and the decision
                    // loop restarts after a one-second rest.
                    RefSObject.Invoke(() =>
                    {
                        isEating = false;
                        // 移除道具
                        lingGameControl.GetPencilMethod(propItem, false);
                        WaitToRest(1f);
                    }, 0.3f);
                });
            }
        }

        public void SetCurTargetEating(LingPropItem propItem)
        {
            // Only drops the target if it is this pencil; any other target is kept.
            if (propItem == _curTargetTF)
            {
                SetCurTargetNull();   
            }
        }
        //去吸铅笔的时候只要铅笔没到位 就有可能中断现有协程 现在主动寻找吸的时候判断目标是否存在 存在停止吸取 不存在继续
        public void SetCurTargetNull()
        {
            // Stops the waiting and moving coroutines and clears the target; the agent's path, the
            // rest timer and the proximity coroutine are not touched.
            if (null != _waitAppearPropCo)
            {
                _waitAppearPropCo.RemoveCor();
            }
            if (null != _movingJudgePropCo)
            {
                _movingJudgePropCo.RemoveCor();
            }
            _curTargetTF = null;
        }
        public void ShowPencilEF()
        {
            // Turning the effect off first when active means each call activates it afresh.
            if (GetPencilEF.activeInHierarchy)
            {
                GetPencilEF.SetActive(false);
            }
            GetPencilEF.SetActive(true);
        }
        
        public void IsWinMethod(bool isWin)
        {
            // Win: Happy animation, sound and the last eaten pencil shown at the mouth; loss: Sad
            // animation.
            if (isWin)   
            {
                SetTriggerAnim("Happy");
                Audio.Sound.Play("z_0x4ee4.seg/audio/sound/sfxcgxzling14105.ogg");
                _lasterPropItem.ShowWinerPencil(MouthPos);
                // 吐铅笔动画 吐出赢的道具对象
            }
            else
            {
                SetTriggerAnim("Sad");
            }
        }

        #endregion
    }
}
