/*
 * Drives the train head in a drag game. After FindOutside, InitHead, SetChildNode and SetStartDrag
 * have run, pressing on the background quad and dragging turns the head toward the pointer and
 * moves it with a NavMeshAgent. While it moves, the child carriage follows through UpdatePosition,
 * and a looping sound, smoke and a Move animation play. Touching a carriage segment trigger stops
 * the head, plays the eat and character effects, hides that segment, raises the agent speed and
 * asks LongGameControl to add train length. Other methods move the head by destination for
 * automatic and end runs, and SetTrainStop halts everything.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    using App.Main;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using Res = XPI.Res;
    using UnityEngine.AI;
    using static XPI.Aud;

    public class LongTrainHead : MonoUpdateGesture
    {
        public Transform NextNode { get; private set; }
        public Transform ChildNode { get; private set; }
        public Transform EatPos { get; private set; }
        public Transform QuadTF { get; private set; }

        public GameObject EatEF { get; private set; }

        public GameObject TrainSmokeEF { get; private set; }

        public GameObject ChineseEF { get; private set; }

        public Transform ChineseEFPosTF { get; private set; }

        public int index; //在小车厢列表中第几个

        public int length = 1;

        /// <summary>
        /// Added to the agent speed per eaten segment: a speed of 3.5 becomes 3.65 after one
        /// segment and 3.8 after two.
        /// </summary>
        public float addSpeed = 0.15f;

        /// <summary>
        /// Handle of the looping move sound; a handle is disposed before being replaced, stopped on
        /// release, stop, pause or disable, and disposed with the widget.
        /// </summary>
        private IAudioPlaybackInfo _audioInfo;

        public bool isEat; //是否已经开始吃片段了

        private LongTrainComponent _childComponent;

        private LongGameControl _longGameControl;

        private NavMeshAgent _agent;

        private Collider _collider;

        private Animator _anim;

        private Vector3 _lastDownPos;

        /// <summary>
        /// True only after a press whose ray hit the quad, and cleared in OnUp; drags move the head
        /// only while it is set.
        /// </summary>
        private bool _isClickQuad;

        /// <summary>
        /// Guards the start of the loop sound, smoke and Move animation so they start once per move
        /// instead of every frame.
        /// </summary>
        private bool _isPlayMoveSound;

        public bool isCanClick; //是否正在车厢片段中单指移动，决定点击无效判定

        private bool _isDraging;

        private Camera _cam;

        private BoxTriggerWidget _triggerWidget;

        protected override void Initialize()
        {
            base.Initialize();
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;
            _triggerWidget = AddWidget<BoxTriggerWidget>(transform);
            // Trigger enters on this object are forwarded to OnTriggerEnter.
            _triggerWidget.Init(OnTriggerEnter);

            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// ChineseEF is switched on while the effect is instantiated under it and styled, then
        /// switched off again. The code after the await can run after FindOutside has returned, and
        /// the IsDisposed check stops it if the widget was disposed during the load.
        /// </summary>
        private async void LoadCharacter(string character)
        {
            ChineseEF.SetActive(true);
            var effectRes = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab",
                Token
            );
            if (IsDisposed) return;
            var effect = Object.Instantiate(effectRes.Result, ChineseEF.transform);
            var effectWidget = AddWidget<CharacterEffectWidget>(effect.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effectWidget.SetFaceColor(ColorType.粉色);
            effectWidget.SetOutLineColor(Color.white);
            ChineseEF.SetActive(false);
        }


        private void Awake()
        {
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _agent = transform.GetComponent<NavMeshAgent>();
            // The agent stays off until SetStartDrag, so nothing moves the head before then.
            _agent.enabled = false;
            _collider = transform.GetComponent<Collider>();
        }

        private void Start()
        {
            // Hidden at zero scale with no collider until InitHead scales it to one and
            // SetStartDrag turns the collider on.
            transform.localScale = Vector3.zero;
            _collider.enabled = false;
        }

        protected LongTrainHead(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            NextNode = FindObject("NextNode", transform).transform;
            EatPos = FindObject("EatPos", transform).transform;
            EatEF = FindObject("吃尺子效果", transform);
            TrainSmokeEF = FindObject("汉字新字教学@火车头_汉字-长_运行动作/蓝色火车_1/蓝色火车_2/蓝色火车_3/蓝色火车_4/蓝色火车_5/火车头烟雾特效",
                transform);
            ChineseEFPosTF = FindObject("特效字父物体", transform).transform;
        }

        public void FindOutside(Transform outParent, string character)
        {
            // ChineseEF is assigned first because LoadCharacter activates it before its first
            // await; Awake runs before Start because Start uses the collider that Awake fetches.
            ChineseEF = FindObject("长_小游戏/CameraPos/ChineseEFPos/蓝色字", outParent);
            QuadTF = FindObject("PageItems/新汉字-新字教学-第39课场景-汉字长-背景/Quad", outParent).transform;
            LoadCharacter(character);
            Awake();
            Start();
        }

        public void InitHead(LongGameControl longGameControl, TweenCallback callback = null)
        {
            _longGameControl = longGameControl;
            // Scales up over 0.3 seconds; SetLink ties the tween to this object's lifetime, and
            // the callback runs only if one was passed.
            transform.DOScale(Vector3.one, 0.3f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    if (callback != null) callback();
                });
        }

        public void SetChildNode(LongTrainComponent tf)
        {
            ChildNode = tf.transform;
            _childComponent = tf;
        }

        public void SetStartDrag()
        {
            _collider.enabled = true;
            _agent.enabled = true;
            // From here on OnDown, OnDrag, OnUp and the automatic move methods respond.
            isCanClick = true;
        }

        protected override void OnDown()
        {
            if (!isCanClick) return;
            var ray = _cam.ScreenPointToRay(Input.mousePosition);
            // RaycastAll returns every collider on the ray, so the quad counts even when other
            // objects lie in front of it; hits are matched by name against QuadTF.
            var allHits = Physics.RaycastAll(ray);
            foreach (var hit in allHits)
            {
                if (hit.collider.gameObject.name == QuadTF.name)
                {
                    _isClickQuad = true;
                    _lastDownPos = Input.mousePosition;
                    _longGameControl.CancelTip();
                    _isDraging = true;
                }
            }
        }

        protected override void OnDrag()
        {
            if (!_isDraging || !isCanClick) return;
            var moveDis = Vector3.Distance(_lastDownPos, Input.mousePosition);
            // Compares against the press position only, so once the pointer has left that point
            // every later drag frame steers the head.
            if (_isClickQuad && moveDis > 0)
            {
                //射线检测UI以外的物体
                var ray = _cam.ScreenPointToRay(Input.mousePosition);
                var allHits = Physics.RaycastAll(ray);
                foreach (var hit in allHits)
                {
                    if (hit.collider.gameObject.name == QuadTF.name)
                    {
                        // The hit point is flattened to the head's own height so it turns and
                        // moves only in the horizontal plane.
                        var hitPos = new Vector3(hit.point.x, transform.position.y, hit.point.z);
                        // Within 0.2 units of the pointer no step is taken that frame.
                        if (Mathf.Abs(Vector3.Distance(transform.position, hitPos)) >= 0.2f)
                        {
                            if (!_isPlayMoveSound)
                            {
                                _isPlayMoveSound = true;
                                PlayTrainSmokeEF(_isPlayMoveSound);
                                _anim.SetBool("Move", _isPlayMoveSound);
                                _childComponent.UpdateAnim(_isPlayMoveSound);
                                _audioInfo?.Dispose();
                                _audioInfo = Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14802.ogg",
                                    new PlayOptions
                                    {
                                        Loop = true,
                                        FadeOptions = new FadeOptions(0.3f, 0.3f, 1)
                                    });
                            }

                            _agent.isStopped = false;
                            Rotation(hitPos);
                            _childComponent.UpdatePosition();
                            var dir = hitPos - transform.position;
                            dir = dir.normalized;
                            // Moves by direction times speed times frame time: at speed 3.5 and
                            // 0.02 s per frame that is 0.07 units, applied directly rather than
                            // along a computed path.
                            _agent.Move(dir * _agent.speed * Time.deltaTime);
                        }
                    }
                }
            }
        }

        // 开始自动运动
        public void StartTVMove()
        {
            // Starts only the sound, smoke and animations; the motion itself comes from AutoTVMove
            // setting destinations.
            if (!isCanClick) return;

            if (!_isPlayMoveSound)
            {
                _isPlayMoveSound = true;
                PlayTrainSmokeEF(_isPlayMoveSound);
                _anim.SetBool("Move", _isPlayMoveSound);
                _childComponent.UpdateAnim(_isPlayMoveSound);
                _audioInfo?.Dispose();
                _audioInfo = Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14802.ogg",
                    new PlayOptions
                    {
                        Loop = true,
                        FadeOptions = new FadeOptions(0.3f, 0.3f, 1)
                    });
            }
        }

        // 自动运动方式
        public void AutoTVMove(Vector3 hitPos)
        {
            if (!isCanClick) return;

            Rotation(hitPos);
            _childComponent.UpdatePosition();
            _agent.SetDestination(hitPos);
        }

        // 暂停自动运动
        public void StopTVMove()
        {
            if (!isCanClick) return;
            // Unity reports an error for SetDestination on a disabled agent, which is the state
            // SetTrainStop leaves.
            if (_agent.enabled)
            {
                // Setting the destination to the current position halts the head without stopping
                // or disabling the agent.
                _agent.SetDestination(transform.position);
            }

            _isPlayMoveSound = false;
            PlayTrainSmokeEF(_isPlayMoveSound);
            _audioInfo?.Stop();
            _anim.SetBool("Move", _isPlayMoveSound);
            _childComponent.UpdateAnim(_isPlayMoveSound);
            _longGameControl.TipMethod();
        }


        protected override void OnUp()
        {
            // Returns unless the press began on the quad, so a release elsewhere leaves the tip
            // and effects untouched.
            if (!_isDraging || !isCanClick) return;
            _isDraging = false;
            _isPlayMoveSound = false;
            PlayTrainSmokeEF(_isPlayMoveSound);
            _audioInfo?.Stop();
            StopAgentMove();
            _anim.SetBool("Move", _isPlayMoveSound);
            _childComponent.UpdateAnim(_isPlayMoveSound);
            _isClickQuad = false;
            _longGameControl.TipMethod();
        }

        private void Rotation(Vector3 target)
        {
            var dir = target - transform.position;
            // Vector3.Angle is unsigned, so the sign comes from which side of transform.right the
            // target lies on: a target 90 degrees to the left gives -90. The rotation then eases
            // in by Time.deltaTime * 10, about a fifth of the way per 0.02 s frame.
            var angle = Vector3.Angle(dir, transform.forward);
            dir = dir.normalized;
            float val;
            var t = Vector3.Dot(dir, transform.right);
            if (t > 0)
            {
                val = 1;
            }
            else
            {
                val = -1;
            }

            var quaternionTarget = Quaternion.Euler(0, val * angle, 0) * transform.rotation;
            transform.rotation = Quaternion.Lerp(transform.rotation, quaternionTarget, Time.deltaTime * 10);
        }

        public void OnTriggerEnter(Collider other)
        {
            var tempName = other.name;
            // Assumes the name starts with the four-character marker and ends in an index:
            // Substring(4) drops the marker, so the marker followed by 3 eats allCarriageItems[3].
            // A non-numeric suffix makes int.Parse throw.
            if (tempName.Contains("车厢片段"))
            {
                StopAgentMove();
                _isPlayMoveSound = false;
                PlayTrainSmokeEF(_isPlayMoveSound);
                _audioInfo?.Stop();
                SetEatEF();
                SetChineseTF(_longGameControl.CameraTF);
                var eatCarriageIndex = int.Parse(tempName.Substring(4));
                var carriegeItem = _longGameControl.allCarriageItems[eatCarriageIndex];
                carriegeItem.EatHideInMap(EatPos, () => { });
                _agent.speed = _agent.speed + addSpeed;
                _longGameControl.AddTrainLength(carriegeItem);
            }
        }

        private void PlayTrainSmokeEF(bool isPlayMoveSound)
        {
            if (isPlayMoveSound)
            {
                EffectManager.PlayHolders("火车头烟雾特效", TrainSmokeEF);
            }
            else
            {
                EffectManager.StopHolders("火车头烟雾特效", TrainSmokeEF);
            }
        }

        public void SetEatEF()
        {
            // Stop then play on the same holder, so each eaten segment triggers the effect anew
            // along with the eat sound.
            EffectManager.StopHolders("吃尺子效果", EatEF);
            EffectManager.PlayHolders("吃尺子效果", EatEF);
            Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14801.ogg");
        }

        public void StopAgentMove()
        {
            _agent.isStopped = true;
            _agent.ResetPath();
        }

        public void SetChineseTF(Transform camTF)
        {
            ChineseEF.transform.position = ChineseEFPosTF.position;
            ChineseEF.transform.localScale = Vector3.one;
            // Matches the rotation of the camera's first child so the character faces the view.
            ChineseEF.transform.eulerAngles = camTF.GetChild(0).eulerAngles;
            if (ChineseEF)
            {
                // Deactivating before activating makes the object go through enabling again even
                // when it was already active.
                ChineseEF.gameObject.SetActive(false);
            }

            ChineseEF.gameObject.SetActive(true);
        }

        //吃片段结束后火车头动画
        public void StartShowTrain(Transform tFs, float speed)
        {
            // Clears any drag path and unstops the agent before heading for the target at the
            // given speed.
            _agent.ResetPath();
            _agent.isStopped = false;
            _agent.speed = speed;
            transform.LookAt(tFs);
            PlayTrainSmokeEF(true);
            _agent.SetDestination(tFs.position);
        }

        public void SetTrainShowEndPos(Transform tFs)
        {
            _agent.ResetPath();
            _agent.SetDestination(tFs.position);
        }


        /// <summary>
        /// Smoke was already started by StartShowTrain, so only the loop sound is started here,
        /// once, behind the _isPlayMoveSound guard.
        /// </summary>
        public void UpdateShowTrain(Transform target)
        {
            Rotation(target.position);
            _childComponent.UpdatePosition();
            _anim.SetBool("Move", true);
            _childComponent.UpdateAnim(true);
            if (!_isPlayMoveSound)
            {
                _isPlayMoveSound = true;
                _audioInfo?.Dispose();
                _audioInfo = Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14802.ogg",
                    new PlayOptions
                    {
                        Loop = true,
                        FadeOptions = new FadeOptions(0.3f, 0.3f, 1)
                    });
            }
        }

        public void SetTrainStop()
        {
            _agent.isStopped = true;
            // The agent ends disabled; SetStartDrag is the method here that enables it again.
            _agent.enabled = false;
            _isPlayMoveSound = false;
            _anim.SetBool("Move", false);
            _childComponent.UpdateAnim(false);
            PlayTrainSmokeEF(false);
            _audioInfo?.Stop();
        }

        protected override void VirOnDisable()
        {
            base.VirOnDisable();
            _audioInfo?.Stop();
        }

        private void OnApplicationPause(object obj)
        {
            // obj carries the pause flag; the sound is stopped on pause and not restarted on
            // resume.
            if (((bool)obj))
            {
                _audioInfo?.Stop();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _audioInfo?.Dispose();
        }
    }
}
