/*
 * Runs a timed jump game: a sprite jumps on each tap, and every carrot it hits is hidden, marked
 * with an effect and turned into a wheat piece that flies into the basket. FindOutside, InitThings
 * and Init must run in that order before StartInteraction, because InitThings reads Basket and the
 * jump relies on the sprite and effects set up in Init. Each round plays one carrot controller,
 * and _currentRound selects the active one while PlayBgmAndChangeSpeed alternates its speed in
 * time with the looping music. When all of a round's carrots are hidden, the next round starts.
 * After the last round, StopJump restores the camera and music and calls the finish callback.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    /// <summary>
    /// 跳跃拿种子互动的控制类
    /// </summary>
    public class JumpToGetSeedControl : BaseWidgetWithSObject
    {
        #region Variables

        /// <summary>
        /// 胡萝卜移动的控制类数组
        /// </summary>
        public CarrotMoveControlBase[] carrotControlList;

        /// <summary>
        /// 胡萝卜交接时间点(分别以背景音乐为基准)
        /// </summary>
        public float[] changeTimePointList;

        /// <summary>
        /// 两个不同的胡萝卜移动速度
        /// </summary>
        public Vector2[] carrotDurations;

        /// <summary>
        /// 背景音名称
        /// </summary>
        public List<string> bgmNames;

        /// <summary>
        /// 相机点
        /// </summary>
        public Transform CameraPoint { get; private set; }

        /// <summary>
        /// 提示点
        /// </summary>
        public Transform GuidePoint { get; private set; }

        /// <summary>
        /// 篮子
        /// </summary>
        public Transform Basket { get; private set; }

        /// <summary>
        /// 种子
        /// </summary>
        public Transform[] wheatEndPoints;

        /// <summary>
        /// 掉落特效
        /// </summary>
        public ParticleSystem DropEffect { get; private set; }

        /// <summary>
        /// 当前放置种子的索引
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// 上次播放消失特效的对象
        /// </summary>
        private GameObject _lastCarrotDisapearEffectObj;

        /// <summary>
        /// 当前使用特效的索引
        /// </summary>
        private int _currentUseEffectIndex;

        /// <summary>
        /// 跳跃点击特效
        /// </summary>
        public GameObject[] effects;

        /// <summary>
        /// 木之变为禾的公猪控制类
        /// </summary>
        private MuChangeToHeSprite _sprite;

        /// <summary>
        /// 进入跳一跳互动前相机的定位点
        /// </summary>
        private Transform _oriCameraPoint;

        /// <summary>
        /// 当前是第几轮
        /// </summary>
        private int _currentRound;


        /// <summary>
        /// Invoked by FinishJump at the end of StopJump, after the camera has moved back.
        /// </summary>
        private System.Action _finishCallback;

        /// <summary>
        /// 是否需要引导(第一次才需要引导)
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// 当前轮麦穗
        /// </summary>
        private Transform _currentWheat;

        /// <summary>
        /// 记录可以跳一跳
        /// </summary>
        private bool _isCanJump;

        /// <summary>
        /// 篮子的初始的scaleX的大小
        /// </summary>
        private float _oriBasketScaleX;

        /// <summary>
        /// TV相关
        /// </summary>
        private bool _isTV;

        /// <summary>
        /// 特效播放个数累积
        /// </summary>
        private int _effectIndex;

        #endregion

        #region Coroutines

        /// <summary>
        /// 引导协程
        /// </summary>
        private CoroutineID _guideCor;

        /// <summary>
        /// 播放
        /// </summary>
        private CoroutineID _playCor;

        private CoroutineID _startJumpCor;

        private CoroutineID _stopJumpCor;

        /// <summary>
        /// 等待
        /// </summary>
        private CoroutineID _waitCor0;

        /// <summary>
        /// Holds the latest round-transition delay; it is reassigned inside its own callback, so
        /// only the newest handle is kept for OnDispose.
        /// </summary>
        private CoroutineID _waitCor1;

        #endregion

        #region Unity Lifecycle

        protected JumpToGetSeedControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Read once here; it decides whether remote and mouse polling are registered and
            // whether tap hints are shown.
            _isTV = ChineseCharacterUtility.IsTV();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // CameraPoint is where StartJump sends the camera, and GuidePoint anchors the tap
            // hint.
            CameraPoint = BaseView.FindObject($"相机点 (1)", transform).transform;
            GuidePoint = BaseView.FindObject($"提示点", transform).transform;
        }

        #endregion

        #region Init

        public void FindOutside(Transform outParent)
        {
            // Must run before InitThings, which reads the basket's second child.
            Basket = BaseView.FindObject($"PageItems/篮子 (1)", outParent).transform;
        }

        public void InitThings()
        {
            //移动管理初始化
            carrotControlList = new CarrotMoveControlBase[2];
            // Child 0 drives round 0 and child 1 drives round 1; the array index is the round
            // number held in _currentRound.
            carrotControlList[0] = this.AddWidget<CarrotLineMoveControl>(transform.GetChild(0));
            carrotControlList[1] = this.AddWidget<CarrotRoundMoveControl>(transform.GetChild(1));

            //胡萝卜变化时间点初始化
            changeTimePointList = new float[8];
            // These are seconds into the looping track at which the carrot speed alternates;
            // PlayBgmAndChangeSpeed waits for the gaps between consecutive entries.
            changeTimePointList[0] = 6.03f;
            changeTimePointList[1] = 9.26f;
            changeTimePointList[2] = 13.446f;
            changeTimePointList[3] = 16.48f;
            changeTimePointList[4] = 20.505f;
            changeTimePointList[5] = 23.642f;
            changeTimePointList[6] = 27.599f;
            changeTimePointList[7] = 31.352f;

            //胡萝卜移动时长初始化
            carrotDurations = new Vector2[2];
            for (int i = 0; i < 2; i++)
            {
                // x is the longer duration and y the shorter one; both rounds use 3 and 1.5.
                carrotDurations[i] = new Vector2(3, 1.5f);
            }

            //篮子麦穗终点的初始化
            Transform wheatEndPointParent = Basket.GetChild(1);
            // End points are taken in child order, and the n-th wheat goes to the n-th point, so
            // there must be at least as many points as carrots hit across all rounds.
            wheatEndPoints = new Transform[wheatEndPointParent.childCount];
            for (int i = 0; i < wheatEndPoints.Length; i++)
            {
                wheatEndPoints[i] = wheatEndPointParent.GetChild(i);
            }

            // Start runs later, through the GameObject's start event, after the arrays above are
            // filled.
            gameObject.HandleStartEvent(Start);
        }

        void Start()
        {
            for (int i = 0; i < carrotControlList.Length; i++)
            {
                // Each controller starts at its x duration and hidden, so no carrots are visible
                // until StartJump shows round 0.
                carrotControlList[i].duration = carrotDurations[i].x;
                carrotControlList[i].Hide();
            }

            _currentUseEffectIndex = 0;
        }

        public void Init(Camera eventCam, Transform camPoint, MuChangeToHeSprite sprite, System.Action finishCallback)
        {
            _sprite = sprite;
            _finishCallback = finishCallback;
            _oriCameraPoint = camPoint;
            // The sprite reports a hit carrot through OnJumpHit, the end of the hit effect through
            // OnFinishShowEffect, and the end of a jump through OnJumpFinish.
            _sprite.InitJump(eventCam, OnJumpHit, OnFinishShowEffect, OnJumpFinish);
            //初始化的时候让点击失效
            _sprite.SetInteractable(false);
            _sprite.PlayIdle();

            //点击特效初始化
            effects = new GameObject[3];
            // The named effect container needs at least three children; they form a pool that
            // OnJumpHit cycles through.
            Transform effectParent = transform.Find("消失特效");
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i] = effectParent.GetChild(i).gameObject;
            }

            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");

            //开始时候
            _isCanJump = false;
        }

        #endregion

        private void OnJumpFinish()
        {
        }

        public void StartInteraction()
        {
            // Captured before any squash animation, so the basket always settles back to this
            // size.
            _oriBasketScaleX = Basket.localScale.x;

            _startJumpCor = ChineseCharacterUtility.StartCor(RefSObject, StartJump());
        }

        /// <summary>
        /// 播放背景音 并变换速度
        /// </summary>
        /// <returns></returns>
        public IEnumerator PlayBgmAndChangeSpeed()
        {
            while (true)
            {
                // Checked on every pass because the coroutine runs across frames during which the
                // widget may be disposed or destroyed.
                if (IsDisposed)
                {
                    yield break;
                }

                if (null == gameObject)
                {
                    yield break;
                }

                // With an empty list the inner loop would yield nothing and the outer loop would
                // spin forever in one frame, so the coroutine exits instead.
                if (changeTimePointList.Length == 0)
                {
                    yield break;
                }

                //播放背景音,并按照背景音进行胡萝卜变化
                for (int i = 0; i < changeTimePointList.Length; i++)
                {
                    // Exits once the last round has ended and _currentRound has moved past the
                    // controller array, which also ends the speed changes.
                    if (_currentRound < 0 || _currentRound >= carrotControlList.Length ||
                        _currentRound >= carrotDurations.Length)
                    {
                        //退出
                        yield break;
                    }

                    // Even steps set the x duration and odd steps the y duration, and each change
                    // happens before the wait. With the list above, the speed is x from 0 s, y
                    // from 6.03 s, x from 9.26 s, and so on.
                    if (i % 2 == 0)
                    {
                        carrotControlList[_currentRound].ChangeDurationTo(carrotDurations[_currentRound].x);
                    }
                    else
                    {
                        carrotControlList[_currentRound].ChangeDurationTo(carrotDurations[_currentRound].y);
                    }

                    // Waits for the gap to the next time point: 6.03 s first, then 9.26 - 6.03 =
                    // 3.23 s, and so on up to 31.352 s. After that the outer loop starts again at
                    // the first point to follow the looping track.
                    yield return Coro.Wait(
                        changeTimePointList[i] - (i == 0 ? 0 : changeTimePointList[i - 1]));

                    if (IsDisposed)
                    {
                        yield break;
                    }

                    if (gameObject == null)
                    {
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// 开始跳一跳
        /// </summary>
        /// <returns></returns>
        IEnumerator StartJump()
        {
            // Sends the camera to this widget's camera point; StopJump later sends it back to the
            // point passed to Init.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            //开启动画
            this.carrotControlList[_currentRound].Show();
            //开始播放背景音
            //放第一轮音乐之前 等当前的一起个音乐播放完毕
            yield return Coro.Wait((Audio.Bgm.Play($"z_0x79be.seg/audio/bgm/bgmxz001.ogg", false).Length));
            Audio.Bgm.Play($"z_0x79be.seg/audio/bgm/bgmxz003.ogg", true);
            _playCor = ChineseCharacterUtility.StartCor(RefSObject, PlayBgmAndChangeSpeed());


            // Movement starts together with the speed schedule, and input is enabled 0.1 s later.
            this.carrotControlList[_currentRound].StartMove();
            yield return Coro.Wait(0.1f);
            _sprite.isInJumpInteraction = true;
            _sprite.SetInteractable(true);
            _isCanJump = true;
            // On the first play the tap hint appears at once, and StartGuide also arms the
            // 5-second repeat; on TV no hint is shown.
            if (isNeedGuide && !_isTV)
            {
                StartGuide();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePoint.position);
            }

            // Has an effect only on TV, where remote OK/Enter presses and mouse clicks are routed
            // to OnTouchScreen.
            AddRemoteControlButtonListen();
        }

        public void OnTouchScreen()
        {
            // Ignores taps before StartJump enables jumping and after StopJump disables it.
            if (!_isCanJump)
            {
                return;
            }

            // Each tap restarts the guide timer, so the hint shows again only after 5 s without a
            // tap.
            _sprite.StartJump();
            //点击屏幕的时候开启引导
            StartGuide();
        }

        /// <summary>
        /// 点击到胡萝卜
        /// </summary>
        /// <param name="hitTrans"></param>
        private void OnJumpHit(Transform hitTrans)
        {
            _currentUseEffectIndex++;

            // Counts toward the active controller's completion flag, which is checked below.
            this.carrotControlList[_currentRound].HideCarrot(hitTrans);
            // Turning the pooled effect off, moving it and turning it on again restarts it at the
            // hit point; the index cycles 0, 1, 2, 0.
            effects[_effectIndex].SetActive(false);
            effects[_effectIndex].transform.position = hitTrans.position;
            effects[_effectIndex].SetActive(true);
            _effectIndex++;
            if (_effectIndex >= 3)
            {
                _effectIndex = 0;
            }

            // The wheat is picked by a running index that carries over between rounds, and the
            // returned transform is kept for OnFinishShowEffect.
            _currentWheat = _sprite.ShowWheat(_currentIndex);
            _currentIndex++;

            // When the round's last carrot is hit, the controller stops and hides, the sprite is
            // disabled, and the round advances after 0.5 s. If another round exists, it is shown
            // and starts moving 1 s later with the sprite re-enabled; otherwise StopJump ends the
            // game.
            if (this.carrotControlList[_currentRound].isHideAllCarrot)
            {
                //停止移动
                this.carrotControlList[_currentRound].StopMove();
                this.carrotControlList[_currentRound].Hide();
                _sprite.isInJumpInteraction = false;
                _sprite.SetInteractable(false);
                _waitCor1 = ChineseCharacterUtility.StartCor(RefSObject, WaitToAction(0.5f, (() =>
                {
                    _currentRound++;
                    if (_currentRound < this.carrotControlList.Length)
                    {
                        //开启动画
                        this.carrotControlList[_currentRound].Show();
                        _waitCor1 = ChineseCharacterUtility.StartCor(RefSObject, WaitToAction(
                            1f,
                            (() =>
                            {
                                this.carrotControlList[_currentRound].StartMove();
                                //可以跳一跳
                                _sprite.isInJumpInteraction = true;
                                _sprite.SetInteractable(true);
                            })));
                    }
                    else
                    {
                        _stopJumpCor = ChineseCharacterUtility.StartCor(RefSObject, StopJump());
                    }
                })));
            }

            // Clears the first-time flag after the first hit; until then, StartJump treats the
            // hint as needed.
            if (isNeedGuide)
            {
                isNeedGuide = false;
            }
        }

        private void OnFinishShowEffect()
        {
            // Skipped once _currentRound has moved past the last round, which means the final
            // round has ended.
            if (_currentRound < carrotControlList.Length)
            {
                _sprite.PlayDrop();
                Audio.Sound.Play($"z_0x79be.seg/audio/sound/sfxcgxzhe05301.ogg", false);
                // After 0.2 s the wheat is reparented under its end point, keeping its world
                // position, and then flown there.
                _waitCor0 = ChineseCharacterUtility.StartCor(RefSObject, WaitToAction(0.2f, (() =>
                    {
                        // _currentIndex was already incremented in OnJumpHit, so index - 1 is the
                        // point for this wheat.
                        _currentWheat.SetParent(wheatEndPoints[_currentIndex - 1]);
                        //轨迹计算
                        Vector3[] wayPoints = new Vector3[3];
                        wayPoints[0] = _currentWheat.position;
                        wayPoints[2] = wheatEndPoints[_currentIndex - 1].position;
                        // The control point sits halfway between start and end, raised by 1.2
                        // units. From (0,0,0) to (2,0,0) it is (1,1.2,0), so the CatmullRom path
                        // arcs upward.
                        wayPoints[1] = wayPoints[0] + (wayPoints[2] - wayPoints[0]) * 0.5f + new Vector3(0, 1.2f, 0);

                        _currentWheat.DOPath(wayPoints, 0.5f, PathType.CatmullRom).SetEase(Ease.Linear)
                            .SetLink(_currentWheat.gameObject)
                            .OnComplete(() =>
                            {
                                // Skips the basket reaction if this control was destroyed or
                                // deactivated while the wheat was flying. Otherwise the basket
                                // squashes to 1.25 times its width and 0.9 times its height for
                                // 0.15 s, then springs back over 0.3 s, with every axis derived
                                // from the original X scale.
                                if (gameObject && gameObject.activeSelf)
                                {
                                    //收到麦穗转动
                                    DOTween.Sequence().SetLink(Basket.gameObject)
                                        .Append(Basket.DOScale(
                                            new Vector3(_oriBasketScaleX * 1.25f, _oriBasketScaleX * 0.9f,
                                                _oriBasketScaleX),
                                            0.15f).SetEase(Ease.OutQuad).SetLink(Basket.gameObject))
                                        .Append(Basket.DOScale(
                                            new Vector3(_oriBasketScaleX, _oriBasketScaleX, _oriBasketScaleX), 0.3f)
                                            .SetEase(Ease.OutBack).SetLink(Basket.gameObject));

                                    Audio.Sound.Play($"z_0x79be.seg/audio/sound/sfxcgxzhe05302.ogg", false);
                                }
                            });
                        // Runs alongside the path, turning the wheat to its end point's rotation
                        // over the same 0.5 s.
                        _currentWheat.DOLocalRotate(Vector3.zero, 0.5f).SetLink(_currentWheat.gameObject);
                    }))
                );
            }
        }

        #region 引导

        /// <summary>
        /// 开始引导 如果5s后还没有点击就会出现引导动画
        /// </summary>
        void StartGuide()
        {
            // Cancels any pending hint timer and hides the current hint first, so calling
            // StartGuide also resets the hint.
            StopGuide();

            if (_isTV)
            {
                return;
            }

            // _guideCor is overwritten on each call; StopGuide cancels the latest one.
            _guideCor = ChineseCharacterUtility.StartCor(RefSObject, GuideCor());
        }

        /// <summary>
        /// 停止引导
        /// </summary>
        void StopGuide()
        {
            if (_guideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_guideCor);
            }

            // Hides the hint even if no timer was running, so this also clears the immediate hint
            // shown by StartJump.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 引导
        /// </summary>
        /// <returns></returns>
        IEnumerator GuideCor()
        {
            // After five seconds without a tap, the hint reappears at GuidePoint; the coroutine
            // then ends, so the hint shows once per timer.
            yield return Coro.Wait(5);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePoint.position);
        }

        #endregion

        private IEnumerator WaitToAction(float delay, System.Action action)
        {
            yield return Coro.Wait(delay);
            // The action is skipped when null; callers keep the returned handle so that OnDispose
            // can cancel the pending action.
            action?.Invoke();
        }

        private IEnumerator StopJump()
        {
            // Input is switched off first so that no tap starts a jump while the game winds down.
            _isCanJump = false;
            RemoveRemoteControlButtonListen();
            StopGuide();
            // Stopping the schedule here leaves the last speed in place; the controller was
            // already stopped and hidden in OnJumpHit.
            if (_playCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_playCor);
            }

            _sprite.isInJumpInteraction = false;
            _sprite.SetInteractable(false);
            // Pauses 0.4 s before restoring the music and camera, then allows 0.9 s for the camera
            // move before the finish callback runs.
            yield return Coro.Wait(0.4f);
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _oriCameraPoint);
            yield return Coro.Wait(0.9f);
            FinishJump();
        }

        /// <summary>
        /// 跳一跳互动结束
        /// </summary>
        private void FinishJump()
        {
            _finishCallback?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels every coroutine this control may still have running and removes the TV
            // listeners, so none of them fire into a disposed widget.
            if (_startJumpCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startJumpCor);
            }

            if (_stopJumpCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_stopJumpCor);
            }

            if (_waitCor0 != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitCor0);
            }

            if (_waitCor1 != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitCor1);
            }

            if (_guideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_guideCor);
            }

            if (_playCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_playCor);
            }

            RemoveRemoteControlButtonListen();
        }

        #region 点击屏幕

        private void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                // On TV, remote presses and mouse clicks both lead to OnTouchScreen; Update is
                // registered only here.
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                gameObject.HandleUpdateEvent(Update);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                // The null check lets this run from OnDispose when the GameObject may already be
                // destroyed.
                if (null != gameObject)
                {
                    gameObject.UnHandleUpdateEvent(Update);
                }
            }
        }

        void OnPressTVButton(object buttonObject)
        {
            // Presses are ignored while another remote-control manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            // The payload is cast to the button enum; only OK and Enter count as a tap.
            RemoteControlButton buttonEnum = (RemoteControlButton)buttonObject;
            if (buttonEnum == RemoteControlButton.Button_OK || buttonEnum == RemoteControlButton.Button_Enter)
            {
                OnTouchScreen();
            }
        }

        private void Update()
        {
            // A left mouse button press counts as a tap while the TV listeners are registered.
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchScreen();
            }
        }

        #endregion
    }
}
