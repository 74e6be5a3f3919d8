/*
 * Runs a guided walk in which the player drags, or on TV holds a move button, to steer a
 * navmesh-driven boy across a plane, picking up compass items that each clear an obstacle.
 * InitObstacles must run before Init, because each compass is paired with the obstacle at its
 * index. FindOutside must run before StartInteraction, which turns on the exit and lead effects.
 * StartInteraction runs the GetReady coroutine and registers Update, which turns the latest drag
 * position into a raycast destination. After the fourth pickup, input is switched off and the boy
 * is sent to the final point, and reaching the finish hides him and invokes the finish callback.
 * An idle hint timer, and after the first pickup a navmesh path arrow, point the player to the
 * next goal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;
using UnityEngine.AI;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class LeadBoyOutControl : BaseWidgetWithSObject
    {
        #region prop

        /// <summary>
        /// InitFinder resolves these properties by name under the widget's transform, except
        /// LeadEffect and ExitEffect, which FindOutside looks up under a separate parent.
        /// </summary>
        public GameObject CurrentPlane { get; private set; }

        public Transform BoyHidePoint { get; private set; }

        public Transform CameraPoint { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public GameObject LeadEffect { get; private set; }

        public GameObject ExitEffect { get; private set; }

        /// <summary>
        /// Resolves to the same "finish" object as BoyHidePoint. The boy is sent here once all four
        /// compasses are collected.
        /// </summary>
        public Transform FinalWalktoPoint { get; private set; }

        #endregion


        #region field

        public BoyWalkOut boy;

        public DragEvent3D dragEvent;

        public List<CompassItem> compasses;

        /// <summary>
        /// Counts compass pickups. Reaching 4 ends the collecting phase in OnBoyGetCompass, and the
        /// matching obstacle callback then sends the boy to FinalWalktoPoint.
        /// </summary>
        public int _currentGetCount;

        private Camera _cam;

        /// <summary>
        /// True from a compass pickup until its obstacle callback. While it is set, OnDown and
        /// OnPressTVButton still start the walk animation but return before storing input or hiding
        /// the guide.
        /// </summary>
        private bool _isWaitToDestoryObastacle;

        private Action _finish;

        private PointerEventData _dragEventData;

        private bool _isBoyGetFinish;

        /// <summary>
        /// Stays true until the first compass pickup. While true, the drag gesture guide is used
        /// and ShowPathGuide does nothing; afterwards the path arrow takes over.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// Handle of the pending hint timer, kept so StopHint can cancel it before StartHint
        /// schedules another.
        /// </summary>
        private CoroutineID _waitToHint;

        public float hintInterval = 8f;

        private AudioHintManagerWidget _audioHintManager;

        /// <summary>
        /// _isDraging tracks pointer drags and _isTVDraging tracks the TV move button. Each release
        /// handler returns early while the other input is still active, so the boy keeps walking.
        /// </summary>
        private bool _isDraging;

        private bool _isTVDraging;

        private Transform[] _targetObstacles;

        private bool _isTv;

        #region guide

        /// <summary>
        /// World positions of the children under the guide-point parent, filled by InitGuide.
        /// _currentGuideIndex picks the one that ShowPathGuide paths to.
        /// </summary>
        private Vector3[] _guidePoints;

        private int _currentGuideIndex;

        private Transform _leadEffectTrans;

        /// <summary>
        /// ShowPathGuide compares both limits with squared segment lengths, so 0.6 is reached by a
        /// single segment about 0.77 units long.
        /// </summary>
        private float _guideDistanceLimit = 1.5f;

        private float _guidePointDistanceLimit = 0.6f;

        private bool _isShowingGuide;

        /// <summary>
        /// Height of the lead arrow at InitGuide time. Every placement keeps this y instead of the
        /// path corner's height.
        /// </summary>
        private float _guideY;

        private PlayerInputProxy _playerInputProxy;

        private PlayerInputWidget _playerInputWidget;

        private NavMeshHit _navMeshHit;

        private Vector3 _moveDirection;

        #endregion

        #endregion


        #region function

        protected LeadBoyOutControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Starting walkable plane. OnDestroyObatacles swaps it for the plane passed by a
            // compass's obstacle callback.
            CurrentPlane = BaseView.FindObject("烘焙地图/南-Plane2", transform);
            BoyHidePoint = BaseView.FindObject("finish", transform).transform;
            CameraPoint = BaseView.FindObject("互动镜头", transform).transform;
            CharacterEffect = BaseView.FindObject("字特效", transform);
            FinalWalktoPoint = BaseView.FindObject("finish", transform).transform;
        }

        /// <summary>
        /// LeadEffect and ExitEffect are switched on by StartInteraction and GetReady, so this
        /// lookup has to happen first.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            LeadEffect = BaseView.FindObject("互动书页内容/地形/箭头", outParent);
            ExitEffect = BaseView.FindObject("互动书页内容/地形/终点光效", outParent);
        }

        public void InitCharacter(string c)
        {
            LoadCharacterEffect(c);
        }

        /// <summary>
        /// The load is awaited with the widget's Token. The IsDisposed check stops instantiation if
        /// the widget was torn down during the await.
        /// </summary>
        private async void LoadCharacterEffect(string c)
        {
            var effectPrefab = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                Token);
            if (IsDisposed)
            {
                return;
            }

            var effect = GameObject.Instantiate(effectPrefab.Result, CharacterEffect.transform);
            var characterEffectWidget = AddWidget<CharacterEffectWidget>(effect.transform);
            characterEffectWidget.GetCharacterEffect(c, CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.蓝色);
            characterEffectWidget.SetOutLineColor(Color.white);

            ChineseCharacterUtility.ChangeLayer(effect.transform, 12);
        }

        public void InitObstacles(Transform obParent)
        {
            // Exactly four slots, indexed to match compass child order in Init. Init reads
            // _targetObstacles[i] for every compass child, so the compass parent may have at most
            // four children.
            this._targetObstacles = new Transform[4];
            _targetObstacles[0] = BaseView.FindObject("刺", obParent).transform;
            _targetObstacles[1] = BaseView.FindObject("新汉字-新字教学-第10课场景-汉字南-机关5", obParent).transform;
            _targetObstacles[2] = BaseView.FindObject("新汉字-新字教学-第10课场景-汉字南-机关1", obParent).transform;
            _targetObstacles[3] = BaseView.FindObject("新汉字-新字教学-第10课场景-汉字南-机关2", obParent).transform;
        }

        public void Init(Action finish, Camera cam)
        {
            _cam = cam;
            this._finish = finish;

            // The children of the auto-walk parent, in hierarchy order, become the boy's route
            // points.
            var cornners = BaseView.FindObject("[自动走路径]", transform).transform;
            Transform[] posarr = new Transform[cornners.childCount];
            for (int i = 0; i < cornners.childCount; i++)
            {
                posarr[i] = cornners.GetChild(i);
            }

            boy = AddWidget<BoyWalkOut>(BaseView.FindObject("男童 (2)", transform).transform);
            // OnBoyGetCompass and OnBoyGetFinish are the boy's callbacks for reaching a compass
            // and reaching the finish. BoyEnterSomething decides which of the two a touched
            // transform means.
            boy.InitBoy(OnBoyGetCompass, OnBoyGetFinish, posarr);
            boy.SetEnterCallback(BoyEnterSomething);

            compasses = new List<CompassItem>();
            var compassTrans = BaseView.FindObject("指南针", transform).transform;
            for (int i = 0; i < compassTrans.childCount; i++)
            {
                compasses.Add(AddWidget<CompassItem>(compassTrans.GetChild(i)));
                compasses[i].index = i;
                // Each compass reports back through OnDestroyObatacles with its paired obstacle,
                // and is given the current CurrentPlane at setup.
                compasses[i].InitCompass(OnDestroyObatacles, _targetObstacles[i], CurrentPlane);
            }

            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");


            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);

            // Read once here; every TV branch in this class checks this cached flag.
            _isTv = ChineseCharacterUtility.IsTV();
        }

        private void BoyEnterSomething(Transform obj)
        {
            // A touched transform is matched only against compasses not yet collected, because
            // OnBoyGetCompass removes picked ones. Anything else counts only if its name contains
            // "finish"; all other transforms are ignored.
            CompassItem targetCompass = null;
            for (int i = 0; i < compasses.Count; i++)
            {
                if (compasses[i].transform == obj)
                {
                    targetCompass = compasses[i];
                    break;
                }
            }

            if (targetCompass == null)
            {
                if (obj.name.Contains("finish"))
                {
                    boy.HitFinish();
                    return;
                }
            }
            else
            {
                boy.HitCompass(targetCompass);
            }
        }


        public void StartInteraction()
        {
            // Update is registered here but moves nothing until a drag sets _isDraging.
            _ = RefSObject.StartCor(GetReady());
            _ = RefSObject.AddUpdate(Update);
            ExitEffect.SetActive(true);
        }

        /// <summary>
        /// Moves the camera and reveals the boy, then each compass 0.15 s apart. Only after 0.3 +
        /// 0.15 per compass + 0.2 s (1.1 s with four compasses) does it start walking and attach
        /// input, so input cannot arrive before the scene is shown.
        /// </summary>
        private IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);

            boy.Show();
            yield return Coro.Wait(0.3f);
            for (int i = 0; i < compasses.Count; i++)
            {
                compasses[i].Show();
                yield return Coro.Wait(0.15f);
            }

            yield return Coro.Wait(0.2f);
            //男童开始走路
            boy.StartWalk();

            if (_isTv)
            {
                AddTVInput();
            }

            // The drag callbacks only record pointer data; the movement itself happens in Update
            // through UpdateBoyDestination.
            dragEvent = boy.AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, OnDown, OnDrag, OnUp);
            dragEvent.SetUpdatePositionState(false);
            dragEvent.enabled = true;

            if (isNeedGuide)
            {
                ShowGuide();
                // The voice line's length is passed as the first hint delay. ShowPathGuide is the
                // hint callback, but it returns early while isNeedGuide is still true.
                _audioHintManager.SetHintCallback(ShowPathGuide, false);
                _audioHintManager.StartHint("z_0x5357.seg/audio/voice/vxznan004.ogg",
                    Audio.Voice.Play("z_0x5357.seg/audio/voice/vxznan004.ogg", false).Length);
            }
            

            // StartHint turns LeadEffect off through StopHint, which is why LeadEffect is switched
            // back on right after.
            StartHint();

            LeadEffect.SetActive(true);
        }

        /// <summary>
        /// The drag guide runs from the boy's position 1.5 units along -Z. It is skipped on TV,
        /// where input comes from the move buttons.
        /// </summary>
        private void ShowGuide()
        {
            if (_isTv)
            {
                return;
            }
            //显示拖拽指引
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", boy.Boy.position, boy.Boy.position + Vector3.forward * -1.5f);
        }

        

        private void OnDown(DragEvent3D obj)
        {
            // The agent and walk animation start before the obstacle check, so a press during an
            // obstacle wait still animates the boy even though no destination is taken.
            boy.StartAgent();
            boy.PlayWalk();

            if (_isWaitToDestoryObastacle)
            {
                return;
            }

            //隐藏拖拽指引
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            _dragEventData = obj.PointerEventData;
            _audioHintManager.StopHint(false);
            _isDraging = false;
            HidePathGuide();
        }

        private void OnDrag(DragEvent3D obj)
        {
            _isDraging = true;
            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            if (_isWaitToDestoryObastacle)
            {
                return;
            }
            _dragEventData = obj.PointerEventData;
        }

        /// <summary>
        /// If the TV button is still held, this release is ignored. Otherwise the gesture guide is
        /// shown again, or after the first compass the repeat voice hint restarts with no delay,
        /// and the boy stops facing forward.
        /// </summary>
        private void OnUp(DragEvent3D obj)
        {
            _isDraging = false;
            if (_isTVDraging)
            {
                return;
            }

            if (isNeedGuide)
            {
                ShowGuide();
            }
            else
            {
                _audioHintManager.StartHint("z_0x5357.seg/audio/voice/vxznan004.ogg", 0);
            }

            boy.StopAgent();
            boy.PlayIdle();
            boy.PlayLookForward();
        }

        /// <summary>
        /// Destinations refresh only while dragging and only when the last pointer delta exceeds
        /// 0.1 pixels. On TV, a held key suppresses drag steering.
        /// </summary>
        private void Update(float t)
        {
            if (_isTv)
            {
                bool isAllowMove = _isDraging && (_playerInputProxy == null || !_playerInputProxy.IsHoldKey) && _dragEventData != null;
                if (isAllowMove)
                {
                    if (_dragEventData.delta.magnitude > 0.1f)
                    {
                        UpdateBoyDestination(_dragEventData.position);
                    }
                }
            }
            else
            {
                if (_isDraging && _dragEventData != null)
                {
                    if (_dragEventData.delta.magnitude > 0.1f)
                        UpdateBoyDestination(_dragEventData.position);
                }
            }
        }

        private void UpdateBoyDestination(Vector2 screenPos)
        {
            // Casts up to 50 units and walks to the first hit in array order whose object name
            // contains "Plane". Physics.RaycastAll does not sort hits by distance, and a ray with
            // no such hit leaves the destination unchanged.
            RaycastHit[] hits = Physics.RaycastAll(_cam.ScreenPointToRay(screenPos), 50f);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains("Plane"))
                {
                    boy.WalkTo(hits[i].point);
                    return;
                }
            }
        }

        /// <summary>
        /// The first pickup ends the gesture guide and calls InitGuide, which sets
        /// _currentGuideIndex to 0 before UpdateGuideTarget at the end raises it. So after n
        /// pickups the path guide targets guide point n; after the first pickup it targets child 1.
        /// </summary>
        private void OnBoyGetCompass(CompassItem compass)
        {
            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                InitGuide();
            }

            StopHint();
            HidePathGuide();
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = compass.CompassTrans.position + Vector3.up * 0.3f;
            CharacterEffect.transform.localEulerAngles = compass.characterRot;
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            _isWaitToDestoryObastacle = true;

            compass.PlayGetCaught();

            // Removing the compass keeps it out of hint selection and out of BoyEnterSomething
            // matching.
            compasses.Remove(compass);

            _currentGetCount++;
            // Four matches the number of obstacle slots. At that count input is switched off and
            // the boy looks out, and OnDestroyObatacles later starts the final walk.
            if (_currentGetCount >= 4)
            {
                if (_isTv)
                {
                    TVButtonListenSwitch(false);
                }
                dragEvent.enabled = false;
                boy.BoyLookOut();
            }

            UpdateGuideTarget();
        }

        /// <summary>
        /// A non-null plane replaces CurrentPlane, with walking stopped while the planes swap.
        /// Clearing _isWaitToDestoryObastacle lets steering input through again, and the idle hint
        /// restarts only before the fourth pickup.
        /// </summary>
        private void OnDestroyObatacles(CompassItem ci, GameObject plane)
        {
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = ci.TargetObstacle.position + Vector3.up * 0.3f;
            CharacterEffect.transform.localEulerAngles = ci.characterRot2;
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            if (plane != null)
            {
                boy.StopWalk();

                CurrentPlane.SetActive(false);
                CurrentPlane = plane;
                CurrentPlane.SetActive(true);

                boy.StartWalk();
            }

            _isWaitToDestoryObastacle = false;

            if (_currentGetCount >= 4)
            {
                boy.SetBoyWalkToFinal(FinalWalktoPoint.position);
                return;
            }

            StartHint();
        }

        /// <summary>
        /// Input is shut off and the boy walks out to BoyHidePoint. After 0.5 + 0.3 = 0.8 s he is
        /// hidden, the finish callback runs and the prop camera is disabled.
        /// </summary>
        private void OnBoyGetFinish()
        {
            StopHint();
            HidePathGuide();
            _isBoyGetFinish = true;
            if (_isTv)
            {
                TVButtonListenSwitch(false);
            }
            dragEvent.enabled = false;
            boy.StopWalk();
            boy.Out(BoyHidePoint.position);

            WaitToFireAciton(0.5f, () =>
            {
                WaitToFireAciton(0.3f, () =>
                {
                    boy.Hide();
                    _finish?.Invoke();
                    AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
                });
            });
        }

        /// <summary>
        /// Cancels any pending hint, then after hintInterval (8 s by default) highlights
        /// compasses[0], the first remaining compass in list order, or shows LeadEffect once none
        /// remain. Nothing happens if the boy has already finished.
        /// </summary>
        private void StartHint()
        {
            StopHint();
            _waitToHint = WaitToFireAciton(hintInterval, () =>
            {
                if (!_isBoyGetFinish)
                {
                    if (compasses.Count > 0)
                    {
                        compasses[0].StartHint();
                    }
                    else
                    {
                        LeadEffect.SetActive(true);
                    }
                }
            });
        }

        /// <summary>
        /// Cancels the pending timer if there is one, stops the hint on every remaining compass and
        /// hides the lead arrow.
        /// </summary>
        private void StopHint()
        {
            if (_waitToHint != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHint);
            }
            foreach (var item in compasses)
            {
                item.StopHint();
            }
            LeadEffect.SetActive(false);
        }

        /// <summary>
        /// Runs ac after d seconds on the widget's coroutine host and returns the handle so callers
        /// can cancel it.
        /// </summary>
        private CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return RefSObject.StartCor(WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// Disables the prop camera on teardown as well, matching the enable in Init.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        private void InitGuide()
        {
            var pointTrans = BaseView.FindObject("引导点", transform).transform;
            _guidePoints = new Vector3[pointTrans.childCount];
            for (int i = 0; i < pointTrans.childCount; i++)
            {
                _guidePoints[i] = pointTrans.GetChild(i).position;
            }

            _leadEffectTrans = LeadEffect.transform;
            _guideY = _leadEffectTrans.position.y;
            _currentGuideIndex = 0;
            _isShowingGuide = false;
        }

        private void UpdateGuideTarget()
        {
            _currentGuideIndex++;
        }

        /// <summary>
        /// Paths from the boy's agent to the current guide point and places the arrow at the start
        /// of the first corner segment whose squared length reaches 0.6, facing along it. If no
        /// segment does but the summed squared lengths exceed 1.5, the arrow sits at the first
        /// corner pointing to the last. Shorter paths show nothing, and _isShowingGuide blocks
        /// repositioning until HidePathGuide clears it.
        /// </summary>
        private void ShowPathGuide()
        {
            if (isNeedGuide)
            {
                return;
            }
            if (_isShowingGuide)
            {
                return;
            }
            NavMeshPath path = new NavMeshPath();
            if (boy.Agent.CalculatePath(_guidePoints[_currentGuideIndex], path))
            {
                float tempDis = 0;
                float totalDis = 0;
                bool isFinished = false;
                for (int i = 0; i < path.corners.Length; i++)
                {
                    if (i > 0)
                    {
                        tempDis = Vector3.SqrMagnitude(path.corners[i] - path.corners[i - 1]);
                        totalDis += tempDis;
                        // Example: corners (0,0,0), (0.5,0,0), (0.5,0,1) give squared lengths 0.25
                        // and then 1.0. The second reaches 0.6, so the arrow goes to (0.5,0,0)
                        // looking toward (0.5,0,1).
                        if (tempDis >= _guidePointDistanceLimit)
                        {
                            _leadEffectTrans.position = path.corners[i - 1];
                            _leadEffectTrans.LookAt(path.corners[i]);
                            var leadingEffectPos = _leadEffectTrans.position;
                            leadingEffectPos.y = _guideY;
                            _leadEffectTrans.position = leadingEffectPos;
                            LeadEffect.SetActive(true);
                            _isShowingGuide = true;
                            isFinished = true;
                            break;
                        }
                    }
                }

                if (!isFinished)
                {
                    if (totalDis > _guideDistanceLimit)
                    {
                        _leadEffectTrans.position = path.corners[0];
                        _leadEffectTrans.LookAt(path.corners[path.corners.Length - 1]);
                        var leadingEffectPos = _leadEffectTrans.position;
                        leadingEffectPos.y = _guideY;
                        _leadEffectTrans.position = leadingEffectPos;
                        LeadEffect.SetActive(true);
                        _isShowingGuide = true;
                    }
                }
            }
            else
            {
                Log.Error("无法找到路径");
            }
        }

        /// <summary>
        /// Clearing _isShowingGuide lets the next ShowPathGuide place the arrow again.
        /// </summary>
        public void HidePathGuide()
        {
            _isShowingGuide = false;
            LeadEffect.SetActive(false);
        }

        /// <summary>
        /// Shows the player input window and hooks the move button press and release. The proxy
        /// fetched here is the one Update checks for a held key.
        /// </summary>
        private void AddTVInput()
        {
            AppCore.UI.Show(UIs.WndPlayerInput);
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
        }

        private void OnPressTVButton()
        {
            boy.StartAgent();
            boy.PlayWalk();

            if (_isWaitToDestoryObastacle)
            {
                return;
            }

            //隐藏拖拽指引
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            _audioHintManager.StopHint(false);
            _isTVDraging = true;
            HidePathGuide();
            // The direction is read once on press and reused for every hold callback, while
            // Time.deltaTime is read again each time the hold callback runs.
            _moveDirection = _playerInputProxy.GetMoveDirection3D(0.1f);
            _playerInputWidget.SetHoldMoveButtonCallBack(() => OnTVMove(Time.deltaTime));
        }

        /// <summary>
        /// Moves the agent 2 units per second along the normalized direction. Because Vector3.Angle
        /// is unsigned, the dot with the boy's right vector picks the turn side. The rotation is
        /// then lerped by deltaTime × 10, about 0.17 of the way per frame at 60 fps.
        /// </summary>
        private void OnTVMove(float t)
        {
            var moveDir = _moveDirection;
            moveDir = moveDir.normalized;
            boy.Agent.Move(moveDir * t * 2);
            float angle = Vector3.Angle(moveDir, boy.Boy.forward);
            if (Vector3.Dot(moveDir, boy.Boy.right) > 0)
            {
                var rot = Quaternion.Euler(0, angle, 0) * boy.Boy.rotation;
                boy.Boy.rotation = Quaternion.Lerp(boy.Boy.rotation, rot, Time.deltaTime * 10);
            }
            else
            {
                var rot = Quaternion.Euler(0, -angle, 0) * boy.Boy.rotation;
                boy.Boy.rotation = Quaternion.Lerp(boy.Boy.rotation, rot, Time.deltaTime * 10);
            }
        }

        /// <summary>
        /// Counterpart of OnUp: the release is ignored while a pointer drag continues.
        /// </summary>
        private void OnReleaseTVButton()
        {
            _isTVDraging = false;
            if (_isDraging)
            {
                return;
            }

            if (isNeedGuide)
            {
                ShowGuide();
            }
            else
            {
                _audioHintManager.StartHint("z_0x5357.seg/audio/voice/vxznan004.ogg", 0);
            }

            boy.StopAgent();
            boy.PlayIdle();
            boy.PlayLookForward();
        }

        /// <summary>
        /// Broadcasts whether the player input buttons should listen; here it is only called with
        /// false, when input ends.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
        }

        #endregion
    }
}
