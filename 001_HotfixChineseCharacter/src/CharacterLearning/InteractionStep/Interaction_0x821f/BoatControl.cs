/*
 * Controls a dragged boat in a lane-based rowing interaction. FixedUpdate pushes MoveControl
 * forward by _speed while isWork is set and reports progress. Pointer or TV input moves the boat
 * sideways by raycasting onto Coll and clamping z to moveLimit. During the guide phase, the probe
 * collider in front of the boat stops forward motion and shows a drag guide when it meets a
 * registered prop; the first real drag ends the guide and enables HitColl. Trigger hits then
 * dispatch on prop type: rocks spin and slow the boat unless a shield or star buff is active, and
 * zongzi fly into a slot and give a timed speed boost. Expected call order is InitFinder,
 * Initialize, FindOutside, InitBoat, SetGuidePos and MoveToPoint, because later steps read the
 * fields and the proxy that earlier ones set.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Aud;
using UnityEngine;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
    /// <summary>
    /// Widget bound to the boat transform. Its scene references are split between children of the
    /// boat (InitFinder) and objects under an outside parent (FindOutside).
    /// </summary>
    public class BoatControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// The widget's own transform, so tweening Boat also moves HitColl and every child effect.
        /// </summary>
        public Transform Boat { get; private set; }
        public Animator Anim { get; private set; }
        /// <summary>
        /// Translated forward in FixedUpdate; its local x divided by totalDistence is the progress
        /// shown on the cursor bar.
        /// </summary>
        public Transform MoveControl { get; private set; }
        /// <summary>
        /// The only collider accepted by the drag raycast; the z of the hit point on it becomes the
        /// boat's lateral position.
        /// </summary>
        public Collider Coll { get; private set;}
        public GameObject DisapearEffect { get; private set; }
        public Transform CharecterEffectPoint { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform ZongZiPoints { get; private set; }
        public GameObject StarEffect { get; private set; }
        public GameObject ScreenEffect { get; private set; }

        public GameObject TalkEffectObj { get;private set;}
        public GameObject RowEffectObj { get;private set;}
        public GameObject UpSpeedEffectObj { get;private set;}
        public GameObject ShieldEffectObj { get;private set;}
        public GameObject ShieldEndEffectObj { get;private set;}
        public GameObject HitRockEffectObj { get;private set;}
        public GameObject RotateEffectObj { get;private set;}
        
        /// <summary>
        /// Collider on the boat's own GameObject. It stays disabled through the guide phase and is
        /// disabled again when the finish line is reached.
        /// </summary>
        public Collider HitColl { get; private set; }
        public GameObject CheckObj { get; private set; }
        public GameObject LanePoints { get; private set;}

        /// <summary>
        /// 舟的速度
        /// </summary>
        public float moveSpeed = 0.06f;

        /// <summary>
        /// 舟移动范围
        /// </summary>
        public Vector2 moveLimit = new Vector2(0.46f, -1.28f);

        /// <summary>
        /// 减速效果速度
        /// </summary>
        public float slowSpeed = 0.03f;

        /// <summary>
        /// 加速效果速度
        /// </summary>
        public float fastSpeed = 0.12f;

        /// <summary>
        /// 修改速度时间
        /// </summary>
        public float changeToInterval = 0.5f;

        /// <summary>
        /// 恢复速度时间
        /// </summary>
        public float changeBackInterval = 1f;

        /// <summary>
        /// 舟侧倾程度
        /// </summary>
        public float leanRotate = 12f;

        public DragEvent3D dragEvent;
        /// <summary>
        /// Gates forward motion in FixedUpdate. It is set when the guide phase ends and cleared
        /// when the probe meets a prop during the guide.
        /// </summary>
        public bool isWork = false;
        /// <summary>
        /// True while a zongzi speed boost runs; a rock hit then skips the slowdown and spin.
        /// </summary>
        public bool isStarBuff = false;
        /// <summary>
        /// While true, the next rock only pops the shield effect and clears this flag instead of
        /// slowing the boat.
        /// </summary>
        public bool isUnstoppable = false;
        public bool isSlowDebuff = false;
        /// <summary>
        /// True for the duration of the rock spin; OnTriggerEnter ignores every trigger while it is
        /// set.
        /// </summary>
        public bool isRotateDebuff = false;

        /// <summary>
        /// Divisor for the progress ratio: MoveControl at local x 51.5 reports 0.5.
        /// </summary>
        public float totalDistence = 103;
        public BoatCheckBefore check;
        /// <summary>
        /// While true, UpdateBoatPosition returns at once, so neither drag nor TV input can steer
        /// during the rock spin.
        /// </summary>
        public bool isStopDrag = false;
        /// <summary>
        /// Marks the guide phase. Any of the drag paths clears it, starts forward motion, removes
        /// the probe and enables HitColl.
        /// </summary>
        public bool isNeedGuide = true;

        Vector3 _oriShadowScale;
        Vector3 _oriPos;
        Vector3 _oriRot;
        /// <summary>
        /// Distance MoveControl moves per fixed step. Tweens move it between slowSpeed, moveSpeed
        /// and fastSpeed.
        /// </summary>
        float _speed;
        /// <summary>
        /// Each speed change kills both tweens before starting new ones, so only one tween drives
        /// _speed and Anim.speed at a time.
        /// </summary>
        Tween _speedTween;
        Tween _animSpeedTween;
        CoroutineID _unstoppableCor;
        Action _onDrag;
        Vector3 _startP;
        Vector3 _endP;
        bool _isDragInveoked;
        Camera _cam;
        bool _isStoppableSwitch = false;
        private int _getZongZiCount = 0;
        public BoatMoveInteraction boatMoveInteraction;
        /// <summary>
        /// Direction of the last lean: 1 for positive vertical delta, -1 for negative, 0 after
        /// press or release. The lean and pronunciation fire only when the sign differs from this
        /// value.
        /// </summary>
        int _dirFlag = 0;
        CoroutineID _talkSoundCor;
        /// <summary>
        /// Screen pixels per second moved per unit of TV direction. For example, a 0.02 s frame
        /// with direction y = 1 shifts the virtual pointer by 4 pixels.
        /// </summary>
        private float _tvSpeed = 200;
        private Ray _ray;
        private RaycastHit[] _hits;
        private Vector3 _position;
        private Sequence _rotateS;
        private IAudioPlaybackInfo _loopSound;
        private CursorProgressBarProxy _cursorProgressBarProxy;
        private bool _isTv;
        private Vector2 _screenPos;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        /// <summary>
        /// Time the TV move button has been held. A release at or under 0.2 s counts as a tap and
        /// switches lane.
        /// </summary>
        private float _downingTime;
        private bool _isDowning;
        /// <summary>
        /// Screen positions of the lane points, captured once in InitLanePoint.
        /// </summary>
        private Vector3[] _lanePositions;
        /// <summary>
        /// Last vertical TV input, read by SwitchLane to pick the lane above or below.
        /// </summary>
        private float _delta;
        /// <summary>
        /// Boat's screen position at the TV press. SwitchLane measures lane distances from this
        /// point, not from where the boat ends up.
        /// </summary>
        private Vector3 _downBoatPos;

        /// <summary>
        /// Records the starting pose for MoveBack and hooks FixedUpdate and trigger events. It
        /// reads Boat and CheckObj, so InitFinder must already have filled them.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _oriPos = Boat.position;
            _oriRot = Boat.eulerAngles;
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            // The probe widget on CheckObj reports enter events to OnBeforeEnter once InitBoat
            // registers that callback.
            check = AddWidget<BoatCheckBefore>(CheckObj.transform);
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Loads the character effect prefab asynchronously, instantiates it under CharacterEffect
        /// and sets its text and colours. The first lean in UpdateBoatPosition reactivates it.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            // The character effect is loaded now and then hidden until the first lean shows it.
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            var charEffect = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // When the load returns null, nothing is instantiated and CharacterEffect is left
            // active.
            if (charEffect != null)
            {
                var eff = UnityEngine.Object.Instantiate<GameObject>(charEffect.Result, CharacterEffect.transform);
                var widget = this.AddWidget<CharacterEffectWidget>(eff.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                widget.SetFaceColor(Color.white);
                widget.SetOutLineColor(ColorType.红色);
                CharacterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Unhooks FixedUpdate and stops the looping row sound started by PlayRow.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
            _loopSound?.Stop(false, true); //停止音频
        }

        /// <summary>
        /// Wires input but leaves it disabled until OnBeforeEnter enables it. Speed starts at
        /// moveSpeed. The probe collider is enabled and HitColl is disabled, so during the guide
        /// only the probe reacts to props.
        /// </summary>
        public void InitBoat(Camera cam, Transform outParent, GameObject drag, Action onDrag)
        {
            _cam = cam;
            if (_isTv)
            {
                AddTVInput();
            }
            dragEvent = AddWidget<DragEvent3DWidget>(drag.transform).SetDrag(cam, OnDown, OnDrag, OnUp);
            dragEvent.SetUpdatePositionState(false);
            SetInteractable(false);
            _onDrag = onDrag;
            _speed = moveSpeed;

            check.SetEnterCallback(OnBeforeEnter);
            check.transform.GetComponent<BoxCollider>().enabled = true;
            HitColl.enabled = false;
        }

        /// <summary>
        /// Tweens the boat to the pose of p over 0.4 s. It also fetches the progress-bar proxy,
        /// which FixedUpdate dereferences once isWork is set.
        /// </summary>
        public void MoveToPoint(Transform p)
        {
            Boat.DOMove(p.position,0.4f).
                SetLink(gameObject);
            Boat.DORotate(p.eulerAngles,0.4f).SetLink(gameObject);
            Boat.DOScale(p.localScale,0.4f).SetLink(gameObject);
            AppCore.Facade.SendNotification("interactionstepcmds_update_cursor_progress_bar_by_proxy");
            _cursorProgressBarProxy = AppCore.Facade.GetProxy<CursorProgressBarProxy>("CursorProgressBarProxy");
        }

        /// <summary>
        /// 传送点
        /// </summary>
        public void SetGuidePos()
        {
            // Converts the boat's world position to a screen point with the scene camera, then to
            // the UI camera's world space, flattens z and lifts the point by 20.
            _startP = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(Boat.position));
            _startP.z = 0;
            _startP = _startP + new Vector3(0, 20, 0);
            // Points the guide toward the farther z limit. At z = 0 the room down to -1.28 is 1.28
            // and the room up to 0.46 is 0.46, so the end point goes 120 below the start.
            if (Boat.position.z - moveLimit.y > moveLimit.x - Boat.position.z)
            {
                _endP = _startP - new Vector3(0, 120, 0);
            }
            else
            {
                _endP = _startP + new Vector3(0, 120, 0);
            }
        }

        /// <summary>
        /// Returns to the position and rotation captured in Initialize, with a uniform scale of 1,
        /// over 0.4 s.
        /// </summary>
        public void MoveBack()
        {
            Boat.DOMove(_oriPos, 0.4f).SetLink(gameObject);
            Boat.DORotate(_oriRot, 0.4f).SetLink(gameObject);
            Boat.DOScale(1, 0.4f).SetLink(gameObject);
        }

        /// <summary>
        /// Toggles the drag widget and, on TV, the hardware button listening.
        /// </summary>
        public void SetInteractable(bool isInteraction)
        {
            if (_isTv)
            {
                TVButtonListenSwitch(isInteraction);
            }
            dragEvent.enabled = isInteraction;
        }

        /// <summary>
        /// Resetting _dirFlag makes the first movement after a press always trigger a lean.
        /// </summary>
        void OnDown(DragEvent3D ed)
        {
            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            _dirFlag = 0;
            UpdateBoatPosition(ed.PointerEventData.position, ed.PointerEventData.delta.y);
        }

        void OnUp(DragEvent3D ed)
        {
            _dirFlag = 0;
        }

        /// <summary>
        /// 拖拽船并判定
        /// </summary>
        /// <param name="ed"></param>
        void OnDrag(DragEvent3D ed)
        {
            // Invokes the external drag callback on every drag event, not only the first.
            _onDrag?.Invoke();
            if (isNeedGuide)
            {
                // End of the guide phase: forward motion starts, the probe is switched off for
                // good and HitColl starts receiving props.
                isWork = true;
                isNeedGuide = false;
                check.transform.GetComponent<BoxCollider>().enabled = false;
                check.gameObject.SetActive(false);
                HitColl.enabled = true;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            UpdateBoatPosition(ed.PointerEventData.position, ed.PointerEventData.delta.y);
        }

        /// <summary>
        /// 更新舟坐标相关效果
        /// </summary>
        /// <param name="p">坐标</param>
        /// <param name="delta">y轴偏移量</param>
        private void UpdateBoatPosition(Vector3 p, float delta)
        {
            // Moves the boat's z to where the screen point p hits Coll, then leans the boat when
            // the sign of delta changes. Pointer drags, TV holds and lane switches all go through
            // here.
            if (isStopDrag)
            {
                return;
            }

            // Every hit within 100 units is checked, but only the first one on Coll is used. If
            // the ray misses Coll, the boat stays put while the lean logic below still runs.
            _ray = _cam.ScreenPointToRay(p);
            _hits = Physics.RaycastAll(_ray, 100f);
            for (var i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].collider == Coll)
                {
                    _position = _hits[i].point;
                    // Clamps to moveLimit: a hit at z 0.9 becomes 0.46 and a hit at z -2 becomes
                    // -1.28.
                    if (_position.z >= moveLimit.x)
                    {
                        _position.z = moveLimit.x;
                    }
                    else if (_position.z <= moveLimit.y)
                    {
                        _position.z = moveLimit.y;
                    }

                    // A press that actually shifts the boat also ends the guide, so a tap can end
                    // it without a drag event.
                    if (isNeedGuide && Boat.position.z != _position.z)
                    {
                        isWork = true;
                        isNeedGuide = false;
                        check.transform.GetComponent<BoxCollider>().enabled = false;
                        check.gameObject.SetActive(false);
                        HitColl.enabled = true;
                        AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    }

                    // Only z changes; x and y keep their current values.
                    Boat.position = new Vector3(Boat.position.x, Boat.position.y, _position.z);
                    break;
                }
            }


            // A zero delta leaves the lean untouched, so steady presses do not replay the effect
            // or pronunciation.
            if (delta != 0)
            {
                if (delta > 0)
                {
                    if (_dirFlag != 1)
                    {
                        CharacterEffect.SetActive(false);
                        CharacterEffect.transform.position = CharecterEffectPoint.position;
                        CharacterEffect.SetActive(true);
                        AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                        // Kills running boat tweens without completing them and zeroes the
                        // rotation, so a new lean never stacks on an earlier one or on
                        // MoveToCenter.
                        Boat.DOKill(false);
                        Boat.localEulerAngles = Vector3.zero;
                        // Leans by -leanRotate about local x in 0.1 s, holds for 0.1 s, then
                        // straightens over 0.3 s, taking 0.5 s in all.
                        _rotateS = DOTween.Sequence().SetLink(gameObject).SetLink(gameObject).
                            Append(Boat.DOBlendableLocalRotateBy(Vector3.right * -leanRotate, 0.1f).SetLink(gameObject)).
                            AppendInterval(0.1f).
                            Append(Boat.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetLink(gameObject)).SetTarget(Boat);
                        _dirFlag = 1;
                    }
                }
                else
                {
                    if (_dirFlag != -1)
                    {
                        CharacterEffect.SetActive(false);
                        CharacterEffect.transform.position = CharecterEffectPoint.position;
                        CharacterEffect.SetActive(true);
                        AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                        Boat.DOKill(false);
                        Boat.localEulerAngles = Vector3.zero;
                        // Mirror of the positive branch, with the lean in the opposite direction
                        // about x.
                        _rotateS = DOTween.Sequence().SetLink(gameObject).SetLink(gameObject).
                            Append(Boat.DOBlendableLocalRotateBy(Vector3.right * (leanRotate), 0.1f).SetLink(gameObject).SetLink(gameObject)).
                            AppendInterval(0.1f).
                            Append(Boat.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetLink(gameObject).SetLink(gameObject)).SetTarget(Boat);
                        _dirFlag = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Moves to z = p at 2.5 units per second. From z -1.28 to 0 this takes 0.512 s. The
        /// rotation is then cleared.
        /// </summary>
        public void MoveToCenter(float p)
        {
            Boat.DOMoveZ(p, (Mathf.Abs(Boat.position.z - p) / 2.5f))
                .SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                Boat.DOKill(false);
                Boat.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetLink(gameObject);
            });
        }

        /// <summary>
        /// Runs only while isWork is set. For example, MoveControl at local x 20.6 reports 0.2 to
        /// the progress bar.
        /// </summary>
        void FixedUpdate()
        {
            if (isWork)
            {
                MoveControl.Translate(Vector3.right * _speed);
                _cursorProgressBarProxy.SetPercent(MoveControl.localPosition.x / totalDistence);
            }
        }

        /// <summary>
        /// 播放舟待机动画
        /// </summary>
        public void PlayIdle()
        {
            Anim.speed = 1;
            Anim.SetTrigger("Idle");
            TalkEffectObj.SetActive(false);
            RowEffectObj.SetActive(false);
            if (_talkSoundCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_talkSoundCor);
            }

            _loopSound?.Stop(false, true);
        }

        /// <summary>
        /// 播放舟说话动画
        /// </summary>
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
            TalkEffectObj.SetActive(true);
            RowEffectObj.SetActive(false);
            Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09201.ogg");
            if (_talkSoundCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_talkSoundCor);
            }

            _talkSoundCor = WaitToFireAciton(3.8f, () => { });
        }
        
        /// <summary>
        /// 舟划船动画
        /// </summary>
        public void PlayRow()
        {
            // The looping sound handle is kept so PlayIdle and OnDispose can stop it.
            Anim.SetTrigger("Row");
            RowEffectObj.SetActive(true);
            _loopSound = Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09202.ogg", true);
        }

        /// <summary>
        /// Hides the boat model and its talk effect and shows the disappear effect in their place.
        /// </summary>
        public void Hide()
        {
            TalkEffectObj.SetActive(false);
            Anim.gameObject.SetActive(false);
            DisapearEffect.SetActive(true);
        }

        protected BoatControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves objects under the boat itself; HitColl is the collider on the boat's own
        /// GameObject.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Boat = transform;
            Anim = FindObject("汉字新字教学@舟_汉字-舟_NOani_0", transform).GetComponent<Animator>();
            DisapearEffect = FindObject("牛消失特效 (2)", transform);
            CharecterEffectPoint = FindObject("字特效位置", transform).transform;
            ZongZiPoints = FindObject("汉字新字教学@舟_汉字-舟_NOani_0/龙舟_1/龙舟_2/龙舟_3/粽字点", transform).transform;
            StarEffect = FindObject("汉字新字教学@舟_汉字-舟_NOani_0/星星拖尾", transform);
            TalkEffectObj = FindObject("说话拍水特效预览", transform);
            RowEffectObj = FindObject("汉字新字教学@舟_汉字-舟_NOani_0/龙舟/划船特效", transform);
            UpSpeedEffectObj = FindObject("汉字新字教学@舟_汉字-舟_NOani_0/龙舟/加速特效", transform);
            ShieldEffectObj = FindObject("汉字新字教学@舟_汉字-舟_NOani_0/龙舟/护盾特效", transform);
            ShieldEndEffectObj = FindObject("汉字新字教学@舟_汉字-舟_NOani_0/龙舟/护盾爆开", transform);
            HitColl = this.gameObject.GetComponent<Collider>();
            CheckObj = FindObject("提前碰撞检测", transform);
        }

        /// <summary>
        /// Resolves objects outside the boat. Coll, CharacterEffect and MoveControl are used by
        /// dragging, leaning and FixedUpdate, so this must run before input starts.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            MoveControl = FindObject("MoveObject", outParent).transform;
            Coll = FindObject("Dragdetection", outParent).GetComponent<Collider>();
            CharacterEffect = FindObject("CharacterSpecialEffect", outParent);
            ScreenEffect = FindObject("RowingDragonBoats/舟屏幕水花", outParent);
            HitRockEffectObj = FindObject("RowingDragonBoats/撞击石头特效", outParent);
            RotateEffectObj = FindObject("RowingDragonBoats/龙舟起始点/触碰旋涡特效", outParent);
            LanePoints = FindObject("RowingDragonBoats/跑道点", outParent);
        }

        /// <summary>
        /// Fires only in the guide phase and only for colliders registered as props. It halts
        /// forward motion, shows the guide between the points from SetGuidePos, plays the voice
        /// line, captures TV lanes and enables input.
        /// </summary>
        private void OnBeforeEnter(Transform t)
        {
            if (isNeedGuide && HaveProp(t.gameObject) != null)
            {
                isWork = false;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startP, _endP, true);
                Audio.Voice.Play("z_0x821f.seg/audio/voice/vxzzhou003.ogg");
                if (_isTv)
                {
                    InitLanePoint();
                }
                SetInteractable(true);
            }
        }

        /// <summary>
        /// Nothing is collected while spinning or during the guide. Registered props are dispatched
        /// by type.
        /// </summary>
        private void OnTriggerEnter(object trigger)
        {
            var coll = trigger as Collider;

            if (isRotateDebuff)
            {
                return;
            }

            if (isNeedGuide)
            {
                return;
            }

            var p = HaveProp(coll.gameObject);
            if (p != null)
            {
                switch (p.type)
                {
                    // Rocks and good things are hidden at once. Zongzi are not hidden because
                    // GetZongZi animates them into a slot.
                    case PropType.Rock:
                        GetRock(p);
                        p.Hide(true);
                        return;
                    case PropType.GoodThing:
                        GetGood(p);
                        p.Hide(true);
                        return;
                    case PropType.ZongZi:
                        GetZongZi(p);
                        return;
                    default:
                        return;
                }
            }

            // Any collider that is not a registered prop but has a child Animator is treated as
            // the finish line. HitColl is switched off so no later trigger is handled.
            var anim = coll.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                HitColl.enabled = false;
                GetFinalLine();
                anim.SetTrigger("Play");
                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            }
        }

        /// <summary>
        /// Looks the object up in the map manager's prop dictionary keyed by GameObject, returning
        /// null when it is not registered.
        /// </summary>
        private PropItemBase HaveProp(GameObject prop)
        {
            if (!boatMoveInteraction.mapManager.propItemDic.ContainsKey(prop))
            {
                return null;
            }

            return boatMoveInteraction.mapManager.propItemDic[prop.gameObject];
        }

        /// <summary>
        /// Every rock plays the hit sound, places the impact effect at the rock, shows the screen
        /// splash and shakes the camera. A shield is then consumed; with a star buff nothing more
        /// happens; otherwise the boat spins and slows.
        /// </summary>
        private void GetRock(PropItemBase rock)
        {
            Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09203.ogg");
            HitRockEffectObj.SetActive(false);
            HitRockEffectObj.transform.position = rock.Trans.position;
            HitRockEffectObj.SetActive(true);
            ScreenEffect.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            if (isUnstoppable)
            {
                ShieldEffectObj.SetActive(false);
                ShieldEndEffectObj.SetActive(false);
                ShieldEndEffectObj.SetActive(true);
                isUnstoppable = false;
                if (_unstoppableCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_unstoppableCor);
                }
            }
            else if (!isStarBuff)
            {
                // Steering is blocked until the spin completes, and _dirFlag is reset so the next
                // drag leans again.
                isStopDrag = true;
                
                _dirFlag = 0;
                
                if (_isStoppableSwitch)
                {
                    Boat.DOKill(true);
                }
                else
                {
                    Boat.DOKill(true);
                }
                Boat.DOKill(true);
                Boat.localEulerAngles = new Vector3(0, 0, 0);
                var p = Boat.position;
                // 船旋转
                isRotateDebuff = true;
                isSlowDebuff = true;
                _speedTween.Kill();
                _animSpeedTween.Kill();
                // Slows to slowSpeed and the animation to 0.85 over changeToInterval (0.5 s by
                // default).
                _speedTween = DOTween.To(() => _speed, x => _speed = x, slowSpeed, changeToInterval).SetEase(Ease.Linear).SetLink(gameObject);
                _animSpeedTween =  DOTween.To(()=> Anim.speed, x=> Anim.speed = x, 0.85f, changeToInterval).SetEase(Ease.Linear).SetLink(gameObject);
                Boat.localEulerAngles = new Vector3(0, 0, 0);
                // Spins two full turns about local y in 1.5 s. Completion restores the rotation,
                // row effect and steering.
                Boat.DOBlendableLocalRotateBy(Vector3.up * 360 * 2, 1.5f, RotateMode.FastBeyond360).SetEase(Ease.OutBack).SetLink(gameObject).
                    OnComplete(() =>
                    {
                        Boat.localEulerAngles = new Vector3(0, 0, 0);
                        isRotateDebuff = false;
                        RowEffectObj.SetActive(true);
                        isStopDrag = false;
                    });
                // After 3 s the slowdown is undone unless a star buff started meanwhile, since
                // that buff restores the speed itself. The screen splash is hidden in both cases.
                WaitToFireAciton(3, () =>
                {
                    if (!isStarBuff)
                    {
                        _speedTween.Kill();
                        _animSpeedTween.Kill();
                        _speedTween = DOTween.To(() => _speed, x => _speed = x, moveSpeed, changeBackInterval)
                            .SetEase(Ease.Linear).SetLink(gameObject);
                        _animSpeedTween =  DOTween.To(()=> Anim.speed, x => Anim.speed = x, 1f, changeBackInterval).SetEase(Ease.Linear).SetLink(gameObject);
                        isSlowDebuff = false;
                    }
                    else
                    {
                        isSlowDebuff = false;
                    }
                    ScreenEffect.SetActive(false);
                });
            }
        }
        
        
        /// <summary>
        /// Treats the prop as a GoodThingPropItem and picks feedback by goodType. Types up to 4
        /// show the star trail for 3.3 s and play a sound indexed by starIndex; for example,
        /// starIndex 1 plays sfxcgxzzhou09206. Types 5 to 7 share one sound, and higher types share
        /// another.
        /// </summary>
        private void GetGood(PropItemBase item)
        {
            var good = item as GoodThingPropItem;
            good.PlayGetTouch();
            if (good.goodType <= 4)
            {
                StarEffect.SetActive(true);
                ChineseCharacterUtility.Invoke(RefSObject, 3.3f, () => { StarEffect.SetActive(false); });
                Audio.Sound.Play($"z_0x821f.seg/audio/sound/sfxcgxzzhou0920{5 + good.starIndex}.ogg");
                return;
            }

            if (good.goodType <= 7)
            {
                Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09211.ogg");
                return;
            }

            Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09210.ogg");
        }

        /// <summary>
        /// 获取粽子
        /// </summary>
        /// <param name="prop"></param>
        private void GetZongZi(PropItemBase prop)
        {
            ScreenEffect.SetActive(false);
            var zz = prop as BubblePropItem;
            prop.Coll.enabled = false;
            prop.Trans.DOKill(true);
            prop.pass.isUpdate = false;
            // The slot index comes from _getZongZiCount, which is clamped below so extra zongzi
            // share the last slot.
            prop.Trans.SetParent(ZongZiPoints.GetChild(_getZongZiCount));
            prop.Trans.GetChild(1).gameObject.SetActive(false);
            zz.ShowBubbleEffect();
            zz.ShowFlyEffect();
            var startPoint = prop.Trans.localPosition;
            var endPoint = Vector3.zero;
            var bezier = new Vector3[3];
            bezier[0] = startPoint;
            bezier[2] = endPoint;
            // Middle control point of the arc: halfway between start and slot, raised by 3.2. For
            // example, a start at (2,0,0) gives a middle point of (1,3.2,0).
            bezier[1] = startPoint + (endPoint - startPoint) * 0.5f + Vector3.up * 3.2f;
            prop.Trans.DOLocalPath(bezier, 0.5f, PathType.CatmullRom, pathMode: PathMode.Full3D)
                .SetLink(gameObject);
            prop.Trans.DOScale(1, 0.5f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                // Unity's overloaded bool check skips the boost if the boat was destroyed during
                // the 0.5 s flight.
                if (gameObject)
                {
                    zz.HideFlyEffect();
                    zz.ShowSmokeEffect();

                    Boat.DOKill(true);
                    Boat.localEulerAngles = new Vector3(0, 0, 0);
                    isStarBuff = true;
                    Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09204.ogg", PlayPolicy.Override);
                    UpSpeedEffectObj.SetActive(true);
                    _speedTween.Kill();
                    _animSpeedTween.Kill();
                    _speedTween =  DOTween.To(()=>_speed,x=>_speed=x,fastSpeed,changeToInterval).SetEase(Ease.Linear).SetLink(gameObject).SetLink(gameObject);
                    _animSpeedTween =  DOTween.To(()=> Anim.speed, x=> Anim.speed = x, 1.5f, changeToInterval).SetEase(Ease.Linear).SetLink(gameObject).SetLink(gameObject);
                    WaitToFireAciton(1.5f, () =>
                    {
                        _speedTween.Kill();
                        _animSpeedTween.Kill();
                        
                        _speedTween = DOTween.To(() => _speed, x => _speed = x, moveSpeed, changeBackInterval).SetEase(Ease.Linear).SetLink(gameObject).SetLink(gameObject);
                        _animSpeedTween =  DOTween.To(()=> Anim.speed, x => Anim.speed = x, 1, changeBackInterval).SetEase(Ease.Linear).SetLink(gameObject).SetLink(gameObject);
                        isStarBuff = false;
                        UpSpeedEffectObj.SetActive(false);
                    });
                }
            });

            // With three slots, the third pickup raises the count to 3 and it is clamped back to
            // 2.
            _getZongZiCount++;
            if (_getZongZiCount >= ZongZiPoints.childCount)
            {
                _getZongZiCount = ZongZiPoints.childCount - 1;
            }

            Audio.Sound.Play("z_0x821f.seg/audio/sound/sfxcgxzzhou09205.ogg", PlayPolicy.Override);
        }

        /// <summary>
        /// Slows the boat and its animation as a rock does, but with no timer to restore the speed.
        /// </summary>
        private void GetFinalLine()
        {
            _speedTween.Kill();
            _animSpeedTween.Kill();
            
            _speedTween = DOTween.To(() => _speed, x => _speed = x, slowSpeed, changeToInterval).SetEase(Ease.Linear).SetLink(gameObject);
            _animSpeedTween =  DOTween.To(()=> Anim.speed, x => Anim.speed = x, 0.85f, changeToInterval).SetEase(Ease.Linear).SetLink(gameObject);
        }

        /// <summary>
        /// Runs ac after d seconds in a coroutine tied to RefSObject. The returned ID lets callers
        /// cancel it with RemoveCor.
        /// </summary>
        private CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        System.Collections.IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// Runs only once. It shows the input window, binds the move-button callbacks and leaves
        /// listening off until SetInteractable(true).
        /// </summary>
        private void AddTVInput()
        {
            if (_playerInputWidget == null)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
                TVButtonListenSwitch(false);
            }
        }

        /// <summary>
        /// Converts each lane point child to screen space with the scene camera, as positioned at
        /// the moment of the call.
        /// </summary>
        private void InitLanePoint()
        {
            var points = LanePoints.transform;
            _lanePositions = new Vector3[points.childCount];
            for (var i = 0; i < points.childCount; i++)
            {
                _lanePositions[i] = _cam.WorldToScreenPoint(points.GetChild(i).position);
            }
        }

        /// <summary>
        /// tv用下方法
        /// </summary>
        private void OnDownTv()
        {
            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            _dirFlag = 0;
            _downBoatPos = _cam.WorldToScreenPoint(transform.position);
            _screenPos = _downBoatPos;
            var direction = _playerInputProxy.GetMoveDirection2D(1f);
            _delta = direction.y;
            UpdateBoatPosition(_screenPos, direction.y);
            // The hold callback captures the direction read at press time, so later holds reuse it
            // until the next press.
            _playerInputWidget.SetHoldMoveButtonCallBack(() => { OnUpdateTv(Time.deltaTime, direction); });
            _isDowning = true;
            _downingTime = 0;
        }

        /// <summary>
        /// tv长按方法
        /// </summary>
        /// <param name="t"></param>
        /// <param name="offset"></param>
        private void OnUpdateTv(float t, Vector2 offset)
        {
            _onDrag?.Invoke();
            if (isNeedGuide)
            {
                isWork = true;
                isNeedGuide = false;
                check.transform.GetComponent<BoxCollider>().enabled = false;
                check.gameObject.SetActive(false);
                HitColl.enabled = true;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            _screenPos += t * _tvSpeed * offset;
            _delta = offset.y;
            UpdateBoatPosition(_screenPos, offset.y);
            _downingTime += t;
        }

        /// <summary>
        /// 松开换道
        /// </summary>
        private void OnUpTv()
        {
            _dirFlag = 0;
            _isDowning = false;
            if (_downingTime <= 0.2f)
            {
                SwitchLane();
            }
        }

        /// <summary>
        /// Finds the lane nearest to the boat's press position by screen y. A positive _delta moves
        /// to the previous index; zero or negative moves to the next. With lanes at y 600, 400 and
        /// 200 and the boat at 390, lane 1 is nearest, and a positive delta targets lane 0 at y
        /// 600. An index outside the array does nothing.
        /// </summary>
        private void SwitchLane()
        {
            var minY = Mathf.Infinity;
            var offsetY = 0f;
            var laneIndex = 1;
            for (var i = 0; i < _lanePositions.Length; i++)
            {
                offsetY = Mathf.Abs(_downBoatPos.y - _lanePositions[i].y);
                if (offsetY < minY)
                {
                    minY = offsetY;
                    laneIndex = i;
                }
            }

            if (_delta > 0)
            {
                laneIndex -= 1;
                if (laneIndex >= 0)
                {
                    // The lane's screen point goes through the same raycast path, so the boat
                    // lands where that point hits Coll, clamped to moveLimit.
                    UpdateBoatPosition(_lanePositions[laneIndex], _delta);
                }
            }
            else
            {
                laneIndex += 1;
                if (laneIndex < _lanePositions.Length)
                {
                    UpdateBoatPosition(_lanePositions[laneIndex],_delta);
                }
            }
        }

        /// <summary>
        /// Sends the listen-switch notification only on TV builds.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTv)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }
    }
}
