/*
 * Drives a small character in a touch-or-remote mini game: the player drags it over a navigation
 * quad or taps a plane to send it by NavMeshAgent, and each frame the distance to the manager's
 * current money positions can light a glow and steer the character there. Touching a hole collider
 * plays a dig sequence, and the manager reveals the hole. MonoUpdateGesture supplies the per-frame
 * loop that turns mouse or first-touch phases into OnDown, OnDrag, OnUp and OnUpdate, which the
 * controller overrides. Call order matters: OnInit, then InitShow and SetStartDrag to enable the
 * agent and gestures, and MoveToEndPos to flag game over so the loop waits for the return to
 * origin. The _isDigHole and _isFindHole flags block input while set, and PageItemInfo_0x89d2
 * builds a fixed five-entry page table.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89d2
{
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Options;
    using DG.Tweening;
    using DG.Tweening.Plugins.Core.PathCore;
    using App.Main;
    using ILRuntime.Redstone;
    using static ILRuntime.Redstone.ILRSCoroutine;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.AI;
    using UnityEngine.Events;
    using static XPI.Aud;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    /// <summary>
    /// 小独角戏
    /// </summary>
    public class JiaoUnicornController : MonoUpdateGesture
    {
        #region View

        /// <summary>
        /// 目标轨迹平面
        /// </summary>
        public Transform QuadTF { get; private set; }

        /// <summary>
        /// 目标轨迹平面
        /// </summary>
        public Transform PlaneTF { get; set; }

        /// <summary>
        /// 同伴钱的tf
        /// </summary>
        public Transform CollectPos { get; private set; }

        /// <summary>
        /// 变独角兽特效
        /// </summary>
        public GameObject ChangeUnicornEF { get; private set; }

        /// <summary>
        /// 大独角兽影子
        /// </summary>
        public Transform BigUnicornShadow { get; private set; }

        /// <summary>
        /// 发光特效
        /// </summary>
        public GameObject LightEF { get; private set; }

        /// <summary>
        /// 玩家碰撞器
        /// </summary>
        public GameObject PlayerTrigger { get; private set; }
        #endregion

        #region 属性
        /// <summary>
        /// Disabled in OnInit and enabled by SetStartDrag, so no navigation call is valid before
        /// the game starts.
        /// </summary>
        private NavMeshAgent _agent;
        private Animator _anim;
        private Collider _collider;
        private Vector3 _originPos;//独角兽初始位置
        public bool isStartGame;//是否开始游戏
        /// <summary>
        /// Starts at -100 on every axis, far from anything reachable, so the 0.2 arrival test in
        /// OnUpdate cannot pass until OnUp stores a real target; tapping the character puts it back
        /// to this value.
        /// </summary>
        private Vector3 _targetPos = Vector3.one * -100; //目标位置
        private bool _isGameOver;//游戏是否结束

        /// <summary>
        /// Set on the first frame the game-over check passes, so the return-to-origin branch runs
        /// only once.
        /// </summary>
        private bool _isSetOver;//表示不能执行游戏结束逻辑
        private bool _isClickDog;//是否点击小独角兽
        private bool _isClickPlane;//是否点击平面
        private bool _isDigHole;//是否挖洞
        private bool _isFindHole;//是否找洞
        private bool _isWalk;//行走
        /// <summary>
        /// Compared in SetLight with the distance JudgeDogPos returns; anything below 1.2 shows the
        /// glow and hands control to SetToTarget.
        /// </summary>
        public float lightDis = 1.2f;//光效可视距离
        public Transform[] showPos;
        private Vector3 _bigUnicornVec;//动画计算临时向量
        /// <summary>
        /// Point where the ray last hit the plane in OnDown; OnUp projects it to the character's
        /// height and uses it as the destination.
        /// </summary>
        private Vector3 _targetHitPos = Vector3.zero;
        /// <summary>
        /// Position snapshot taken before each 0.5 s wait in IntervalCalculateTarget, used to tell
        /// whether the agent has moved.
        /// </summary>
        private Vector3 _lastMovePos;

        /// <summary>
        /// 是否能到达位置
        /// </summary>
        private bool _isArrivedStatus = false;

        /// <summary>
        /// 移动插件
        /// </summary>
        private TransformCommonMethodWidget _doPath;

        /// <summary>
        /// 协程id
        /// </summary>
        private CoroutineID _calculateTarget;
        /// <summary>
        /// Cached once in OnInit; every TV input method returns without effect when this is false.
        /// </summary>
        private bool _isTV;
        /// <summary>
        /// Keyed by audio asset path, so each looping sound has at most one playback handle and can
        /// be stopped by the same key.
        /// </summary>
        private Dictionary<string, IAudioPlaybackInfo> _loopAudioInfoDict;
        #endregion

        /// <summary>
        /// Protected, so instances come only through the widget framework, such as a derived class
        /// or AddWidget-style creation.
        /// </summary>
        protected JiaoUnicornController(Transform transform) : base(transform) { }

        #region 初始化
        /// <summary>
        /// Must run before anything else, because it creates the audio dictionary and fetches the
        /// agent, animator and collider that later methods use without null checks.
        /// </summary>
        public override void OnInit(JiaoCornerManager gameManage, Camera mainCam)
        {
            base.OnInit(gameManage, mainCam);
            _loopAudioInfoDict = new Dictionary<string, IAudioPlaybackInfo>();

            // Provides DoChangeToTarget, used only by the dig sequence to move between the hole's
            // child points.
            _doPath = AddWidget<TransformCommonMethodWidget>(transform);//添加插件

            _agent = transform.GetComponent<NavMeshAgent>();
            // The animator sits on the first child, which is also the model GameOverMethod and
            // ShowDisappearEF hide.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();

            // Starts invisible at scale zero with the agent off; InitShow tweens the scale up to
            // 1.
            transform.localScale = Vector3.zero;
            _agent.enabled = false;
            IsShowChangeUnicornEF(false);
            IsShowLightEF(false);

            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
        }

        /// <summary>
        /// Subscribes the trigger-stay handler on PlayerTrigger, found by InitFinder, so hole
        /// contact can start digging, then scales in over 0.3 s; SetLink kills the tween if the
        /// object is destroyed first.
        /// </summary>
        public void InitShow(TweenCallback callback = null)
        {
            //注册碰撞器事件
            PlayerTrigger.HandleOnTriggerStayEvent((obj) => OnTriggerStayEvent(obj as Collider));
            //出现效果
            transform.DOScale(1, 0.3f).SetLink(transform.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }
        #endregion

        /// <summary>
        /// 开始前说话(动画),并且返回说话时间
        /// </summary>
        /// <returns></returns>
        public float SpeakToStartGame()
        {
            // Nothing assigns this, so the method returns 0 while the speak animation starts only
            // after SetLookAtUs finishes turning.
            float anim = 0;//原画时间控制
            SetLookAtUs(delegate
            {
                SetBoolAnim("Speak");
            });

            return anim;
        }

        /// <summary>
        /// Records the origin that the game-over check later compares against, so it must be called
        /// while the character is at its start point.
        /// </summary>
        public void SetStartDrag()
        {
            _originPos = transform.position;
            _agent.enabled = true;
            isStartGame = true;
            TVButtonListenSwitch(true);
        }

        protected override bool IsCanGestureUpdate()
        {
            return isStartGame;
        }

        /// <summary>
        /// After MoveToEndPos, waits for the agent to come within 0.2 of the origin, then stops
        /// navigation and the glow sound, faces the camera side and only then tells the manager the
        /// game is over.
        /// </summary>
        protected override void OnUpdateMethod()
        {
            if (_isGameOver)
            {
                //判断结束游戏
                if (!_isSetOver && Mathf.Abs(Vector3.Distance(_originPos, transform.position)) <= 0.2f)
                {
                    _isSetOver = true;
                    ResetMoveParameter();
                    _isClickPlane = false;
                    StopLoopAudioEffect("z_0x89d2.seg/audio/sound/sfxcgxzjiao10203.ogg");
                    // Disabling the agent keeps it from steering while the closing rotation tween
                    // runs.
                    _agent.enabled = false;
                    SetLookAtUs(delegate
                    {
                        _gameManage.GameOverMethod();
                    });
                }
            }

            // Gesture handling still runs after game over because isStartGame stays true; only the
            // first branch above depends on _isGameOver.
            base.OnUpdateMethod();
        }

        /// <summary>
        /// Active only during tap navigation; SetLight runs every frame and may redirect the
        /// character into SetToTarget, which clears _isClickPlane and ends this branch.
        /// </summary>
        protected override void OnUpdate()
        {
            //单击平面的导航
            if (_isClickPlane && !_isDigHole && !_isFindHole)
            {
                SetLight();

                float distance = Vector3.Distance(_targetPos, this.transform.position);
                // Arrival needs both a complete path from ResetIsArrivedStatus and a distance of
                // 0.2 or less; unreachable targets are ended by IntervalCalculateTarget instead.
                if (_isArrivedStatus && Mathf.Abs(distance) <= 0.2f)
                {
                    _isClickPlane = false;
                    _isArrivedStatus = false;
                    ResetMoveParameter();
                    SetLookAtUs(delegate
                    {
                        _gameManage.UpInvokeTip();
                    });
                }
            }
        }

        /// <summary>
        /// Blocked while digging or steering to a hole, so those sequences cannot be cut short by a
        /// tap.
        /// </summary>
        protected override void OnDown()
        {
            //找洞或者挖洞时，无法操作
            if (_isDigHole || _isFindHole)
            {
                return;
            }
            // RaycastAll returns every collider on the ray, and objects are matched by name
            // against this transform and PlaneTF, so PlaneTF must be assigned before the first
            // tap.
            RaycastHit[] raycastHits = Physics.RaycastAll(_mainCam.ScreenPointToRay(Input.mousePosition));
            bool isHit = false;
            foreach (var item in raycastHits)
            {
                if (item.collider.gameObject.name == this.transform.name)
                {
                    _targetPos = Vector3.one * -100;
                    _isClickPlane = false;
                    _isClickDog = true;
                    isHit = true;
                    // A hit on the character wins and ends the scan; plane hits do not break, so
                    // the last plane hit in the array decides _targetHitPos.
                    break;
                }
                else if (item.collider.gameObject.name == PlaneTF.name)
                {
                    _isClickPlane = true;
                    isHit = true;
                    _targetHitPos = item.point;
                }
            }

            if (isHit)
            {
                if (_isClickDog)
                {
                    // Grabbing the character cancels the stall coroutine, the current path, idle
                    // tweens and the tip, so drag movement starts from rest.
                    StopCaluateTarget();
                    ResetMoveParameter();
                    _gameManage.DownCancelTip();
                    SetBoolAnim("Idle");
                    this.transform.DOKill();
                }
                else if (_isClickPlane)
                {
                    _gameManage.DownCancelTip();
                }
            }
        }
        /// <summary>
        /// Drag moves the agent directly with Move at 2.5 units per second toward the quad hit
        /// projected to the character's height; at 60 fps that is about 0.042 units per frame.
        /// </summary>
        protected override void OnDrag()
        {
            if (_isClickDog && !_isDigHole && !_isFindHole)
            {
                RaycastHit[] raycastHits = Physics.RaycastAll(_mainCam.ScreenPointToRay(Input.mousePosition));
                foreach (var item in raycastHits)
                {
                    if (item.collider.gameObject.name == QuadTF.name)
                    {
                        Vector3 targetDir = new Vector3(item.point.x, this.transform.position.y, item.point.z);
                        //单击平面的导航
                        float distance = Vector3.Distance(this.transform.position, targetDir);
                        // The 0.2 dead zone stops turning and walking when the finger is almost
                        // over the character.
                        if (Mathf.Abs(distance) >= 0.2f)
                        {
                            // The _isWalk check avoids resetting every animator bool on each drag
                            // frame.
                            if (!_isWalk) SetBoolAnim("Walk");
                            SetLight();
                            DogRotation(targetDir);
                                Vector3 dir = (targetDir - this.transform.position);
                                dir = dir.normalized;
                            _agent.Move(dir * 2.5f * Time.deltaTime);

                        }
                    }
                }
            }

        }
        /// <summary>
        /// Releasing a dragged character settles it and invokes the tip; releasing after a plane
        /// tap starts tap navigation.
        /// </summary>
        protected override void OnUp()
        {
            if (!_isDigHole && !_isFindHole)
            {
                if (_isClickDog)
                {
                    _isClickDog = false;
                    ResetMoveParameter();
                    SetBoolAnim("Idle");
                    SetLookAtUs(delegate
                    {
                        _gameManage.UpInvokeTip();
                    });
                }
                else if (_isClickPlane)
                {
                    // The hit is flattened to the character's height so the distance test ignores
                    // height.
                    Vector3 hitPos = new Vector3(_targetHitPos.x, this.transform.position.y, _targetHitPos.z);
                    float distance = Vector3.Distance(this.transform.position, hitPos);
                    if (Mathf.Abs(distance) >= 0.2f)
                    {
                        //重置到达目的地状态
                        ResetIsArrivedStatus(hitPos);
                        // Stored for the arrival check in OnUpdate.
                        _targetPos = hitPos;

                        this.transform.DOKill();

                        ResetMoveParameter();
                        SetBoolAnim("Walk");
                        // Turns first, then sets the destination; the callback re-checks
                        // _isFindHole because SetLight may have taken over during the turn.
                        DoLookAtTarget(hitPos, delegate
                        {
                            if (!_isFindHole)
                            {
                                _agent.SetDestination(hitPos);
                                // When the path is not complete, polling starts so that an agent
                                // stuck at the edge of the mesh eventually gives up.
                                if (!_isArrivedStatus)
                                {
                                    StopCaluateTarget();
                                    _calculateTarget = ChineseCharacterUtility.StartCor(RefSObject, IntervalCalculateTarget());
                                }
                            }
                        });
                    }
                }
            }
        }

        #region 动画相关

        /// <summary>
        /// 杂乱动作后变为动作1
        /// </summary>
        public void SetLookAtUs(TweenCallback callback = null)
        {
            // Folds the angle to its short side for timing: 270 becomes 90, so the turn back to
            // local zero takes 90 × 0.005 = 0.45 s.
            float rotationY = transform.localEulerAngles.y;
            if (rotationY > 180) rotationY = 360 - rotationY;
            SetBoolAnim("Walk");
            transform.DOLocalRotate(Vector3.zero, rotationY * 0.005f, RotateMode.Fast).SetLink(transform.gameObject).OnComplete(() =>
            {
                // If a new plane tap started navigation during the turn, idle and the callback are
                // skipped so the walk is not interrupted.
                if (!_isClickPlane)
                {
                    SetBoolAnim("Idle");
                    callback?.Invoke();
                }
            });

        }

        /// <summary>
        /// Sets _isArrivedStatus true only for a PathComplete result; partial or invalid paths
        /// leave it false.
        /// </summary>
        private void ResetIsArrivedStatus(Vector3 hitPos)
        {
            NavMeshPath path = new NavMeshPath();
            List<Vector3> posList = new List<Vector3>();
            _agent.CalculatePath(hitPos, path);
            if (path.status == NavMeshPathStatus.PathComplete)
            {
                _isArrivedStatus = true;
            }
            else
            {
                _isArrivedStatus = false;
            }
        }

        /// <summary>
        /// 间隔判断是否移动，如果一段时间内没有移动，那么就结束并重置
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator IntervalCalculateTarget()
        {
            // Every 0.5 s compares positions; movement of 0.2 or less ends navigation and shows
            // the tip, otherwise it restarts itself, so it runs until it stalls or
            // StopCaluateTarget removes it.
            if (!_isArrivedStatus)
            {
                _lastMovePos = transform.position;
                yield return ILRuntime.Redstone.Coro.Wait(0.5f);

                //这段时间是否移动了
                float distance = Vector3.Distance(_lastMovePos, transform.position);
                if (Mathf.Abs(distance) <= 0.2f)
                {
                    _isArrivedStatus = false;
                    _isClickPlane = false;
                    ResetMoveParameter();
                    SetLookAtUs(delegate
                    {
                        _gameManage.UpInvokeTip();
                    });
                }
                else
                {
                    StopCaluateTarget();
                    _calculateTarget = ChineseCharacterUtility.StartCor(RefSObject, IntervalCalculateTarget());
                }
            }
        }

        /// <summary>
        /// 碰撞器回调
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerStayEvent(Collider other)
        {
            // Trigger stay fires every physics step; the _isDigHole guard and disabling the hole's
            // collider below keep each hole to one dig.
            if (other.name.Contains("HoleCollider") && !_isDigHole)
            {
                _isArrivedStatus = false;
                _isClickPlane = false;
                _isClickDog = false;
                _isDigHole = true;
                StopCaluateTarget();
                // Remote input is switched off for the dig; the IsShowSandHole callback switches
                // it back on.
                TVButtonListenSwitch(false);
                _gameManage.ReMoveNoFindHole(other.transform.parent);
                _gameManage.HideTipArrowEF();
                _gameManage.CancelTipHole();
                StopLoopAudioEffect("z_0x89d2.seg/audio/sound/sfxcgxzjiao10203.ogg");

                if (_gameManage.isGuideOver)
                {
                    IsShowLightEF(false);
                }
                // Turning off this hole's collider stops it from triggering again after _isDigHole
                // is cleared.
                other.GetComponent<Collider>().enabled = false;

                ResetMoveParameter();
                SetBoolAnim("Walk");
                transform.DOKill();
                // Uses the hole parent's children by index: it walks to child 1 in 0.5 s, digs,
                // and 1.5 s later walks to child 2, so every hole prefab needs at least three
                // children in that order.
                _doPath.DoChangeToTarget(other.transform.parent.GetChild(1), 0.5f, delegate
                {
                    SetBoolAnim("Dig");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        SetBoolAnim("Walk");
                        _doPath.DoChangeToTarget(other.transform.parent.GetChild(2), 0.5f, delegate
                        {
                            SetBoolAnim("Idle");
                        });
                    }, 1.5f);
                    _gameManage.IsShowSandHole(other.transform.parent, delegate
                    {
                        // Runs when the manager finishes showing the hole, and clears both
                        // blocking flags so input and the glow search resume.
                        _isDigHole = false;
                        _isFindHole = false;
                        TVButtonListenSwitch(true);
                        SetLight();
                        if (!_isFindHole)
                            _gameManage.FindTipMethod();
                    });
                });

            }
        }

        /// <summary>
        /// Vector3.Angle is unsigned, so the sign comes from the dot product with transform.right;
        /// each call moves a fraction of dt × 10 of the way, for example 16% of the angle at dt
        /// 0.016.
        /// </summary>
        private void DogRotation(Vector3 target)
        {
            Vector3 dir = target - this.transform.position;
            float value = Vector3.Angle(dir, transform.forward);
            dir = dir.normalized;
            if (Vector3.Dot(dir, transform.right) > 0)
            {
                Quaternion quat = Quaternion.Euler(0f, value, 0f) * this.transform.rotation;
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, quat, Time.deltaTime * 10);
            }
            else
            {
                Quaternion quat = Quaternion.Euler(0f, -value, 0f) * this.transform.rotation;
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, quat, Time.deltaTime * 10);
            }
        }


        #endregion

        /// <summary>
        /// 朝向目标点后执行回调
        /// </summary>
        /// <param name="target"></param>
        /// <param name="callback"></param>
        private void DoLookAtTarget(Vector3 target, TweenCallback callback = null)
        {
            // Turn time is 0.006 s per degree, so 90° takes 0.54 s; the final LookAt puts the
            // facing exactly on the target once the tween ends.
            float angle = Vector3.Angle(target - this.transform.position, this.transform.forward);
            this.transform.DOLookAt(target, 0.006f * angle).SetLink(transform.gameObject).OnComplete(delegate
            {
                this.transform.LookAt(target);
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 重置移动的参数
        /// </summary>
        private void ResetMoveParameter()
        {
            // Stopping, clearing the path and then un-stopping leaves the agent idle but ready to
            // accept the next SetDestination or Move.
            _agent.isStopped = true;
            _agent.ResetPath();
            _agent.isStopped = false;
        }


        /// <summary>
        /// 发光提示
        /// </summary>
        private void SetLight()
        {
            // With no money positions left there is nothing to light, so the current glow state is
            // kept.
            if (_gameManage.currentMoneyPos.Count == 0)
            {
                return;
            }
            int idx = 0;
            // JudgeDogPos returns a distance and writes the index of the matching position into
            // idx.
            var distance = _gameManage.JudgeDogPos(ref idx);
            if (distance >= lightDis)
            {
                IsShowLightEF(false);
            }
            else
            {
                IsShowLightEF(true);
                Transform t = _gameManage.currentMoneyPos[idx];
                // Within range, this hands control to SetToTarget, which sets _isFindHole and so
                // blocks all input until the dig sequence clears it.
                SetToTarget(t);
            }
        }

        /// <summary>
        /// Cancels every input mode, faces the target and then navigates to it; the agent's arrival
        /// in the hole trigger starts OnTriggerStayEvent.
        /// </summary>
        public void SetToTarget(Transform target)
        {
            ResetMoveParameter();
            _isFindHole = true;
            _isClickPlane = false;
            _isClickDog = false;
            float angle = Vector3.Angle(transform.forward, target.forward);
            float angle2 = Vector3.Angle(transform.forward, transform.position - target.position);
            // Turn time scales with angle2: an angle of 180° gives 180 / 360 × 0.5 = 0.25 s.
            float speed = angle2 / 360 * 0.5f;
            this.transform.DOKill();
            this.transform.DOLookAt(target.position, speed).SetLink(transform.gameObject).OnComplete(delegate
            {
                _agent.SetDestination(target.position);
            });
        }
        #region 独角兽变形相关
        /// <summary>
        /// 发光提示
        /// </summary>
        public void IsShowLightEF(bool isShow)
        {
            // The looping sound is registered by key, so repeated calls from SetLight do not stack
            // it, while the visual holder hides itself after 1 s even though the sound goes on
            // until a false call.
            if (isShow)
            {
                PlayLoopAudioEffect("z_0x89d2.seg/audio/sound/sfxcgxzjiao10203.ogg");
                App.Main.EffectManager.ShowHolders(LightEF.name, LightEF);
                ChineseCharacterUtility.Invoke(RefSObject, 1f, delegate
                {
                    App.Main.EffectManager.HideHolders(LightEF.name, LightEF);
                });
            }
            else
            {
                StopLoopAudioEffect("z_0x89d2.seg/audio/sound/sfxcgxzjiao10203.ogg");
                App.Main.EffectManager.HideHolders(LightEF.name, LightEF);
            }
        }
        #endregion

        #region 玩家操作()
        /// <summary>
        /// 移动到起始位置
        /// </summary>
        public void MoveToEndPos()
        {
            // Only sets the destination; completion is found by OnUpdateMethod's distance check
            // against _originPos.
            _isGameOver = true;
            SetBoolAnim("Walk");
            _agent.SetDestination(_originPos);
        }

        /// <summary>
        /// Clears the five state bools this class uses; "Change" is not cleared here.
        /// </summary>
        public void ResetAnim()
        {
            _anim.SetBool("Dig", false);
            _anim.SetBool("Happy", false);
            _anim.SetBool("Walk", false);
            _anim.SetBool("Idle", false);
            _anim.SetBool("Speak", false);
        }

        /// <summary>
        /// Makes animation states exclusive by clearing all before setting one, and keeps _isWalk
        /// matching whether "Walk" is the active one.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName, true);
            if (animName == "Walk")
            {
                if (!_isWalk)
                {
                    _isWalk = true;
                }
            }
            else
            {
                _isWalk = false;
            }
        }
        #endregion

        /// <summary>
        /// Timeline: the happy voice plays, then after its length the change animation and effect
        /// start, with the second voice 0.1 s later; 1.6 s after that the models swap and 3.8 s
        /// later the large one hides. For example, a 2 s voice returns 7.4.
        /// </summary>
        public float GameOverMethod()
        {
            TVButtonListenSwitch(false);
            SetBoolAnim("Happy");
            var happyData = Voice.Play("z_0x89d2.seg/audio/voice/vxzjiao002.ogg");
            var happyTime = happyData.Length;
            ChineseCharacterUtility.Invoke(RefSObject, delegate
            {
                ChineseCharacterUtility.Invoke(RefSObject, delegate
                {
                    Voice.Play("z_0x89d2.seg/audio/voice/vxzjiao003.ogg");
                }, 0.1f);

                SetBoolAnim("Change");
                IsShowChangeUnicornEF(true);
                ChineseCharacterUtility.Invoke(RefSObject, delegate
                {
                    // Hides the small model on child 0 and shows child 1, the model whose shadow
                    // the coroutine then pins.
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(true);
                    _bigUnicornVec = BigUnicornShadow.transform.eulerAngles;
                    ChineseCharacterUtility.StartCor(RefSObject, SetBigUnicornShadow());

                    //进化特效
                    Facade.SendNotification("characterlearningcmds_show_finish_effect");

                    ChineseCharacterUtility.Invoke(RefSObject, delegate
                    {
                        transform.GetChild(1).gameObject.SetActive(false);
                        ShowDisappearEF();
                    }, 3.8f);
                }, 1.6f);

            }, happyTime);

            //开心语音时间+进化时间+消失时间
            return happyTime + 1.6f + 3.8f;
        }

       
        /// <summary>
        /// 消失的特效
        /// </summary>
        public void ShowDisappearEF()
        {
            // Hides child 0 again, which is already hidden when reached from GameOverMethod.
            transform.GetChild(0).gameObject.SetActive(false);
            ChineseCharacterUtility.Invoke(RefSObject, delegate
            {
            }, 0.5f);
        }


        /// <summary>
        /// Returns quietly when InitFinder did not find the effect object.
        /// </summary>
        public void IsShowChangeUnicornEF(bool isShow = true)
        {
            if (!ChangeUnicornEF)
            {
                return;
            }

            if (isShow)
            {
                // Reparenting to this transform's parent means the effect no longer follows this
                // object's own transform.
                ChangeUnicornEF.transform.SetParent(transform.parent);
                Sound.Play("z_0x89d2.seg/audio/sound/sfxcgxzjiao10205.ogg");
                App.Main.EffectManager.ShowHolders(ChangeUnicornEF.name, ChangeUnicornEF);
            }
            else
            {
                App.Main.EffectManager.HideHolders(ChangeUnicornEF.name, ChangeUnicornEF);
            }
        }
        /// <summary>
        /// Each frame holds the shadow's world y rotation at -90 while keeping the x and z captured
        /// in GameOverMethod, and stops once the shadow leaves the active hierarchy.
        /// </summary>
        private System.Collections.IEnumerator SetBigUnicornShadow()
        {
            while (BigUnicornShadow.gameObject.activeInHierarchy)
            {
                BigUnicornShadow.transform.eulerAngles = new Vector3(_bigUnicornVec.x, -90, _bigUnicornVec.z);
                yield return 0;
            }
        }

        /// <summary>
        /// Stops every looping sound still held in the dictionary after base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject) return;
            StopAllLoopAudioEffect();
        }

        /// <summary>
        /// Removes the polling coroutine and clears the id, so calling it twice or with nothing
        /// running is harmless.
        /// </summary>
        private void StopCaluateTarget()
        {
            if (null == _calculateTarget) return;
            ChineseCharacterUtility.RemoveCor(_calculateTarget);
            _calculateTarget = null;
        }

        /// <summary>
        /// All lookups are relative to this transform; CollectPos, LightEF, BigUnicornShadow and
        /// PlayerTrigger are read later without null checks.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CollectPos = BaseView.FindObject("汉字新字教学@小独角兽_NOani_0/28课-独角兽幼年_1/28课-独角兽幼年_2/pelvis/Tail1/28课-独角兽幼年_3/CollectPos", transform).transform;
            ChangeUnicornEF = BaseView.FindObject("进化效果", transform);
            BigUnicornShadow = BaseView.FindObject("汉字新字教学@大独角兽_NOani_0/pelvis/Spine1/影子", transform).transform;
            LightEF = BaseView.FindObject("汉字新字教学@小独角兽_NOani_0/28课-独角兽幼年_1/28课-独角兽幼年_2/pelvis/head/发光提示效果", transform);
            showPos = new Transform[]
            {
                BaseView.FindObject("角ShowPos1", transform).transform,
                BaseView.FindObject("角ShowPos2", transform).transform
            };
            PlayerTrigger = BaseView.FindObject("汉字新字教学@小独角兽_NOani_0", transform);
        }

        /// <summary>
        /// Must be called before dragging starts, because OnDrag reads QuadTF.name on every hit.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            QuadTF = BaseView.FindObject("PageItems/底座/PlaneNav/Quad", outParent).transform;
        }

        #region PrivateMethod

        /// <summary>
        /// A second call with the same key does nothing while the first playback is held, so at
        /// most one instance of each sound plays.
        /// </summary>
        public void PlayLoopAudioEffect(string key, bool isLoop = true)
        {
            if (_loopAudioInfoDict.ContainsKey(key)) return;
            _loopAudioInfoDict.Add(key, Audio.Sound.Play(key, isLoop));
        }

        /// <summary>
        /// Stopping an unknown key is ignored; a stopped key is removed so it can be played again.
        /// </summary>
        public void StopLoopAudioEffect(string key)
        {
            if (!_loopAudioInfoDict.ContainsKey(key)) return;
            _loopAudioInfoDict[key].Stop(false, true);
            _loopAudioInfoDict.Remove(key);
        }

        /// <summary>
        /// Clearing after the loop releases every handle at once; the dictionary is not modified
        /// while it is being enumerated.
        /// </summary>
        public void StopAllLoopAudioEffect()
        {
            foreach (var audioInfo in _loopAudioInfoDict)
            {
                audioInfo.Value.Stop(false, true);
            }

            _loopAudioInfoDict.Clear();
        }
        #endregion

        #region TV

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        /// <summary>
        /// Scale passed to GetMoveDirection3D when reading the remote direction.
        /// </summary>
        private float _mul = 0.1f;
        /// <summary>
        /// Reused output of NavMesh.SamplePosition in OnTVMove.
        /// </summary>
        private NavMeshHit _navMeshHit;

        /// <summary>
        /// Shows the player input window and hooks press and release of the move button only on TV.
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;

                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }

        /// <summary>
        /// The direction is read once at press; the hold callback re-targets from the current
        /// position with that same offset, so the direction holds until the button is pressed
        /// again.
        /// </summary>
        private void OnPressTVButton()
        {
            if (!isStartGame || _isGameOver) return;
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(_mul);
            _gameManage.DownCancelTip();
            this.transform.DOKill();
            SetBoolAnim("Walk");
            SetLight();
            DogRotation(transform.position + pos);

            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(transform.position + pos);
            });
        }
        private void OnReleaseTVButton()
        {
            StopWalk();
        }

        /// <summary>
        /// Setting the destination to the current position halts the agent; the enabled check skips
        /// that before SetStartDrag or after the game-over branch.
        /// </summary>
        private void StopWalk()
        {
            if (gameObject != null && gameObject.activeSelf)
            {
                if (_agent.enabled)
                {
                    _agent.SetDestination(transform.position);
                }

                SetLookAtUs(delegate
                {
                    _gameManage.UpInvokeTip();
                });
            }
        }

        /// <summary>
        /// Looks for the nearest mesh point within 0.5 of the target and, if found, pushes the
        /// target 0.5 further along the direction from the character to that point; with no hit the
        /// raw target is used.
        /// </summary>
        private void OnTVMove(Vector3 targetPos)
        {
            if(NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, -1))
            {
                targetPos += (_navMeshHit.position - transform.position).normalized * 0.5f;
            }

            _agent.SetDestination(targetPos);
        }

        /// <summary>
        /// Broadcasts the listen switch and, when disabling, also stops any walk in progress.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }

        /// <summary>
        /// Only the disable case has an effect; enabling waits for the next button press.
        /// </summary>
        private void OnEnableAction(bool enable)
        {
            if (!enable)
            {
                StopWalk();
            }
        }
        #endregion
    }

    /// <summary>
    /// Base widget that turns per-frame mouse or first-touch input into OnDown, OnDrag and OnUp,
    /// and calls OnUpdate on every frame its gate allows.
    /// </summary>
    public class MonoUpdateGesture : BaseWidgetWithSObject
    {
        protected JiaoCornerManager _gameManage;
        protected Camera _mainCam;
        protected MonoUpdateGesture(Transform transform) : base(transform) { }

        public virtual void OnInit(JiaoCornerManager gameManage, Camera mainCam)
        {
            this._gameManage = gameManage;
            this._mainCam = mainCam;
            // Subscribes the per-frame callback; OnDispose removes it if the game object still
            // exists.
            gameObject.HandleUpdateEvent(Update);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null != gameObject)
            {
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        /// <summary>
        /// Set only by a press not over UI, so drag and release are ignored for presses that began
        /// on UI.
        /// </summary>
        protected bool _isDown;
        private void Update()
        {
            OnUpdateMethod();
        }
        protected virtual void OnUpdateMethod()
        {
            if (IsCanGestureUpdate())
            {
                // A mouse press or the first touch beginning counts; only touch index 0 is
                // checked.
                if ((Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)))
                {
                    // Returning here also skips OnUpdate for that frame.
                    if (ChineseCharacterUtility.IsPointerOverUIObject()) return;
                    _isDown = true;
                    OnDown();
                }
                else if (_isDown && (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)))
                {
                    OnDrag();
                }
                else if (_isDown && (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)))
                {
                    OnUp();
                    _isDown = false;
                }

                // Runs on every frame the gate allows, with or without input, which is why tap
                // navigation is advanced from here.
                OnUpdate();
            }
        }

        protected virtual bool IsCanGestureUpdate()
        {
            return true;
        }

        protected virtual void OnUpdate() { }

        protected virtual void VirOnEnable() { }
        protected virtual void VirOnDisable() { }

        protected virtual void OnDown() { }

        protected virtual void OnDrag() { }

        protected virtual void OnUp() { }
    }

    /// <summary>
    /// 转页面的信息
    /// </summary>
    public class PageItemInfo_0x89d2
    {
        /// <summary>
        /// 所有页面信息的数据
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// Fills the table on construction; calling SetPageItemInfo again would throw, since
        /// Dictionary.Add rejects the existing keys.
        /// </summary>
        public PageItemInfo_0x89d2()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置页面信息，左右面
        /// </summary>
        public void SetPageItemInfo()
        {
            // Five entries keyed 0 to 4, all scale-shown with a 0.2 s disappear time; sides
            // alternate 右面 and 左面 for keys 0 to 3, and key 4 is 中间.
            PageItemInfo item = null;
            item = new PageItemInfo();
            item.side = PageItemSide.右面;
            item.showType = PageItemShowType.缩放;
            item.disappearDuration = 0.2f;
            pageItemInfoDic.Add(0, item);

            item = new PageItemInfo();
            item.side = PageItemSide.左面;
            item.showType = PageItemShowType.缩放;
            item.disappearDuration = 0.2f;
            pageItemInfoDic.Add(1, item);

            item = new PageItemInfo();
            item.side = PageItemSide.右面;
            item.showType = PageItemShowType.缩放;
            item.disappearDuration = 0.2f;
            pageItemInfoDic.Add(2, item);

            item = new PageItemInfo();
            item.side = PageItemSide.左面;
            item.showType = PageItemShowType.缩放;
            item.disappearDuration = 0.2f;
            pageItemInfoDic.Add(3, item);

            item = new PageItemInfo();
            item.side = PageItemSide.中间;
            item.showType = PageItemShowType.缩放;
            item.disappearDuration = 0.2f;
            pageItemInfoDic.Add(4, item);
        }
    }
}
