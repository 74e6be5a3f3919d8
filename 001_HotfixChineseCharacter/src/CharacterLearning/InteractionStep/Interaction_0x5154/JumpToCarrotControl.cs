/*
 * Runs the rabbit-jump carrot game: two carrot movers, a line mover then a round mover, are built
 * from the first two children and used one per round, while the rabbit jumps on screen touch or on
 * a TV OK or Down press. StartJump moves the camera, plays an intro BGM, then loops a second BGM
 * and starts a coroutine that alternates the active mover's duration at fixed time points. Each
 * carrot hit shows one of four prebuilt character effects at the carrot, hides it and plays the
 * pronunciation; once a mover's carrots are all hidden the next round starts, and after the last
 * round StopJump restores BGM and camera and calls the finish callback. Init(string) must run
 * before the Start event, which shuffles the effects, and Init(Camera, ...) before
 * StartInteraction.
 */
using UnityEngine;
using Babybus.Evo.RemoteControl;
using App.Main;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using ILRuntime.Redstone;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154
{
    public class JumpToCarrotControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Indexed by round: 0 is the line mover, 1 the round mover.
        /// </summary>
        public CarrotMoveControlBase[] carrotControlList;
        public GameObject[] carrotDisapearEffectObjList;
        /// <summary>
        /// Cumulative times in seconds from the start of the speed coroutine at which the mover's
        /// duration toggles.
        /// </summary>
        public float[] changeTimePointList;

        private bool _isCanTouch;
        public List<string> bgmNames;
        public bool isNeedGuide;
        private GameObject _lastCarrotDisapearEffectObj;
        /// <summary>
        /// Next slot in the shuffled effect list; wraps to 0 with a reshuffle once all four slots
        /// have been used.
        /// </summary>
        private int _currentUseEffectIndex;
        /// <summary>
        /// Round index into carrotControlList; reaching its length ends the game.
        /// </summary>
        private int _currentRound;
        private RabbitControl _rabbit;
        private Action _finishCallback;
        private CoroutineID _waitCor;
        private CoroutineID _startCor;
        private CoroutineID _stopCor;
        private CoroutineID _guideCor;
        private CoroutineID _bgmSpeedCor;
        public Transform CameraPoint { get; private set; }
        public Transform GuidePoint { get; private set; }
        public GameObject HideEffect { get; private set; }
        private bool _isTV;
        /// <summary>
        /// x (3) is applied at Start and on even time-point steps, y (1.5) on odd steps.
        /// </summary>
        public Vector2 carrotDuration = new Vector2(3, 1.5f);

        protected override void Initialize()
        {
            base.Initialize();
            _isTV = ChineseCharacterUtility.IsTV();
            InitCarrotList();
            InitPointList();
        }
        void InitCarrotList()
        {
            carrotControlList = new CarrotMoveControlBase[2];
            carrotControlList[0] = this.AddWidget<CarrotLineMoveControl>(transform.GetChild(0));
            carrotControlList[1] = this.AddWidget<CarrotRoundMoveControl>(transform.GetChild(1));
        }
        void InitPointList()
        {
            changeTimePointList = new float[]{
            6.03f,9.26f,13.446f,16.48f,20.505f,23.642f,27.599f,31.352f
        };

            // Start is hooked to the object's start event, so the carrots are hidden and the
            // effects shuffled then rather than in Initialize.
            gameObject.HandleStartEvent(Start);
        }

        /// <summary>
        /// Builds four effect slots from the fifth child: each gets an instantiated character
        /// effect for the character, moved to layer 13, with face colour ColorType 3 + i (3 to 6)
        /// and a white outline, and is left inactive until a hit.
        /// </summary>
        public void Init(string character)
        {
            carrotDisapearEffectObjList = new GameObject[4];
            var container = transform.GetChild(4);
            var effect = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab");
            for (int i = 0; i < 4; i++)
            {
                carrotDisapearEffectObjList[i] = container.GetChild(i).gameObject;
                carrotDisapearEffectObjList[i].SetActive(true);
                var characterEffectObj = UnityEngine.Object.Instantiate(effect.Result, carrotDisapearEffectObjList[i].transform);
                ChineseCharacterUtility.ChangeLayer(characterEffectObj.transform, 13);
                CharacterEffectWidget characterEffectWidget = this.AddWidget<CharacterEffectWidget>(characterEffectObj.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                characterEffectWidget.SetFaceColor((ColorType)(3 + i));
                characterEffectWidget.SetOutLineColor(Color.white);
                carrotDisapearEffectObjList[i].SetActive(false);
            }

        }
        void Start()
        {
            for (int i = 0; i < carrotControlList.Length; i++)
            {
                carrotControlList[i].duration = carrotDuration.x;
                carrotControlList[i].Hide();
            }
            ChineseCharacterUtility.OutOfOrder(carrotDisapearEffectObjList);
            _currentUseEffectIndex = 0;
        }

        /// <summary>
        /// Wires the rabbit's hit and finish callbacks, blocks jumping and registers for the
        /// down-screen event; touches stay ignored until StartJump enables them.
        /// </summary>
        public void Init(Camera eventCam, RabbitControl rabbit, Action finishCallback)
        {
            _rabbit = rabbit;
            _finishCallback = finishCallback;
            _rabbit.InitJump(OnJumpHit, OnJumpFinish);
            _rabbit.SetInteractable(false);
            _rabbit.PlayJumpIdle();

            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            _isCanTouch = false;
        }
        void OnJumpFinish()
        {

        }
        public void StartInteraction()
        {
            _startCor = RefSObject.StartCor(StartJump());
        }
        /// <summary>
        /// Loops over the time points indefinitely, setting the current mover's duration before
        /// each wait: x on even steps, y on odd. Each wait is the gap between consecutive points,
        /// e.g. step 1 waits 9.26 − 6.03 = 3.23 s and step 0 the full 6.03 s, so y applies from
        /// 6.03 s to 9.26 s. After the last point it starts again from step 0; it exits on an empty
        /// list, after disposal or once the GameObject is gone.
        /// </summary>
        public IEnumerator PlayBgmAndChangeSpeed()
        {
            while (true)
            {
                if (changeTimePointList.Length == 0)
                {
                    yield break;
                }
                for (int i = 0; i < changeTimePointList.Length; i++)
                {
                    // Once every round is done there is no mover to change, but the waits continue
                    // until StopJump removes this coroutine.
                    if (_currentRound < carrotControlList.Length)
                    {
                        if (i % 2 == 0)
                        {
                            carrotControlList[_currentRound].ChangeDurationTo(carrotDuration.x);
                        }
                        else
                        {
                            carrotControlList[_currentRound].ChangeDurationTo(carrotDuration.y);
                        }
                    }
                    yield return Coro.Wait(changeTimePointList[i] - (i == 0 ? 0 : changeTimePointList[i - 1]));
                    if (IsDisposed)
                    {
                        yield break;
                    }
                    if (null == gameObject)
                    {
                        yield break;
                    }
                }

            }
        }
        /// <summary>
        /// The intro BGM's length sets the wait before the looped BGM, the speed coroutine and the
        /// first carrot movement start. Rabbit jumps and touches are enabled 0.1 s after movement
        /// begins, and the guide appears at once only when isNeedGuide is set and this is not a TV.
        /// </summary>
        private IEnumerator StartJump()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            carrotControlList[_currentRound].Show();
            yield return Coro.Wait(Audio.Bgm.Play("z_0x5154.seg/audio/bgm/bgmxz001.ogg").Length);
            Audio.Bgm.Play("z_0x5154.seg/audio/bgm/bgmxz003.ogg", true);
            _bgmSpeedCor = RefSObject.StartCor(PlayBgmAndChangeSpeed());
            carrotControlList[_currentRound].StartMove();
            yield return Coro.Wait(0.1f);
            _rabbit.isInJumpInteraction = true;
            _rabbit.SetInteractable(true);
            _isCanTouch = true;
            if (isNeedGuide && !_isTV)
            {
                StartGuide();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePoint.position);
            }
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            AddRemoteControlButtonListen();
        }

        /// <summary>
        /// Every accepted touch restarts the 5 s guide timer; the rabbit ignores the jump request
        /// while its own jump is still running.
        /// </summary>
        public void OnTouchScreen()
        {
            if (!_isCanTouch) { return; }
            _rabbit.StartJump();
            StartGuide();
        }

        /// <summary>
        /// Effect slots are used in shuffled order; after all four, the list is reshuffled and, if
        /// the slot used last landed first, it is swapped with the final slot so the same effect
        /// never plays twice in a row.
        /// </summary>
        void OnJumpHit(Transform hitTrans)
        {
            if (_currentUseEffectIndex >= carrotDisapearEffectObjList.Length)
            {
                _currentUseEffectIndex = 0;
                ChineseCharacterUtility.OutOfOrder(carrotDisapearEffectObjList);
                if (carrotDisapearEffectObjList[0] == _lastCarrotDisapearEffectObj)
                {
                    carrotDisapearEffectObjList[0] = carrotDisapearEffectObjList[carrotDisapearEffectObjList.Length - 1];
                    carrotDisapearEffectObjList[carrotDisapearEffectObjList.Length - 1] = _lastCarrotDisapearEffectObj;
                }
            }
            // Deactivating before moving and reactivating makes the effect start again at the
            // carrot even if it was still active from an earlier hit.
            carrotDisapearEffectObjList[_currentUseEffectIndex].SetActive(false);
            carrotDisapearEffectObjList[_currentUseEffectIndex].transform.position = hitTrans.position;
            carrotDisapearEffectObjList[_currentUseEffectIndex].SetActive(true);
            _lastCarrotDisapearEffectObj = carrotDisapearEffectObjList[_currentUseEffectIndex];
            _currentUseEffectIndex++;

            carrotControlList[_currentRound].HideCarrot(hitTrans);
            HideEffect.transform.position = hitTrans.position;

            EffectManager.PlayHolders("通用消失特效", HideEffect);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // When this hit cleared the round, jumping is locked; 0.3 s later the next mover is
            // shown and, after a further 1 s, started with jumping re-enabled, or StopJump runs
            // after the final round.
            if (carrotControlList[_currentRound].isHideAllCarrot)
            {
                carrotControlList[_currentRound].StopMove();
                carrotControlList[_currentRound].Hide();
                _rabbit.isInJumpInteraction = false;
                _rabbit.SetInteractable(false);
                _waitCor = RefSObject.StartCor(WaitToAction(0.3f, () =>
                {
                    _currentRound++;
                    if (_currentRound < carrotControlList.Length)
                    {
                        carrotControlList[_currentRound].Show();
                        _waitCor = RefSObject.StartCor(WaitToAction(1.0f, () =>
                        {
                            carrotControlList[_currentRound].StartMove();
                            _rabbit.isInJumpInteraction = true;
                            _rabbit.SetInteractable(true);
                        }));
                    }
                    else
                    {
                        _stopCor = RefSObject.StartCor(StopJump());
                    }
                }));
            }
            // isNeedGuide only stays true until the first carrot hit.
            if (isNeedGuide)
            {
                isNeedGuide = false;
            }
        }

        /// <summary>
        /// Always hides the current guide first; on TV no timer is started, so only the hide takes
        /// effect.
        /// </summary>
        void StartGuide()
        {
            StopGuide();
            if (_isTV) { return; }
            _guideCor = RefSObject.StartCor(GuideCor());
        }
        void StopGuide()
        {
            ChineseCharacterUtility.RemoveCor(_guideCor);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        IEnumerator GuideCor()
        {
            yield return Coro.Wait(5.0f);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePoint.position);
        }
        IEnumerator WaitToAction(float delay, Action action)
        {
            yield return Coro.Wait(delay);
            action?.Invoke();
        }
        /// <summary>
        /// Stops input, guide and the speed coroutine at once, waits 0.4 s before restoring the
        /// default BGM and the camera, and 0.6 s more before calling the finish callback.
        /// </summary>
        IEnumerator StopJump()
        {
            RemoveRemoteControlButtonListen();
            _isCanTouch = false;
            StopGuide();
            ChineseCharacterUtility.RemoveCor(_bgmSpeedCor);
            _rabbit.isInJumpInteraction = false;
            _rabbit.SetInteractable(false);
            yield return Coro.Wait(0.4f);
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.6f);
            FinishJump();
        }
        void FinishJump()
        {
            _finishCallback?.Invoke();
        }
        void OnDisable()
        {
        }
        /// <summary>
        /// Removes each coroutine id that was ever started, then the TV button listener.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_guideCor is not null)
            {
                ChineseCharacterUtility.RemoveCor(_guideCor);
            }
            if (_waitCor is not null)
            {
                ChineseCharacterUtility.RemoveCor(_waitCor);
            }
            if (_startCor is not null)
            {
                ChineseCharacterUtility.RemoveCor(_startCor);
            }
            if (_stopCor is not null)
            {
                ChineseCharacterUtility.RemoveCor(_stopCor);
            }
            if (_bgmSpeedCor is not null)
            {
                ChineseCharacterUtility.RemoveCor(_bgmSpeedCor);
            }
            RemoveRemoteControlButtonListen();
        }
        /// <summary>
        /// Both adding and removing are gated on _isTV, so the listener only exists on TV and the
        /// two calls stay paired.
        /// </summary>
        void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }
        void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }
        /// <summary>
        /// Presses are ignored unless the default remote manifest is active; OK and Down both act
        /// as a screen touch.
        /// </summary>
        void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) { return; }
            var button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.OK || button == RemoteControlButton.Down)
            {
                OnTouchScreen();
            }
        }

#pragma warning disable format
        /// <summary>
        /// The camera target, the guide anchor and the shared disappear effect are found by name
        /// under this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("近相机点", transform).transform;
            GuidePoint = BaseView.FindObject("提示点", transform).transform;
            HideEffect = BaseView.FindObject("通用消失特效", transform);
        }
#pragma warning restore format
        public void FindOutside(Transform outParent) { }
        protected JumpToCarrotControl(Transform transform) : base(transform) { }
    }
}
