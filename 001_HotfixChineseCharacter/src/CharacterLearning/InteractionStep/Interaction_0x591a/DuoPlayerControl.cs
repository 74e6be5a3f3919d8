/*
 * Drives the player character in a star-collecting mini-game. The character is moved by dragging
 * on the floor quad with mouse or touch, or by TV controller buttons, and each step goes through
 * NavMeshAgent.Move. It collects stars on trigger enter, reacts to hurt and plays the end-of-game
 * show. Calls must come in order: FindOutside and InitList, then Start (registered by InitList),
 * then InitPlay, then StartInitDrag, which turns input on. The flags isGamePlaying, isHitHurt and
 * isGetStar, together with the manager's isGameOver, gate all input through IsCanGestureUpdate.
 * SetBoolAnim keeps one animator bool on and owns the looping run sound.
 */
using System;
using XPI;
using DG.Tweening;
using static XPI.Aud;
using App.Main;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using ILRuntime.Redstone;

using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a;
using TMPro;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    /// <summary>
    /// Player controller built on the gesture base, which calls OnDown, OnDrag and OnUp only while
    /// IsCanGestureUpdate returns true.
    /// </summary>
    public class DuoPlayerControl : MonoUpdateGesture
    {
        //角色变化位置
        public Transform OriPos { get; private set; }
        /// <summary>
        /// Floor quad; OnDrag accepts a raycast hit only when the collider's name equals this
        /// object's name.
        /// </summary>
        public Transform QuadTF { get; private set; }
        //动画组件
        private Animator _anim;
        //导航
        private NavMeshAgent _agent;
        //玩家移动速度
        private float _moveSpeed = 2.5f;
        //更改角色的方向
        private bool _isLookAtUs = true;
        //是否是游戏中
        public bool isGamePlaying = false;
        //是否引导已结束
        public bool isGuideOver = false;
        //是否在受伤中
        public bool isHitHurt = false;
        //是否在无敌中
        public bool isInvincible = false;
        //是否获取了星星
        public bool isGetStar = false;

        //保存的星星
        public List<DuoStarItem> followStar = new List<DuoStarItem>();
        //游戏管理
        private DuoGameManager _gameManager;

        //首次星星组件
        public DuoStartComponent firstStarComponent;
        //无敌时间
        public float invincibleTime = 3.0f;

        /// <summary>
        /// Handle of the looping run sound that SetBoolAnim starts for "Walk"; it is disposed
        /// whenever any other animation is set.
        /// </summary>
        private IAudioPlaybackInfo _info;
        //点击角色
        private bool _isClickPlayer = false;
        //角色是否已向前行走
        private bool _isWalk = false;
        //射线
        private Camera _mainCam;
        /// <summary>
        /// Spot the character jumps to in SetGameOverShow.
        /// </summary>
        public Transform LastShowPos { get; private set; }
        public GameObject DragonShadow { get; private set; }
        public GameObject VertioEF { get; private set; }
        public GameObject StrongEF { get; private set; }
        public GameObject HappyEF { get; private set; }

        /// <summary>
        /// Six end-show star slots filled by InitList; SetGameOverShow indexes them by position in
        /// followStar.
        /// </summary>
        public Transform[] lastStarPosArray;

        /// <summary>
        /// Handle for the star-pickup delay chain and the game-over hide delay; OnDispose cancels
        /// it.
        /// </summary>
        private ITimeHandler _invoke;
        /// <summary>
        /// Handle for the two-step hurt delay chain.
        /// </summary>
        private ITimeHandler _invoke1;

        /// <summary>
        /// Set in InitList; turns on controller input and turns off the touch drag hint and the
        /// hint voice.
        /// </summary>
        private bool _isTV = false;

        protected DuoPlayerControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Shadow object under this character; it is hidden when the character disappears and
            // in the end show.
            DragonShadow = FindObject("辰龙_NOani_0/影子 (3)", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // Paths are relative to outParent; OriPos is needed by InitPlay, QuadTF by OnDrag,
            // LastShowPos by SetGameOverShow.
            OriPos = FindObject("多_小游戏/OriPosParent/PlayerOriPos", outParent).transform;
            QuadTF = FindObject("PageItems/底座/PlaneNav/Quad", outParent).transform;
            LastShowPos = FindObject("多_小游戏/NpcPathParent/pos6", outParent).transform;
        }

        //列表初始化
        public void InitList(Interaction_0x591a_Widget widget, DuoGameManager manager)
        {
            //列表赋值
            lastStarPosArray = new Transform[6];
            // LastStarParent must have at least six children, or GetChild throws.
            Transform lastStarParentTransform = widget.LastStarParent.transform;
            for (int i = 0; i < 6; i++)
            {
                lastStarPosArray[i] = lastStarParentTransform.GetChild(i);
            }

            _gameManager = manager;
            //射线
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // Camera used for every screen-to-world raycast and for hint positions.
            _mainCam = sceneCameraProxy.mainCameraWidget.Self_Camera;

            // FollowLine child 1 is the first star slot, and it is anchored to the player's child
            // 1 so the chain follows the character.
            firstStarComponent = AddWidget<DuoStartComponent>(widget.FollowLine.transform.GetChild(1));
            firstStarComponent.index = 0;
            firstStarComponent.parentNode = widget.DragonPlayer.transform.GetChild(1);

            // Walks FollowLine from child 2 and links each star to the one before it.
            DuoStartComponent preStarComponent = firstStarComponent;
            //从第二个开始
            for (int i = 2; i < widget.FollowLine.transform.childCount; i++)
            {
                //星星
                DuoStartComponent starCom = AddWidget<DuoStartComponent>(widget.FollowLine.transform.GetChild(i));
                // Only children 2 to 6 are linked into the chain. Child 7 gets index 6 but no
                // parent, and child 6 gets no children link, so the chain stops at six slots.
                if (i < 7)
                {
                    preStarComponent.children = starCom;
                    starCom.parentNode = preStarComponent.transform;
                }
                starCom.index = i - 1;
                preStarComponent = null;
                preStarComponent = starCom;
            }
            // Model starts at scale zero; InitPlay scales it in.
            this.transform.GetChild(0).localScale = Vector3.zero;
            //点到角色开始移动
            gameObject.HandleStartEvent(Start);

            // Star pickup is handled by OnTriggerEnter.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);

            //手柄初始化
            _isTV = ChineseCharacterUtility.IsTV();
            // Sets up controller callbacks, on TV only.
            AddTVInput();
        }
        public void Start()
        {
            // Caches the agent and the model's Animator. The agent stays off until InitPlay, and
            // the 2.5 default speed is replaced by the agent's configured speed.
            _agent = transform.GetComponent<NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _agent.enabled = false;
            _moveSpeed = _agent.speed;
            // Collected stars start empty on every Start.
            followStar.Clear();
        }

        public void InitPlay()
        {
            // Agent is enabled but stopped while the character is placed at OriPos. It resumes
            // only after the 0.3 s scale-in tween completes.
            _agent.enabled = true;
            _agent.isStopped = true;
            this.transform.position = OriPos.position;
            //站立动作
            transform.GetChild(0).DOScale(Vector3.one, 0.3f).SetLink(this.transform.GetChild(0).gameObject).OnComplete(() =>
            {
                _agent.isStopped = false;
            });
        }


        /// <summary>
        /// Turns input on through isGamePlaying and starts the first hint loop, the star hint and
        /// controller listening.
        /// </summary>
        public void StartInitDrag()
        {
            //游戏中标志设置为true
            isGamePlaying = true;

            FirstNoOperateTip();
            //星星提示
            _gameManager.InvokeStarTip();

            //开启手柄监听
            TVButtonListenSwitch(true);
        }

        //玩家运动时不能进行其他操作
        protected override bool IsCanGestureUpdate()
        {
            // Input is blocked while hurt, while a star pickup is running, before play starts and
            // after game over.
            return isGamePlaying && !isHitHurt && !isGetStar && !_gameManager.isGameOver;
        }

        //转回朝向屏幕
        protected override void OnUpdate()
        {
            // Runs once after a release left the character turned. Setting the flag back first
            // stops the turn from restarting every frame. Turn time is angle × 0.005: y = 300
            // folds to 60, so the turn takes 0.3 s.
            if (!_isLookAtUs)
            {
                _isLookAtUs = true;
                float angleY = transform.localEulerAngles.y;
                if (angleY > 180)
                {
                    angleY = 360 - angleY;
                }
                SetBoolAnim("Walk");
                transform.DOLocalRotate(Vector3.zero, angleY * 0.005f).SetLink(gameObject).OnComplete(
                    () =>
                {
                    SetBoolAnim("Idle");
                });
            }
        }
        //向下拖动设置参数
        protected override void OnDown()
        {
            //射线判断是否点击了玩家
            RaycastHit[] hitArray = Physics.RaycastAll(_mainCam.ScreenPointToRay(Input.mousePosition));
            // Drag only starts if any hit collider shares this object's name.
            for (int i = 0; i < hitArray.Length; i++)
            {
                if (hitArray[i].collider.gameObject.name == transform.name)
                {
                    _isClickPlayer = true;
                    break;
                }
            }
            //点击了玩家才可移动
            if (_isClickPlayer)
            {
                // Resumes the agent, kills a pending face-screen turn and cancels the idle hints
                // so dragging takes over at once.
                _agent.isStopped = false;
                SetBoolAnim("Idle");
                transform.DOKill();
                _isLookAtUs = true;
                CancelNoOperateTip();
            }
        }

        //点击拖动
        protected override void OnDrag()
        {
            //如果点击了物体
            if (_isClickPlayer)
            {
                // Each frame during a drag, finds where the pointer ray meets the floor quad.
                RaycastHit[] hitArray = Physics.RaycastAll(_mainCam.ScreenPointToRay(Input.mousePosition));
                //射线可以碰到的地板对象，设置x、z坐标是玩家坐标可以前往的目的地，将玩家往此目的地方向前进
                for (int i = 0; i < hitArray.Length; i++)
                {
                    if (hitArray[i].collider.gameObject.name == QuadTF.name)
                    {
                        // Keeps the character's own height so it moves only on the horizontal
                        // plane.
                        Vector3 target = new Vector3(hitArray[i].point.x, transform.position.y, hitArray[i].point.z);

                        //注：0.5f为设定值，玩家距离点击点较近时人停止向点击点移动
                        if (Mathf.Abs(Vector3.Distance(transform.position, target)) > 0.5f)
                        {
                            //如果没有播放行走动画将播放行走动画
                            if (!_anim.GetCurrentAnimatorStateInfo(0).IsName("辰龙_多_移动_1空手") && !_isWalk)
                            {
                                SetBoolAnim("Walk");
                            }

                            PlayerRotation(target);
                            var v = target - transform.position;
                            //将向量置为单位向量
                            v = v.normalized;
                            // Each frame moves speed × deltaTime along the unit direction; at
                            // speed 2.5 and 60 fps that is about 0.042 units. The agent keeps the
                            // move on the NavMesh.
                            _agent.Move(_moveSpeed * Time.deltaTime * v);
                            // Keeps the star chain trailing the character after every step.
                            firstStarComponent.UpdatePosition();
                        }
                    }
                }
            }
        }

        //向上拖动设置参数
        protected override void OnUp()
        {
            //如果点击了物体
            if (_isClickPlayer == true)
            {
                // Ends the drag and returns the character to idle.
                _isClickPlayer = false;
                SetBoolAnim("Idle");
                // Any remaining yaw makes the next OnUpdate turn the character back to face the
                // screen.
                if (transform.eulerAngles.y != 0)
                {
                    _isLookAtUs = false;
                    _agent.isStopped = true;
                }

                //引导结束开启操作提示倒计时器
                if (isGuideOver)
                {
                    InvokeNoOperateTip();
                }
                //否则一直播放
                else
                {
                    FirstNoOperateTip();
                }
            }
        }

        /// <summary>
        /// Vector3.Angle is unsigned, from 0 to 180, so the dot product with transform.right picks
        /// the turn side. Lerp with deltaTime × 10 turns part of the way each call: at 60 fps t ≈
        /// 0.17, so a 90° gap closes about 15°.
        /// </summary>
        private void PlayerRotation(Vector3 target)
        {
            Vector3 directionOfTravel = target - transform.position;
            var angle = Vector3.Angle(directionOfTravel, transform.forward);

            directionOfTravel = directionOfTravel.normalized;
            if (Vector3.Dot(directionOfTravel, transform.right) > 0)
            {
                Quaternion Rot = Quaternion.Euler(0, angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, Rot, Time.deltaTime * 10f);
            }
            else
            {
                Quaternion Rot = Quaternion.Euler(0, -angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, Rot, Time.deltaTime * 10f);
            }
        }

        //触发器事件
        public void OnTriggerEnter(object obj)
        {
            // The event passes the collider as object.
            Collider other = (Collider)obj;
            // Pickups are ignored once the game is over.
            if (_gameManager.isGameOver)
            {
                return;
            }

            //星星碰撞体碰到
            if (other.name.Contains("星星"))
            {
                // Reads the name from its third character on as an index into duoStarItems; a name
                // with two leading characters followed by "3" gives index 3.
                int index = int.Parse(other.name.Substring(2));
                DuoStarItem star = _gameManager.duoStarItems[index];
                // A star that is already awake is ignored.
                if (star != null && !star.isAwake)
                {
                    // Pauses controller input and the star hint during the pickup sequence.
                    TVButtonListenSwitch(false);
                    _gameManager.CancleStarTip();

                    // The Contains check keeps a star from being listed twice.
                    if (!followStar.Contains(star))
                    {
                        followStar.Add(star);
                    }
                    //播放星星唤醒动画
                    star.StarAwake(transform.parent.GetChild(followStar.Count));

                    SetBoolAnim("GetStar");
                    Audio.Sound.Play("z_0x591a.seg/audio/sound/sfxcgxzduo08904.ogg", false);
                    ShowChineseEF();
                    // isGetStar blocks input until the 0.5 s callback below clears it.
                    isGetStar = true;

                    //引导尚未结束时
                    if (!isGuideOver)
                    {
                        isGuideOver = true;
                        _gameManager.OverFirstGuideTip();
                    }
                    // The manager may set isGameOver here; the delayed callback reads it.
                    _gameManager.JudgeSpawnOrGameOver(star.transform);

                    // After 0.5 s either play resumes or GameOverMethod runs. After 0.25 s more
                    // the character goes idle unless it is walking. _invoke is reused, so only the
                    // latest handle is kept for OnDispose.
                    _invoke = ChineseCharacterUtility.Invoke(RefSObject,() =>
                    {
                        //如果未结束则继续刷下一个
                        if (!_gameManager.isGameOver)
                        {
                            isGetStar = false;
                            //星星提示
                            _gameManager.InvokeStarTip();
                            TVButtonListenSwitch(true);
                        }
                        //游戏结束
                        else
                        {
                            TVButtonListenSwitch(false);
                            _gameManager.GameOverMethod();
                        }
                        _invoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            if (!_gameManager.isGameOver && !_isWalk)
                            {
                                SetBoolAnim("Idle");
                            }
                        }, 0.25f);

                    }, 0.5f);
                }
            }
        }

        //撞到火受伤
        public void HitHurt(float time)
        {
            // Input is blocked at once. The hurt animation starts after time + 0.3 s and input
            // returns 0.83 s later; with time 0.5 that is at 0.8 s and 1.63 s.
            isHitHurt = true;
            //标志位受伤状态，受伤动画结束后回复正常状态
            _invoke1 = ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                SetBoolAnim("HitHurt");
                _invoke1 = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    isHitHurt = false;
                    SetBoolAnim("Idle");
                }, 0.83f);
            }, time + 0.3f);
        }

        /// <summary>
        /// Disables the agent so the rotate tween alone controls the transform. OnUpdate keeps the
        /// stars trailing during the turn, and the stars and character then shrink out in 0.2 s
        /// before the callback.
        /// </summary>
        public void TurnToScreenDisappear(TweenCallback callback = null)
        {
            CancelNoOperateTip();
            _agent.enabled = false;
            //朝向屏幕的动画效果
            float angleY = transform.localEulerAngles.y;
            if (angleY > 180)
            {
                angleY = 360 - angleY;
            }
            SetBoolAnim("Walk");
            transform.DOLocalRotate(Vector3.zero, angleY * 0.005f).SetLink(gameObject).
                OnUpdate(() =>
                {
                    firstStarComponent.UpdatePosition();
                }).OnComplete(() =>
            {

                DragonShadow.SetActive(false);
                SetBoolAnim("Idle");
                for (int i = 0; i < followStar.Count; i++)
                {
                    followStar[i].ScaleToZero(0.2f);
                }
                transform.DOScale(Vector3.zero, 0.2f).SetLink(gameObject).OnComplete(() =>
                {
                    callback?.Invoke();
                });

            });

        }

        //游戏结束时表演效果，移动到结束点和结束的星星设定
        public void SetGameOverShow(float time = 0.2f, TweenCallback callback = null)
        {
            // Character and stars move to layer 13 for the end show; HideGameOverShow returns them
            // to layer 0.
            ChineseCharacterUtility.ChangeLayer(transform, 13);

            //动物后退到出场动画处
            transform.position = LastShowPos.position;

            // Star scale becomes (1.4, 1.4, -1.4), so each star is flipped along its local z as it
            // grows.
            var scaleIndex = Vector3.one * 1.4f;
            scaleIndex.z = -1.4f;

            //设置星星位置并放大
            for (int i = 0; i < this.followStar.Count; i++)
            {
                ChineseCharacterUtility.ChangeLayer(followStar[i].transform, 13);
                // The nth collected star goes to the nth end slot.
                followStar[i].transform.position = lastStarPosArray[i].position;
                followStar[i].transform.eulerAngles = lastStarPosArray[i].eulerAngles;
                followStar[i].transform.DOKill();
                followStar[i].transform.DOScale(scaleIndex, time).SetLink(followStar[i].gameObject);
                
            }
            //伸展动作
            Audio.Sound.Play("z_0x591a.seg/audio/sound/sfxcgxzduo08903.ogg", false);

            // Kills earlier tweens before tilting -40° on x and growing to 1.25; the callback
            // fires when the scale tween ends.
            transform.DOKill();
            transform.DOLocalRotate(new Vector3(-40,0,0), time).SetLink(gameObject);
            transform.DOScale(Vector3.one * 1.25f, time).SetLink(gameObject).OnComplete(()=> {
                callback?.Invoke();
            });

        }

        public void PlayHappyFinalEf()
        {
            // Plays the Happy animation and sends the show_finish_effect notification.
            SetBoolAnim("Happy");
            //显示结束特效
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
        }

        //游戏结束时表演效果，星星隐藏，图层等变回原样
        public void HideGameOverShow(float time = 0.8f, TweenCallback callback = null)
        {
            // After the time delay, stars and model shrink in 0.2 s. Layers are reset only when
            // the model tween completes, and then the callback runs.
            DragonShadow.SetActive(false);
            SetBoolAnim("EndIdle");
            _invoke = ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                for (int i = 0; i < this.followStar.Count; i++)
                {
                    followStar[i].transform.DOScale(Vector3.zero, 0.2f).SetLink(followStar[i].gameObject);
                }
                // Scales the model child, not the root, and links the tween to the root object.
                transform.GetChild(0).DOScale(Vector3.zero, 0.2f).SetLink(transform.gameObject).OnComplete(() =>
                {
                    ChineseCharacterUtility.ChangeLayer(transform, 0);
                    for (int i = 0; i < this.followStar.Count; i++)
                    {
                        ChineseCharacterUtility.ChangeLayer(followStar[i].transform, 0);
                    }
                    callback?.Invoke();
                });
            }, time);
        }

        public void ResetAnim()
        {
            // Clears all six animator bools so that only the one SetBoolAnim sets next is true.
            _anim.SetBool("Walk", false);
            _anim.SetBool("Idle", false);
            _anim.SetBool("EndIdle", false);
            _anim.SetBool("GetStar", false);
            _anim.SetBool("HitHurt", false);
            _anim.SetBool("Happy", false);
        }

        /// <summary>
        /// Resets _isWalk and any previous run sound on every call. "Walk" starts a new looping run
        /// sound, so at most one plays at a time.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            _isWalk = false;
            if (animName == "Walk")
            {
                _isWalk = true;
                _info?.Dispose();
                //播放跑步音效
                _info = Audio.Sound.Play("z_0x591a.seg/audio/sound/sfxcgxzduo08901.ogg", true);
            }
            else
            {
                _info?.Dispose();
            }

            ResetAnim();
            _anim.SetBool(animName, true);
        }

        private void ShowChineseEF()
        {
            // Sends the play_character_pronunciation notification, run on each star pickup.
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        #region  操作提示功能

        //刚进入播放提示定时器
        public void FirstNoOperateTip()
        {
            // Shows the drag hint at once and plays the hint voice right away and then every 5 s.
            _noInvoke = ChineseCharacterUtility.Invoke(RefSObject,NoOperateTip, 0f);
            _firstInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayFirstTipSound, 0f, 5f);
        }

        //操作提示定时器
        public void InvokeNoOperateTip()
        {
            // Clears any running hints first, then waits 5 s before the drag hint and the
            // repeating voice.
            CancelNoOperateTip();
            _noInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, 5f);
            _invokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, 5f, 5f);
        }

        //取消操作提示倒计时
        public void CancelNoOperateTip()
        {
            // Stops all three timers, hides the guide and disposes the hint voice if it is
            // playing.
            ChineseCharacterUtility.CancelInvoke(_noInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_firstInvokes);
            ChineseCharacterUtility.CancelInvokeRepeating(_invokes);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            Audio.Voice.GetInfo("z_0x591a.seg/audio/voice/vxzduo002.ogg")?.Dispose();
        }

        /// <summary>
        /// Timer handles created by FirstNoOperateTip and InvokeNoOperateTip and cancelled
        /// together.
        /// </summary>
        List<ITimeHandler> _firstInvokes;
        List<ITimeHandler> _invokes;
        ITimeHandler _noInvoke;
        //引导提示效果
        private void NoOperateTip()
        {
            //电视端无需进行此操作
            if (_isTV)
                return;
            // With no current star there is no target to point the drag hint at.
            if (_gameManager.curStar == null)
                return;
            GestureTip(this.transform, _gameManager.curStar.transform);
        }

        private void GestureTip(Transform startTF, Transform endTF)
        {
            if (_gameManager.isGameOver)
            {
                return;
            }
            //设置起始和结束的世界坐标
            Vector3 start = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(startTF.position));
            Vector3 end = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(endTF.position));

            //根据距离判定运动速度
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, end, true, Vector2.Distance(start, end) / 250f);
        }

        /// <summary>
        /// Repeating voice hint for the 5 s timer; skipped on TV or after game over.
        /// </summary>
        private void PlayTipSound()
        {
            if (_isTV)
            {
                return;
            }
            if (_gameManager.isGameOver)
            {
                return;
            }
            //播放声音
            Audio.Voice.Play("z_0x591a.seg/audio/voice/vxzduo002.ogg", false);
        }

        /// <summary>
        /// Same checks and voice as PlayTipSound, used by the first-hint timer.
        /// </summary>
        private void PlayFirstTipSound()
        {
            if (_isTV)
            {
                return;
            }
            if (_gameManager.isGameOver)
            {
                return;
            }
            //播放声音
            Audio.Voice.Play("z_0x591a.seg/audio/voice/vxzduo002.ogg", false);
        }
        #endregion

        /// <summary>
        /// Stops the run sound when the object is disabled during a walk.
        /// </summary>
        protected override void VirOnDisable()
        {
            if (_isWalk)
            {
                _info?.Dispose();
            }
        }
        /// <summary>
        /// Releases the run sound and every timer, and detaches the controller callbacks so the
        /// widget no longer calls into this object.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _info?.Dispose();
            if (_invoke != null)
                ChineseCharacterUtility.CancelInvoke(_invoke);
            if (_invoke1 != null)
                ChineseCharacterUtility.CancelInvoke(_invoke1);
            ChineseCharacterUtility.CancelInvoke(_noInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_firstInvokes);
            ChineseCharacterUtility.CancelInvokeRepeating(_invokes);
            if (_playerInputWidget != null)
            {
                _playerInputWidget.SetMoveButtonCallBack(null, null);
                _playerInputWidget.SetHoldMoveButtonCallBack(null);
            }
        }
        #region 手柄操作
        /// <summary>
        /// On TV, shows the input window and registers the press and release handlers.
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        private UnityEngine.AI.NavMeshHit _navMeshHit;
        /// <summary>
        /// Reads the stick direction once at press. The hold callback adds it to the current
        /// position on each call, so the target stays a fixed offset ahead while the button is
        /// held.
        /// </summary>
        private void OnPressTVButton()
        {
            if (!IsCanGestureUpdate())
            {
                return;
            }
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(0.1f);

            CancelNoOperateTip();
            SetBoolAnim("Walk");
            transform.DOKill();

            PlayerRotation(transform.position + pos);

            _playerInputWidget.SetHoldMoveButtonCallBack(() => { OnTVMove(transform.position + pos);
            });
        }

        private void OnReleaseTVButton()
        {
            if (!IsCanGestureUpdate())
            {
                return;
            }
            // Release brings the character to idle and restarts the hint timers the same way OnUp
            // does.
            StopWalk();
        }

        private void StopWalk()
        {
            // An inactive object is left as it is.
            if (gameObject.activeInHierarchy)
            {
                if (_agent.enabled)
                {
                    _agent.isStopped = true;
                }
                if (isGamePlaying)
                {
                    SetBoolAnim("Idle");
                    if (transform.eulerAngles.y != 0)
                    {
                        _isLookAtUs = false;
                        _agent.isStopped = true;
                    }

                    //引导结束开启操作提示倒计时器
                    if (isGuideOver)
                    {
                        InvokeNoOperateTip();
                    }
                    //否则一直播放
                    else
                    {
                        FirstNoOperateTip();
                    }
                }
            }
        }

        /// <summary>
        /// If a NavMesh point lies within 0.5 of the target, the target is pushed 0.5 further along
        /// the direction toward that point. The step is a fixed speed × 0.02 per call, not
        /// deltaTime: 0.05 units at speed 2.5.
        /// </summary>
        private void OnTVMove(Vector3 targetPos)
        {
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, -1))
            {
                targetPos += (_navMeshHit.position - transform.position).normalized * 0.5f;
            }
            Vector3 v = targetPos - transform.position;
            v = v.normalized;
            _agent.Move(_moveSpeed * 0.02f * v);
            PlayerRotation(targetPos);
            firstStarComponent.UpdatePosition();
        }
        /// <summary>
        /// Stops the agent when input is switched off so the character does not keep moving.
        /// </summary>
        private void OnEnableAction(bool enable)
        {
            if (!enable && _agent.enabled)
            {
                _agent.isStopped = true;
            }
        }

        /// <summary>
        /// Only on TV: toggles button listening through a notification and stops the agent on
        /// disable.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }

        #endregion
    }
}
