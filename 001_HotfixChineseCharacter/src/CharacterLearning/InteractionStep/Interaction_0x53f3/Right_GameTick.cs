using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;
using Babybus.Evo.RemoteControl;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    /// <summary>
    /// FindOutside must run before OnInit and Init, because both dereference the properties it
    /// fills.
    /// </summary>
    public class Right_GameTick : BaseWidgetWithSObject
    {
        /// <summary>
        /// Equals the sum of the pullCount increments over datas: 1 (rattan) + 3 (pole) + 1
        /// (rattan) + 1 (alligator) + 1 (rattan) + 1 (shore) = 8, so the bar reaches exactly 1 at
        /// the shore. Changing datas or the increments in MoveToNext needs this kept in step, and
        /// the banana placement fires at targetPullCount - 1.
        /// </summary>
        public int targetPullCount = 8;
        /// <summary>
        /// _maxY and _minY bound the monkey's world Y that Vine uses to scale the jump time; they
        /// do not clamp it.
        /// </summary>
        private float _maxY = 2.03f;
        private float _minY = 0.98f;
        /// <summary>
        /// World units the middle scenery layer moves left on each fixed update while _isMid is
        /// set.
        /// </summary>
        private float _speed = 0.04f;
        /// <summary>
        /// Used as the third (Z) component of the local jump target on the alligator.
        /// </summary>
        private float _tempX = 0.8f;
        /// <summary>
        /// Jump duration onto a rattan when the step just left was the pole, used instead of the
        /// height-based time.
        /// </summary>
        private float _jumpTime = 1f;
        /// <summary>
        /// _minTime is the jump time for a monkey at _maxY and _maxTime the time at _minY; see
        /// Vine.
        /// </summary>
        private float _maxTime = 0.6f;
        private float _minTime = 0.4f;
        /// <summary>
        /// Arc height for the jumps onto rattans, the pole and the alligator.
        /// </summary>
        private float _height = 0.3f;

        /// <summary>
        /// True until the first accepted release; OnUp uses it to run one-time guidance teardown
        /// and scenery setup.
        /// </summary>
        private bool _isShowGuidance = true;

        /// <summary>
        /// Scene references filled by FindOutside from paths under the outer parent.
        /// </summary>
        public GameObject Shadow { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform FinishGrass { get; private set; }
        public GameObject LeafEffect { get; private set; }
        public Transform MoveParentMid { get; private set; }
        public Transform MonkeyTrans { get; private set; }
        public Transform UpPart { get; private set; }
        /// <summary>
        /// Objects hidden by SetData once the middle layer has scrolled past its threshold.
        /// </summary>
        public List<GameObject> NeedDisabledGo { get; private set; }
        /// <summary>
        /// Ten objects taken by child index from the game root, so the hierarchy order under that
        /// root decides which rattan comes first.
        /// </summary>
        public GameObject[] RattansArr { get; private set; }
        public GameObject[] AlligatorsArr { get; private set; }
        public GameObject[] PolesArr { get; private set; }
        public GameObject Water { get; private set; }
        public GameObject[] LotusArr { get; private set; }

        /// <summary>
        /// Slide detector created in InitSlide; it stays disabled until Init has run.
        /// </summary>
        public SlideEvent dragDiractionEvent;
        /// <summary>
        /// Step sequence set by InitData; _progress indexes it, and Vine and
        /// CheckTimeToShowAlligator read datas[_progress + 1], which stays in range with the
        /// current data because Vine runs only at steps 1, 3 and 5 and the pole at step 2.
        /// </summary>
        public Type[] datas;
        /// <summary>
        /// Controllers built in Init, one per entry of the matching array and in the same order.
        /// </summary>
        public List<RattanController_020> rattans;
        public List<AlligatorController_020> alligators;
        public List<PoleController_020> poles;

        /// <summary>
        /// Split in OnInit from the 20 widgets of CreatePassThroughItemControl: the first 17 go to
        /// passItemsMid, the last 3 to bananas.
        /// </summary>
        public PassThroughItemControl_Widget[] passItemsMid;
        public PassThroughItemControl_Widget[] bananas;
        /// <summary>
        /// Scenery widgets from CreateMovingWaterAndShore; BGMove and BGStop switch their isUpdate
        /// together.
        /// </summary>
        public MovingWaterAndShore_Widget[] others;

        public WaterFlowController_020 waterFlowCtrl;
        public MonkeyController_020 monkeyCtrl;

        /// <summary>
        /// River struggle sequence, built once in StruggleInRiver and replayed with Restart on
        /// later failures.
        /// </summary>
        private Sequence _s;
        private Transform _thisTrans;
        /// <summary>
        /// _canDrag gates a new drag and is set only when the monkey is ready; _hasDrag records
        /// that a drag was accepted so the release acts once.
        /// </summary>
        private bool _canDrag;
        private bool _hasDrag;
        /// <summary>
        /// Mirrors the BGMove/BGStop state and drives the scroll in FixedUpdate.
        /// </summary>
        private bool _isMid;
        /// <summary>
        /// Index into datas of the current step; starts at 0, the first rattan.
        /// </summary>
        private int _progress;
        /// <summary>
        /// Indices of the current pole, rattan and alligator controller, each advanced as the
        /// monkey moves onto or past it.
        /// </summary>
        private int _poleNum;
        private int _rattanNum;
        private int _alligatorNum;
        /// <summary>
        /// Failed releases since the last success; the second one in a row calls SetSlow on the
        /// current rattan.
        /// </summary>
        private int _badDragNum;

        /// <summary>
        /// Latest hint coroutine; RepeatCoroutine replaces it on each loop, so removing this one
        /// stops the chain.
        /// </summary>
        private CoroutineID _hintCor;
        private Action _gameFinishCB;

        /// <summary>
        /// Set by Init; InitSlide reads it to leave the slide detector disabled when it runs first.
        /// </summary>
        private bool _isInit;
        private UpdateShadowWidget _monkeyUpdateShadow; //猴子shadow
        /// <summary>
        /// Running total sent to the progress bar as pullCount / targetPullCount.
        /// </summary>
        public int pullCount;
        
        
        /// <summary>
        /// Set in OnInit; when true, remote handlers are added in InitSlide and removed in
        /// GameFinish and OnDispose.
        /// </summary>
        private bool _isTv;

        /// <summary>
        /// Called from InitSlide on TV devices; GameFinish and OnDispose remove the same handlers.
        /// </summary>
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressTvButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTvButton);
        }
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTvButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTvButton);
        }

        /// <summary>
        /// Treats a press of Right or Down as the start of a rightward drag, so the remote passes
        /// through the same OnDragRight gate as touch.
        /// </summary>
        private void OnPressTvButton(object buttonObj)
        {
            RemoteControlButton button = (RemoteControlButton)buttonObj;
            if (button == RemoteControlButton.Right || button == RemoteControlButton.Down)
            {
                OnDown();
                OnDragRight();
            }
        }

        /// <summary>
        /// Releasing Right or Down completes the emulated drag; OnUp acts only if the press was
        /// accepted.
        /// </summary>
        private void OnReleaseTvButton(object buttonObj)
        {
            RemoteControlButton button = (RemoteControlButton)buttonObj;
            if (button == RemoteControlButton.Right || button == RemoteControlButton.Down)
            {
                OnUp();
            }
        }

        /// <summary>
        /// Reads Water, MonkeyTrans and Shadow, so FindOutside has to have run.
        /// </summary>
        public void OnInit(Transform root)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            // The list holds 20 widgets; the copies below take indices 0 to 16 and 17 to 19, and
            // List.CopyTo throws if it holds fewer than 20.
            List<PassThroughItemControl_Widget> thItems = this.CreatePassThroughItemControl(root);
            passItemsMid = new PassThroughItemControl_Widget[17];
            bananas = new PassThroughItemControl_Widget[3];
            thItems.CopyTo(0, passItemsMid, 0, passItemsMid.Length);
            thItems.CopyTo(passItemsMid.Length, bananas, 0, bananas.Length);

            List<MovingWaterAndShore_Widget> mds = this.CreateMovingWaterAndShore(root);
            others = new MovingWaterAndShore_Widget[mds.Count];
            mds.CopyTo(0, others, 0, others.Length);


            //工具
            waterFlowCtrl = AddWidget<WaterFlowController_020>(Water.transform);
            monkeyCtrl = AddWidget<MonkeyController_020>(MonkeyTrans);

            // 绑猴shadow
            _monkeyUpdateShadow = AddWidget<UpdateShadowWidget>(Shadow.transform);
            // The shadow follows the pelvis bone found under the monkey with no offset; it stays
            // idle until GameFinish calls StartFollow.
            _monkeyUpdateShadow.SetFollowTarget(BaseView.FindObject("汉字新字教学@新猴子_NOani_0/pelvis", MonkeyTrans).transform);
            _monkeyUpdateShadow.SetFollowOffset(Vector3.zero);
        }

        /// <summary>
        /// Builds the obstacle controllers, announces the progress bar and plays the intro;
        /// gameFinishCallBack runs near the end of GameFinish.
        /// </summary>
        public void Init(Action gameFinishCallBack)
        {
            _isInit = true;
            _thisTrans = this.transform;
            rattans = new List<RattanController_020>();
            // Each controller is created and initialised in array order, so rattans[i] matches
            // RattansArr[i]; poles and alligators follow the same rule.
            for (int i = 0; i < RattansArr.Length; i++)
            {
                rattans.Add(this.AddWidget<RattanController_020>(RattansArr[i].transform));
                rattans[i].Init();
            }

            poles = new List<PoleController_020>();
            for (int i = 0; i < PolesArr.Length; i++)
            {
                poles.Add(this.AddWidget<PoleController_020>(PolesArr[i].transform));
                poles[i].Init();
            }

            alligators = new List<AlligatorController_020>();
            for (int i = 0; i < AlligatorsArr.Length; i++)
            {
                alligators.Add(AddWidget<AlligatorController_020>(AlligatorsArr[i].transform));
                alligators[i].Init();
            }

            //中景草初始化
            for (int i = 0; i < passItemsMid.Length; i++)
            {
                passItemsMid[i].Init();
            }

            for (int i = 0; i < bananas.Length; i++)
            {
                bananas[i].Init();
            }

            //荷叶
            for (int i = 0; i < LotusArr.Length; i++)
            {
                // Lotus widgets are initialised but not kept in a field.
                this.AddWidget<LotusFlow>(LotusArr[i].transform).Init();
            }


            // Covers InitSlide having run before Init, which left the detector disabled.
            if (dragDiractionEvent != null)
                dragDiractionEvent.enabled = true;

            // The progress bar receives the total before it is shown.
            AppCore.Facade.SendNotification("z_0x53f3cmds_init_progress", this.targetPullCount);
            AppCore.Facade.SendNotification("z_0x53f3cmds_show_progress");

            // Raises the game root, then hangs the monkey on the first rattan and, once the monkey
            // controller's Init calls back, starts the swing and water. The drag hint appears 5
            // seconds later, which is the first point where _canDrag becomes true.
            UpPart.DOLocalMoveY(0.3f, 0.5f).SetEase(Ease.InOutBack).SetLink(UpPart.gameObject).OnComplete(() =>
            {
                MonkeyTrans.SetParent(rattans[0].RattanTrans);
                monkeyCtrl.Init(() =>
                {
                    Audio.Voice.Play("z_0x53f3.seg/audio/voice/vxzyou001.ogg");
                    // Hanging offset under a rattan; Vine and MonkeyMoveDown use the same value.
                    MonkeyTrans.localPosition = new Vector3(-0.062f, -3.71f, -0.471f);
                    rattans[0].BeginSwing();
                    // Starts the flow and pauses it at once; MoveToNext resumes it for each step
                    // and the landing pauses it again.
                    waterFlowCtrl.WaterFlow();
                    waterFlowCtrl.WaterFlowPause(true);
                    ChineseCharacterUtility.Invoke(RefSObject, 5f, () =>
                    {
                        rattans[0].GuidancePause();
                        ShowGuidance();
                    });
                });
            });

            //初始化
            _gameFinishCB = gameFinishCallBack;
            
            // Assigned synchronously while the intro tween is still running, so datas exists
            // before any drag can be accepted.
            InitData();
            // Registers FixedUpdate for the scenery scroll and the end-of-course check.
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        /// <summary>
        /// Empty; it is passed as the slide press handler and called on a remote press, so code
        /// added here runs for both inputs.
        /// </summary>
        private void OnDown()
        {
        }

        /// <summary>
        /// Accepts a drag only while _canDrag is set, then closes the gate so more drags do nothing
        /// until the current step finishes. Any pending hint is cancelled and hidden.
        /// </summary>
        private void OnDragRight()
        {
            if (_canDrag)
            {
                if (_hintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_hintCor);
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                }

                _canDrag = false;
                _hasDrag = true;
            }
        }

        /// <summary>
        /// On release after an accepted drag, restarts the hint loop, runs first-time setup,
        /// replays the pronunciation and character effect, then tries to advance.
        /// </summary>
        private void OnUp()
        {
            if (_hasDrag)
            {
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(5.2f));
                _hasDrag = false;

                if (_isShowGuidance)
                {
                    rattans[0].GuidanceContinue();
                    _isShowGuidance = false;
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    // First release only: parents the middle scenery under MoveParentMid so the
                    // FixedUpdate scroll carries it.
                    SetGrassInit(passItemsMid, MoveParentMid);
                    for (int i = 0; i < others.Length; i++)
                    {
                        others[i].moveTrans.SetParent(MoveParentMid);
                    }
                }


                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                // Switching off then on restarts the effect even if it was still active.
                CharacterEffect.SetActive(false);
                CharacterEffect.SetActive(true);
                MoveToNext();
            }
        }

        /// <summary>
        /// Plays the prompt, shows a drag hint from the monkey to 1.5 units right of it, and opens
        /// the drag gate.
        /// </summary>
        private void ShowGuidance()
        {
            Audio.Voice.Play("z_0x53f3.seg/audio/voice/vxzyou003.ogg");
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", MonkeyTrans.position,
                MonkeyTrans.position + new Vector3(1.5f, 0f, 0f));
            this._canDrag = true;
        }

        /// <summary>
        /// Advances when the current rattan's CheckMove accepts the release or curIsMove forces it,
        /// as the pole and alligator do when their animations end; otherwise the monkey falls into
        /// the river. The entry just left decides cleanup, and the new entry picks the animation
        /// and the pullCount increment.
        /// </summary>
        private void MoveToNext(bool curIsMove = false)
        {
            bool poleLast = false;
            // CheckMove is evaluated first, so it still runs when curIsMove is true.
            if (rattans[_rattanNum].CheckMove() || curIsMove)
            {
                Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06801.ogg");
                _badDragNum = 0;
                waterFlowCtrl.WaterFlowPause(false);
                BGMove();
                _progress++;
                if (datas[_progress - 1] == Type.Rattan)
                {
                    rattans[_rattanNum].FadeOut();
                }
                else if (datas[_progress - 1] == Type.Pole)
                {
                    // Makes Vine use the fixed _jumpTime instead of the height-based time.
                    poleLast = true;
                }

                // Traced with the current datas, pullCount goes: step 1 Rattan to 1, step 2 Pole
                // to 4, step 3 Rattan to 5, step 4 Alligator to 6, step 5 Rattan to 7, step 6
                // Shore to 8.
                switch (datas[_progress])
                {
                    case Type.Rattan:
                        Vine(poleLast);
                        pullCount++;
                        break;
                    case Type.Pole:
                        Pole();
                        pullCount += 3;
                        break;
                    case Type.Alligator:
                        ChineseCharacterUtility.StartCor(RefSObject, Alligator());
                        pullCount += 1;
                        break;
                    case Type.Shore:
                        // The shore pauses the water before the finish coroutine; no step follows
                        // it.
                        waterFlowCtrl.WaterFlowPause(true);
                        ChineseCharacterUtility.StartCor(RefSObject, GameFinish());
                        pullCount += 1;
                        break;
                }

                // pullCount only grows, so this matches at most once; with the current data that
                // is step 5, and the three bananas are reset and placed on the finish grass before
                // the monkey gets there.
                if (pullCount == targetPullCount - 1)
                {
                    for (int i = 0; i < bananas.Length; i++)
                    {
                        bananas[i].Init();
                        bananas[i].moveTrans.SetParent(FinishGrass);
                        switch (i)
                        {
                            case 0:
                                bananas[i].moveTrans.localPosition = new Vector3(-0.3f, 0.1f, 2.1f);
                                break;
                            case 1:
                                bananas[i].moveTrans.localPosition = new Vector3(-0.2f, 0.1f, 1.5f);
                                break;
                            case 2:
                                bananas[i].moveTrans.localPosition = new Vector3(-0.8f, 0.1f, 1.8f);
                                break;
                        }

                        bananas[i].isShowing = false;
                        bananas[i].isUpdate = true;
                    }
                }

                Log.Info(pullCount.ToString() + " : " + targetPullCount.ToString());
                // The progress bar receives a fraction. For example, 4 / 8 = 0.5. It is not
                // clamped, so a pullCount above targetPullCount sends a value over 1.
                AppCore.Facade.SendNotification("z_0x53f3cmds_move_to_percent", (float)pullCount / (float)targetPullCount);
            }
            else
            {
                // After the second failure in a row the current rattan is slowed; each failure
                // sends the monkey into the river and back, and the count resets on the next
                // success.
                _badDragNum++;
                if (_badDragNum == 2)
                {
                    rattans[_rattanNum].SetSlow();
                }

                InstanceNewMonkey();
            }
        }

        /// <summary>
        /// FixedUpdate calls this on every step once the middle layer is past X -9.42; repeating it
        /// leaves the same active states.
        /// </summary>
        private void SetData()
        {
            FinishGrass.gameObject.SetActive(true);
            NeedDisabledGo.ForEach(x => { x.SetActive(false); });
        }

        /// <summary>
        /// Stops hints and remote input, disables the slide detector's object, resumes scrolling
        /// and jumps the monkey onto the finish grass. The waits of 0.333 and 0.367 s add up to the
        /// 0.7 s jump, so the falling pose starts mid-jump and the bar hides as the monkey lands;
        /// the callback follows 0.3 s later.
        /// </summary>
        private IEnumerator GameFinish()
        {
            ChineseCharacterUtility.RemoveCor(_hintCor);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            monkeyCtrl.PlayOver();
            
            if (_isTv){
                UnBindTvButton();
            }
            
            dragDiractionEvent.gameObject.SetActive(false);
            BGMove();
            // Reparented before the tweens so Vector3.zero and Z 1.125 are positions local to the
            // finish grass.
            MonkeyTrans.SetParent(FinishGrass);
            monkeyCtrl.PlayJump();
            MonkeyTrans.DOLocalJump(Vector3.zero, 1.3f, 1, 0.7f).SetLink(MonkeyTrans.gameObject);
            MonkeyTrans.DOLocalRotate(Vector3.zero, 0.7f).SetLink(MonkeyTrans.gameObject);
            MonkeyTrans.DOLocalMoveZ(1.125f, 0.7f).SetLink(MonkeyTrans.gameObject).OnComplete(() =>
            {
                //开始更新shadow
                Shadow.SetActive(true);
                // The shadow appears and tracks the pelvis only after the landing completes.
                _monkeyUpdateShadow.StartFollow();
            });
            
            yield return Coro.Wait(0.4f - 0.067f);
            monkeyCtrl.PlayFalling();
            yield return Coro.Wait(0.3f + 0.067f);
            AppCore.Facade.SendNotification("z_0x53f3cmds_hide_progress");
            Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06807.ogg");
            yield return Coro.Wait(0.3f);
            _gameFinishCB?.Invoke();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
        }

        /// <summary>
        /// Scrolls the game root, jumps the monkey onto the next rattan's hang point, and on
        /// landing starts the swing, stops the scenery and opens the drag gate, first waiting for
        /// the alligator's entrance when the next entry is Alligator.
        /// </summary>
        private void Vine(bool poleLast)
        {
            _rattanNum++;
            // The root is moved by minus (next rattan's world X + 2) over 1 second; for a rattan
            // at world X 1 it moves 3 units left.
            float xPositon = rattans[_rattanNum].transform.position.x + 2;
            // Kills running tweens on the root, such as a scroll still running from the pole or
            // alligator step, before starting this one.
            UpPart.transform.DOKill();
            float nowYPosition = MonkeyTrans.position.y;
            monkeyCtrl.PlayJump();
            MonkeyTrans.SetParent(rattans[_rattanNum].RattanTrans);
            MonkeyTrans.localEulerAngles = new Vector3(0f, 180f, 0f);
            // Jump time falls linearly with height: Y 2.03 gives 0.4 s, Y 0.98 gives 0.6 s, Y
            // 1.505 gives 0.5 s; a Y outside that range gives a time outside 0.4 to 0.6. After the
            // pole it is _jumpTime, 1 s.
            float f = poleLast ? _jumpTime : _minTime + (_maxY - nowYPosition) / (_maxY - _minY) * (_maxTime - _minTime);
            UpPart.DOMoveX(UpPart.position.x - xPositon, 1f).SetEase(Ease.Linear).SetLink(UpPart.gameObject);
            MonkeyTrans.DOLocalJump(new Vector3(-0.062f, -3.71f, -0.471f), _height, 1, f).SetEase(Ease.Linear)
                .SetLink(MonkeyTrans.gameObject).OnComplete(() =>
                {
                    Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06803.ogg");
                    monkeyCtrl.PlayIdleSwing();
                    rattans[_rattanNum].BeginSwing();
                    BGStop();
                    if (datas[_progress + 1] == Type.Alligator)
                    {
                        CheckTimeToShowAlligator(() =>
                        {
                            waterFlowCtrl.WaterFlowPause(true);
                            _canDrag = true;
                        });
                    }
                    else
                    {
                        waterFlowCtrl.WaterFlowPause(true);
                        _canDrag = true;
                    }
                });
        }


        private void Pole()
        {
            UpPart.DOMoveX(UpPart.localPosition.x - 8.8f, 4).SetLink(UpPart.gameObject);
            monkeyCtrl.PlayJump();
            MonkeyTrans.SetParent(poles[_poleNum].Pole);
            MonkeyTrans.localEulerAngles = new Vector3(0f, 180f, 0f);
            MonkeyTrans.DOLocalJump(new Vector3(-0.06f, -1.827f, -0.611f), _height, 1, 0.7f).SetEase(Ease.Linear)
                .SetLink(MonkeyTrans.gameObject).OnComplete(() =>
                {
                    monkeyCtrl.PlayIdleMoving();
                    poles[_poleNum].Moving(() =>
                    {
                        // With the current datas the entry after the pole is a rattan, so this
                        // check starts no alligator.
                        CheckTimeToShowAlligator();
                    }, () =>
                    {
                        poles[_poleNum].Rotate();
                        _poleNum++;
                        MoveToNext(true);
                    });
                });
        }

        /// <summary>
        /// Starts the next alligator's entrance only when the entry after _progress is Alligator;
        /// callBack runs when StartAnim calls back and never otherwise.
        /// </summary>
        private void CheckTimeToShowAlligator(Action callBack = null)
        {
            if (datas[_progress + 1] == Type.Alligator)
            {
                alligators[_alligatorNum].StartAnim(() => { callBack?.Invoke(); });
            }
        }

        /// <summary>
        /// Scrolls the root 4 units over 2 seconds, fades the rattan and jumps the monkey onto the
        /// alligator. The 0.36 s wait is half of the 0.72 s jump, after which AlligatorHit starts
        /// and the falling pose begins.
        /// </summary>
        private IEnumerator Alligator()
        {
            UpPart.DOMoveX(UpPart.localPosition.x - 4, 2).SetLink(UpPart.gameObject);
            rattans[_rattanNum].FadeOut();
            MonkeyTrans.SetParent(alligators[_alligatorNum].transform);
            MonkeyTrans.localEulerAngles = new Vector3(0f, 270f, 0f);
            monkeyCtrl.PlayJump();
            alligators[_alligatorNum].Move();
            MonkeyTrans.DOLocalJump(new Vector3(-0.76f, 0.06f, _tempX), _height, 1, 0.72f).SetEase(Ease.Linear)
                .SetLink(MonkeyTrans.gameObject);
            yield return Coro.Wait(0.36f);
            ChineseCharacterUtility.StartCor(RefSObject, AlligatorHit());
            monkeyCtrl.PlayFalling();
        }

        /// <summary>
        /// Plays the hit 0.2 s in, advances 0.16 s later, and bumps _alligatorNum only 0.5 s after
        /// that, so code run by that MoveToNext still sees the old index.
        /// </summary>
        private IEnumerator AlligatorHit()
        {
            yield return Coro.Wait(0.2f);
            Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06806.ogg");
            alligators[_alligatorNum].PlayHit();
            yield return Coro.Wait(0.16f);
            MoveToNext(true);
            yield return Coro.Wait(0.5f);
            _alligatorNum++;
        }

        /// <summary>
        /// Detaches the monkey from the rattan onto this widget's root, faces it, and starts the
        /// fall.
        /// </summary>
        private void InstanceNewMonkey()
        {
            MonkeyTrans.SetParent(_thisTrans);
            MonkeyTrans.localEulerAngles = new Vector3(0f, 180f, 0f);
            ChineseCharacterUtility.StartCor(RefSObject, JumpToRiver());
        }

        /// <summary>
        /// Jumps for 0.36 s to a world point 2 units right of the monkey's local X at Y -0.31; the
        /// falling pose starts 0.14 s in. On landing it struggles, is hidden by an instant zero
        /// scale, and MonkeyMoveDown puts it back.
        /// </summary>
        private IEnumerator JumpToRiver()
        {
            monkeyCtrl.PlayJump();
            MonkeyTrans.DOJump(new Vector3(MonkeyTrans.localPosition.x + 2f, -0.31f, -2f), 0.8f, 1, 0.36f)
                .SetEase(Ease.Linear).SetLink(MonkeyTrans.gameObject)
                .OnComplete(() =>
                {
                    monkeyCtrl.PlayDrowing();
                    StruggleInRiver(() =>
                        {
                            MonkeyTrans.DOScale(0f, 0f).SetLink(MonkeyTrans.gameObject).OnComplete(() =>
                            {
                                ChineseCharacterUtility.StartCor(RefSObject, MonkeyMoveDown());
                            });
                        }
                    );
                });
            yield return Coro.Wait(0.14f);
            monkeyCtrl.PlayFalling();
        }

        /// <summary>
        /// The monkey reappears at the current rattan's head by scaling up over 0.2 s, the leaf
        /// effect plays there, then it slides 0.4 s down to the hang offset and the drag gate opens
        /// again.
        /// </summary>
        private IEnumerator MonkeyMoveDown()
        {
            MonkeyTrans.SetParent(rattans[_rattanNum].RattanTrans);
            monkeyCtrl.PlayIdleSwing();
            MonkeyTrans.localEulerAngles = new Vector3(0, 180, 0);
            MonkeyTrans.localPosition = new Vector3(-0.14f, 0, 0);
            MonkeyTrans.DOScale(1, 0.2f).SetLink(MonkeyTrans.gameObject);
            yield return Coro.Wait(0.2f);
            // Disabling before moving and re-enabling restarts the effect at its new parent.
            LeafEffect.SetActive(false);
            LeafEffect.transform.SetParent(MonkeyTrans.parent);
            LeafEffect.transform.localPosition = Vector3.zero;
            LeafEffect.SetActive(true);
            Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06802.ogg");
            MonkeyTrans.DOLocalMove(new Vector3(-0.062f, -3.71f, -0.471f), 0.4f).SetEase(Ease.Linear)
                .SetLink(MonkeyTrans.gameObject);
            yield return Coro.Wait(0.4f);
            _canDrag = true;
        }

        /// <summary>
        /// Three dips between Y -1.12 and -0.31: five 0.4 s moves and four 0.3 s pauses, 3.2 s in
        /// all. Auto-kill is off so later failures replay it with Restart; the OnComplete from the
        /// first call stays, so callBack from later calls is not used.
        /// </summary>
        private void StruggleInRiver(Action callBack)
        {
            if (_s == null)
            {
                _s = DOTween.Sequence().SetLink(gameObject);
                _s.Append(MonkeyTrans.DOMoveY(-1.12f, 0.4f).SetEase(Ease.Linear).SetLink(MonkeyTrans.gameObject))
                    .AppendInterval(0.3f)
                    .Append(MonkeyTrans.DOMoveY(-0.31f, 0.4f).SetEase(Ease.Linear).SetLink(MonkeyTrans.gameObject))
                    .AppendInterval(0.3f)
                    .Append(MonkeyTrans.DOMoveY(-1.12f, 0.4f).SetEase(Ease.Linear).SetLink(MonkeyTrans.gameObject))
                    .AppendInterval(0.3f)
                    .Append(MonkeyTrans.DOMoveY(-0.31f, 0.4f).SetEase(Ease.Linear).SetLink(MonkeyTrans.gameObject))
                    .AppendInterval(0.3f)
                    .Append(MonkeyTrans.DOMoveY(-1.12f, 0.4f).SetEase(Ease.Linear).SetLink(MonkeyTrans.gameObject))
                    .SetAutoKill(false).OnComplete(() => { callBack?.Invoke(); });
            }
            else
            {
                _s.Restart();
            }
        }

        /// <summary>
        /// Called when the monkey lands on a rattan, stopping all scenery widgets and the
        /// middle-layer scroll.
        /// </summary>
        private void BGStop()
        {
            for (int i = 0; i < others.Length; i++)
            {
                others[i].isUpdate = false;
            }

            _isMid = false;
        }

        /// <summary>
        /// Called as each step begins and at the finish, starting all scenery widgets and the
        /// middle-layer scroll.
        /// </summary>
        private void BGMove()
        {
            for (int i = 0; i < others.Length; i++)
            {
                others[i].isUpdate = true;
            }

            _isMid = true;
        }

        /// <summary>
        /// OnUp calls this once, with the middle scenery and MoveParentMid.
        /// </summary>
        private void SetGrassInit(PassThroughItemControl_Widget[] passItems, Transform parent)
        {
            for (int i = 0; i < passItems.Length; i++)
            {
                passItems[i].Init();
                passItems[i].moveTrans.SetParent(parent);
                passItems[i].isShowing = true;
                passItems[i].isUpdate = true;
            }
        }

        /// <summary>
        /// Past X -9.42 the finish scenery is swapped in; the middle layer keeps scrolling while
        /// _isMid is set.
        /// </summary>
        private void FixedUpdate()
        {
            if (MoveParentMid.transform.position.x < -9.42f)
            {
                SetData();
            }

            CheckMoveWitch(_isMid, MoveParentMid);
        }

        /// <summary>
        /// Moves moveTrans left by _speed per call while isBegin is set, until MoveParentMid
        /// reaches X -11 or less. The limit is read from MoveParentMid, not moveTrans; the only
        /// call passes MoveParentMid as both.
        /// </summary>
        private void CheckMoveWitch(bool isBegin, Transform moveTrans)
        {
            if (isBegin && MoveParentMid.transform.position.x > -11)
                moveTrans.Translate(Vector3.right * -_speed, Space.World);
        }

        /// <summary>
        /// Waits, shows the drag hint, then starts a fresh copy of itself and stores it in
        /// _hintCor, so the hint repeats every 5.2 s until OnDragRight or GameFinish removes the
        /// current one.
        /// </summary>
        private IEnumerator RepeatCoroutine(float time = 5.2f)
        {
            yield return Coro.Wait(time);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", MonkeyTrans.position,
                MonkeyTrans.position + new Vector3(1.5f, 0f, 0f));
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine());
        }

        /// <summary>
        /// Hooks a rightward slide on obj to OnDown, OnDragRight and OnUp, and the remote on TV
        /// devices. If Init has not run yet the detector starts disabled and Init enables it.
        /// </summary>
        public void InitSlide(GameObject obj)
        {
            if (_isTv){
                BindTvButton();
            }
            
            dragDiractionEvent = obj.OnSlide(SlideEvent.Direction.Right, OnDown, OnDragRight, OnUp);
            dragDiractionEvent.SetDisX(10f);
            if (!_isInit)
                dragDiractionEvent.enabled = false;
        }

        /// <summary>
        /// On TV devices, removes the remote handlers when the widget is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv){
                UnBindTvButton();
            }
        }

        /// <summary>
        /// Seven steps, indexed 0 to 6; MoveToNext starts from index 0 and advances one entry per
        /// step.
        /// </summary>
        private void InitData()
        {
            datas = new[]
            {
                Type.Rattan, Type.Rattan, Type.Pole, Type.Rattan, Type.Alligator, Type.Rattan, Type.Shore
            };
        }

        /// <summary>
        /// Step kinds stored in datas; MoveToNext switches on them.
        /// </summary>
        public enum Type
        {
            Rattan,
            Pole,
            Alligator,
            Shore
        }

        /// <summary>
        /// Passes the widget's transform to the base widget.
        /// </summary>
        protected Right_GameTick(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves scene objects by path under outParent into the public properties.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            Shadow = BaseView.FindObject("游戏部分/猴子/汉字新字教学@新猴子_NOani_0/TrainingShadow (1)", outParent);
            CharacterEffect = BaseView.FindObject("字特效", outParent);
            FinishGrass = BaseView.FindObject(
                "PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (2)/新汉字-新字教学-第20课场景-汉字右-终点草地 (1)", outParent).transform;
            LeafEffect = BaseView.FindObject("游戏部分/藤蔓 (1)/藤蔓头部位置/落叶效果", outParent);
            MoveParentMid = BaseView.FindObject("[移动物体]", outParent).transform;
            MonkeyTrans = BaseView.FindObject("游戏部分/猴子", outParent).transform;
            UpPart = BaseView.FindObject("游戏部分", outParent).transform;
            Water = BaseView.FindObject("PageItems/水面/新汉字-新字教学-第20课场景-汉字右-水", outParent);
            LotusArr = new GameObject[]
            {
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷叶02", outParent),
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷叶L", outParent),
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷花", outParent),
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷花1", outParent),
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷花2", outParent)
            };
            // SetData hides these once the middle layer passes X -9.42.
            NeedDisabledGo = new List<GameObject>()
            {
                BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (1)", outParent),
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷叶02", outParent),
                BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷叶L", outParent),
            };

            // Children 0 to 9 of the game root become rattans by index, so reordering that
            // hierarchy changes the course.
            GameObject tempPart = BaseView.FindObject("游戏部分", outParent);
            RattansArr = new GameObject[10];
            for (int i = 0; i < RattansArr.Length; i++)
            {
                RattansArr[i] = tempPart.transform.GetChild(i).gameObject;
            }

            AlligatorsArr = new GameObject[]
            {
                BaseView.FindObject("水中部分/鳄鱼", outParent),
            };
            PolesArr = new GameObject[]
            {
                BaseView.FindObject("游戏部分/藤条 (14)", outParent),
            };
        }

        /// <summary>
        /// Creates 20 pass-through widgets with the same X ranges, each idle and hidden. Order
        /// matters: OnInit takes the first 17 as passItemsMid and the last 3 as bananas.
        /// </summary>
        public List<PassThroughItemControl_Widget> CreatePassThroughItemControl(Transform root)
        {
            List<PassThroughItemControl_Widget> items = new List<PassThroughItemControl_Widget>();
            //按遮挡程度放置,0>1  
            var go1 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-背景植物02", root);
            var widget1 = this.AddWidget<PassThroughItemControl_Widget>(go1.transform);
            widget1.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget1.isUpdate = false;
            widget1.startEndX = new Vector2(3.91f, -3.95f);
            widget1.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget1.isShowing = false;
            widget1.scaleDir = ScaleDiraction.All;
            items.Add(widget1);

            var go2 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-背景植物03", root);
            var widget2 = this.AddWidget<PassThroughItemControl_Widget>(go2.transform);
            widget2.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget2.isUpdate = false;
            widget2.startEndX = new Vector2(3.91f, -3.95f);
            widget2.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget2.isShowing = false;
            widget2.scaleDir = ScaleDiraction.All;
            items.Add(widget2);

            var go3 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷叶02", root);
            var widget3 = this.AddWidget<PassThroughItemControl_Widget>(go3.transform);
            widget3.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget3.isUpdate = false;
            widget3.startEndX = new Vector2(3.91f, -3.95f);
            widget3.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget3.isShowing = false;
            widget3.scaleDir = ScaleDiraction.All;
            items.Add(widget3);

            var go4 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷叶L", root);
            var widget4 = this.AddWidget<PassThroughItemControl_Widget>(go4.transform);
            widget4.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget4.isUpdate = false;
            widget4.startEndX = new Vector2(3.91f, -3.95f);
            widget4.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget4.isShowing = false;
            widget4.scaleDir = ScaleDiraction.All;
            items.Add(widget4);

            var go5 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷花", root);
            var widget5 = this.AddWidget<PassThroughItemControl_Widget>(go5.transform);
            widget5.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget5.isUpdate = false;
            widget5.startEndX = new Vector2(3.91f, -3.95f);
            widget5.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget5.isShowing = false;
            widget5.scaleDir = ScaleDiraction.All;
            items.Add(widget5);

            var go6 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷花1", root);
            var widget6 = this.AddWidget<PassThroughItemControl_Widget>(go6.transform);
            widget6.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget6.isUpdate = false;
            widget6.startEndX = new Vector2(3.91f, -3.95f);
            widget6.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget6.isShowing = false;
            widget6.scaleDir = ScaleDiraction.All;
            items.Add(widget6);

            var go7 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-荷花2", root);
            var widget7 = this.AddWidget<PassThroughItemControl_Widget>(go7.transform);
            widget7.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget7.isUpdate = false;
            widget7.startEndX = new Vector2(3.91f, -3.95f);
            widget7.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget7.isShowing = false;
            widget7.scaleDir = ScaleDiraction.All;
            items.Add(widget7);

            var go8 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草01", root);
            var widget8 = this.AddWidget<PassThroughItemControl_Widget>(go8.transform);
            widget8.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget8.isUpdate = false;
            widget8.startEndX = new Vector2(3.91f, -3.95f);
            widget8.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget8.isShowing = false;
            widget8.scaleDir = ScaleDiraction.All;
            items.Add(widget8);

            var go9 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草02", root);
            var widget9 = this.AddWidget<PassThroughItemControl_Widget>(go9.transform);
            widget9.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget9.isUpdate = false;
            widget9.startEndX = new Vector2(3.91f, -3.95f);
            widget9.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget9.isShowing = false;
            widget9.scaleDir = ScaleDiraction.All;
            items.Add(widget9);

            var go10 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草03", root);
            var widget10 = this.AddWidget<PassThroughItemControl_Widget>(go10.transform);
            widget10.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget10.isUpdate = false;
            widget10.startEndX = new Vector2(3.91f, -3.95f);
            widget10.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget10.isShowing = false;
            widget10.scaleDir = ScaleDiraction.All;
            items.Add(widget10);

            var go11 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草04", root);
            var widget11 = this.AddWidget<PassThroughItemControl_Widget>(go11.transform);
            widget11.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget11.isUpdate = false;
            widget11.startEndX = new Vector2(3.91f, -3.95f);
            widget11.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget11.isShowing = false;
            widget11.scaleDir = ScaleDiraction.All;
            items.Add(widget11);

            var go12 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草05", root);
            var widget12 = this.AddWidget<PassThroughItemControl_Widget>(go12.transform);
            widget12.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget12.isUpdate = false;
            widget12.startEndX = new Vector2(3.91f, -3.95f);
            widget12.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget12.isShowing = false;
            widget12.scaleDir = ScaleDiraction.All;
            items.Add(widget12);

            var go13 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草06", root);
            var widget13 = this.AddWidget<PassThroughItemControl_Widget>(go13.transform);
            widget13.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget13.isUpdate = false;
            widget13.startEndX = new Vector2(3.91f, -3.95f);
            widget13.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget13.isShowing = false;
            widget13.scaleDir = ScaleDiraction.All;
            items.Add(widget13);

            var go14 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草07", root);
            var widget14 = this.AddWidget<PassThroughItemControl_Widget>(go14.transform);
            widget14.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget14.isUpdate = false;
            widget14.startEndX = new Vector2(3.91f, -3.95f);
            widget14.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget14.isShowing = false;
            widget14.scaleDir = ScaleDiraction.All;
            items.Add(widget14);

            var go15 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草08", root);
            var widget15 = this.AddWidget<PassThroughItemControl_Widget>(go15.transform);
            widget15.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget15.isUpdate = false;
            widget15.startEndX = new Vector2(3.91f, -3.95f);
            widget15.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget15.isShowing = false;
            widget15.scaleDir = ScaleDiraction.All;
            items.Add(widget15);

            var go16 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草09", root);
            var widget16 = this.AddWidget<PassThroughItemControl_Widget>(go16.transform);
            widget16.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget16.isUpdate = false;
            widget16.startEndX = new Vector2(3.91f, -3.95f);
            widget16.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget16.isShowing = false;
            widget16.scaleDir = ScaleDiraction.All;
            items.Add(widget16);

            var go17 = BaseView.FindObject("PageItems/新字教学-第20课场景-汉字右-中景花草10", root);
            var widget17 = this.AddWidget<PassThroughItemControl_Widget>(go17.transform);
            widget17.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget17.isUpdate = false;
            widget17.startEndX = new Vector2(3.91f, -3.95f);
            widget17.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget17.isShowing = false;
            widget17.scaleDir = ScaleDiraction.All;
            items.Add(widget17);

            // Entries 18 to 20 become the bananas array.
            var go18 = BaseView.FindObject("PageItems/新汉字-新字教学-第27课道具-食物-香蕉", root);
            var widget18 = this.AddWidget<PassThroughItemControl_Widget>(go18.transform);
            widget18.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget18.isUpdate = false;
            widget18.startEndX = new Vector2(3.91f, -3.95f);
            widget18.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget18.isShowing = false;
            widget18.scaleDir = ScaleDiraction.All;
            items.Add(widget18);
            var go19 = BaseView.FindObject("PageItems/新汉字-新字教学-第27课道具-食物-香蕉 (1)", root);
            var widget19 = this.AddWidget<PassThroughItemControl_Widget>(go19.transform);
            widget19.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget19.isUpdate = false;
            widget19.startEndX = new Vector2(3.91f, -3.95f);
            widget19.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget19.isShowing = false;
            widget19.scaleDir = ScaleDiraction.All;
            items.Add(widget19);
            var go20 = BaseView.FindObject("PageItems/新汉字-新字教学-第27课道具-食物-香蕉 (2)", root);
            var widget20 = this.AddWidget<PassThroughItemControl_Widget>(go20.transform);
            widget20.oriParent = BaseView.FindObject("PageItems", root).transform;
            widget20.isUpdate = false;
            widget20.startEndX = new Vector2(3.91f, -3.95f);
            widget20.startShowAndHideX = new Vector2(3.13f, -3.3f);
            widget20.isShowing = false;
            widget20.scaleDir = ScaleDiraction.All;
            items.Add(widget20);
            return items;
        }

        /// <summary>
        /// Creates five scrolling scenery widgets, each moving its own transform and naming another
        /// member of its group as relayTrans: the two ground pieces point at each other with
        /// distance 7.7887, and the three leaf pieces form a cycle with distance 7.
        /// </summary>
        public List<MovingWaterAndShore_Widget> CreateMovingWaterAndShore(Transform root)
        {
            List<MovingWaterAndShore_Widget> mvs = new List<MovingWaterAndShore_Widget>();
            var go1 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (1)", root);
            var widget1 = this.AddWidget<MovingWaterAndShore_Widget>(go1.transform);
            widget1.dir = 1;
            widget1.moveTrans = go1.transform;
            widget1.isUpdate = false;
            widget1.endPos = new Vector3(-7.784242f, 0.01400018f, 1.789428f);
            widget1.relayTrans = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (2)", root).transform;
            widget1.distance = 7.7887f;
            mvs.Add(widget1);


            var go2 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (2)", root);
            var widget2 = this.AddWidget<MovingWaterAndShore_Widget>(go2.transform);
            widget2.dir = 1;
            widget2.moveTrans = go2.transform;
            widget2.isUpdate = false;
            widget2.endPos = new Vector3(-7.784242f, 0.01400018f, 1.789428f);
            widget2.relayTrans = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (1)", root).transform;
            widget2.distance = 7.7887f;
            mvs.Add(widget2);


            var go3 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-叶子", root);
            var widget3 = this.AddWidget<MovingWaterAndShore_Widget>(go3.transform);
            widget3.dir = 1;
            widget3.moveTrans = go3.transform;
            widget3.isUpdate = false;
            widget3.endPos = new Vector3(-11.75f, 0.01400018f, 1.789428f);
            widget3.relayTrans = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-叶子 2", root).transform;
            widget3.distance = 7f;
            mvs.Add(widget3);

            var go4 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-叶子 1", root);
            var widget4 = this.AddWidget<MovingWaterAndShore_Widget>(go4.transform);
            widget4.dir = 1;
            widget4.moveTrans = go4.transform;
            widget4.isUpdate = false;
            widget4.endPos = new Vector3(-11.75f, 0.01400018f, 1.789428f);
            widget4.relayTrans = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-叶子", root).transform;
            widget4.distance = 7f;
            mvs.Add(widget4);

            var go5 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-叶子 2", root);
            var widget5 = this.AddWidget<MovingWaterAndShore_Widget>(go5.transform);
            widget5.dir = 1;
            widget5.moveTrans = go5.transform;
            widget5.isUpdate = false;
            widget5.endPos = new Vector3(-11.75f, 0.01400018f, 1.789428f);
            widget5.relayTrans = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-叶子 1", root).transform;
            widget5.distance = 7f;
            mvs.Add(widget5);
            return mvs;
        }
    }
}
