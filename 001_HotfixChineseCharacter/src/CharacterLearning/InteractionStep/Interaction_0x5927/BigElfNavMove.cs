/*
 * Drives a draggable elf in a Unity scene. The player drags it across a ground quad, or holds
 * direction buttons on TV, and it moves through a NavMeshAgent. When its trigger touches a macaron
 * it eats it and grows if the macaron's size class is no larger than its own, and otherwise plays
 * a dizzy reaction. Initialize hides it at zero scale, InitElf wires the trigger, computes growth
 * thresholds and scales it in, and SetStartDrag enables input after the camera move. The
 * _isStartDrag flag gates input and trigger handling while eating or dizzy. Reaching Huge size
 * ends the game, and idle timers show drag guides and repeat a voice prompt.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public class BigElfNavMove : BaseWidgetWithSObject
    {
        private Animator _playerAnim;
        NavMeshAgent _playerAgent;
        Collider _playerCollider;
        public float[] elfSize = { 0.9f, 1f, 1.1f, 1.2f };
        /// <summary>
        /// Points needed at each size index before the elf grows to the next one, indexed by the
        /// current elfSizeType; SetSizeScore overwrites these when the macaron level list has the
        /// same length.
        /// </summary>
        public int[] changeSizeScore = { 2, 5, 7 };
        /// <summary>
        /// Scale that ShowElf applies for each size index, so it needs an entry for every size the
        /// elf can reach, including the final one.
        /// </summary>
        public float[] scaleSize = { 1f, 1.3f, 1.6f, 1.9f };
        public float moveSpeed = 3f;
        /// <summary>
        /// Factor passed to GetMoveDirection3D when a TV direction button is pressed.
        /// </summary>
        float _mul = 0.25f;
        public Action finishAction;

        public BigElfEatMacarons macarons;
        public Transform CameraPointTF { get; private set; }
        public Transform QuadTF { get; private set; }
        public Transform MouthPosTF { get; private set; }
        public Transform ChineseEFPos { get; private set; }

        public PlayTrigger playerTrigger;
        public ElfSizeType elfSizeType;

        public Vector3 moveVect;
        /// <summary>
        /// Points eaten toward the current threshold; reset to zero on each growth so surplus
        /// points are dropped, e.g. threshold 2 and a 3-point macaron grows the elf and starts the
        /// next size at 0.
        /// </summary>
        int _curScore;
        /// <summary>
        /// Sum of all thresholds, accumulated once in InitElf.
        /// </summary>
        int _totalScore;

        BigElfEatMacarons _bigElfEatMacarons;
        /// <summary>
        /// Master gate for pointer, TV and trigger handling; cleared while a macaron is being eaten
        /// or the elf is dizzy, set again when that sequence finishes.
        /// </summary>
        bool _isStartDrag;
        /// <summary>
        /// True only while a press that started on the elf is held; Update moves the elf only while
        /// this is set.
        /// </summary>
        bool _isClickDrag;
        /// <summary>
        /// Mirrors whether the Walk animator bool was last set, so Update does not restart the walk
        /// animation every frame.
        /// </summary>
        bool _isWalk;
        /// <summary>
        /// Becomes true on the first successful eat, which switches idle tips from the first guide
        /// to the general one.
        /// </summary>
        bool _isGuideOver;
        public bool isGameOver;
        public new EffectHolder ChangeSizeEF_EffectHolder { get; private set; }
        public GameObject EatEF { get; private set; }
        public new EffectHolder EatEF_EffectHolder { get; private set; }

        public GameObject DisAppearEF { get; private set; }

        public GameObject[] chineseEF;
        public GameObject ShadowObj { get; private set; }

        /// <summary>
        /// Handles for the pending tip and repeating voice timers; CancleNoOperateTip cancels all
        /// four together.
        /// </summary>
        ITimeHandler _fingerNoOperatorTip;
        ITimeHandler _noOperateTip;
        List<ITimeHandler> _playFirstTipSound;
        List<ITimeHandler> _playTipSound;
        bool _isTV;

        protected override void Initialize()
        {
            base.Initialize();
            // The agent starts disabled and the elf at zero scale, so it neither moves nor shows
            // until InitElf scales it in and SetStartDrag enables the agent.
            _playerAgent = transform.GetComponent<NavMeshAgent>();
            _playerCollider = transform.GetComponent<Collider>();
            _playerAnim = transform.GetChild(0).GetComponent<Animator>();
            _playerAgent.enabled = false;
            transform.localScale = Vector3.zero;
            playerTrigger = AddWidget<PlayTrigger>(transform.GetChild(0));
            // Camera point and ground quad are looked up under the grandparent, outside this elf's
            // own hierarchy.
            FindOutside(transform.parent.parent);
            gameObject.HandleUpdateEvent(Update);
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public async void LoadBar(int targetCount)
        {
            AppCore.UI.Show(UIs.WndNormalBar);
            string iconPath = "z_0x5927.seg/texture/汉字大.png";
            // The bar must finish initializing before the show notification is sent, hence the
            // await.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(0, 300, 0), iconPath, targetCount, true);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
        }

        Camera GetMainCamera()
        {
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            return cameraProxy.mainCameraWidget.Self_Camera;
        }

        public void SetSizeScore()
        {
            // Thresholds are only recomputed when there is one level entry per threshold;
            // otherwise the field defaults stay.
            if (changeSizeScore.Length != _bigElfEatMacarons.levleParamerList.Count)
                return;
            for (int i = 0; i < _bigElfEatMacarons.levleParamerList.Count; i++)
            {
                // Threshold for a level is the points of the macarons it spawns: small, centre and
                // big counts times their per-size scores, e.g. 2 small, 1 centre, 0 big with
                // scores {1,2,3} gives 2*1+1*2+0*3 = 4.
                changeSizeScore[i] = _bigElfEatMacarons.levleParamerList[i].smallNum * _bigElfEatMacarons.macaronScore[0] + _bigElfEatMacarons.levleParamerList[i].centerNum * _bigElfEatMacarons.macaronScore[1] + _bigElfEatMacarons.levleParamerList[i].bigNum * _bigElfEatMacarons.macaronScore[2];
            }
            // The first threshold also counts one extra small macaron; e.g. 4 becomes 4+1 = 5 with
            // a small score of 1.
            changeSizeScore[0] += _bigElfEatMacarons.macaronScore[0];
        }

        public void InitElf(BigElfEatMacarons bigElfEatMacarons)
        {
            _bigElfEatMacarons = bigElfEatMacarons;
            // The trigger callback is wired before anything else, so eating works only after
            // InitElf; SetSizeScore needs _bigElfEatMacarons set just above.
            playerTrigger.triggerEvent = OnTriggerEvent;
            SetSizeScore();
            for (int i = 0; i < changeSizeScore.Length; i++)
            {
                _totalScore += changeSizeScore[i];
            }
            ShowElf(0.3f, delegate
            {
                SetAnim("Speak");
            });
        }

        public void SetStartDrag()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            _bigElfEatMacarons.SpawnGuideMacaron();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPointTF, 0.6f);
            // Input is enabled only after the same 0.6 s the camera move is given, so the player
            // cannot drag during the camera transition.
            RefSObject.Invoke(() =>
            {
                AddWidget<DragEvent3DWidget>(transform).SetDrag(GetMainCamera(), OnDown, OnDrag, OnUp).SetUpdatePositionState(false);

                AddTVInput();
                _isStartDrag = true;
                TVButtonListenSwitch(true);
                // Enabling the agent here is what lets Update and the TV handlers move the elf;
                // the first guide tip starts at the same moment.
                if (_playerAgent != null)
                {
                    _playerAgent.enabled = true;
                    InvokeFirstNoOperateTip();
                }
            }, 0.6f);
        }

        void ShowElf(float time = 0.3f, TweenCallback callback = null)
        {
            // Tweens to the scale of the current size index, so calling it after elfSizeType
            // changes plays the growth; SetLink ties the tween to this object's lifetime.
            transform.DOScale(scaleSize[(int)elfSizeType] * Vector3.one, time).SetEase(Ease.OutCubic).SetLink(transform.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        public void SetAnim(string anim)
        {
            // All state bools are cleared first so only the requested one is true; the Walk check
            // keeps _isWalk in step with the animator.
            ResetAllAnim();
            if (anim == "Walk")
            {
                _isWalk = true;
            }
            else
            {
                _isWalk = false;
            }
            _playerAnim.SetBool(anim, true);
        }

        void ResetAllAnim()
        {
            _playerAnim.SetBool("Happy", false);
            _playerAnim.SetBool("Walk", false);
            _playerAnim.SetBool("Idle", false);
            _playerAnim.SetBool("Speak", false);
            _playerAnim.SetBool("Vertigo", false);
        }


        protected void OnDown(DragEvent3D ev)
        {
            if (!_isStartDrag || isGameOver)
            {
                return;
            }
            // A press counts only if some hit collider has the same name as this elf; the ray
            // comes from the live mouse position, not from the drag event.
            var ray = GetMainCamera().ScreenPointToRay(Input.mousePosition);
            var raycastAll = Physics.RaycastAll(ray);
            foreach (var hit in raycastAll)
            {
                if (hit.collider.gameObject.name == transform.name)
                {
                    _isClickDrag = true;
                    SetAnim("Idle");
                    CancleNoOperateTip();
                    break;
                }
            }
        }


        protected void OnDrag(DragEvent3D ev)
        {
        }

        public void Update()
        {
            if (_isClickDrag && _isStartDrag && !isGameOver)
            {
                // Each frame while held, the pointer is projected onto the ground quad and the hit
                // point, flattened to the elf's height, becomes the walk target.
                var ray = GetMainCamera().ScreenPointToRay(Input.mousePosition);
                var raycastAll = Physics.RaycastAll(ray);
                foreach (var hit in raycastAll)
                {
                    if (hit.collider.gameObject.name == QuadTF.name)
                    {
                        Vector3 _target = new Vector3(hit.point.x, transform.position.y, hit.point.z);
                        // Targets within 0.2 units are ignored, which stops the elf jittering and
                        // turning in place under the pointer.
                        if (Mathf.Abs(Vector3.Distance(transform.position, _target)) >= 0.2f)
                        {
                            if (!_playerAnim.GetCurrentAnimatorStateInfo(0).IsName("大精灵_汉字大_走路") && !_isWalk)
                            {
                                SetAnim("Walk");
                            }
                            ElfRotation(_target);
                            moveVect = _target - transform.position;
                            moveVect = moveVect.normalized;
                            // Any navigation path is cleared before the manual Move, so a
                            // destination left by the TV controls does not pull against the drag.
                            _playerAgent.isStopped = true;
                            _playerAgent.ResetPath();
                            _playerAgent.isStopped = false;
                            // Speed is scaled by frame time, e.g. 3 units/s at 60 fps moves about
                            // 0.05 units per frame, and the agent keeps the step on the NavMesh.
                            _playerAgent.Move(moveVect * moveSpeed * Time.deltaTime);
                        }
                    }
                }
            }
        }


        protected void OnUp(DragEvent3D ev)
        {
            if (!_isClickDrag || isGameOver)
            {
                return;
            }
            _isClickDrag = false;
            // The elf turns back to face the camera only when it is rotated; otherwise it just
            // idles.
            if (transform.eulerAngles.y != 0)
            {
                SetLookAtUs();
            }
            else
            {
                SetAnim("Idle");
            }
            // Releasing restarts the idle tips, the first-guide version until a macaron has been
            // eaten.
            if (_isGuideOver)
            {
                InvokeNoOperateTip();
            }
            else
            {
                InvokeFirstNoOperateTip();
            }
        }

        void SetLookAtUs(TweenCallback callback = null)
        {
            // Folds the yaw to the shorter side, e.g. 270 becomes 90, and the turn takes 0.005 s
            // per degree, so 90 degrees lasts 0.45 s.
            float yAngle = transform.localEulerAngles.y;
            if (yAngle > 180)
            {
                yAngle = 360 - yAngle;
            }
            SetAnim("Walk");
            // Earlier tweens on the transform are killed so they do not fight this rotation.
            transform.DOKill();
            transform.DOLocalRotate(Vector3.zero, yAngle * 0.005f).OnComplete(() =>
            {
                SetAnim("Idle");
                callback?.Invoke();
            }).SetLink(transform.gameObject);
        }

        void ElfRotation(Vector3 target)
        {
            Vector3 offset = target - transform.position;
            // Vector3.Angle is unsigned, so the dot product with the right vector picks the turn
            // direction: positive turns right, otherwise left.
            var angle = Vector3.Angle(offset, transform.forward);
            offset = offset.normalized;
            var dot = Vector3.Dot(offset, transform.right);
            if (dot > 0)
            {
                Quaternion tagetRotation = Quaternion.Euler(0, angle, 0) * transform.rotation;
                // Lerp factor is frame time times 10, e.g. about 0.17 at 60 fps, so the elf covers
                // roughly a sixth of the remaining turn per frame.
                transform.rotation = Quaternion.Lerp(transform.rotation, tagetRotation, Time.deltaTime * 10);
            }
            else
            {
                Quaternion tagetRotation = Quaternion.Euler(0, -angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, tagetRotation, Time.deltaTime * 10);
            }
        }

        void OnTriggerEvent(Collider other)
        {
            // Only colliders whose name contains the fixed text are treated as macarons, and only
            // while input is live and the game is running.
            if (_isStartDrag && !isGameOver && other.name.Contains("马卡龙"))
            {
                if (_isTV)
                {
                    StopMoveTween();
                }
                var macaronItem = macarons.FindMcr(other.transform);
                // Clearing the gate blocks further drags and triggers until the eat or dizzy
                // sequence sets it again.
                _isStartDrag = false;
                // The elf can eat a macaron whose size class is at most its own; a larger one
                // makes it dizzy.
                if ((int)macaronItem.sizeType <= (int)elfSizeType)
                {
                    SetAnim("Idle");
                    if (!_isGuideOver)
                    {
                        _isGuideOver = true;
                        // The first successful eat ends the guide and spawns the full set of
                        // macarons.
                        _bigElfEatMacarons.SpawnMacarons();
                    }
                    // The macaron's colour type indexes chineseEF, so LoadCharacter must have
                    // filled the three effects before the first eat.
                    PlayCharacterEFandAudio((int)macaronItem.macaronColorType);
                    ChangeSizeEF_EffectHolder.gameObject.SetActive(false);
                    EatEF_EffectHolder.Play();
                    EatEF.SetActive(true);
                    Audio.Sound.Play("z_0x5927.seg/audio/sound/sfxcgxzda06901.ogg");
                    // Growth and scoring happen only after the eat animation reaches the mouth,
                    // through the callback.
                    macaronItem.EatHide(MouthPosTF, delegate
                    {
                        ChangBigSize(macaronItem);
                    });
                }
                else
                {
                    HitVeritgo();
                }
            }
        }

        void HitVeritgo()
        {
            // The agent is halted for the whole reaction; after a 0.5 s delay the model child
            // tilts forward and slides 0.45 units.
            _playerAgent.isStopped = true;
            SetAnim("Vertigo");
            transform.GetChild(0).DOLocalMoveZ(0.45f, 0.2f).SetEase(Ease.OutCubic).SetDelay(0.5f).SetLink(transform.gameObject);
            transform.GetChild(0).DOLocalRotate(new Vector3(-90f, 0f, 0f), 0.2f).SetEase(Ease.OutCubic).SetDelay(0.5f).SetLink(transform.gameObject);
            // After 2.5 s the tilt is undone, the elf turns to face the camera, and only then are
            // input and the agent resumed.
            RefSObject.Invoke(() =>
            {
                SetAnim("Idle");
                transform.GetChild(0).DOLocalMoveZ(0, 0.2f).SetEase(Ease.OutCubic).SetLink(transform.gameObject);
                transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.OutCubic).SetLink(transform.gameObject).OnComplete(() =>
                {
                    SetLookAtUs(delegate
                    {
                        _isStartDrag = true;
                        _playerAgent.isStopped = false;
                    });
                });
            }, 2.5f);
        }

        void ChangBigSize(MacaronsItem macaronsItem)
        {
            // The threshold is read at the current size before it is raised, and the old size is
            // kept for the UI comparison below.
            _curScore += macaronsItem.GetScore();
            ElfSizeType curElfSizeType = elfSizeType;
            if (_curScore >= changeSizeScore[(int)elfSizeType])
            {
                _curScore = 0;
                // Growth advances one size per eat, even when the score passes the threshold by a
                // wide margin.
                elfSizeType += 1;
                Audio.Sound.Play("z_0x5927.seg/audio/sound/sfxcgxzda06902.ogg");
                ChangeSizeEF_EffectHolder.gameObject.SetActive(true);
                ChangeSizeEF_EffectHolder.Play();
                // The grow effect plays first, the scale-up starts 0.2 s later, and input returns
                // another 0.3 s after that.
                RefSObject.Invoke(() =>
                {
                    ShowElf(0.3f);
                    RefSObject.Invoke(() =>
                    {
                        _isStartDrag = true;
                        // At Huge size the game ends: tips and TV input stop and the agent is
                        // disabled so the tween can move the transform freely to its local origin
                        // before finishAction runs.
                        if (elfSizeType == ElfSizeType.Huge)
                        {
                            TVButtonListenSwitch(false);
                            CancleNoOperateTip();
                            isGameOver = true;
                            _playerAgent.enabled = false;
                            SetLookAtUs(() =>
                            {
                                AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                                SetAnim("Walk");
                                transform.DOLocalMove(Vector3.zero, 1f).SetLink(transform.gameObject).OnComplete(delegate
                                {
                                    finishAction?.Invoke();
                                });
                            });
                        }
                    }, 0.3f);
                }, 0.2f);
            }
            else
            {
                // Below the threshold input resumes at once.
                _isStartDrag = true;
            }
            // The progress bar advances once per eaten macaron, whether or not the elf grew.
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            RefSObject.Invoke(() =>
            {
                // ChangeUIElf is called only when this eat changed the size.
                if (curElfSizeType != elfSizeType)
                {
                    ChangeUIElf((int)elfSizeType);
                }
            }, 0.2f);
        }

        public void ChangeUIElf(int index)
        {
        }

        public void SpeakShowEnd()
        {
            SetAnim("Speak");
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
        }

        public void SetSpeakStopAndDisappear(float time)
        {
            SetAnim("Idle");
            // After the given delay the shadow and the model child are hidden, leaving the root
            // object active.
            RefSObject.Invoke(() =>
            {
                ShadowObj.SetActive(false);
                ShowDisappearEF();
            }, time);
        }

        public void ShowDisappearEF()
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }

        public async void LoadCharacter(string character)
        {
            chineseEF = new GameObject[3];
            var characterEF = transform.parent.parent;
            ColorType[] colorTypes = { ColorType.绿色, ColorType.红色, ColorType.深紫色 };
            // Three copies of the effect prefab are made, one per colour in colorTypes, so the
            // index matches the macaron colour type used by PlayCharacterEFandAudio.
            for (int i = 0; i < 3; i++)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.Auto);
                // If the widget is disposed during the await, that slot stays null and is not
                // instantiated.
                if (!IsDisposed)
                {
                    GameObject characterEffectModel = GameObject.Instantiate(res.Result, characterEF);
                    ChineseCharacterUtility.ChangeLayer(characterEffectModel.transform, 13);
                    var effect = AddWidget<CharacterEffectWidget>(characterEffectModel.transform);
                    effect.GetCharacterEffect(character, CharacterEffectType.少位移字);
                    effect.SetFaceColor(colorTypes[i]);
                    effect.SetOutLineColor(ColorType.白色);
                    characterEffectModel.SetActive(false);
                    chineseEF[i] = characterEffectModel;
                    characterEffectModel.transform.localEulerAngles += new Vector3(18f, 0f, 0f);
                }
            }
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        public void PlayCharacterEFandAudio(int index)
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Turning the effect off and back on re-enables it even when it is still showing from
            // an earlier eat.
            chineseEF[index].transform.position = ChineseEFPos.position;
            chineseEF[index].SetActive(false);
            chineseEF[index].SetActive(true);
        }

        public void InvokeFirstNoOperateTip()
        {
            CancleNoOperateTip();
            // The first guide appears after 0.1 s and its voice repeats every 7 s from the start;
            // existing timers are cancelled first so they never stack.
            _fingerNoOperatorTip = RefSObject.Invoke(FirstNoOperateTip, 0.1f);
            _playFirstTipSound = RefSObject.InvokeRepeating(PlayFirstTipSound, 0, 7);
        }

        public void InvokeNoOperateTip()
        {
            CancleNoOperateTip();
            // The later guide waits 5 s of inactivity, and its voice starts at 5 s and then
            // repeats every 7 s.
            _noOperateTip = RefSObject.Invoke(NoOperateTip, 5f);
            _playTipSound = RefSObject.InvokeRepeating(PlayTipSound, 5, 7);
        }

        public void CancleNoOperateTip()
        {
            ChineseCharacterUtility.CancelInvoke(_fingerNoOperatorTip);
            ChineseCharacterUtility.CancelInvoke(_noOperateTip);
            ChineseCharacterUtility.CancelInvokeRepeating(_playFirstTipSound);
            ChineseCharacterUtility.CancelInvokeRepeating(_playTipSound);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        void FirstNoOperateTip()
        {
            if (_isTV)
            {
                return;
            }
            if (isGameOver)
            {
                return;
            }
            // Guide endpoints are converted from world to screen with the main camera, then from
            // screen to UI world space with the UI camera.
            var elfPos = GetMainCamera().WorldToScreenPoint(transform.position);
            var elfUIPos = AppCore.UI.uiCamera.ScreenToWorldPoint(elfPos);
            // The first guide points from the elf to the first spawned macaron slot, raised by 0.5
            // units.
            var macaron = _bigElfEatMacarons.PosParent.GetChild(0);
            var macaronPos = GetMainCamera().WorldToScreenPoint(macaron.position + new Vector3(0f, 0.5f, 0));
            var macaronUIPos = AppCore.UI.uiCamera.ScreenToWorldPoint(macaronPos);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", elfUIPos, macaronUIPos, true);
        }

        void NoOperateTip()
        {
            if (_isTV)
            {
                return;
            }
            var elfPos = GetMainCamera().WorldToScreenPoint(transform.position + new Vector3(0f, 0.5f, 0));
            var elfUIPos = AppCore.UI.uiCamera.ScreenToWorldPoint(elfPos);
            // The general guide points from just above the elf toward a spot 0.8 units to its
            // right, with no particular macaron.
            var macaron = transform.position + new Vector3(0.8f, 0.5f, 0);
            var macaronPos = GetMainCamera().WorldToScreenPoint(macaron);
            var macaronUIPos = AppCore.UI.uiCamera.ScreenToWorldPoint(macaronPos);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", elfUIPos, macaronUIPos, true);
        }

        void PlayTipSound()
        {
            if (isGameOver)
            {
                return;
            }
            Audio.Voice.Play("z_0x5927.seg/audio/voice/vxzda002.ogg");
        }

        void PlayFirstTipSound()
        {
            if (isGameOver)
            {
                return;
            }
            Audio.Voice.Play("z_0x5927.seg/audio/voice/vxzda002.ogg");
        }

        PlayerInputProxy _playerInputProxy;
        PlayerInputWidget _playerInputWidget;
        void AddTVInput()
        {
            // Only TV builds get the on-screen movement buttons and these callbacks.
            if (!_isTV)
            {
                return;
            }
            AppCore.UI.Show(UIs.WndPlayerInput);
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
        }

        private void OnPressTVButton()
        {
            if (!_isStartDrag || isGameOver)
            {
                return;
            }
            // The direction is sampled once per press, but the hold callback adds it to the elf's
            // current position on each call, so the target moves ahead with the elf.
            var pos = _playerInputProxy.GetMoveDirection3D(_mul);
            CancleNoOperateTip();
            SetAnim("Walk");
            transform.DOKill();
            ElfRotation(transform.position + pos);
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(transform.position + pos);
            });
        }

        private void OnReleaseTVButton()
        {
           StopWalk();
        }

        public void StopMoveTween()
        {
            // Clearing the hold callback stops further destinations; it is called only on TV,
            // where the input widget exists.
            _playerInputWidget.SetHoldMoveButtonCallBack(null);
        }

        private void StopWalk()
        {
            if (isGameOver)
            {
                return;
            }
            if (_playerAgent.enabled)
            {
                // Setting the destination to the current position halts the agent without
                // disabling it.
                _playerAgent.SetDestination(transform.position);
            }
            if (transform.eulerAngles.y != 0)
            {
                SetLookAtUs();
            }
            else
            {
                SetAnim("Idle");
            }
            if (_isGuideOver)
            {
                InvokeNoOperateTip();
            }
            else
            {
                InvokeFirstNoOperateTip();
            }
        }

        void OnTVMove(Vector3 targetPos)
        {
            // If a NavMesh point lies within 0.5 units of the target on any area mask, the target
            // is pushed a further 0.5 units along the direction from the elf to that point.
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, -1))
            {
                var dir = (_navMeshHit.position - transform.position).normalized;
                targetPos += dir * 0.5f;
            }
            if (_playerAgent.enabled)
            {
                _playerAgent.SetDestination(targetPos);
            }
        }
        NavMeshHit _navMeshHit;

        void TVButtonListenSwitch(bool enable)
        {
            if (!_isTV)
            {
                return;
            }
            AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            OnEnableAction(enable);
        }

        void OnEnableAction(bool enable)
        {
            // Turning listening off also halts an active agent by setting its destination to where
            // it stands.
            if (!enable && _playerAgent.enabled)
            {
                _playerAgent.SetDestination(transform.position);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // These lookups are relative to this elf's own transform, unlike FindOutside, which
            // searches the grandparent.
            MouthPosTF = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/dajl_04/MouthPos", transform).transform;
            ChineseEFPos = BaseView.FindObject("字特效位置", transform).transform;
            ChangeSizeEF_EffectHolder = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/变大效果", transform).GetComponent<EffectHolder>();
            EatEF = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/dajl_04/通用吃东西", transform);
            EatEF_EffectHolder = EatEF.GetComponent<EffectHolder>();
            DisAppearEF = BaseView.FindObject("牛消失特效 (3)", transform);
            ShadowObj = BaseView.FindObject("影子 (4)", transform);
        }

        public void FindOutside(Transform outParent)
        {
            CameraPointTF = BaseView.FindObject("CameraPos", outParent).transform;
            QuadTF = BaseView.FindObject("Quad", outParent).transform;
        }

        protected BigElfNavMove(Transform transform) : base(transform)
        {
        }
    }
}
