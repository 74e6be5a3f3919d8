/*
 * Drives one duck in a Unity mini-game. The duck swims between points with a NavMeshAgent, can be
 * turned white by a flying effect, and when hit flies to a standing spot. InitFinder and
 * Initialize locate child effects and components and leave the agent and collider off. InitDuck
 * must then link the YellowGameControl whose point lists, textures and flags the later methods
 * read. Swimming is a loop: ChangeTargetTF picks a point, SetLookAtTarget turns toward it and
 * starts the agent, and InvertualCaluateTarget polls every 0.3 seconds to choose the next point,
 * with _isStand, _isTip and _isSad gating the loop and the animation choice.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    /// <summary>
    /// Wraps the duck's transform; RefSObject from the base class is the host passed to every
    /// coroutine and delayed call here.
    /// </summary>
    public class YellowDuckItem : BaseWidgetWithSObject
    {
        public GameObject ShadowObj { get; private set; }
        //鸭子的游动目标
        public Transform TargetPosTF { get; private set; }

        private Collider _collider;
        private Animator _anim;
        private NavMeshAgent _agent;
        private YellowGameControl _yellowGameControl;

        //是否站立
        private bool _isStand;
        //是否提示
        private bool _isTip;
        /// <summary>
        /// Set 0.5 seconds after the duck turns white; from then on every swim animation choice
        /// uses SadSwiming instead of Swiming.
        /// </summary>
        private bool _isSad;
        //定时器
        private ILRSCoroutine.CoroutineID _invertualHandler = null;
        /// <summary>
        /// Counts patrol steps before the white phase is over; taken modulo the number of swim
        /// points so the duck visits them in order and wraps around.
        /// </summary>
        public int patrolIndex = 0;

        public GameObject ChineseEF { get; private set; }
        public Transform AttackFlyEF { get; private set; }
        public GameObject HideEF { get; private set; }
        public GameObject ChangeToWhiteEF { get; private set; }
        public GameObject HappyEF { get; private set; }
        public GameObject SwimEF { get; private set; }

        /// <summary>
        /// Every renderer whose _MainTex is swapped when the duck changes colour.
        /// </summary>
        public SkinnedMeshRenderer[] DuckRender { get; private set; }

        /// <summary>
        /// 上一帧前进的位置
        /// </summary>
        private Vector3 _lastMovePos;

        protected YellowDuckItem(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShadowObj = BaseView.FindObject("影子", transform);

            HideEF = BaseView.FindObject("消失特效", transform);
            // Found by a full path through the model's bone hierarchy, so the effect is parented
            // to that bone and follows its animation.
            SwimEF = BaseView.FindObject("汉字新字教学@鸭子_NOani_0/Rectangle001/Rectangle002/Point001/Point002/pelvis/Tail1/" + "鸭子游过水面特效", transform);
            ChangeToWhiteEF = BaseView.FindObject("鸭子变白特效", transform);
            HappyEF = BaseView.FindObject("动物冒爱心特效", transform);
            ChangeToWhiteEF = BaseView.FindObject("鸭子变白特效", transform);
            Transform mesh = BaseView.FindObject("汉字新字教学@鸭子_NOani_0", transform).transform;
            DuckRender = new SkinnedMeshRenderer[]
            {
                mesh.Find("小鸭子-L眼球").GetComponent<SkinnedMeshRenderer>(),
                mesh.Find("小鸭子-L眼盖").GetComponent<SkinnedMeshRenderer>(),
                mesh.Find("小鸭子-L眼盖 1").GetComponent<SkinnedMeshRenderer>(),
                mesh.Find("小鸭子-R眼球").GetComponent<SkinnedMeshRenderer>(),
                mesh.Find("小鸭子-R眼盖").GetComponent<SkinnedMeshRenderer>(),
                mesh.Find("小鸭子-R眼睛").GetComponent<SkinnedMeshRenderer>(),
                mesh.Find("新汉字-新字教学-第11课角色-小鸭-黄").GetComponent<SkinnedMeshRenderer>(),
            };
        }

        public void FindOutside(Transform outParent)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            _agent = transform.GetComponent<NavMeshAgent>();
            // Navigation and hit detection stay off until ChangeTargetTF enables the agent and
            // DuckChangeToWhite enables the collider.
            _agent.enabled = false;
            _collider.enabled = false;
            HideEF.SetActive(false);
            ShadowObj.SetActive(false);
            // Called with the default false, so both effects start hidden.
            IsShowEF(ChangeToWhiteEF);
            IsShowEF(HappyEF);
        }

        public void SetSwimmingSpeed(float speed)
        {
            _agent.speed = speed;
        }

        /// <summary>
        /// Must run before any method that touches _yellowGameControl or ChineseEF; ChineseEF is
        /// the camera's first child, so ducks sharing one controller share that effect object.
        /// </summary>
        public void InitDuck(YellowGameControl yellowGameControl, Transform ef = null)
        {
            _yellowGameControl = yellowGameControl;
            ChineseEF = _yellowGameControl.CameraTF.GetChild(0).gameObject;
            AttackFlyEF = ef;
        }

        /// <summary>
        /// Flies AttackFlyEF along wps after delay, then turns the duck white, makes it hittable,
        /// and marks it sad half a second later; AttackFlyEF must have been given in InitDuck.
        /// </summary>
        public void DuckChangeToWhite(Vector3[] wps, float time, float delay)
        {
            AttackFlyEF.transform.position = wps[0];//t源位置
            AttackFlyEF.gameObject.SetActive(true);
            
            // SetLink ties the tween to the effect object's lifetime, so destroying it ends the
            // flight.
            AttackFlyEF.DOPath(wps, time, PathType.CatmullRom).SetEase(Ease.Linear)
            .SetDelay(delay)
            .SetLink(AttackFlyEF.gameObject)
            .OnComplete(() =>
            {
                AttackFlyEF.gameObject.SetActive(false);
                IsShowEF(ChangeToWhiteEF, true);
                IsChangeToWhite(true);
                _collider.enabled = true;
                ChineseCharacterUtility.Invoke(RefSObject, () => { _isSad = true; }, 0.5f);
            });
        }

        /// <summary>
        /// 设置鸭子是否游动
        /// </summary>
        /// <param name="isPause"></param>
        public void PauseSwiming(bool isPause)
        {
            // Pausing cancels the polling loop; resuming re-sends the destination and restarts
            // polling, clearing the old handle first so only one loop runs. TargetPosTF must
            // already be set before resuming.
            _agent.isStopped = isPause;

            //暂停游动
            if (isPause)
            {
                SetBoolAnim("Idle");
                ChineseCharacterUtility.RemoveCor(_invertualHandler);
            }
            else
            {
                if (!_isSad)
                    SetBoolAnim("Swiming");
                else
                    SetBoolAnim("SadSwiming");
                _agent.SetDestination(TargetPosTF.position);

                ChineseCharacterUtility.RemoveCor(_invertualHandler);
                _invertualHandler = ChineseCharacterUtility.StartCor(RefSObject, InvertualCaluateTarget());
            }
        }

        /// <summary>
        /// 是否转化白色鸭子
        /// </summary>
        /// <param name="isWhite"></param>
        public void IsChangeToWhite(bool isWhite)
        {
            // duckTexs[0] is the white texture and duckTexs[1] the other; Renderer.material gives
            // each duck its own material instance, so only this duck changes.
            Texture duckTex = _yellowGameControl.duckTexs[0];
            if (!isWhite)
                duckTex = _yellowGameControl.duckTexs[1];

            foreach (var render in DuckRender)
                render.material.SetTexture("_MainTex", duckTex);
        }

        /// <summary>
        /// 更改目标位置
        /// </summary>
        /// <param name="targetPos"></param>
        public void ChangeTargetTF(int targetIndex = -1)
        {
            //如果已经是站立状态就返回
            if (_isStand)
                return;
            // With targetIndex set, the point is taken straight from SwimPosParent; with -1 it is
            // the first point in the controller's unused pool, removed so no other duck takes it.
            // If the pool is empty, the previous target is kept and aimed at again.
            if (!_agent.enabled)
                _agent.enabled = true;

            //传-1代表要用之前没有用过的点
            if (targetIndex != -1)
            {
                TargetPosTF = _yellowGameControl.SwimPosParent.GetChild(targetIndex);
            }
            else
            {
                //从没用过的地方里面取第一个
                if (_yellowGameControl.curUnUseSPosList.Count > 0)
                {
                    TargetPosTF = _yellowGameControl.curUnUseSPosList[0];
                }
                if (TargetPosTF && _yellowGameControl.curUnUseSPosList.Contains(TargetPosTF))
                    _yellowGameControl.curUnUseSPosList.Remove(TargetPosTF);
            }
            SetLookAtTarget(TargetPosTF);
        }

        /// <summary>
        /// 设置看向目标点
        /// </summary>
        /// <param name="targetPos"></param>
        public void SetLookAtTarget(Transform targetPos)
        {
            if (_isStand)
                return;
            // Turn time scales with how far the duck must rotate: at 0.005 seconds per degree, a
            // 180-degree turn takes 0.9 seconds and a 20-degree turn 0.1 seconds.
            Vector3 moveInterval = this.transform.position - targetPos.position;
            float targetAngle = Vector3.Angle(-transform.forward, moveInterval);//计算上方向和这个相机的角度

            SetBoolAnim("Idle");
            // The duck becomes a child of the target point, keeping its world position.
            this.transform.SetParent(targetPos);
            // The look point is flattened to the duck's own height so the turn only yaws.
            Vector3 tempPos = new Vector3(targetPos.position.x, transform.position.y, targetPos.position.z);
            this.transform.DOLookAt(tempPos, 0.005f * targetAngle)
                .SetLink(this.gameObject)
                .OnComplete(() =>
                {
                    // Swimming resumes only if the duck has not been stood up, its agent is on,
                    // and it is not held by IsStopWaitTip; the old path is cleared before the new
                    // destination.
                    if (!_isStand)
                    {
                        if (!_isSad)
                            SetBoolAnim("Swiming");
                        else
                            SetBoolAnim("SadSwiming");
                        if (_agent.enabled)
                        {
                            if (!_isTip)
                            {
                                _agent.isStopped = false;
                                _agent.ResetPath();
                                _agent.SetDestination(TargetPosTF.position);
                                ChineseCharacterUtility.RemoveCor(_invertualHandler);
                                _invertualHandler = ChineseCharacterUtility.StartCor(RefSObject, InvertualCaluateTarget());
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Compares position before and after a 0.3-second wait. If the duck is within 0.2 of its
        /// target, or moved no more than 0.2 in that time and is therefore stuck, it stops and
        /// retargets; otherwise it schedules another round.
        /// </summary>
        IEnumerator InvertualCaluateTarget()
        {
            if (_isStand)
                yield break;
            _lastMovePos = transform.position;
            yield return Coro.Wait(0.3f);

            //计算与目标点的距离
            float distance = Vector3.Distance(transform.position, TargetPosTF.position);

            //上一帧的坐标衣蛾当前位置比较

            float distanceInterval = Vector3.Distance(_lastMovePos, transform.position);

            //如果相距非常近，就切换下一个路线
            if (Mathf.Abs(distance) <= 0.2f || Mathf.Abs(distanceInterval) <= 0.2f)
            {
                _agent.ResetPath();
                _agent.isStopped = true;
                // After the white phase, the point just left is returned to the pool and
                // ChangeTargetTF(-1) takes the pool's first entry, which can be a different point.
                // Before it, points are walked in order: with 4 points and patrolIndex 5, index 1
                // is chosen and patrolIndex becomes 6.
                if (_yellowGameControl.isChangeWhiteOver)
                {
                    if (!_yellowGameControl.curUnUseSPosList.Contains(TargetPosTF))
                        _yellowGameControl.curUnUseSPosList.Add(TargetPosTF);
                    ChangeTargetTF();
                }
                else
                {
                    //按顺序选取巡逻点
                    int randomIndex = patrolIndex++ % _yellowGameControl.SwimPosParent.childCount;
                    ChangeTargetTF(randomIndex);
                }
            }
            else
                _invertualHandler = ChineseCharacterUtility.StartCor(RefSObject, InvertualCaluateTarget());
        }

        /// <summary>
        /// 被黄气哥击中方法
        /// </summary>
        public void HitDuckMethod()
        {
            ChangeDuckToStand();
            // The duck is stood up first, so its collider is off before the controller drops it
            // from its list.
            _yellowGameControl.RemoveWhiteDuck(this);
        }

        /// <summary>
        /// 游戏结束时执行停留
        /// </summary>
        public void IsStopWaitTip(bool isStop)
        {
            // Does nothing while the agent is off. A waiting duck gets avoidance priority 49 and a
            // moving one 50; in Unity a lower number is more important, so moving ducks steer
            // around waiting ones.
            if (_agent.enabled)
            {
                _agent.isStopped = isStop;
                if (isStop)
                {
                    _isTip = true;
                    SetBoolAnim("Idle");
                    ChineseCharacterUtility.RemoveCor(_invertualHandler);
                    _agent.avoidancePriority = 49;
                }
                else
                {
                    _isTip = false;
                    _agent.avoidancePriority = 50;
                    if (!_isSad)
                        SetBoolAnim("Swiming");
                    else
                        SetBoolAnim("SadSwiming");
                    _agent.SetDestination(TargetPosTF.position);
                    ChineseCharacterUtility.RemoveCor(_invertualHandler);
                    _invertualHandler = ChineseCharacterUtility.StartCor(RefSObject, InvertualCaluateTarget());
                }
            }
        }

        /// <summary>
        /// 设置鸭子为站立状态
        /// </summary>
        public void ChangeDuckToStand()
        {
            //如果已经是站立状态就返回
            if (_isStand)
                return;

            // Setting _isStand first makes every later swim callback and ChangeTargetTF return
            // early.
            _isStand = true;
            _collider.enabled = false;
            if (_agent.enabled)
            {
                _agent.ResetPath();
                _agent.isStopped = true;
            }
            ChineseCharacterUtility.RemoveCor(_invertualHandler);

            foreach (var render in DuckRender)
                render.material.SetTexture("_MainTex", _yellowGameControl.duckTexs[1]);
            // Takes and removes the first free stand spot; curUnStandDuckPos must not be empty
            // here.
            Transform standTF = _yellowGameControl.curUnStandDuckPos[0];
            _yellowGameControl.curUnStandDuckPos.RemoveAt(0);
            IsShowChineseEF();

            //看主旋转
            transform.DOKill(false);
            this.transform.DOLookAt(standTF.position, 0.3f).SetLink(this.gameObject).OnComplete(() =>
             {
                 Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16502.ogg");

                 SetBoolAnim("ReadyFly");
                 IsShowEF(SwimEF);
                 _yellowGameControl.IsGuidOverMethod();
                //放回没用过的地方
                if (TargetPosTF && !_yellowGameControl.curUnUseSPosList.Contains(TargetPosTF))
                     _yellowGameControl.curUnUseSPosList.Add(TargetPosTF);
                if (_agent.enabled)
                     _agent.enabled = false;

                 // Waits for the take-off clip, then arcs 1.5 up to the stand spot over 1 second
                 // while growing to 1.2 scale; 0.8 seconds in, the landing clip starts and the
                 // rotation eases to zero over that clip's length.
                 ChineseCharacterUtility.Invoke(RefSObject, () =>
                 {
                     transform.SetParent(standTF);
                     transform.GetChild(0).DOScale(1.2f, 0.8f).SetLink(this.gameObject);
                     DoPathToTargetPos(transform, standTF.position, 0.5f, 1.5f, 1f,() =>
                     {
                     });
                     ChineseCharacterUtility.Invoke(RefSObject, () =>
                     {
                         Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16503.ogg");
                         SetBoolAnim("StopFly");
                         ShadowObj.SetActive(true);
                         float flyAnimLength = _anim.GetClip("鸭子_汉字-黄_飞行_3着落").length;//飞行动画
                         transform.DOLocalRotate(Vector3.zero, flyAnimLength).SetLink(this.gameObject);
                         _yellowGameControl.JudgeIsGameOver();
                         ChineseCharacterUtility.Invoke(RefSObject, () =>
                         {

                             // The idle pose is skipped if the controller already ended the game
                             // after JudgeIsGameOver.
                             if (!_yellowGameControl.isGameOver)
                                 SetBoolAnim("Idle");
                         }, flyAnimLength);
                     }, 0.8f);
                 }, _anim.GetClip("鸭子_汉字-黄_飞行_1起飞").length);
             });
        }

        /// <summary>
        /// Builds a three-point curve whose middle point lies rate of the way from start to end,
        /// raised by upHeight; from (0,0,0) to (4,0,2) with rate 0.5 and upHeight 1.5 the middle is
        /// (2,1.5,1).
        /// </summary>
        public Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null,
            Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            Vector3[] wps = new Vector3[3];
            wps[0] = tf.position;
            wps[2] = endPos;
            wps[1] = (wps[2] - wps[0]) * rate + wps[0] + Vector3.up * upHeight;
            return tf.DOPath(wps, time, pathType).SetEase(ease).OnComplete(() =>
            {
                complete?.Invoke();
            }).SetLink(tf.gameObject);
        }

        /// <summary>
        /// A null object is ignored. When showing an object that is already active, it is turned
        /// off first, so it goes through a fresh enable and its start-up behaviour runs again.
        /// </summary>
        private void IsShowEF(GameObject efObj, bool isShow = false)
        {
            if (efObj)
            {
                if (isShow && efObj.activeInHierarchy)
                    efObj.SetActive(false);
                efObj.SetActive(isShow);
            }
        }

        /// <summary>
        /// 鸭子隐藏
        /// </summary>
        public void HideMethod()
        {
            IsShowEF(HappyEF);
            // Hides the model child but leaves the root active, so the disappear effect under it
            // can still play.
            transform.GetChild(0).gameObject.SetActive(false);
            ShadowObj.SetActive(false);
            HideEF.SetActive(true);
        }

        #region 动画
        /// <summary>
        /// Clears all six animator bools so SetBoolAnim leaves exactly one state flag set.
        /// </summary>
        private void ResetAnim()
        {
            _anim.SetBool("Swiming", false);
            _anim.SetBool("Idle", false);
            _anim.SetBool("StopFly", false);
            _anim.SetBool("ReadyFly", false);
            _anim.SetBool("SadSwiming", false);
            _anim.SetBool("Happy", false);
        }

        /// <summary>
        /// 设置动画为Happy开心效果
        /// </summary>
        public void SetHappyToIdle()
        {
            SetBoolAnim("Happy");
        }

        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName, true);

            //如果是开心冒爱心的动画切换的话,同时加上特效
            if (animName.Equals("Happy"))
            {
                IsShowEF(HappyEF, true);
            }
        }

        /// <summary>
        /// 显示汉字的特效
        /// </summary>
        public void IsShowChineseEF()
        {
            // The effect is restarted at the duck, then raised 0.5 in its parent's local space
            // with rotation cleared.
            if (ChineseEF.activeInHierarchy)
                ChineseEF.SetActive(false);
            ChineseEF.transform.position = this.transform.position;
            ChineseEF.transform.localPosition += new Vector3(0, 0.5f, 0);
            ChineseEF.transform.localEulerAngles = Vector3.zero;
            ChineseEF.SetActive(true);

            // If the step proxy reports this effect name as a reused interaction, the shared
            // pronunciation notification plays instead of this step's own voice clip.
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(ChineseEF.name))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                return;
            }
            Audio.Voice.Play("z_0x9ec4.seg/audio/voice/vxzhuang003.ogg");
        }
        #endregion
    }
}
