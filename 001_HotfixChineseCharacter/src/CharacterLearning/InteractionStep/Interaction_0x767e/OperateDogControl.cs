/*
 * Drives a dog in a find-the-hidden-hole game, moved by tapping a plane (NavMeshAgent pathing),
 * dragging the dog over a Quad, or holding TV direction buttons. Call FindOutside, Init and
 * InitLightTex before SetStartDrag turns input on. While the dog moves, FindMoneyManager reports
 * the nearest money spot. Inside lightDis the head light turns on and the dog heads there, and
 * touching a HoleCollider starts the dig sequence, which hands control back through the manager's
 * callbacks. Flags such as _isClickPlane, _isFindHole and _isDigHole are shared across Update,
 * tweens and coroutines and gate each other. GameOver sends the dog back to where dragging
 * started, and the update loop plays the happy ending on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Aud;
using Object = UnityEngine.Object;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767e
{
    public class OperateDogControl : BaseWidgetWithSObject
    {
        public Transform PlaneTF { get; set; }
        public Transform QuadTF { get; private set; }
        public GameObject HappyEF { get; private set; }
        public GameObject RunEF { get; private set; }
        public GameObject LightEF { get; private set; }
        public Material LightMat { get; private set; }

        public bool isStartGame;
        private bool _isGameOver;
        private bool _isSetOver;
        private bool _isClickDog;
        private bool _isClickPlane;
        private bool _isDigHole;
        private bool _isFindHole;

        private bool _isWalk;
        /// <summary>
        /// Parked at (-100,-100,-100) while no plane target is active, so the 0.2-unit arrival
        /// check in OnUpdate cannot match by accident.
        /// </summary>
        private Vector3 _targetPos = Vector3.one * -100;
        private bool _isDown;

        /// <summary>
        /// Defaults to 4, but the first drag that starts walking sets it to 2.5; a value of 0
        /// disables dragging.
        /// </summary>
        public float dogSpeed = 4;
        /// <summary>
        /// Distance to the nearest money spot under which the light turns on and the dog is steered
        /// to it.
        /// </summary>
        public float lightDis = 1;
        private NavMeshAgent _agent;
        private Animator _anim;
        private Collider _dogCollider;
        private Vector3 _originPos;
        private Vector3 _targetHitPos = Vector3.zero;

        private Vector3 _lastMovePos;
        /// <summary>
        /// True only when the last plane target has a complete NavMesh path; false makes OnDown
        /// start the stall check instead.
        /// </summary>
        private bool _isArrivedStatus;


        private FindMoneyManager _moneyManage;
        private Camera _mainCamera;
        private TransformCommonMethodWidget _commonWidget;
        /// <summary>
        /// Scale handed to GetMoveDirection3D for TV movement.
        /// </summary>
        private float _mul = 0.3f;
        private EffectHolder _walkHolder;
        private EffectHolder _redHolder;
        private Texture2D[] _lightTextureArr;
        private Dictionary<string, IAudioPlaybackInfo> _loopAudioInfoDict;
        private bool _isTV;

        protected OperateDogControl(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HappyEF = BaseView.FindObject("角色开心", transform);
            RunEF = BaseView.FindObject("汉字新字教学@狗_NOani_0/pelvis/奔跑烟雾", transform);
            LightEF = BaseView.FindObject("汉字新字教学@狗_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/head/Head_ed/灯炮红快闪", transform);
            // Takes the skinned mesh's second material; SetMatTexture swaps its texture and colour
            // for the light.
            LightMat = BaseView.FindObject("汉字新字教学@狗_NOani_0/小狗", transform).GetComponent<SkinnedMeshRenderer>().materials[1];
        }

        public void FindOutside(Transform outParent)
        {
            PlaneTF = BaseView.FindObject("GameManage/PlaneNav/百_Plane", outParent).transform;
            QuadTF = BaseView.FindObject("GameManage/PlaneNav/Quad", outParent).transform;
        }

        /// <summary>
        /// Needs InitFinder's lookups, because RunEF is used here and the loop-audio dictionary
        /// created here must exist before any loop sound can play.
        /// </summary>
        public void Init(Camera mainCamera, FindMoneyManager moneyManager)
        {
            _mainCamera = mainCamera;
            _moneyManage = moneyManager;

            _agent = transform.GetComponent<NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _dogCollider = transform.GetComponent<Collider>();

            RunEF.SetActive(false);
            _commonWidget = AddWidget<TransformCommonMethodWidget>(transform);
            gameObject.HandleUpdateEvent(OnUpdateMethod);
            gameObject.HandleOnTriggerStayEvent(obj => OnTriggerStay(obj as Collider));
            _walkHolder = RunEF.GetComponent<EffectHolder>();
            _loopAudioInfoDict = new Dictionary<string, IAudioPlaybackInfo>();
            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
        }

        public void SpeakAnim()
        {
            transform.DOScale(1, 0.3f)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    SetBoolDogAnim("DogSpeak");
                });
        }

        public void SetStartDrag()
        {
            _agent.enabled = true;
            isStartGame = true;
            // Records the return point that GameOver sends the dog back to.
            _originPos = transform.position;
            TVButtonListenSwitch(true);
        }

        public void SetLookAtUs(TweenCallback callback = null)
        {
            // Folds the angle into 0–180 so the turn time grows with the shorter way round: 270°
            // becomes 90°, giving 90 × 0.005 = 0.45 s.
            var eulerY = transform.localEulerAngles.y;
            if (eulerY > 180)
            {
                eulerY = 360 - eulerY;
            }

            SetBoolDogAnim("DogWalk");
            transform.DOLocalRotate(Vector3.zero, eulerY * 0.005f).SetLink(gameObject).OnComplete(() =>
            {
                // A plane tap during the turn sets _isClickPlane, so idle and the callback are
                // skipped and the new walk is not interrupted.
                if (_isClickPlane == false)
                {
                    SetBoolDogAnim("DogIdle");
                    callback?.Invoke();
                }
            });
        }

        private void ResetIsArrivedStatus(Vector3 hitPos)
        {
            var navMeshPath = new NavMeshPath();
            var corners = new List<Vector3>();
            // Only a PathComplete status counts as reachable; partial or invalid paths leave the
            // flag false.
            _agent.CalculatePath(hitPos, navMeshPath);
            if (navMeshPath.status == NavMeshPathStatus.PathComplete)
            {
                _isArrivedStatus = true;
            }
            else
            {
                _isArrivedStatus = false;
            }
        }

        private ILRSCoroutine.CoroutineID _countDownCaluateTarget;
        
        /// <summary>
        /// Watches for a stall toward an unreachable target every 0.5 s. If the dog moved 0.2 units
        /// or less in that time, it is stopped, turned to face front and the tip returns. Otherwise
        /// the check reschedules itself and stores the new handle. A complete path ends it at once.
        /// </summary>
        IEnumerator InvertualCaluateTarget()
        {
            if (_isArrivedStatus == false)
            {
                _lastMovePos = transform.position;
                yield return Coro.Wait(0.5f);
                if (Mathf.Abs(Vector3.Distance(_lastMovePos, transform.position)) <= 0.2f)
                {
                    _isClickPlane = false;
                    _isArrivedStatus = false;
                    ResetMoveParamater();
                    SetLookAtUs(() =>
                    {
                        _moneyManage.UpInvokeTip();
                    });
                }
                else
                {
                    _countDownCaluateTarget = ChineseCharacterUtility.StartCor(RefSObject,InvertualCaluateTarget());
                    yield break;

                }
            }

            // Reached only when no further check was scheduled, so the handle of a pending check
            // stays set and OnDown can still cancel it.
            _countDownCaluateTarget = null;
        }
        

        protected bool IsCanGestureUpdate()
        {
            // Pointer and per-frame movement input stop while the dog heads to or digs a hole.
            return isStartGame && !_isDigHole && !_isFindHole;
        }

        protected void OnUpdateMethod()
        {
            // _isSetOver latches, so the arrival sequence runs once after GameOver even though
            // Update keeps running.
            if (_isGameOver && !_isSetOver)
            {
                if(Mathf.Abs(Vector3.Distance(_originPos, transform.position)) <= 0.2f)
                {
                    _isSetOver = true;
                    _isClickPlane = false;
                    ResetMoveParamater();
                    _agent.enabled = false;
                    SetLookAtUs(() =>
                    {
                        StopLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03305.ogg");
                        StopLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03302.ogg");
                        HappyEF.SetActive(true);
                        HappyEF.GetComponent<EffectHolder>().Show();
                        HappyEF.transform.GetChild(0).localScale = Vector3.one * 1.5f;
                        SetBoolDogAnim("DogHappy");

                        Audio.Sound.Play("z_0x767e.seg/audio/sound/sfxcgxzbai03304.ogg");
                        _moneyManage.GameOverMethod();
                    });
                }
            }

            if (IsCanGestureUpdate() && ChineseCharacterUtility.IsPointerOverUIObject() == false)
            {
                // Mouse and the first touch are read together; a stationary touch matches no
                // branch, but OnUpdate still runs below.
                if (Input.GetMouseButtonDown(0) == true || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    _isDown = true;
                    OnDown();
                }
                else if (Input.GetMouseButton(0) == true || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    OnDrag();
                }
                else if (Input.GetMouseButtonUp(0) == true || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    OnUp();
                    _isDown = false;
                }

                OnUpdate();
            }
        }

        protected void OnUpdate()
        {
            if (_isClickPlane)
            {
                SetLightAndSpeedAnim();
                var distance = Vector3.Distance(_targetPos, transform.position);
                // Arrival only counts on a complete path; incomplete ones are ended by
                // InvertualCaluateTarget instead.
                if (_isArrivedStatus ==true && Mathf.Abs(distance) <= 0.2f)
                {
                    _isClickPlane = false;
                    _isArrivedStatus = false;
                    ResetMoveParamater();
                    SetLookAtUs(() =>
                    {
                        _moneyManage.UpInvokeTip();
                    });
                }
            }
        }

        protected void OnDown()
        {
            // Hits are matched by object name against the dog and the plane.
            var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition));
            bool checkRaycast = false;
            foreach (var t in hits)
            {
                // The dog wins whatever the hit order: if the plane came first, this clears
                // _isClickPlane again before breaking.
                if (t.collider.gameObject.name == transform.name)
                {
                    _targetPos = Vector3.one * -100;
                    _isClickPlane = false;
                    _isClickDog = true;
                    checkRaycast = true;
                    break;
                }

                if (t.collider.gameObject.name == PlaneTF.name)
                {
                    _isClickPlane = true;
                    checkRaycast = true;
                    _targetHitPos = t.point;
                }
            }

            if (checkRaycast == false)
            {
                return;
            }

            if (_isClickDog)
            {
                // Grabbing the dog cancels any pending stall check so it cannot stop the dog
                // later.
                if (_countDownCaluateTarget != null)
                {
                    ChineseCharacterUtility.RemoveCor(_countDownCaluateTarget);
                    _countDownCaluateTarget = null;
                }
                _moneyManage.DownCancelTip();
                ResetMoveParamater();
                SetBoolDogAnim("DogIdle");
                transform.DOKill();
            }
            else if (_isClickPlane)
            {
                var hitPos = new Vector3(_targetHitPos.x, transform.position.y, _targetHitPos.z);
                var distance = Vector3.Distance(transform.position, hitPos);
                // Taps under 0.3 units from the dog are ignored; the target keeps the dog's own
                // height so the distance is horizontal.
                if (Mathf.Abs(distance) >= 0.3f)
                {
                    ResetIsArrivedStatus(hitPos);
                    _targetPos = hitPos;
                    _moneyManage.DownCancelTip();
                    transform.DOKill();
                    ResetMoveParamater();
                    SetBoolDogAnim("DogWalk");
                    DogDOLookAtTarget(hitPos, () =>
                    {
                        // A money spot may have been found during the turn, in which case
                        // SetToTarget already owns the destination.
                        if (_isFindHole == false)
                        {
                            _agent.SetDestination(hitPos);
                            if (_isArrivedStatus == false)
                            {
                                if (_countDownCaluateTarget != null)
                                {
                                    ChineseCharacterUtility.RemoveCor(_countDownCaluateTarget);
                                    _countDownCaluateTarget = null;
                                }
                                _countDownCaluateTarget = ChineseCharacterUtility.StartCor(RefSObject,InvertualCaluateTarget());
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Only a drag that began on the dog moves it, and only over the Quad.
        /// </summary>
        protected void OnDrag()
        {
            if (_isClickDog && !_isDigHole)
            {
                RaycastHit[] hits;
                hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition));
                foreach (var hit in hits)
                {
                    if (hit.collider.gameObject.name == QuadTF.name)
                    {
                        var targetPos = new Vector3(hit.point.x, transform.position.y, hit.point.z);
                        var distance = Vector3.Distance(transform.position, targetPos);
                        // Stops within 0.2 units of the pointer to avoid jitter.
                        if (dogSpeed != 0 && Mathf.Abs(distance) >= 0.2f)
                        {
                            if (_anim.GetCurrentAnimatorStateInfo(0).IsName("狗_汉字-百_走路") == false && !_isWalk)
                            {
                                SetBoolDogAnim("DogWalk");
                                dogSpeed = 2.5f;
                            }

                            SetLightAndSpeedAnim();
                            DogRotation(targetPos);
                            var dir = targetPos - transform.position;
                            dir = dir.normalized;
                            // Moves through the agent so the dog stays on the NavMesh; at 2.5
                            // speed and 60 fps that is about 0.042 units a frame.
                            _agent.Move(dir * dogSpeed * Time.deltaTime);
                        }
                    }
                }
            }
        }

        protected void OnUp()
        {
            if (_isClickDog && !_isDigHole)
            {
                _isClickDog = false;
                ResetMoveParamater();
                SetLookAtUs(() =>
                {
                    _moneyManage.UpInvokeTip();
                });
            }
        }

        private void SetLightAndSpeedAnim()
        {
            // With no money spots left there is nothing to sense, so the light keeps its state.
            if (_moneyManage.currentMoneyPos.Count == 0)
            {
                return;
            }
            int findNum = 0;
            // JudgeDogPos returns the nearest distance and writes that spot's index into findNum.
            if (_moneyManage.JudgeDogPos(transform, ref findNum) < lightDis)
            {
                ChangeLight(1);
                var targetTF = _moneyManage.currentMoneyPos[findNum];
                SetToTarget(targetTF);
            }
            else
            {
                ChangeLight(2);
            }
        }

        public void SetToTarget(Transform target)
        {
            ResetMoveParamater();
            // _isFindHole blocks pointer input until the dig sequence clears it.
            _isFindHole = true;
            _isClickPlane = false;
            _isClickDog = false;
            var eulerY = Vector3.Angle(transform.forward, target.forward);
            var eulerD = Vector3.Angle(transform.forward, transform.position - target.position);
            // The turn time scales with the angle between forward and the target-to-dog direction:
            // facing the target directly gives 180°, so 0.25 s.
            var time = eulerD / 360 * 0.5f;
            transform.DOKill();
            transform.DOLookAt(target.position, time).SetLink(gameObject).OnComplete(() =>
            {
                _agent.SetDestination(target.position);
            });
        }

        /// <summary>
        /// Callers pass 1 for on and 2 for off; anything below 2 counts as on.
        /// </summary>
        public void ChangeLight(int num)
        {
            if(_redHolder == null)
            {
                _redHolder = LightEF.GetComponent<EffectHolder>();
            }

            if (num < 2)
            {
                _redHolder.Show();
                SetMatTexture(true);
            }
            else
            {
                _redHolder.Hide();
                SetMatTexture(false);
            }
        }

        private void SetMatTexture(bool isLight)
        {
            if (isLight)
            {
                PlayLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03305.ogg");
                // Index 0 is the lit texture, index 1 the unlit one, both from InitLightTex.
                LightMat.SetTexture("_MainTex", _lightTextureArr[0]);
                LightMat.SetColor("_Color", new Color(0.9647059f, 0.2784314f, 0.1529412f, 1));
            }
            else
            {
                StopLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03305.ogg");
                LightMat.SetTexture("_MainTex", _lightTextureArr[1]);
                LightMat.SetColor("_Color", Color.white);
            }
        }

        private void ResetMoveParamater()
        {
            // Stop, clear the path, then unstop so later SetDestination or Move calls run again.
            _agent.isStopped = true;
            _agent.ResetPath();
            _agent.isStopped = false;
        }

        private void DogDOLookAtTarget(Vector3 target, TweenCallback callback = null)
        {
            var angle = Vector3.Angle(target - transform.position, transform.forward);
            // Turns at 0.006 s per degree (90° takes 0.54 s), then snaps with LookAt so any
            // leftover error is gone before the callback.
            transform.DOLookAt(target, 0.006f * angle).SetLink(gameObject).OnComplete(() =>
            {
                transform.LookAt(target);
                callback?.Invoke();
            });
        }

        private void DogRotation(Vector3 target)
        {
            var dir = target - transform.position;
            var angle = Vector3.Angle(dir, transform.forward);
            dir = dir.normalized;
            // Vector3.Angle has no sign, so the dot with right picks the turn side; the lerp
            // covers part of the turn each frame.
            if (Vector3.Dot(dir, transform.right) > 0)
            {
                var lookTarget = Quaternion.Euler(0, angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, lookTarget, Time.deltaTime * 10);
            }
            else
            {
                var lookTarget = Quaternion.Euler(0, -angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, lookTarget, Time.deltaTime * 10);
            }
        }

        public void OnTriggerStay(Collider other)
        {
            // Fires every frame while overlapping; _isDigHole latches so the sequence starts once,
            // and the hole's collider is turned off below.
            if (other.name.Contains("HoleCollider") && !_isDigHole)
            {
                _isDigHole = true;
                _isArrivedStatus = false;
                _isClickPlane = false;
                TVButtonListenSwitch(false);
                _moneyManage.ReMoveNoFindHole(other.transform.parent);
                _moneyManage.HideTipArrowEF();
                _moneyManage.CancelTipHole();
                StopLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03305.ogg");
                if (_moneyManage.isGuideOver)
                {
                    ChangeLight(2);
                }

                other.GetComponent<Collider>().enabled = false;
                ResetMoveParamater();
                SetBoolDogAnim("DogWalk");
                transform.DOKill();
                    // The hole's second child is the spot the dog walks to before digging.
                    _commonWidget.DoChangeToTarget(other.transform.parent.GetChild(1), 0.8f, () =>
                    {
                        SetBoolDogAnim("DogDig");
                        Audio.Sound.Play("z_0x767e.seg/audio/sound/sfxcgxzbai03306.ogg");
                        _moneyManage.IsShowSandHole(other.transform.parent, () =>
                            {
                                // First callback: digging is over, input comes back and the light
                                // is checked again at the new spot.
                                _isDigHole = false;
                                _isFindHole = false;
                                TVButtonListenSwitch(true);
                                SetLightAndSpeedAnim();
                            }, 
                            () =>
                            {
                                // Second callback: asks the manager for a tip only if no other
                                // hole is being headed to.
                                if(_isFindHole == false)
                                {
                                    _moneyManage.FindTipMethod();
                                }
                            });
                    });
            }
        }
        
        public void MoveToShowMoneyPos(Transform tf,float time,TweenCallback callback = null)
        {
            SetBoolDogAnim("DogWalk");
                _commonWidget.DoChangeToTarget(tf, time, () =>
                {
                    callback?.Invoke();
                });
        }

        public void ResetDogAnim()
        {
            _anim.SetBool("DogDig", false);
            _anim.SetBool("DogHappy", false);
            _anim.SetBool("DogRun", false);
            _anim.SetBool("DogWalk", false);
            _anim.SetBool("DogIdle", false);
            _anim.SetBool("DogSpeak", false);
        }

        public void SetBoolDogAnim(string animName)
        {
            // Clears all six flags first so exactly one animation bool stays set.
            ResetDogAnim();
            // Sounds tied to leaving idle only play when the animator is actually in the idle
            // state.
            if (_anim.GetCurrentAnimatorStateInfo(0).IsName("狗_汉字-百_待机") == true)
            {
                if (animName != "DogIdle")
                {
                    CancelIdleEffectAudio();
                }

                if (animName == "DogWalk" && _isGameOver == false)
                {
                    Audio.Sound.Play("z_0x767e.seg/audio/sound/sfxcgxzbai03303.ogg");
                }
            }
            if(animName != "DogWalk")
            {
                StopLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03302.ogg");
            }
            if(animName == "DogIdle")
            {
                InvokeRepeat();
            }
            if(animName == "DogWalk")
            {
                StopLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03302.ogg");
                // Stopping first makes the walk loop restart, since PlayLoopAudioEffect ignores a
                // key already playing.
                PlayLoopAudioEffect("z_0x767e.seg/audio/sound/sfxcgxzbai03302.ogg");
            }

            _anim.SetBool(animName, true);
            if (animName == "DogWalk")
            {
                RunEF.SetActive(true);
                _walkHolder.Show();
                _isWalk = true;
            }
            else
            {
                _walkHolder.Hide();
                RunEF.SetActive(false);
                _isWalk = false;
            }
        }

        List<ITimeHandler> _countDownRepeating ;
        
        private void InvokeRepeat()
        {
            // Cancelling first keeps at most one repeating idle-sound schedule alive.
            CancelIdleEffectAudio();
            _countDownRepeating = ChineseCharacterUtility.InvokeRepeating(RefSObject,PlayIdleEffectAudio, 0, 4, 0);
        }

        private void CancelIdleEffectAudio()
        {
            if (_countDownRepeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_countDownRepeating);
                _countDownRepeating = null;
            }
            if (_dogAudioEff != null)
            {
                _dogAudioEff.Stop();
                _dogAudioEff = null;
            }
        }
        private IAudioPlaybackInfo _dogAudioEff;

        private void PlayIdleEffectAudio()
        {
            if (!_isGameOver)
            {
                _dogAudioEff = Audio.Sound.Play("z_0x767e.seg/audio/sound/sfxcgxzbai03301.ogg");
            }
        }

        public void StopSpeakAnim()
        {
            HappyEF.SetActive(false);
            SetBoolDogAnim("DogIdle");
            // After game over the idle sound that SetBoolDogAnim just scheduled is cancelled right
            // away.
            if (_isGameOver)
            {
                CancelIdleEffectAudio();
            }
        }

        public void ShowDisappearEF()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
            },0.5f);
        }

        public void GameOver()
        {
            // Clearing isStartGame shuts off pointer and TV input; OnUpdateMethod then waits for
            // arrival at _originPos.
            _isGameOver = true;
            isStartGame = false;
            TVButtonListenSwitch(false);
            SetBoolDogAnim("DogRun");
            _agent.SetDestination(_originPos);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // base.OnDispose may already have released the object, so cleanup is skipped then.
            if (null == gameObject) return;
            _moneyManage = null;
            CancelIdleEffectAudio();
            gameObject.UnHandleUpdateEvent(OnUpdateMethod);
        }

        public void InitLightTex(Texture2D tex1,Texture2D tex2)
        {
            _lightTextureArr = new Texture2D[]{tex1,tex2};
            // Starts in the unlit state; the loop-sound part only works if Init has created the
            // audio dictionary.
            ChangeLight(2);
        }

        /// <summary>
        /// Keeps one looping instance per clip path; repeated plays of a key still playing are
        /// ignored.
        /// </summary>
        public void PlayLoopAudioEffect(string key)
        {
            if (_loopAudioInfoDict == null)
            {
                return;
            }
            if (_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            _loopAudioInfoDict.Add(key, Audio.Sound.Play(key, true));
        }

        public void StopLoopAudioEffect(string key)
        {
            if (_loopAudioInfoDict == null)
            {
                return;
            }
            if (!_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            _loopAudioInfoDict[key].Stop();
            _loopAudioInfoDict.Remove(key);
        }

        #region TV参数

        private void AddTVInput()
        {
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                // Hooks press and release of the move button; on non-TV platforms none of the TV
                // input is set up.
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton,OnReleaseTVButton);
            }
        }
        private void OnPressTVButton()
        {
            if (!isStartGame || _isGameOver) return;
            // The direction is fixed at press time, while the hold callback reads the dog's
            // current position on each call, so the target keeps moving ahead.
            var pos = _playerInputProxy.GetMoveDirection3D(_mul);
            _moneyManage?.DownCancelTip();
            transform.DOKill();
            SetBoolDogAnim("DogWalk");
            SetLightAndSpeedAnim();
            DogRotation(transform.position + pos);
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(transform.position + pos);
            });
        }
        
        private void OnReleaseTVButton()
        {
            if (!isStartGame || _isGameOver) return;
            StopWalk();
        }

        private void StopWalk()
        {

            // Skipped while the agent is disabled, such as before SetStartDrag or after game over.
            if(_agent.enabled)
            {
                _agent.SetDestination(transform.position);
            }

            SetLookAtUs(() =>
           {
               _moneyManage?.UpInvokeTip();
           });
        }

        private void OnTVMove(Vector3 targetPos)
        {
            if (!isStartGame || _isGameOver) return;
            // Looks for the nearest NavMesh point within 10 units and pushes the target 0.5 units
            // along the direction from the dog to that point.
            if(NavMesh.SamplePosition(targetPos,out _navMeshHit,10,NavMesh.AllAreas))
            {
                targetPos += (_navMeshHit.position - transform.position).normalized*0.5f;
            }
            _agent.SetDestination(targetPos);
        }
        
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch",enable);
            }
        }

        private NavMeshHit _navMeshHit = new();
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        #endregion
    }
}
